namespace App.Archiving
{
    /// <summary>
    /// A formula names a variable that its restricted scope does not know; the message is the
    /// name.
    /// </summary>
    internal class UnknownNameException : FormulaSyntaxException
    {
        internal UnknownNameException(string name)
            : base(name)
        {
        }
    }
}
