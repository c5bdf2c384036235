using System.IO;

namespace App.Archiving
{
    /// <summary>
    /// Writes a fixed text as the payload of an exported side file.
    /// </summary>
    internal class TextEntryWriter : IEntryWriter
    {
        private readonly string text;

        internal TextEntryWriter(string text)
        {
            this.text = text;
        }

        public void WriteTo(StreamWriter writer)
        {
            writer.Write(text);
        }
    }
}
