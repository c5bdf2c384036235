/*
 * Base type for the recurrence patterns. Parse turns serialized text into the matching subclass,
 * chosen by its leading name.
 */
using System;

using ArchiveStorage;

namespace Scheduling {
    /// <summary>
    /// repeat frequency
    /// </summary>
    internal abstract class RecurrencePattern {
        /// <summary>repeat daily</summary>
        protected const string DailyName = "Daily";
        /// <summary>repeat weekly</summary>
        protected const string WeeklyName = "Weekly";
        /// <summary>repeat monthy</summary>
        protected const string MonthlyName = "Monthly";
        /// <summary>Only run once</summary>
        protected const string OneTimeName = "OneTime";

        internal abstract bool IsDueOn(DateTime day);
        internal abstract DateTime NextOccurrenceFrom(DateTime day);
        internal abstract int CountOccurrences(int days);
        internal abstract string GetDetails();
        internal abstract string GetTypeName();
        internal abstract string Serialize();

        /// <summary>
        /// OneTimeRecurrence overrides this to report false.
        /// </summary>
        internal virtual bool IsRecurring {
            get { return true; }
        }

        internal static RecurrencePattern Parse(string str) {
            RecurrencePattern Ret = null;
            // An exact match selects daily. Otherwise the first matching prefix decides, and any
            // other text throws ApplicationException with the text appended.
            if (str == Messages.ioj()) {
                Ret = new DailyRecurrence();
            } else if (str.StartsWith(Messages.iok())) {
                str = str.Substring(Messages.iok().Length).Trim();
                // Pieces are split on commas without trimming, and blank ones are skipped. Entries
                // are added directly, so duplicates stay. A remainder of "Monday,,Friday" yields
                // two days.
                string[] A = str.Split(',');
                WeeklyRecurrence W = new WeeklyRecurrence();
                Ret = W;
                foreach (string V in A) {
                    if (!string.IsNullOrWhiteSpace(V)) {
                        W.DaysOfWeek.Add(KeyValueParser.ParseEnum<DayOfWeek>(V));
                    }
                }
            } else if (str.StartsWith(Messages.iol())) {
                str = str.Substring(Messages.iol().Length).Trim();
                string[] A = str.Split(',');
                MonthlyRecurrence W = new MonthlyRecurrence();
                Ret = W;
                foreach (string V in A) {
                    if (!string.IsNullOrWhiteSpace(V)) {
                        // int.Parse throws on a non-numeric piece and accepts any integer, even
                        // one that no month has.
                        W.DaysOfMonth.Add(int.Parse(V));
                    }
                }
            } else if (str.StartsWith(Messages.iom())) {
                // The trimmed remainder goes to OneTimeRecurrence's string constructor.
                Ret = new OneTimeRecurrence(str.Substring(Messages.iom().Length).Trim());
            } else {
                throw new ApplicationException(Messages.ion() + str);
            }
            return Ret;
        }
    }
}
