using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Drop-down of on/off items, one bit each; ClickableItemState holds the bits of the items
    /// that are on.
    /// </summary>
    internal class ColumnsPopup : ContextMenuStrip
    {
        private Control anchorControl;

        internal new event EventHandler ItemClicked;

        internal void AddClickableItem(uint itemBit, string text, string toolTipText)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Tag = itemBit;
            item.ToolTipText = toolTipText;
            item.CheckOnClick = true;
            item.CheckedChanged += this.OnItemCheckedChanged;
            this.Items.Add(item);
        }

        /// <summary>
        /// The popup opens under this control.
        /// </summary>
        internal void AddToolStripItem(Button button)
        {
            this.anchorControl = button;
        }

        internal uint ClickableItemState
        {
            get
            {
                uint state = 0;
                foreach (ToolStripItem item in this.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null && menuItem.Checked && menuItem.Tag is uint)
                    {
                        state |= (uint)menuItem.Tag;
                    }
                }

                return state;
            }
            set
            {
                foreach (ToolStripItem item in this.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null && menuItem.Tag is uint)
                    {
                        menuItem.CheckedChanged -= this.OnItemCheckedChanged;
                        menuItem.Checked = (value & (uint)menuItem.Tag) != 0;
                        menuItem.CheckedChanged += this.OnItemCheckedChanged;
                    }
                }
            }
        }

        internal void ShowToolTips(bool show)
        {
            this.ShowItemToolTips = show;
        }

        /// <summary>
        /// Opens the popup under its anchor control, or at the mouse when it has none.
        /// </summary>
        internal void Show(Form owner)
        {
            if (this.anchorControl != null)
            {
                this.Show(this.anchorControl, new Point(0, this.anchorControl.Height));
            }
            else
            {
                this.Show(Cursor.Position);
            }
        }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            // Toggling an item keeps the popup open, so several columns can be switched at once.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        private void OnItemCheckedChanged(object sender, EventArgs e)
        {
            this.ItemClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
