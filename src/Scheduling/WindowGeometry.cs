using System;
using System.Drawing;
using System.Globalization;

namespace Scheduling
{
    /// <summary>
    /// A window's size and position, kept in the view settings as text.
    /// </summary>
    internal class WindowGeometry
    {
        private const char FieldSeparator = ',';

        internal Size Size;

        internal Point Location;

        internal WindowGeometry(Size size, Point location)
        {
            Size = size;
            Location = location;
        }

        /// <summary>
        /// Reads the text written by ToText(): width, height, left and top.
        /// </summary>
        internal WindowGeometry(string text)
        {
            string[] parts = text.Split(FieldSeparator);
            Size = new Size(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
            Location = new Point(int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture));
        }

        internal string ToText()
        {
            return string.Join(FieldSeparator.ToString(), new[]
            {
                Size.Width.ToString(CultureInfo.InvariantCulture),
                Size.Height.ToString(CultureInfo.InvariantCulture),
                Location.X.ToString(CultureInfo.InvariantCulture),
                Location.Y.ToString(CultureInfo.InvariantCulture)
            });
        }
    }
}
