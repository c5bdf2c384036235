using System;
using System.Drawing;

namespace NormeNia
{
    /// <summary>
    /// One entry of a colour legend: its text, tool tip, current colour and default colour.
    /// </summary>
    internal class LegendItem
    {
        internal Color Color;

        internal readonly Color DefaultColor;

        internal readonly string Text;

        internal readonly string ToolTipText;

        internal LegendItem(string text, string toolTipText, Color defaultColor)
        {
            this.Text = text;
            this.ToolTipText = toolTipText;
            this.DefaultColor = defaultColor;
            this.Color = defaultColor;
        }
    }
}
