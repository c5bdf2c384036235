namespace NormeNia
{
    /// <summary>
    /// The kinds of item a backup set can hold.
    /// </summary>
    internal static class BackupItemType
    {
        internal const int File = 0;
        internal const int Directory = 1;
    }
}
