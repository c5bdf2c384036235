namespace App.Archiving
{
    /// <summary>
    /// One item noted during an archive run, kept as the text it is stored with in the summary.
    /// </summary>
    internal class ItemRecord
    {
        private readonly string text;

        internal ItemRecord(string text)
        {
            this.text = text;
        }

        internal string GetText()
        {
            return text;
        }
    }
}
