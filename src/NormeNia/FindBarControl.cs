using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Find bar for a text box: typed text is searched in the box and the match is selected.
    /// Enter or F3 finds the next match, Shift with them the previous one, Escape closes the bar.
    /// </summary>
    internal class FindBarControl : UserControl
    {
        /// <summary>
        /// Where a new search starts: from the start of the text forwards, or from its end
        /// backwards.
        /// </summary>
        internal enum DefaultPosition
        {
            Start,
            End,
        }

        private readonly TextBox findText = new TextBox();

        private readonly Button previousButton = new Button();

        private readonly Button nextButton = new Button();

        private readonly Button closeButton = new Button();

        /// <summary>
        /// The text box that is searched.
        /// </summary>
        internal TextBoxEx TargetBox;

        internal DefaultPosition StartPosition = DefaultPosition.Start;

        public FindBarControl()
        {
            this.findText.Location = new Point(3, 2);
            this.findText.Size = new Size(200, 20);
            this.findText.TextChanged += this.OnFindTextChanged;
            this.findText.KeyDown += this.OnFindTextKeyDown;

            this.previousButton.Text = "\u25B2";
            this.previousButton.Location = new Point(206, 1);
            this.previousButton.Size = new Size(26, 22);
            this.previousButton.Click += (sender, e) => this.FindNext(false);

            this.nextButton.Text = "\u25BC";
            this.nextButton.Location = new Point(234, 1);
            this.nextButton.Size = new Size(26, 22);
            this.nextButton.Click += (sender, e) => this.FindNext(true);

            this.closeButton.Text = "\u2715";
            this.closeButton.Size = new Size(26, 22);
            this.closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.closeButton.Click += (sender, e) => this.ShowBar(false);

            this.Controls.Add(this.findText);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.closeButton);
            this.Size = new Size(400, 25);
            this.closeButton.Location = new Point(this.ClientSize.Width - 29, 1);
        }

        internal void AddVisibilityChangedHandler(EventHandler visibilityChanged)
        {
            this.VisibleChanged += visibilityChanged;
        }

        internal void RemoveVisibilityChangedHandler(EventHandler visibilityChanged)
        {
            this.VisibleChanged -= visibilityChanged;
        }

        /// <summary>
        /// Shows or hides the bar; a shown bar takes the focus for typing.
        /// </summary>
        internal void ShowBar(bool show)
        {
            this.Visible = show;
            if (show)
            {
                this.findText.Focus();
                this.findText.SelectAll();
            }
            else if (this.TargetBox != null)
            {
                this.TargetBox.Focus();
            }
        }

        /// <summary>
        /// Keys of the host window: Ctrl+F opens the bar, F3 finds again, Escape closes it.
        /// </summary>
        internal void HandleKey(KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F)
            {
                this.ShowBar(true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F3)
            {
                this.FindNext(!e.Shift);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape && this.Visible)
            {
                this.ShowBar(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hides the bar.
        /// </summary>
        internal void HideBar()
        {
            this.ShowBar(false);
        }

        private void OnFindTextChanged(object sender, EventArgs e)
        {
            if (this.TargetBox == null)
            {
                return;
            }

            // A changed text is searched again from the default position.
            int start = this.StartPosition == DefaultPosition.End ? this.TargetBox.TextLength : 0;
            this.Find(start, this.StartPosition == DefaultPosition.Start);
        }

        private void OnFindTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.FindNext(!e.Shift);
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.ShowBar(false);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// With the end as default position "next" goes towards older text, i.e. backwards.
        /// </summary>
        private void FindNext(bool next)
        {
            if (this.TargetBox == null)
            {
                return;
            }

            bool forward = this.StartPosition == DefaultPosition.End ? !next : next;
            int start = forward ? this.TargetBox.SelectionStart + this.TargetBox.SelectionLength : this.TargetBox.SelectionStart;
            this.Find(start, forward);
        }

        private void Find(int start, bool forward)
        {
            string pattern = this.findText.Text;
            string text = this.TargetBox.Text;
            if (pattern.Length == 0 || text.Length == 0)
            {
                this.findText.BackColor = SystemColors.Window;
                return;
            }

            int index;
            if (forward)
            {
                index = text.IndexOf(pattern, Math.Min(start, text.Length), StringComparison.CurrentCultureIgnoreCase);
                if (index < 0)
                {
                    index = text.IndexOf(pattern, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            else
            {
                index = start > 0 ? text.LastIndexOf(pattern, Math.Min(start, text.Length) - 1, StringComparison.CurrentCultureIgnoreCase) : -1;
                if (index < 0)
                {
                    index = text.LastIndexOf(pattern, StringComparison.CurrentCultureIgnoreCase);
                }
            }

            // A text that is not found is shown on a light red field.
            this.findText.BackColor = index < 0 ? Color.MistyRose : SystemColors.Window;
            if (index >= 0)
            {
                // The match stays marked while the focus is in the find box.
                this.TargetBox.HideSelection = false;
                this.TargetBox.Select(index, pattern.Length);
                this.TargetBox.ScrollToCaret();
            }
        }
    }
}
