using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Tool tip that stays up long enough to read the program's longer tips, also over inactive
    /// windows.
    /// </summary>
    internal class BetterToolTip : ToolTip
    {
        public BetterToolTip(IContainer container) : base(container)
        {
            this.AutoPopDelay = 30000;
            this.InitialDelay = 500;
            this.ReshowDelay = 100;
            this.ShowAlways = true;
        }
    }
}
