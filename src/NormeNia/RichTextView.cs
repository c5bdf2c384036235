using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Shows a read-only text, such as a help page; rich text is shown formatted.
    /// </summary>
    internal class RichTextView : View
    {
        private readonly RichTextBox textBox;

        public RichTextView()
        {
            this.textBox = new RichTextBox();
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.ReadOnly = true;
            this.textBox.BackColor = System.Drawing.SystemColors.Window;

            this.Controls.Add(this.textBox);
            this.ClientSize = new System.Drawing.Size(600, 500);
            this.Load += this.OnViewLoad;
        }

        /// <summary>
        /// The text shown.
        /// </summary>
        internal string DisplayText
        {
            get { return this.textBox.Text; }
            set
            {
                if (value != null && value.StartsWith(@"{\rtf", StringComparison.Ordinal))
                {
                    this.textBox.Rtf = value;
                }
                else
                {
                    this.textBox.Text = value ?? string.Empty;
                }
            }
        }

        private void OnViewLoad(object sender, EventArgs e)
        {
            this.InitializeView();
        }
    }
}
