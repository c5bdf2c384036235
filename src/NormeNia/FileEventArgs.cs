using System;
using App.Archiving;

namespace NormeNia
{
    /// <summary>
    /// Names the archived file a grid event is about.
    /// </summary>
    internal class FileEventArgs : EventArgs
    {
        internal readonly FileEntry Entry;

        internal FileEventArgs(FileEntry entry)
        {
            this.Entry = entry;
        }
    }
}
