using System;

namespace App.Archiving
{
    /// <summary>
    /// A formula that cannot be parsed or validated; Detail carries the message that was built for
    /// it.
    /// </summary>
    internal class FormulaSyntaxException : ApplicationException
    {
        internal FormulaSyntaxException(string message)
            : base(message)
        {
        }

        internal string Detail
        {
            get { return Message; }
        }
    }
}
