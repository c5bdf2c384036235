using System;
using System.Windows.Forms;

namespace App.Archiving
{
    /// <summary>
    /// Text column of a backup-set grid whose order is set by the grid's own sorting.
    /// </summary>
    internal class BackupColumn : DataGridViewColumn
    {
        public BackupColumn() : base(new DataGridViewTextBoxCell())
        {
            this.SortMode = DataGridViewColumnSortMode.Programmatic;
        }
    }
}
