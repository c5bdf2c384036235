using System;
using System.Globalization;

namespace Scheduling
{
    /// <summary>
    /// Writes and reads the name/value fields of the session, the schedules, the retention rules,
    /// the view settings and the archive summaries. A field is the name, Messages.grx() and the
    /// value; the value runs to the end of the field, so it may itself hold nested fields.
    /// </summary>
    internal static class KeyValueParser
    {
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";

        private const string OffsetFormat = @"hh\:mm";

        private static string Separator
        {
            get { return Messages.grx(); }
        }

        internal static string GetNameValueExpression(string name, object value)
        {
            return name + Separator + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits at the first separator; a field without one, or with an empty name, gives false.
        /// </summary>
        internal static bool GetNameValueExpressionParts(string expression, out string name, out string value)
        {
            name = string.Empty;
            value = string.Empty;
            int index = expression.IndexOf(Separator, StringComparison.Ordinal);
            if (index <= 0)
            {
                return false;
            }

            name = expression.Substring(0, index);
            value = expression.Substring(index + Separator.Length);
            return true;
        }

        /// <summary>
        /// A time of day, read back by ParseTimeOfDay.
        /// </summary>
        internal static string FormatTimeOfDay(TimeSpan timeOfDay)
        {
            return timeOfDay.ToString("c", CultureInfo.InvariantCulture);
        }

        internal static TimeSpan ParseTimeOfDay(string timeOfDay)
        {
            return TimeSpan.Parse(timeOfDay, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A duration as a tick count, so any value (TimeSpan.MinValue included) reads back
        /// unchanged through ParseDuration.
        /// </summary>
        internal static string FormatDuration(TimeSpan duration)
        {
            return duration.Ticks.ToString(CultureInfo.InvariantCulture);
        }

        internal static TimeSpan ParseDuration(string duration)
        {
            return TimeSpan.FromTicks(long.Parse(duration, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A time zone offset as a sign and hours:minutes, read back by ParseOffset.
        /// </summary>
        internal static string FormatOffset(TimeSpan offset)
        {
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            return sign + offset.Duration().ToString(OffsetFormat, CultureInfo.InvariantCulture);
        }

        internal static TimeSpan ParseOffset(string offset)
        {
            TimeSpan result = TimeSpan.ParseExact(offset.Substring(1), OffsetFormat, CultureInfo.InvariantCulture);
            return offset[0] == '-' ? result.Negate() : result;
        }

        internal static string FormatDate(DateTime date)
        {
            return date.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
        }

        internal static DateTime ParseDate(string date)
        {
            return DateTime.ParseExact(date, DateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text after the prefix; callers check the prefix first.
        /// </summary>
        internal static string GetValue(string line, string prefix)
        {
            return line.Substring(prefix.Length);
        }

        internal static T ParseEnum<T>(string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.Trim());
        }

        /// <summary>
        /// Escapes free text so that it holds none of the separators the surrounding formats
        /// split on (name/value, field, section, line); Unescape undoes it.
        /// </summary>
        internal static string Escape(string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }

        internal static string Unescape(string escaped)
        {
            return Uri.UnescapeDataString(escaped);
        }
    }
}
