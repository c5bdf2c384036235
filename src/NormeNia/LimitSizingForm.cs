using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Dialog that cannot be made smaller than its designed size nor larger than the screen it
    /// is shown on.
    /// </summary>
    public class LimitSizingForm : BaseForm
    {
        protected override void OnLoad(EventArgs e)
        {
            if (this.MinimumSize.IsEmpty)
            {
                this.MinimumSize = this.Size;
            }

            Rectangle area = Screen.GetWorkingArea(this);
            this.MaximumSize = new Size(
                Math.Max(area.Width, this.MinimumSize.Width),
                Math.Max(area.Height, this.MinimumSize.Height));

            base.OnLoad(e);
        }
    }
}
