using System;

namespace NormeNia
{
    /// <summary>
    /// The optional columns of the explorer's file grids, as flags; each flag is the position of
    /// its variable in the extra columns dialog.
    /// </summary>
    [Flags]
    internal enum ExplorerFileColumns
    {
        Type = 1,
        Size = 2,
        Modified = 4,
        All = ~0
    }
}
