/*
 * Defines the four concrete recurrence patterns that decide which calendar days a task is due on:
 * every day, a single date, chosen weekdays, or chosen days of the month. Each one answers the
 * same RecurrencePattern questions. These are whether a day is due, which due day comes first on
 * or after a date, how many due days fall in a window starting today, and how the pattern
 * describes and serializes itself. The weekly and monthly forms keep their days in a list that
 * RecurrencePattern.Parse fills directly and that AddDayOfWeek or AddDayOfMonth extend without
 * duplicates.
 */
using System;
using System.Collections.Generic;

using Scheduling;

namespace ArchiveStorage {
    /// <summary>
    /// Every day matches. The next occurrence is the given date with its time dropped, and a window
    /// of n days holds n occurrences.
    /// </summary>
    internal class DailyRecurrence : RecurrencePattern {
        internal override bool IsDueOn(DateTime day) {
            return true;
        }

        internal override DateTime NextOccurrenceFrom(DateTime day) {
            return day.Date;
        }

        internal override int CountOccurrences(int days) {
            return days;
        }

        internal override string GetDetails() {
            return string.Empty;
        }
        internal override string GetTypeName() {
            return Messages.ioj();
        }
        internal override string Serialize() {
            return Messages.ioj();
        }
    }

    internal class OneTimeRecurrence : RecurrencePattern {
        /// <summary>seperator</summary>
        private const char Separator = '%';
        /// <summary>
        /// IsDueOn compares this against a day's midnight, so a value that carries a time of day
        /// never matches.
        /// </summary>
        internal DateTime Date;
        internal DateTime EndDate = DateTime.MaxValue;

        internal OneTimeRecurrence() {
        }

        internal override bool IsRecurring {
            get { return false; }
        }
        internal override bool IsDueOn(DateTime day) {
            return day.Date == Date;
        }

        /// <summary>
        /// Returns MaxValue once the date has passed, and GetNextRunTime treats that as no further
        /// run. A date still ahead is returned even when it lies far beyond day.
        /// </summary>
        internal override DateTime NextOccurrenceFrom(DateTime day) {
            if (Date < day.Date) return DateTime.MaxValue;
            return Date;
        }

        /// <summary>
        /// Counts 1 whenever Date lies before today plus days, including dates already past. With
        /// days 7, a Date six days ahead gives 1 and one seven days ahead gives 0.
        /// </summary>
        internal override int CountOccurrences(int days) {
            DateTime To = Date;
            if (To >= DateTime.Now.Date.AddDays(days)) return 0;
            return 1;
        }
        internal override string GetDetails() {
            return DateFormatter.ToIsoDateString(Date);
        }
        internal override string GetTypeName() {
            return Messages.kyc();
        }

        internal override string Serialize() {
            string Ret = Messages.kyd() + DateFormatter.ToIsoDateString(Date);
            if (EndDate < DateTime.MaxValue) {
                Ret += Messages.kye() + KeyValueParser.FormatDate(EndDate);
            }
            return Ret;
        }

        /// <summary>
        /// Reads '%'-separated name/value pieces. Pieces that don't split and unrecognized names
        /// are ignored, which leaves Date at its default and EndDate at MaxValue.
        /// </summary>
        internal OneTimeRecurrence(string str) {
            foreach (string V in str.Split(new char[] { '%' })) {
                string N, A;
                if (KeyValueParser.GetNameValueExpressionParts(V, out N, out A)) {
                    if (N == Messages.kyf()) {
                        Date = DateFormatter.ParseDay(A);
                    } else if (N == Messages.kyg()) {
                        EndDate = KeyValueParser.ParseDate(A);
                    }
                }
            }
        }
    }

    internal class WeeklyRecurrence : RecurrencePattern {

        internal override bool IsDueOn(DateTime day) {
            return DaysOfWeek.Contains(day.DayOfWeek);
        }

        /// <summary>
        /// Tries the given date and the six after it. Seven days cover every weekday, so only an
        /// empty DaysOfWeek gives MaxValue.
        /// </summary>
        internal override DateTime NextOccurrenceFrom(DateTime day) {
            for (int L = 0; L < 7; L++) {
                DateTime D = day.Date.AddDays(L);
                if (DaysOfWeek.Contains(D.DayOfWeek)) {
                    return D;
                }
            }
            return DateTime.MaxValue;
        }

        /// <summary>
        /// Counts matching weekdays over days days starting today. With Monday and Friday selected,
        /// days 7 gives 2, and days of zero or less gives 0.
        /// </summary>
        internal override int CountOccurrences(int days) {
            int Ret = 0;
            for (int L = 0; L < days; L++) {
                DateTime D = DateTime.Now.Date.AddDays(L);
                if (DaysOfWeek.Contains(D.DayOfWeek)) {
                    Ret++;
                }
            }
            return Ret;
        }
        internal void AddDayOfWeek(DayOfWeek widx) {
            if (!DaysOfWeek.Contains(widx)) {
                DaysOfWeek.Add(widx);
            }
        }
        /// <summary>
        /// Adds Messages.giv() before an entry whenever the text built so far isn't empty, then
        /// appends the entry's ToString text.
        /// </summary>
        internal override string GetDetails() {
            string Ret = Messages.ghy();
            foreach (DayOfWeek D in DaysOfWeek) {
                if (!string.IsNullOrEmpty(Ret)) {
                    Ret += Messages.giv();
                }
                Ret += D.ToString();
            }
            return Ret;
        }
        internal override string GetTypeName() {
            return Messages.iok();
        }

        internal override string Serialize() {
            return Messages.kyh() + GetDetails();
        }
        internal List<DayOfWeek> DaysOfWeek = new List<DayOfWeek>();
    }

    internal class MonthlyRecurrence : RecurrencePattern {
        internal override bool IsDueOn(DateTime day) {
            return DaysOfMonth.Contains(day.Day);
        }

        /// <summary>
        /// Scans 62 days from the given date, which always reaches every day number from 1 to 31.
        /// Numbers outside that range never match and give MaxValue.
        /// </summary>
        internal override DateTime NextOccurrenceFrom(DateTime day) {
            for (int L = 0; L < 31 * 2; L++) {
                DateTime D = day.Date.AddDays(L);
                if (DaysOfMonth.Contains(D.Day)) {
                    return D;
                }
            }
            return DateTime.MaxValue;
        }

        internal override int CountOccurrences(int days) {
            int Ret = 0;
            for (int L = 0; L < days; L++) {
                DateTime D = DateTime.Now.Date.AddDays(L);
                if (DaysOfMonth.Contains(D.Day)) {
                    Ret++;
                }
            }
            return Ret;
        }

        internal void AddDayOfMonth(int idx) {
            if (!DaysOfMonth.Contains(idx)) DaysOfMonth.Add(idx);
        }
        internal override string GetDetails() {
            string Ret = Messages.ghy();
            foreach (int D in DaysOfMonth) {
                if (!string.IsNullOrEmpty(Ret)) {
                    Ret += Messages.giv();
                }
                Ret += D.ToString();
            }
            return Ret;
        }
        internal override string GetTypeName() {
            return Messages.iol();
        }
        internal override string Serialize() {
            return Messages.kyi() + GetDetails();
        }
        internal List<int> DaysOfMonth = new List<int>();
    }
}
