using System;
using App.Archiving;

namespace NormeNia
{
    /// <summary>
    /// Carries the drive an event is about; null when there is none.
    /// </summary>
    internal class DriveEventArgs : EventArgs
    {
        internal Drive Drive { get; }

        internal DriveEventArgs(Drive drive)
        {
            Drive = drive;
        }
    }
}
