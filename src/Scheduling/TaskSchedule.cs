/*
 * Holds one backup schedule: whether it is enabled, its start time, optional repeats within the
 * day, and a RecurrencePattern that picks due dates. The string constructor and Serialize convert
 * it to and from ';'-separated name/value pieces, and Clone goes through that text. GetNextRunTime
 * combines the pattern's next due date with the start and repeat times. GetEarliestNextRun takes
 * the minimum over enabled schedules, and DateTime.MaxValue means no run.
 */
using System;
using System.Collections.Generic;

using App.Archiving;
using ArchiveStorage;

namespace Scheduling {
    /// <summary>
    /// Schedule managment
    /// </summary>
    internal class TaskSchedule {
        /// <summary>field separator</summary>
        protected const char FieldSeparator = ';';
        private const string EnabledKey = "enabled";
        private const string WakeToRunKey = "wakeToRun";
        private const string IncrementalKey = "incremental";
        private const string StartTimeKey = "startTime";
        private const string RepeatEnabledKey = "repeatEnabled";
        private const string RepeatEveryIntervalKey = "repeatEveryInterval";
        private const string RepeatUntilKey = "repeatUntil";
        private const string FrequencyKey = "frequency";
        private const string AskToRunKey = "askToRun";

        /// <summary>enabled</summary>
        internal bool Enabled = false;
        /// <summary>wake computer to run</summary>
        internal bool WakeToRun = false;
        /// <summary>incremental backup</summary>
        internal bool Incremental = false;
        /// <summary>start time of day</summary>
        internal TimeSpan StartTime;
        /// <summary>enable repeat after the Start </summary>
        internal bool RepeatEnabled = false;
        /// <summary>ask before run</summary>
        internal bool AskToRun = true;
        /// <summary>interval when repeat</summary>
        internal TimeSpan RepeatEveryInterval = new TimeSpan(1, 0, 0);
        /// <summary>stop repeat after this timespan of day</summary>
        internal TimeSpan RepeatUntil = new TimeSpan(23, 59, 0);
        /// <summary>repeat frequency</summary>
        internal RecurrencePattern Frequency = new DailyRecurrence();

        internal TaskSchedule(TimeSpan start) {
            StartTime = start;
        }

        /// <summary>
        /// Frequency is assigned by reference, so both schedules then share one pattern object.
        /// Clone instead rebuilds it from serialized text.
        /// </summary>
        internal void CopyFrom(TaskSchedule src) {
            StartTime = src.StartTime;
            RepeatEnabled = src.RepeatEnabled;
            RepeatEveryInterval = src.RepeatEveryInterval;
            RepeatUntil = src.RepeatUntil;
            Frequency = src.Frequency;
            Enabled = src.Enabled;
            Incremental = src.Incremental;
            AskToRun = src.AskToRun;
            WakeToRun = src.WakeToRun;
        }


        /// <summary>
        /// Pieces that don't split and unknown names are ignored, and missing names keep their
        /// field defaults. A repeated name overwrites the earlier value. bool.Parse throws on text
        /// that isn't a boolean.
        /// </summary>
        internal TaskSchedule(string str) {
            string[] Arr = str.Split(FieldSeparator);
            foreach (string V in Arr) {
                string N, A;
                if (KeyValueParser.GetNameValueExpressionParts(V, out N, out A)) {
                    if (N == Messages.hsq()) {
                        Enabled = bool.Parse(A);
                    } else if (N == Messages.inu()) {
                        AskToRun = bool.Parse(A);
                    } else if (N == Messages.hlu()) {
                        Incremental = bool.Parse(A);
                    } else if (N == Messages.inv()) {
                        WakeToRun = bool.Parse(A);
                    } else if (N == Messages.inw()) {
                        StartTime = KeyValueParser.ParseTimeOfDay(A);
                    } else if (N == Messages.inx()) {
                        RepeatEnabled = bool.Parse(A);
                    } else if (N == Messages.iny()) {
                        RepeatEveryInterval = KeyValueParser.ParseTimeOfDay(A);
                        // A zero interval is replaced by one hour, which keeps the repeat step
                        // positive.
                        if (RepeatEveryInterval == new TimeSpan(0, 0, 0)) {
                            RepeatEveryInterval = new TimeSpan(1, 0, 0);
                        }
                    } else if (N == Messages.inz()) {
                        RepeatUntil = KeyValueParser.ParseTimeOfDay(A);
                    } else if (N == Messages.ioa()) {
                        Frequency = RecurrencePattern.Parse(A);
                    }
                }
            }
        }

        /// <summary>
        /// Fields are written in a fixed order, each value after its name from Messages, and
        /// Frequency.Serialize() comes last.
        /// </summary>
        internal string Serialize() {
            string Ret = string.Concat(
                string.Concat(
                string.Concat(
                string.Concat(
                string.Concat(
                string.Concat(
                string.Concat(
                string.Concat(Messages.hte() + Enabled.ToString(), Messages.iob(), AskToRun.ToString()), Messages.ioc(), Incremental.ToString()), Messages.iod(), WakeToRun.ToString()), Messages.ioe(), KeyValueParser.FormatTimeOfDay(StartTime)), Messages.iof(), RepeatEnabled.ToString()), Messages.iog(), KeyValueParser.FormatTimeOfDay(RepeatEveryInterval)), Messages.ioh(), KeyValueParser.FormatTimeOfDay(RepeatUntil)), Messages.ioi(), Frequency.Serialize());
            return Ret;
        }

        internal string FormatIncremental(bool forPrint) {
            string Ret = BackupArchive.ModeNameFor(Incremental);
            if(forPrint) {
                Ret = TextFormatter.Capitalize(Ret);
            }
            return Ret;
        }

        /// <summary>
        /// Get next time span from start time
        /// </summary>
        internal DateTime GetNextRunTime(DateTime start) {
            DateTime Ret = DateTime.MaxValue;
            DateTime D = Frequency.NextOccurrenceFrom(start.Date);
            // Today counts only when the pattern's next due date from today is today itself.
            if (D == start.Date) {
                if (start.TimeOfDay < StartTime) {
                    Ret = start.Date.Add(StartTime);
                } else if (start.TimeOfDay < RepeatUntil && RepeatEnabled && RepeatEveryInterval.TotalMinutes > 0) {
                    // Dm is the number of intervals elapsed since StartTime. The next step is the
                    // following whole number, and it moves on by one when the time sits exactly on
                    // a step. With StartTime 08:00 and a 60-minute interval, 10:30 gives 2.5 and
                    // step 3, so the result is 11:00. 10:00 gives exactly 2 and also step 3.
                    double Dm = (start.TimeOfDay.TotalMinutes - StartTime.TotalMinutes) / RepeatEveryInterval.TotalMinutes;
                    double Sec = Math.Ceiling(Dm) == Dm ? Dm + 1 : Math.Ceiling(Dm);
                    double M2 = StartTime.TotalMinutes + Sec * RepeatEveryInterval.TotalMinutes;
                    // A step past RepeatUntil is dropped. Ret stays MaxValue, so the next due day
                    // is tried.
                    if (M2 <= RepeatUntil.TotalMinutes) {
                        Ret = start.Date.AddMinutes(M2);
                    }
                }
            }
            if (Ret == DateTime.MaxValue) {
                D = Frequency.NextOccurrenceFrom(start.Date.AddDays(+1));
                // A pattern with no further date returns DateTime.MaxValue, which is later than
                // MaxValue.Date. Ret therefore stays MaxValue instead of StartTime being added
                // past the calendar's end.
                if (D < DateTime.MaxValue.Date) {
                    Ret = D.Add(StartTime);
                }
            }
            return Ret;
        }


        /// <summary>
        /// Only a one-time pattern can expire. It is expired once its date at StartTime is before
        /// start, and every other pattern gives false.
        /// </summary>
        internal bool IsOneTimeExpired(DateTime start) {
            bool Ret = false;

            if(Frequency is OneTimeRecurrence V) {
                Ret = V.Date.Add(StartTime) < start;
            }
            return Ret;
        }

        internal TaskSchedule Clone() {
            return new TaskSchedule(Serialize());
        }

        /// <summary>
        /// Returns DateTime.MaxValue for a null list, an empty list, a list with no enabled
        /// schedule, or one whose schedules have no next run.
        /// </summary>
        internal static DateTime GetEarliestNextRun(List<TaskSchedule> list, DateTime start) {
            DateTime Ret = DateTime.MaxValue;
            if (list == null) return Ret;

            foreach (TaskSchedule V in list) {
                if (V.Enabled) {
                    DateTime D = V.GetNextRunTime(start);
                    if (D < Ret) {
                        Ret = D;
                    }
                }
            }

            return Ret;
        }
        /// <summary>
        /// TaskSchedule doesn't override Equals, so the first entry that is this same instance is
        /// removed. If s is absent, the list is unchanged.
        /// </summary>
        internal static void RemoveSchedule(List<TaskSchedule> list, TaskSchedule s) {
            list.Remove(s);
        }
    }
}
