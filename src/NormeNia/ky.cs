namespace NormeNia
{
    /// <summary>
    /// Cell text and tool tip for a verify result; no result shows nothing.
    /// </summary>
    internal static class ky
    {
        internal static string fkl(FileVerifyResult result)
        {
            return result == FileVerifyResult.None ? string.Empty : result.ToString();
        }

        internal static string fkm(FileVerifyResult result)
        {
            return fkl(result);
        }
    }
}
