using System;

namespace App.Archiving
{
    /// <summary>
    /// Reports a verify result: for one file of the group when the index is zero or more, for the
    /// whole group when it is negative.
    /// </summary>
    internal class VerifyProgressArgs : EventArgs
    {
        // Group being verified
        internal readonly FileGroup Group;
        // Index position of the file, or -1 for the whole group
        internal readonly int Position;
        // Result
        internal readonly VerifyResultArgs Result;

        internal VerifyProgressArgs(FileGroup group, VerifyResultArgs result, int index)
        {
            Group = group;
            Result = result;
            Position = index;
        }
    }
}
