using System;
using System.Windows.Forms;

namespace Scheduling
{
    /// <summary>
    /// Sizes a combo box's drop-down list to its widest item.
    /// </summary>
    internal static class ComboHelper
    {
        /// <summary>
        /// Widens the drop-down list to the widest item text, leaving room for the scroll bar when
        /// the list scrolls; it never gets narrower than the box.
        /// </summary>
        internal static void MeasureBiggestItem(ComboBox combo)
        {
            int width = 0;
            foreach (object item in combo.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(combo.GetItemText(item), combo.Font).Width);
            }

            if (combo.Items.Count > combo.MaxDropDownItems)
            {
                width += SystemInformation.VerticalScrollBarWidth;
            }

            combo.DropDownWidth = Math.Max(combo.Width, width);
        }
    }
}
