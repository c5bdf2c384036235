using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace App.Archiving
{
    /// <summary>
    /// The program settings (kept in AppContext.settings and in the session's ProgramSettings
    /// line), the highlight colours, and the application-wide events.
    /// </summary>
    internal class AppEvents
    {
        private const char FieldSeparator = '§';
        private const string ShowToolTipsKey = "showToolTips";
        private const string WordWrapKey = "wordWrap";
        private const string AdBarVisibleKey = "adBarVisible";
        private const string CacheSizeKey = "cacheSize";
        private const string ShowDebugInfoKey = "showDebugInfo";
        private const string BeepEnabledKey = "beepEnabled";
        private const string JournalShowsFutureKey = "journalShowsFuture";
        private const string IncludeExampleFiltersKey = "includeExampleFilters";
        private const string BackupQueueThreadKey = "backupQueueThread";
        private const string LastScheduleIntervalKey = "lastScheduleInterval";
        private const string StartupMessageKey = "startupMessage";
        private const string ErrorColorKey = "errorColor";
        private const string WarningColorKey = "warningColor";
        private const string SuccessColorKey = "successColor";
        private const string ReadyColorKey = "readyColor";
        private const string WorkingColorKey = "workingColor";
        private const string BackupSetColumnsKey = "backupSetColumns";

        /// <summary>Highlight of buttons that start an action.</summary>
        internal static readonly Color ActionColor = Color.PaleGreen;

        /// <summary>Highlight of buttons that stop a running job.</summary>
        internal static readonly Color StopColor = Color.LightSalmon;

        /// <summary>Tint of the import button while it cannot be used.</summary>
        internal static readonly Color ImportUnavailable = Color.MistyRose;

        /// <summary>Tint of the cancel button while there is nothing to cancel.</summary>
        internal static readonly Color CancelUnavailable = Color.Gainsboro;

        private static readonly object eventLock = new object();
        private static EventHandler<EventArgs> changed;
        private static EventHandler shareRequested;

        internal bool ShowToolTips = true;

        /// <summary>Word wrap in the log view.</summary>
        internal bool LogWordWrap = false;

        /// <summary>Whether the tip bar is shown.</summary>
        internal bool ShowTipBar = true;

        /// <summary>Memory budget of the archive index and catalog caches, in MB.</summary>
        internal int CacheSizeMB = 256;

        internal bool showDebugInfo = false;

        internal bool BeepEnabled = true;

        internal bool JournalShowsFuture = true;

        internal bool IncludeExampleFilters = true;

        /// <summary>Number of worker threads that run queued backups.</summary>
        internal int BackupQueueThread = 1;

        internal TimeSpan LastScheduleInterval = TimeSpan.FromMinutes(15);

        /// <summary>A text shown on the splash screen at startup; empty for none.</summary>
        internal Notice StartupMessage = new Notice();

        internal DataGridViewCellStyle ErrorStyle = new DataGridViewCellStyle { BackColor = Color.MistyRose };

        internal DataGridViewCellStyle WarningStyle = new DataGridViewCellStyle { BackColor = Color.LemonChiffon };

        /// <summary>Rows whose verify result is a success.</summary>
        internal DataGridViewCellStyle SuccessStyle = new DataGridViewCellStyle { BackColor = Color.Honeydew };

        internal DataGridViewCellStyle ReadyStyle = new DataGridViewCellStyle { BackColor = Color.LightCyan };

        internal DataGridViewCellStyle WorkingStyle = new DataGridViewCellStyle { BackColor = Color.LightYellow };

        /// <summary>The columns the main window's backup-set list shows.</summary>
        internal NormeNia.BackupSetColumns BackupSetColumns = NormeNia.BackupSetColumns.All;

        internal AppEvents()
        {
        }

        /// <summary>
        /// Reads the text written by Serialize(). Unknown keys are skipped; a malformed value throws.
        /// </summary>
        internal AppEvents(string text)
        {
            foreach (string field in text.Split(FieldSeparator))
            {
                if (Scheduling.KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value))
                {
                    if (key == ShowToolTipsKey) ShowToolTips = bool.Parse(value);
                    else if (key == WordWrapKey) LogWordWrap = bool.Parse(value);
                    else if (key == AdBarVisibleKey) ShowTipBar = bool.Parse(value);
                    else if (key == CacheSizeKey) CacheSizeMB = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (key == ShowDebugInfoKey) showDebugInfo = bool.Parse(value);
                    else if (key == BeepEnabledKey) BeepEnabled = bool.Parse(value);
                    else if (key == JournalShowsFutureKey) JournalShowsFuture = bool.Parse(value);
                    else if (key == IncludeExampleFiltersKey) IncludeExampleFilters = bool.Parse(value);
                    else if (key == BackupQueueThreadKey) BackupQueueThread = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (key == LastScheduleIntervalKey) LastScheduleInterval = TimeSpan.FromTicks(long.Parse(value, CultureInfo.InvariantCulture));
                    else if (key == StartupMessageKey) StartupMessage.Text = Scheduling.KeyValueParser.Unescape(value);
                    else if (key == ErrorColorKey) ErrorStyle.BackColor = ParseColor(value);
                    else if (key == WarningColorKey) WarningStyle.BackColor = ParseColor(value);
                    else if (key == SuccessColorKey) SuccessStyle.BackColor = ParseColor(value);
                    else if (key == ReadyColorKey) ReadyStyle.BackColor = ParseColor(value);
                    else if (key == WorkingColorKey) WorkingStyle.BackColor = ParseColor(value);
                    else if (key == BackupSetColumnsKey) BackupSetColumns = (NormeNia.BackupSetColumns)uint.Parse(value, CultureInfo.InvariantCulture);
                }
            }
        }

        internal bool HasStartupMessage
        {
            get { return !string.IsNullOrWhiteSpace(StartupMessage.Text); }
        }

        internal string Serialize()
        {
            List<string> fields = new List<string>
            {
                Scheduling.KeyValueParser.GetNameValueExpression(ShowToolTipsKey, ShowToolTips.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(WordWrapKey, LogWordWrap.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(AdBarVisibleKey, ShowTipBar.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(CacheSizeKey, CacheSizeMB.ToString(CultureInfo.InvariantCulture)),
                Scheduling.KeyValueParser.GetNameValueExpression(ShowDebugInfoKey, showDebugInfo.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(BeepEnabledKey, BeepEnabled.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(JournalShowsFutureKey, JournalShowsFuture.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(IncludeExampleFiltersKey, IncludeExampleFilters.ToString()),
                Scheduling.KeyValueParser.GetNameValueExpression(BackupQueueThreadKey, BackupQueueThread.ToString(CultureInfo.InvariantCulture)),
                Scheduling.KeyValueParser.GetNameValueExpression(LastScheduleIntervalKey, LastScheduleInterval.Ticks.ToString(CultureInfo.InvariantCulture)),
                Scheduling.KeyValueParser.GetNameValueExpression(StartupMessageKey, Scheduling.KeyValueParser.Escape(StartupMessage.Text)),
                Scheduling.KeyValueParser.GetNameValueExpression(ErrorColorKey, FormatColor(ErrorStyle.BackColor)),
                Scheduling.KeyValueParser.GetNameValueExpression(WarningColorKey, FormatColor(WarningStyle.BackColor)),
                Scheduling.KeyValueParser.GetNameValueExpression(SuccessColorKey, FormatColor(SuccessStyle.BackColor)),
                Scheduling.KeyValueParser.GetNameValueExpression(ReadyColorKey, FormatColor(ReadyStyle.BackColor)),
                Scheduling.KeyValueParser.GetNameValueExpression(WorkingColorKey, FormatColor(WorkingStyle.BackColor)),
                Scheduling.KeyValueParser.GetNameValueExpression(BackupSetColumnsKey, ((uint)BackupSetColumns).ToString(CultureInfo.InvariantCulture))
            };
            return string.Join(FieldSeparator.ToString(), fields);
        }

        private static string FormatColor(Color color)
        {
            return color.ToArgb().ToString(CultureInfo.InvariantCulture);
        }

        private static Color ParseColor(string text)
        {
            return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
        }

        /// <summary>Adds a handler that runs when the settings or colours change.</summary>
        internal static void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            lock (eventLock)
            {
                changed += handler;
            }
        }

        /// <summary>Removes a handler added with AddChangedHandler.</summary>
        internal static void RemoveChangedHandler(EventHandler<EventArgs> handler)
        {
            lock (eventLock)
            {
                changed -= handler;
            }
        }

        internal static void RaiseChanged()
        {
            EventHandler<EventArgs> handler = changed;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        internal static void AddShareRequested(EventHandler handler)
        {
            lock (eventLock)
            {
                shareRequested += handler;
            }
        }

        internal static void RemoveShareRequested(EventHandler handler)
        {
            lock (eventLock)
            {
                shareRequested -= handler;
            }
        }

        /// <summary>A text set in the settings.</summary>
        internal class Notice
        {
            internal string Text = string.Empty;
        }
    }
}
