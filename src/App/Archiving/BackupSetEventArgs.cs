using System;
using NormeNia;

namespace App.Archiving
{
    /// <summary>
    /// Names the backup set an event is about; null when no set is concerned.
    /// </summary>
    internal class BackupSetEventArgs : EventArgs
    {
        internal readonly BackupSet BackupSet;

        internal BackupSetEventArgs(BackupSet backupSet)
        {
            BackupSet = backupSet;
        }
    }
}
