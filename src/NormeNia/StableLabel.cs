using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Label for often-changing status text: painted double-buffered, and a text that does not
    /// change causes no repaint.
    /// </summary>
    internal class StableLabel : Label
    {
        public StableLabel()
        {
            this.DoubleBuffered = true;
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                }
            }
        }
    }
}
