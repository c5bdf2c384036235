using System;
using System.Globalization;

namespace Scheduling
{
    /// <summary>
    /// Date, time and elapsed-time texts for the log, the grids and the saved schedules.
    /// </summary>
    internal static class DateFormatter
    {
        private const string DayFormat = "yyyy-MM-dd";

        /// <summary>
        /// A day as ToIsoDateString writes it (the day of a one-time schedule).
        /// </summary>
        internal static DateTime ParseDay(string day)
        {
            return DateTime.ParseExact(day, DayFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An elapsed time as a clock: hours:minutes:seconds, the hours running past 24. Without
        /// alwaysShowHours a time under one hour shows as minutes:seconds.
        /// </summary>
        internal static string toClockedTimerFormat(TimeSpan elapsed, bool alwaysShowHours)
        {
            TimeSpan duration = elapsed.Duration();
            string sign = elapsed < TimeSpan.Zero ? "-" : string.Empty;
            long hours = (long)duration.TotalHours;
            if (hours == 0 && !alwaysShowHours)
            {
                return sign + string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}", duration.Minutes, duration.Seconds);
            }

            return sign + string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, duration.Minutes, duration.Seconds);
        }

        /// <summary>
        /// A date and time with seconds, as a file's modified time is shown and exported.
        /// </summary>
        internal static string FormatWithSeconds(object value)
        {
            if (value is DateTime moment)
            {
                return FormatDateTime(moment);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal static string FormatLong(DateTime moment)
        {
            return moment.ToString("f", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A date with the time in hours and minutes.
        /// </summary>
        internal static string Format(object value)
        {
            if (value is DateTime moment)
            {
                return moment.ToString("g", CultureInfo.CurrentCulture);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal static string FormatDate(DateTime moment)
        {
            return moment.ToString("d", CultureInfo.CurrentCulture);
        }

        internal static string FormatDateTime(DateTime moment)
        {
            return moment.ToString("G", CultureInfo.CurrentCulture);
        }

        internal static string FormatTime(DateTime moment)
        {
            return moment.ToString("T", CultureInfo.CurrentCulture);
        }

        internal static string ToIsoDateString(DateTime moment)
        {
            return moment.ToString(DayFormat, CultureInfo.InvariantCulture);
        }
    }
}
