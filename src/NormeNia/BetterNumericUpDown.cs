using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Numeric box that selects its whole text when entered and moves one step per wheel notch.
    /// </summary>
    internal class BetterNumericUpDown : NumericUpDown
    {
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            this.Select(0, this.Text.Length);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            HandledMouseEventArgs handled = e as HandledMouseEventArgs;
            if (handled != null)
            {
                handled.Handled = true;
            }

            if (e.Delta > 0)
            {
                this.UpButton();
            }
            else if (e.Delta < 0)
            {
                this.DownButton();
            }
        }
    }
}
