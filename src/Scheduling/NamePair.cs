/*
 * Holds one mutable pair of strings, a name and a value, both set by the constructor.
 */
namespace Scheduling
{
    internal class NamePair
    {
        internal string Name = string.Empty;
        internal string Value = string.Empty;
        internal NamePair(string e, string m)
        {
            this.Name = e;
            this.Value = m;
        }
    }
}
