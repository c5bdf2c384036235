using System;

namespace App.Archiving
{
    /// <summary>
    /// Carries one progress or result message of an archive.
    /// </summary>
    internal class MessageArgs : EventArgs
    {
        internal readonly string Message;

        internal MessageArgs(string message)
        {
            Message = message;
        }
    }
}
