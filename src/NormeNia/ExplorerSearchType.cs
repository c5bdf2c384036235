namespace NormeNia
{
    /// <summary>
    /// How the explorer search matches names; the value also indexes the search histories.
    /// </summary>
    internal enum ExplorerSearchType
    {
        Normal,
        WildCards,
        Regex
    }
}
