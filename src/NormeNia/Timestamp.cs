using System;
using System.IO;

namespace NormeNia
{
    /// <summary>
    /// When the program was built: the write time of its assembly file.
    /// </summary>
    internal static class Timestamp
    {
        internal static DateTime BuildAt
        {
            get { return File.GetLastWriteTime(typeof(Timestamp).Assembly.Location); }
        }
    }
}
