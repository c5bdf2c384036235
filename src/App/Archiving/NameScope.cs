namespace App.Archiving
{
    /// <summary>
    /// The variable names a formula may use. The parser checks names against it only when it is
    /// restricted; the subclasses say which names they know.
    /// </summary>
    internal abstract class NameScope
    {
        private readonly bool includesBelow;
        private readonly bool restricted;

        internal NameScope(bool includesBelow, bool restricted)
        {
            this.includesBelow = includesBelow;
            this.restricted = restricted;
        }

        /// <summary>A copy of the scope with the same flags.</summary>
        internal abstract NameScope Clone();

        /// <summary>Whether the name is a variable of the scope.</summary>
        internal abstract bool IsVariable(string name);

        /// <summary>Whether the name is a variable of the scope that takes a unit suffix.</summary>
        internal abstract bool TakesUnit(string name);

        internal bool IncludesBelow()
        {
            return includesBelow;
        }

        internal bool IsRestricted
        {
            get { return restricted; }
        }

        internal bool Contains(string name)
        {
            return IsVariable(name) || TakesUnit(name);
        }
    }
}
