using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Button that opens a drop-down menu of commands under itself.
    /// </summary>
    internal class MenuButtonControl : UserControl
    {
        private readonly Button button = new Button();

        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public MenuButtonControl()
        {
            this.button.Dock = DockStyle.Fill;
            this.button.AutoSize = true;
            this.button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button.UseVisualStyleBackColor = true;
            this.button.Click += this.OnButtonClick;
            this.menu.ShowItemToolTips = true;
            this.Controls.Add(this.button);
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// The caption; a drop-down arrow is drawn after it.
        /// </summary>
        internal string MenuButtonText
        {
            get { return this.button.Text.TrimEnd(' ', '\u25BE'); }
            set { this.button.Text = value + " \u25BE"; }
        }

        internal Color DropDownColor
        {
            get { return this.menu.BackColor; }
            set { this.menu.BackColor = value; }
        }

        internal void AddItem(string text, string toolTipText, EventHandler handler)
        {
            this.AddItem(text, toolTipText, handler, null);
        }

        /// <summary>
        /// Adds a command; the tag travels with the menu item to the handler's sender.
        /// </summary>
        internal void AddItem(string text, string toolTipText, EventHandler handler, string tag)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, handler);
            item.ToolTipText = toolTipText;
            item.Tag = tag;
            this.menu.Items.Add(item);
        }

        internal void AddSeparator()
        {
            this.menu.Items.Add(new ToolStripSeparator());
        }

        internal void ClearItems()
        {
            this.menu.Items.Clear();
        }

        internal void SetItemEnabled(string text, bool enabled)
        {
            foreach (ToolStripItem item in this.menu.Items)
            {
                if (item.Text == text)
                {
                    item.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Puts the tool tip on the button itself, which covers the whole control.
        /// </summary>
        internal void SetToolTip(ToolTip toolTip, string text)
        {
            toolTip.SetToolTip(this.button, text);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return this.button.GetPreferredSize(proposedSize);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            this.menu.Show(this.button, new Point(0, this.button.Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.menu.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
