using System;

namespace Scheduling
{
    /// <summary>
    /// One file stored in a packed archive: the folder it sits in, its name, its write time and
    /// its size.
    /// </summary>
    internal class ArchiveRecord
    {
        internal int FolderId;
        internal string FileName = string.Empty;
        // Last write time
        internal DateTime LastWriteTime;
        // Size in bytes
        internal long Size;
    }
}
