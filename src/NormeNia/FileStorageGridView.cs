using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// The storage places the program knows (volumes, shares, mapped drives), one per row; each
    /// row keeps its resource in its Tag. Double-clicking a row edits the resource.
    /// </summary>
    internal class FileStorageGridView : BetterGridView
    {
        private int nameColumn = -1;
        private int typeColumn = -1;

        /// <summary>
        /// Builds the columns; the rows come with Update.
        /// </summary>
        internal void SetDataSource()
        {
            this.Rows.Clear();
            this.Columns.Clear();
            GridColumns.AddNameColumn(this, ref this.nameColumn);
            GridColumns.AddTypeColumn(this, ref this.typeColumn);
        }

        /// <summary>
        /// Lists the resources again. With reset the first row becomes current, otherwise the
        /// resource that was current stays current.
        /// </summary>
        internal void Update(bool reset)
        {
            MountTarget current = reset ? null : this.GetStorageFromSelectedRow();

            this.Rows.Clear();
            foreach (MountTarget storage in AppContext.backupManager.GetResources())
            {
                int row = this.Rows.Add();
                this.Rows[row].Tag = storage;
                this.Rows[row].Cells[this.nameColumn].Value = storage.GetDisplayName();
                this.Rows[row].Cells[this.nameColumn].ToolTipText = storage.GetPath();
                this.Rows[row].Cells[this.typeColumn].Value = storage.GetTypeName();
            }

            if (current != null)
            {
                this.SetCurrentRowFromSelectedStorage(current);
            }
            else if (this.RowCount > 0)
            {
                this.CurrentCell = this.Rows[0].Cells[this.nameColumn];
            }
        }

        internal MountTarget GetStorageFromSelectedRow()
        {
            return this.CurrentRow?.Tag as MountTarget;
        }

        /// <summary>
        /// Makes the row of the resource current: the same object, or one for the same place.
        /// </summary>
        internal void SetCurrentRowFromSelectedStorage(MountTarget storage)
        {
            this.SelectTaggedRow(storage, tag => storage.IsSamePlace((MountTarget)tag), this.nameColumn);
        }

        /// <summary>
        /// Removes the current resource when no backup set or item uses it.
        /// </summary>
        internal void Remove()
        {
            MountTarget storage = this.GetStorageFromSelectedRow();
            if (storage != null && !AppContext.backupManager.IsResourceInUse(storage) && AppContext.backupManager.RemoveResource(storage))
            {
                AppContext.SaveSystemReport();
                this.Update(true);
            }
            else
            {
                AppContext.BeepOnWarning(true);
            }
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex < 0)
            {
                return;
            }

            MountTarget storage = this.GetStorageFromSelectedRow();
            Form dialog = null;
            if (storage is NetworkResource volume)
            {
                dialog = new EditVolumeDialog { Volume = volume };
            }
            else if (storage is NetworkShare share)
            {
                dialog = new EditNetworkShareDialog { Share = share };
            }
            else if (storage is MappedDrive drive)
            {
                dialog = new EditMappedDriveDialog { Drive = drive };
            }

            if (dialog != null)
            {
                using (dialog)
                {
                    if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
                    {
                        this.Update(false);
                    }
                }
            }
        }
    }
}
