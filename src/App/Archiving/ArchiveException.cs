using System;

namespace App.Archiving
{
    /// <summary>
    /// An archive failure that carries a detail text beside its message.
    /// </summary>
    internal class ArchiveException : Exception
    {
        internal readonly string Detail;

        internal ArchiveException(string message, string detail) : base(message)
        {
            Detail = detail;
        }
    }
}
