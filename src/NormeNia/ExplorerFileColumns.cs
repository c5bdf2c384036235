using System;

namespace NormeNia
{
    /// <summary>
    /// The optional columns of the explorer's file grids, as flags.
    /// </summary>
    [Flags]
    internal enum ExplorerFileColumns
    {
        All = ~0
    }
}
