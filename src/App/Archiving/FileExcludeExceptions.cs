/*
 * Two small carriers: RowEventArgs hands one PathRules record to event handlers, and
 * LookupException reports a failed lookup. Each stores its value once in the constructor through a
 * private setter, so it stays read-only afterward.
 */
using System;

using a;
using Scheduling;

namespace App.Archiving
{
    internal class RowEventArgs : EventArgs
    {
        PathRules _excludable;
        internal RowEventArgs(PathRules excludable)
        {
            Record = excludable;
        }
        internal PathRules Record
        {
            get { return _excludable; }
            private set { _excludable = value; }
        }
    }
    internal class LookupException : ApplicationException
    {
        string m_realOutFilename;
        /// <summary>
        /// The message text always comes from Messages; the file name argument is kept only in
        /// Detail.
        /// </summary>
        internal LookupException(string realOutFilename)
            : base(Messages.LookupExceptionMessage())
        {
            Detail = realOutFilename;
        }
        internal string Detail
        {
            get { return m_realOutFilename; }
            private set { m_realOutFilename = value; }
        }
    }
}
