using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Checked list box that shows the full text of the item under the mouse as a tool tip, and
    /// that can be locked without losing its tool tips and scrolling.
    /// </summary>
    internal class ToolTipCheckedListBox : CheckedListBox
    {
        private readonly ToolTip itemToolTip = new ToolTip();

        private int toolTipIndex = -1;

        private bool itemsEnabled = true;

        /// <summary>
        /// A locked list keeps scrolling and tool tips but ignores checks and greys its text.
        /// </summary>
        internal void SetEnabled(bool enabled)
        {
            this.itemsEnabled = enabled;
            this.ForeColor = enabled ? SystemColors.WindowText : SystemColors.GrayText;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (!this.itemsEnabled)
            {
                ice.NewValue = ice.CurrentValue;
            }

            base.OnItemCheck(ice);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int index = this.IndexFromPoint(e.Location);
            if (index != this.toolTipIndex)
            {
                this.toolTipIndex = index;
                string text = index >= 0 && index < this.Items.Count ? this.GetItemText(this.Items[index]) : string.Empty;
                this.itemToolTip.SetToolTip(this, text);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.toolTipIndex = -1;
            this.itemToolTip.SetToolTip(this, string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.itemToolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
