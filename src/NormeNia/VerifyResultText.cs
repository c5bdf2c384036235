namespace NormeNia
{
    /// <summary>
    /// Cell text and tool tip for a verify result; no result shows nothing.
    /// </summary>
    internal static class VerifyResultText
    {
        internal static string CellText(FileVerifyResult result)
        {
            return result == FileVerifyResult.None ? string.Empty : result.ToString();
        }

        internal static string ToolTip(FileVerifyResult result)
        {
            return CellText(result);
        }
    }
}
