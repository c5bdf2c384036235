using System;

namespace NormeNia
{
    /// <summary>
    /// Carries the column set chosen in a BackupSetColumnsButton.
    /// </summary>
    public class BackupSetColumnsEventArgs : EventArgs
    {
        internal BackupSetColumns Columns;

        internal BackupSetColumnsEventArgs(BackupSetColumns columns)
        {
            this.Columns = columns;
        }
    }
}
