/*
 * Formats dates with fixed message patterns and the invariant culture, converts dates to a seconds
 * count, and rounds dates to a multiple of an interval.
 */
using System;
using System.Globalization;

namespace Scheduling
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// Counts whole seconds since DateTime.MinValue from the raw ticks, ignoring Kind. The cast
        /// truncates fractions.
        /// </summary>
        internal static long ToUnixSeconds(this DateTime date)
        {
            return (long)new TimeSpan(date.Ticks).TotalSeconds;
        }

        /// <summary>
        /// Both bounds are exclusive, so years 1, 9998 and 9999 are out of range.
        /// </summary>
        internal static bool IsInSupportedRange(this DateTime date)
        {
            return (date.Year > 1) && (date.Year < 9998);
        }

        internal static string ToFriendlyString(this DateTime date)
        {
            return DateFormatter.FormatLong(date);
        }

        internal static string ToCompactString(this DateTime date)
        {
            return date.ToString(a.Messages.jlr());
        }

        internal static string ToFileStamp(this DateTime date)
        {
            // The date and time parts are joined by a separator message string.
            return date.ToDatePart() + a.Messages.grx() + date.ToTimePart();
        }

        internal static string ToDatePart(this DateTime date)
        {
            return date.ToString(a.Messages.iox(), CultureInfo.InvariantCulture);
        }

        internal static string ToTimePart(this DateTime date)
        {
            return date.ToString(a.Messages.iri(), CultureInfo.InvariantCulture);
        }

        internal static string ToIsoTimestamp(this DateTime date)
        {
            return date.ToString(a.Messages.ivf(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds up to the next multiple of interval counted from DateTime.MinValue, keeping Kind,
        /// and the -1 leaves exact multiples unchanged. With 15 minutes, 10:07 becomes 10:15 and
        /// 10:15 stays. Interval must be positive.
        /// </summary>
        internal static DateTime CeilingTo(this DateTime date, TimeSpan interval)
        {
            return new DateTime(((date.Ticks + interval.Ticks) - 1) / interval.Ticks * interval.Ticks, date.Kind);
        }

        /// <summary>
        /// Rounds down the same way, so with 15 minutes, 10:07 becomes 10:00.
        /// </summary>
        internal static DateTime FloorTo(this DateTime date, TimeSpan interval)
        {
            return new DateTime(date.Ticks / interval.Ticks * interval.Ticks, date.Kind);
        }
    }
}
