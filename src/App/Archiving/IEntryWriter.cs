using System.IO;

namespace App.Archiving
{
    /// <summary>
    /// Writes the payload of an exported side file, after its name prefix.
    /// </summary>
    internal interface IEntryWriter
    {
        void WriteTo(StreamWriter writer);
    }
}
