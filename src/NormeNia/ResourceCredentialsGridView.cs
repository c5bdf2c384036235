using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;

namespace NormeNia
{
    /// <summary>
    /// The stored network logins, one per row by the server or share they are for; each row keeps
    /// its credential in its Tag and shows the user name as the cell's tool tip.
    /// </summary>
    internal class ResourceCredentialsGridView : BetterGridView
    {
        private int nameColumn = -1;

        /// <summary>
        /// Builds the columns; the rows come with SetCells.
        /// </summary>
        internal void DisplayCells()
        {
            this.Rows.Clear();
            this.Columns.Clear();
            GridColumns.AddNameColumn(this, ref this.nameColumn);
        }

        /// <summary>
        /// Lists the credentials; keepSelection keeps the current one current, sortByName orders
        /// the rows by name and scrollToCurrent brings the current row into view.
        /// </summary>
        internal void SetCells(List<Credential> credentials, bool keepSelection, bool sortByName, bool scrollToCurrent)
        {
            Credential current = keepSelection ? this.GetSelectedCell() : null;

            IEnumerable<Credential> list = sortByName ? credentials.OrderBy(credential => credential.Name, StringComparer.CurrentCultureIgnoreCase) : (IEnumerable<Credential>)credentials;

            this.Rows.Clear();
            foreach (Credential credential in list)
            {
                int row = this.Rows.Add();
                this.Rows[row].Tag = credential;
                this.Rows[row].Cells[this.nameColumn].Value = credential.Name;
                this.Rows[row].Cells[this.nameColumn].ToolTipText = credential.UserName;
            }

            if (current != null)
            {
                this.SelectCellPosition(current);
            }

            if (scrollToCurrent)
            {
                this.ScrollToCurrentCell(false);
            }
        }

        internal Credential GetSelectedCell()
        {
            return this.CurrentRow?.Tag as Credential;
        }

        /// <summary>
        /// Makes the credential's row current: the same object, or one with the same name.
        /// </summary>
        internal void SelectCellPosition(Credential credential)
        {
            this.SelectTaggedRow(credential, tag => string.Compare(((Credential)tag).Name, credential.Name, true) == 0, this.nameColumn);
        }
    }
}
