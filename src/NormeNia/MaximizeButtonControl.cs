using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Small button that toggles between "maximise" and "restore"; it draws the matching glyph
    /// and tool tip for the current state.
    /// </summary>
    internal class MaximizeButtonControl : UserControl
    {
        private readonly Button button = new Button();

        private readonly ToolTip toolTip = new ToolTip();

        private bool maximized;

        private string maximizeToolTip = string.Empty;

        private string restoreToolTip = string.Empty;

        internal event EventHandler<EventArgs> ButtonClick;

        public MaximizeButtonControl()
        {
            this.button.Dock = DockStyle.Fill;
            this.button.FlatStyle = FlatStyle.Flat;
            this.button.FlatAppearance.BorderSize = 0;
            this.button.Click += this.OnButtonClick;
            this.button.Paint += this.OnButtonPaint;
            this.Controls.Add(this.button);
        }

        internal bool IsMaximized()
        {
            return this.maximized;
        }

        internal void SetToolTips(string maximizeText, string restoreText)
        {
            this.maximizeToolTip = maximizeText;
            this.restoreToolTip = restoreText;
            this.ShowStateToolTip();
        }

        internal void SetToolTips(bool active)
        {
            this.toolTip.Active = active;
        }

        private void ShowStateToolTip()
        {
            this.toolTip.SetToolTip(this.button, this.maximized ? this.restoreToolTip : this.maximizeToolTip);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            this.maximized = !this.maximized;
            this.ShowStateToolTip();
            this.button.Invalidate();
            this.ButtonClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One window frame for "maximise", two overlapping frames for "restore".
        /// </summary>
        private void OnButtonPaint(object sender, PaintEventArgs e)
        {
            Rectangle area = this.button.ClientRectangle;
            int size = Math.Max(6, Math.Min(area.Width, area.Height) - 10);
            int left = (area.Width - size) / 2;
            int top = (area.Height - size) / 2;
            Color color = this.Enabled ? SystemColors.ControlText : SystemColors.GrayText;

            using (Pen pen = new Pen(color))
            {
                if (this.maximized)
                {
                    int small = size * 3 / 4;
                    Rectangle back = new Rectangle(left + size - small, top, small, small);
                    Rectangle front = new Rectangle(left, top + size - small, small, small);
                    e.Graphics.DrawRectangle(pen, back);
                    e.Graphics.FillRectangle(SystemBrushes.Control, front);
                    e.Graphics.DrawRectangle(pen, front);
                    e.Graphics.DrawLine(pen, front.Left, front.Top + 1, front.Right, front.Top + 1);
                }
                else
                {
                    Rectangle frame = new Rectangle(left, top, size, size);
                    e.Graphics.DrawRectangle(pen, frame);
                    e.Graphics.DrawLine(pen, frame.Left, frame.Top + 1, frame.Right, frame.Top + 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
