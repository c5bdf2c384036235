using System;
using NormeNia;

namespace App.Archiving
{
    /// <summary>
    /// The verify result of one archived file and when it was found.
    /// </summary>
    internal class VerifyResultArgs : EventArgs
    {
        // Result
        internal readonly FileVerifyResult ctq;
        // Time of the verify; MinValue when the file was never verified
        internal readonly DateTime ctr;

        internal VerifyResultArgs(FileVerifyResult result)
            : this(result, result == FileVerifyResult.None ? DateTime.MinValue : DateTime.Now)
        {
        }

        internal VerifyResultArgs(FileVerifyResult result, DateTime verified)
        {
            ctq = result;
            ctr = verified;
        }
    }
}
