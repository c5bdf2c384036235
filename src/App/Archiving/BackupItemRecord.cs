namespace App.Archiving
{
    /// <summary>
    /// An item that failed during a backup run: its kind, its path and the reason. The stored
    /// text joins the three, reason last, so a reason may hold any character.
    /// </summary>
    internal class BackupItemRecord : ItemRecord
    {
        private const char FieldSeparator = '|';

        // Item kind (BackupItemType)
        internal readonly int ItemType;
        // Item path
        internal readonly string ItemPath;
        // Failure reason
        internal readonly string Reason;

        internal BackupItemRecord(int type, string path, string message)
            : base(type.ToString() + FieldSeparator + path + FieldSeparator + message)
        {
            ItemType = type;
            ItemPath = path;
            Reason = message;
        }

        /// <summary>
        /// Rebuilds a record from its stored text.
        /// </summary>
        internal BackupItemRecord(string text) : base(text)
        {
            string[] fields = text.Split(new[] { FieldSeparator }, 3);
            if (fields.Length == 3 && int.TryParse(fields[0], out int type))
            {
                ItemType = type;
                ItemPath = fields[1];
                Reason = fields[2];
            }
            else
            {
                Reason = text;
            }
        }
    }
}
