using System;

namespace NormeNia
{
    /// <summary>
    /// The operating system, as written at the top of the log.
    /// </summary>
    internal static class OSVersionInfo
    {
        internal static string GetDescription()
        {
            return Environment.OSVersion.VersionString;
        }
    }
}
