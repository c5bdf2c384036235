using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Multiline text box for a growing log: lines are appended without losing the place the
    /// user is reading, and a bulk load is added in one go.
    /// </summary>
    internal class TextBoxEx : TextBox
    {
        private StringBuilder bulkText;

        /// <summary>
        /// Switches word wrap; only a wrapped box drops its horizontal scroll bar.
        /// </summary>
        internal void SetWordWrap(bool wordWrap)
        {
            this.WordWrap = wordWrap;
            this.ScrollBars = wordWrap ? ScrollBars.Vertical : ScrollBars.Both;
        }

        internal void AddLines(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                this.AddLine(line);
            }
        }

        /// <summary>
        /// Appends one line. During a bulk load it is only collected; otherwise the view follows
        /// the new line only when the caret was already at the end.
        /// </summary>
        internal void AddLine(string line)
        {
            if (this.bulkText != null)
            {
                this.bulkText.Append(line).Append(Environment.NewLine);
                return;
            }

            this.AppendLine(line + Environment.NewLine);
        }

        /// <summary>
        /// Starts a bulk load: lines are collected until EndBulkLoad.
        /// </summary>
        internal void BeginBulkLoad()
        {
            this.bulkText = new StringBuilder();
        }

        /// <summary>
        /// Ends a bulk load and adds the collected lines at once.
        /// </summary>
        internal void EndBulkLoad()
        {
            StringBuilder text = this.bulkText;
            this.bulkText = null;
            if (text != null && text.Length > 0)
            {
                this.AppendLine(text.ToString());
            }
        }

        private void AppendLine(string text)
        {
            bool atEnd = this.SelectionStart >= this.TextLength;
            if (atEnd)
            {
                this.AppendText(text);
                return;
            }

            int selectionStart = this.SelectionStart;
            int selectionLength = this.SelectionLength;
            this.AppendText(text);
            this.Select(selectionStart, selectionLength);
            this.ScrollToCaret();
        }
    }
}
