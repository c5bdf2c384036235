/*
 * Extension methods that add the backup grid's columns to a BetterGridView, each writing the new
 * column's index back through a ref parameter so callers can keep it for later cell access. Header
 * and tooltip text come from Messages, and each column has a fixed width and alignment. Columns
 * built with the extended flag get an extra tooltip suffix and owner drawing, and SetTooltip
 * assembles those tooltips in a fixed order.
 */
namespace App.Archiving;

using a;
using NormeNia;
using System;
using System.Windows.Forms;

internal static class GridColumns
{
    /// <summary>
    /// Plain-text labels and tooltips are kept as constants. The Add methods below take their own
    /// text from Messages.
    /// </summary>
    internal const string NextBackupLabel = "Next backup";
    internal const string ProgressLabel = "Progress";
    internal const string FreeSpaceLimitLabel = "Free space limit";
    internal const string NextBackupTooltip = "Date/Time of next scheduled backup for this backup set.";
    internal const string ProgressTooltip = "Shows completion percentage of the current backup run.";
    internal const string ArchiveTypeTooltip = "Type of archive (Silo/Folder/Zip) created by backup runs.";
    internal const string FreeSpaceLimitTooltip = "Free space on backup drive must exceed this limit, or backups will not occur.";
    internal const string AvailableFreeSpaceTooltip = "Available free space on backup drive.";
    internal const string ArchiveSizeTooltip = "Total space used by archive files for this backup set.";
    internal const string UncompressedSizeTooltip = "Size of uncompressed file in bytes, KB, or MB.";

    internal static void AddNameColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hjw(), 200, Messages.hjx()); }
    /// <summary>
    /// The tooltip is two message parts on separate lines. Its first part is the same text
    /// AddTypeColumn uses on its own.
    /// </summary>
    internal static void AddProgressColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hjy(), 85, Messages.hbu() + Environment.NewLine + Messages.hjz(), DataGridViewContentAlignment.MiddleCenter); }
    internal static void AddTypeColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hka(), 200, Messages.hbu(), DataGridViewContentAlignment.MiddleCenter); }
    internal static void AddFreeSpaceColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hbp(), 100, Messages.hbq()); }

    /// <summary>
    /// Builds the column directly rather than through AddColumn, fixing its width at 100 with no
    /// auto-size and a 60 minimum. It returns the column so callers can change it later, for
    /// example its Visible state.
    /// </summary>
    internal static BackupColumn AddToggleColumn(this BetterGridView grid, ref int index, bool visible)
    {
        var column = new BackupColumn { Width = 100, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, MinimumWidth = 60, HeaderText = Messages.hbr(), ToolTipText = Messages.hbs(), Visible = visible };
        index = grid.Columns.Add(column);
        return column;
    }

    internal static void AddSizeColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkb(), 200, Messages.hkc()); grid.Columns[index].MinimumWidth = 100; }
    /// <summary>
    /// The column is not user-resizable, so its width stays at 100.
    /// </summary>
    internal static void AddFixedColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkd(), 100, Messages.hke()); grid.Columns[index].Resizable = DataGridViewTriState.False; }

    internal static void AddStatusColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkf(), 100, Messages.hkg(), DataGridViewContentAlignment.MiddleCenter); }

    internal static void AddStateColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkh(), 100, Messages.hkg(), DataGridViewContentAlignment.MiddleCenter); }

    internal static void AddCheckColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hki(), 60, Messages.hkj(), false); }
    internal static void AddIconColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkk(), 60, Messages.hkl(), DataGridViewContentAlignment.MiddleCenter); }
    /// <summary>
    /// Adds nothing unless debugging is enabled. In that case index keeps whatever value the caller
    /// passed in, so it must not be treated as a valid column index.
    /// </summary>
    internal static void AddOptionalColumn(this BetterGridView grid, ref int index) { if (AppContext.IsDebugEnabled) { index = grid.AddColumn(Messages.hkm(), 60, Messages.hkn(), false); } }
    /// <summary>
    /// The column is excluded from fill sizing and is not resizable, so it keeps its 110 width.
    /// </summary>
    internal static void AddLockedColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hko(), 110, Messages.hkp()); grid.SetColumnFill(index, false); grid.Columns[index].Resizable = DataGridViewTriState.False; }
    internal static void AddDateColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hkq(), 200, Messages.hkr(), DataGridViewContentAlignment.MiddleCenter); }
    internal static void AddDurationColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hks(), 100, Messages.hkt(), DataGridViewContentAlignment.MiddleCenter); }
    internal static void AddButtonColumn(this BetterGridView grid, ref int index) { index = grid.AddColumn(Messages.hku(), 60, DataGridViewContentAlignment.MiddleCenter); grid.SetColumnToolTip(index, Messages.hkv()); }

    /// <summary>
    /// With extended set, the column is owner-drawn and its tooltip gains an extra suffix.
    /// </summary>
    internal static void AddVisibilityColumn(this BetterGridView grid, ref int index, bool extended = false)
    {
        index = grid.AddTextColumn(Messages.hkw(), 100);
        grid.SetTooltip(index, Messages.hkx(), extended);
        if (extended) { grid.SetOwnerDrawCol(index); }
    }

    /// <summary>
    /// Adds a header-less 20-pixel image column that is left out of fill sizing. AddImageColumn
    /// does the same with a tooltip supplied by the caller.
    /// </summary>
    internal static void AddSelectorColumn(this BetterGridView grid, ref int index) { index = grid.AddImageCellColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal); grid.SetColumnFill(index, false); grid.SetColumnToolTip(index, Messages.hky()); }
    internal static void AddCountColumn(this BetterGridView grid, ref int index, bool extended = false) { index = grid.AddTextColumn(Messages.hkz(), 100); grid.SetTooltip(index, Messages.hla(), extended); if (extended) { grid.SetOwnerDrawCol(index); } }

    /// <summary>
    /// Overwrites any existing tooltip with the base text, then the extended suffix when requested,
    /// then a final suffix appended in every case.
    /// </summary>
    internal static void SetTooltip(this BetterGridView grid, int index, string tooltip, bool extended)
    {
        DataGridViewColumn column = grid.Columns[index];
        column.ToolTipText = tooltip;
        if (extended) { column.ToolTipText += Messages.hlb(); }
        column.ToolTipText += Messages.gmv();
    }

    internal static void AddImageColumn(this BetterGridView grid, ref int index, string tooltip) { index = grid.AddImageCellColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal); grid.SetColumnFill(index, false); grid.SetColumnToolTip(index, tooltip); }
    /// <summary>
    /// The grid is not used. The lookup is by the entry's extension in the shared icon cache.
    /// </summary>
    internal static FileTypeInfo GetColumnInfo(this BetterGridView grid, FileEntry entry) { return AppContext.iconCache.GetEntry(entry.GetExtension()); }
}
