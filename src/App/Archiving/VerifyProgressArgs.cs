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
        internal readonly FileGroup ctv;
        // Index position of the file, or -1 for the whole group
        internal readonly int ctw;
        // Result
        internal readonly VerifyResultArgs ctx;

        internal VerifyProgressArgs(FileGroup group, VerifyResultArgs result, int index)
        {
            ctv = group;
            ctx = result;
            ctw = index;
        }
    }
}
