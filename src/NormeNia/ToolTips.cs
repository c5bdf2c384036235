namespace NormeNia
{
    /// <summary>
    /// Tool tip texts of the archive explorer. Like the program's other hidden strings, each
    /// answers its own name.
    /// </summary>
    internal static class ToolTips
    {
        internal static string ExplorerEnableEditing
        {
            get { return nameof(ExplorerEnableEditing); }
        }

        internal static string ExplorerEnableQuickLaunch
        {
            get { return nameof(ExplorerEnableQuickLaunch); }
        }

        internal static string TargetSelect
        {
            get { return nameof(TargetSelect); }
        }
    }
}
