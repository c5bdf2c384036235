using System;

namespace NormeNia
{
    /// <summary>
    /// The columns a backup-set list can show, one bit each.
    /// </summary>
    [Flags]
    internal enum BackupSetColumns : uint
    {
        InfoColumn = 1,
        BackupSetNameColumn = 2,
        PathColumn = 4,
        StatusColumn = 8,
        LastUpdateTimeColumn = 16,
        BackupSetSizeColumn = 32,
        All = InfoColumn | BackupSetNameColumn | PathColumn | StatusColumn | LastUpdateTimeColumn | BackupSetSizeColumn,
    }
}
