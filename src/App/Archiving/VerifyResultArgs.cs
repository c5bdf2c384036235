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
        internal readonly FileVerifyResult Result;
        // Time of the verify; MinValue when the file was never verified
        internal readonly DateTime VerifiedAt;

        internal VerifyResultArgs(FileVerifyResult result)
            : this(result, result == FileVerifyResult.None ? DateTime.MinValue : DateTime.Now)
        {
        }

        internal VerifyResultArgs(FileVerifyResult result, DateTime verified)
        {
            Result = result;
            VerifiedAt = verified;
        }
    }
}
