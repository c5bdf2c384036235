/*
 * Holds the application's process-wide state in static fields and runs its lifecycle. Initialize
 * creates the working folders, opens an appending log file, restores the saved session (falling
 * back to the newest rotated backup if that fails) and starts the backup subsystems; Shutdown
 * later stops the schedule timer, saves the session and closes the log. LogMessage is the shared
 * log sink: other components reach it through event handlers, and listeners receive each written
 * line through an event. Scheduling is polled through CheckScheduledBackups, which finds due
 * backup sets, may prompt the user, and queues them with BackupCoordinator, while ScheduleNextRun
 * arms a timer for the next prompting schedule. Most members read folders, settings or
 * backupManager, so Initialize has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.Archiving
{
    /// <summary>
    /// NormeNia Application Global Variables.
    /// </summary>
    internal class AppContext
    {
        //INI name entries
        private const string FileVersionKey = "FileVersion:";
        private const string SplashScreenKey = "SplashScreen:";
        private const string ProgramSettingsKey = "ProgramSettings:";
        private const string ViewManagerKey = "ViewManager:";
        private const string ExplorerSearchKey = "ExplorerSearch:";
        private const char SearchSeparator = '§';
        private const int MaxSearchHistory = 16;

        /// <summary>
        /// Set again when Initialize starts logging, so after startup it holds the time the log was
        /// opened rather than the time this class was first touched.
        /// </summary>
        internal static DateTime startTime = DateTime.Now;
        internal static AppEvents settings = null;
        internal static BackupManager backupManager = null;
        internal static IconCache iconCache = new IconCache();

        private static Scheduling.BackupRotator sessionRotator = null;
        private static StartupSource sessionStore = null;

        private static string baseFolder;
        private static string sessionBackupFolder;
        internal static string reportsFolder;
        private static string sessionFolder;
        private static string workFolder;
        private static string archiveFolder;
        internal const string QueryFileExtension = ".qry";
        internal static string settingsFolder;
        private static string logFolder;

        private static string tempFolder;
        private static string exportFolder;
        internal const string FilterFileExtension = ".flt";
        internal static string logFilePath;
        internal static System.IO.StreamWriter logWriter;
        private static readonly string sessionFileName = a.Messages.SessionFileName();
        /// <summary>
        /// Set only through EnableDebugging, which carries Conditional("DEBUG"); calls to it vanish
        /// from builds without the DEBUG symbol, so there this stays false.
        /// </summary>
        private static bool debugEnabled = false;
        internal static bool loggingEnabled = true;
        /// <summary>
        /// Every line written to the log file is also appended here, inside the same lock on
        /// logWriter, so the whole session log stays in memory.
        /// </summary>
        internal static System.Collections.Generic.List<string> logLines = new System.Collections.Generic.List<string>();
        private static bool logOpen = false;
        /// <summary>
        /// Holds the last formatted message, timestamp included, so LogMessage can drop an
        /// identical message that directly follows it.
        /// </summary>
        private static string lastLogMessage = string.Empty;
        internal static bool shuttingDown = false;
        /// <summary>
        /// Next run time last reported by CheckScheduledBackups; a new value is logged only when it
        /// differs from this one.
        /// </summary>
        internal static System.DateTime lastNextRun = System.DateTime.MinValue;
        /// <summary>
        /// Overdue run time already logged by ScheduleNextRun, so each missed time is logged once
        /// rather than on every call.
        /// </summary>
        private static DateTime lastMissedRun = DateTime.MinValue;

        /// <summary>
        /// One autocomplete collection per search type, indexed by casting the search type value to
        /// int; the search history methods all index this array the same way.
        /// </summary>
        internal static System.Windows.Forms.AutoCompleteStringCollection[] searchHistories = Scheduling.ArrayFactory.CreateArray<System.Windows.Forms.AutoCompleteStringCollection>(3);

        //Events
        //Thread safe code for modifying/raising events http://msdn.microsoft.com/en-us/library/db0ed5a5.aspx        
        private static readonly object eventLock = new object();

        //handlers for debug messages
        private static EventHandler<LogEventArgs> logWritten;

        /// <summary>
        /// Debug Only 
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        internal static void EnableDebugging()
        {
            // will fire in DEBUG mode only
            IsDebugEnabled = true;
        }
        /// <summary>
        /// whether this compiled version will run in debug mode - can run tests and extra things not for release version
        /// (based on EnableDebugging())
        /// </summary>
        internal static bool IsDebugEnabled { get { return debugEnabled; } private set { debugEnabled = value; } }

        /// <summary>
        /// Returns if running in Design time (license runtime not running in designer)
        /// </summary>
        internal static bool IsDesignTime
        {
            get
            {
                // This is the System.ComponentModel LicenseManager, which is separate from the
                // unqualified LicenseManager used by the license methods at the end of the class.
                return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            }
        }

        /// <summary>
        /// returns full path to folder, creates if need to, and assigns result to 'outPath'
        /// </summary>
        /// <param name="outPath">output full path</param>
        /// <param name="subFolder">sub folder path</param>
        private static void CreateSubfolder(ref string outPath, string subFolder)
        {
            // Relies on SetBaseFolder having run, since the path is built from BaseFolder(). The
            // ref parameter lets the caller pass the static field that should receive the path.
            // CreateDirectory does nothing when the folder already exists.
            outPath = System.IO.Path.Combine(AppContext.BaseFolder(), subFolder);
            System.IO.Directory.CreateDirectory(outPath);
        }

        //intialize the application variables required
        internal static void Initialize()
        {
            // Runs before any folder or file is touched, so a second instance is dealt with before
            // it can open the log or session files.
            AppStartup.CheckSingleInstance();

            //create local app data folder for normenia and tempstorage/logs
            SetBaseFolder(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + a.Messages.AppDataFolderName());
            // The base path comes from concatenating the local app data path with the folder name
            // value, not from Path.Combine, so any separator must be part of that value. The
            // folder must exist before SetCurrentDirectory, which throws on a missing directory.
            System.IO.Directory.CreateDirectory(BaseFolder());
            System.IO.Directory.SetCurrentDirectory(BaseFolder());

            //create application subfolders if they do not exist
            CreateSubfolder(ref logFolder, a.Messages.LogFolderName());
            CreateSubfolder(ref settingsFolder, a.Messages.SettingsFolderName());
            CreateSubfolder(ref sessionBackupFolder, a.Messages.SessionBackupFolderName());
            CreateSubfolder(ref sessionFolder, a.Messages.SessionFolderName());
            CreateSubfolder(ref workFolder, a.Messages.WorkFolderName());

            // Both paths sit under workFolder, which is why they are created only after workFolder
            // has been assigned just above.
            System.IO.Directory.CreateDirectory(AppContext.GetReportsPath());
            System.IO.Directory.CreateDirectory(AppContext.GetTempPath());
            // These folders are separate from the work-folder reports and temp paths created
            // above; each lies directly under the base folder.
            CreateSubfolder(ref reportsFolder, a.Messages.ReportsFolderName());
            CreateSubfolder(ref archiveFolder, a.Messages.ArchiveFolderName());
            CreateSubfolder(ref tempFolder, a.Messages.TempFolderName());
            CreateSubfolder(ref exportFolder, a.Messages.ExportFolderName());

            //work out logfile name
            logFilePath = logFolder + a.Messages.LogFilePrefix()
                + System.DateTime.Now.ToString(a.Messages.FileTimestampFormat())
                + a.Messages.LogFileExtension();

            //open/create logfile and write a beginning to it
            logWriter = new System.IO.StreamWriter(logFilePath, true);
            // The log path above is logFolder concatenated with prefix, timestamp and extension,
            // so the prefix must supply any separator. The writer opens in append mode, so a
            // restart within the same timestamp adds to the existing file. LogMessage writes
            // nothing until logOpen is true.
            logOpen = true;
            // From here on, messages from the archive packer and the backup rotator go into this
            // log. Shutdown removes both handlers.
            Scheduling.PackArchive.AddLogHandler(new System.EventHandler<Scheduling.PackArchive.MessageEventArgs>(OnPackArchiveLog));
            Scheduling.BackupRotator.Log += new System.EventHandler<Scheduling.BackupRotator.LogEventArgs>(OnRotatorLog);
            // Reset so the banner and later elapsed-time use start from the moment logging began.
            startTime = System.DateTime.Now;

            AppContext.LogMessage(string.Format(a.Messages.StartupBannerFormat(), a.Messages.ProductName(), Scheduling.ControlHelper.GetAppVersion()) + a.Messages.BuildPrefix() + Scheduling.DateFormatter.FormatDate(NormeNia.Timestamp.BuildAt) + a.Messages.BuildSuffix());
            AppContext.LogMessage(a.Messages.OperatingSystemPrefix() + NormeNia.OSVersionInfo.GetDescription() + a.Messages.SentenceEnd());

            // After this, any drive change calls OnDrivesChanged, which deactivates removable
            // resources. Shutdown unsubscribes it first.
            DriveList.Initialize();
            DriveList.AddChangedHandler(new System.EventHandler<System.EventArgs>(OnDrivesChanged));

            //restore previous session or create a new one if fails
            sessionStore = new StartupSource(SessionPath(), 10, AppContext.GetTempPath());

            //check for any previous sessions
            if (!LoadSession() && System.IO.Directory.Exists(sessionBackupFolder))
            {
                // Reached only when the main session file was empty or one of its lines failed.
                // The rotator reads the newest of up to 10 rotated copies, and sessionRotator
                // stays null when the main file loaded.
                sessionRotator = new Scheduling.BackupRotator(SessionBackupPath(), 10);
                LoadSessionBackup();
            }

            // settings cannot be null here, because LoadSession always assigns a fresh AppEvents
            // before it parses anything.
            if (settings.HasStartupMessage)
            {
                NormeNia.SplashScreen.ShowStatus(settings.StartupMessage.Text);
            }

            NormeNia.SplashScreen.ShowStatus(a.Messages.LoadingBackupsStatus());
            // Backups are refreshed before BackupCoordinator starts, so the coordinator sees the
            // sets that the session file just loaded.
            AppContext.backupManager.Refresh();

            BackupCoordinator.Initialize();

            // Passing true shows each credential check on the splash screen while it runs.
            AppContext.RefreshBackupStatus(true);

            AppContext.backupManager.DisableFolderResources(false);
            // The temp folder is emptied last, after every component that could still need files
            // from a previous run has started.
            ClearTempFolder();
        }

        private static void OnDrivesChanged(object e, EventArgs m)
        {
            // Called on any drive change; backupManager has to exist, and it does once Initialize
            // has loaded a session.
            backupManager.DeactivateRemovableResources();
        }

        internal static void RefreshBackupStatus(bool e = false)
        {
            // Iterates the list returned by the copy helper rather than the live credentials list.
            // Each TestLogin runs in turn, so startup waits for all of them.
            foreach (Credential ex in Scheduling.ListCopier<Credential>.CopyListLocked(AppContext.backupManager.credentials))
            {
                ex.TestLogin();
                if (e) NormeNia.SplashScreen.ShowStatus(a.Messages.CheckingCredentialPrefix() + ex.Name + a.Messages.CheckingCredentialSuffix());
            }
        }

        internal static bool HasBackupFor(MountTarget e)
        {
            foreach (NormeNia.BackupSet bs in AppContext.backupManager.backupSets)
            {
                // A set counts only if it has a destination and its mount target compares equal to
                // the one given; the first match returns at once.
                if (bs.HasDestination() && bs.GetMountTarget() == e)
                {
                    return true;
                }
            }
            return false;
        }

        private static void OnRotatorLog(object e, Scheduling.BackupRotator.LogEventArgs m)
        {
            AppContext.LogMessage(m.Message);
        }

        private static void OnPackArchiveLog(object e, Scheduling.PackArchive.MessageEventArgs m)
        {
            AppContext.LogMessage(m.GetMessage());
        }

        /// <summary>
        /// Read in the INI file
        /// </summary>
        /// <returns></returns>
        private static bool LoadSession()
        {
            // Both objects are replaced before parsing, so a load that fails part-way leaves
            // partly filled instances; LoadSessionBackup then replaces them again.
            AppContext.settings = new AppEvents();
            AppContext.backupManager = new BackupManager();

            // Each line of the session file is one record. The first matching prefix decides which
            // component restores it, so the order of these checks matters.
            System.Collections.Generic.List<string> stuff = new System.Collections.Generic.List<string>(sessionStore.ReadLines());
            if (stuff.Count > 0)
            {
                foreach (var thing in stuff)
                {
                    {
                        try
                        {
                            if (string.IsNullOrWhiteSpace(thing)) continue;
                            // The file version value is read but not kept. A line matching none of
                            // the prefixes is handed to the backup manager as a backup entry.
                            if (thing.StartsWith(a.Messages.FileVersionPrefix())) Scheduling.KeyValueParser.GetValue(thing, a.Messages.FileVersionPrefix());
                            else if (thing.StartsWith(a.Messages.SplashScreenPrefix())) NormeNia.SplashScreen.RestoreState(Scheduling.KeyValueParser.GetValue(thing, a.Messages.SplashScreenPrefix()));
                            else if (thing.StartsWith(a.Messages.ProgramSettingsPrefix())) AppContext.settings = new AppEvents(Scheduling.KeyValueParser.GetValue(thing, a.Messages.ProgramSettingsPrefix()));
                            else if (thing.StartsWith(a.Messages.ViewManagerPrefix())) Scheduling.RestoreService.LoadState(Scheduling.KeyValueParser.GetValue(thing, a.Messages.ViewManagerPrefix()));
                            else if (thing.StartsWith(a.Messages.ExplorerSearchPrefix())) AppContext.LoadSearchHistory(Scheduling.KeyValueParser.GetValue(thing, a.Messages.ExplorerSearchPrefix()));
                            else AppContext.backupManager.LoadEntry(thing);
                        }
                        catch (Exception f)
                        {
                            // The first failing line is logged and aborts the whole load with
                            // false, which makes Initialize fall back to the rotated backup.
                            LogMessage(a.Messages.SessionLineErrorPrefix() + thing + a.Messages.ErrorSeparator() + f.Message + a.Messages.SentenceEnd());
                            return false;
                        }
                    }
                }
            }

            // An empty file also gives false, so a fresh install tries the backup path too.
            return (stuff.Count > 0);
        }

        /// <summary>
        /// Back up option to read in the INI file
        /// </summary>
        /// <returns></returns>
        private static bool LoadSessionBackup()
        {
            // Ends up true only when a non-empty backup text was parsed without an exception; it
            // stays false for a missing backup or a failure part-way through.
            bool HostErrors = false;

            string sessiontext = sessionRotator.GetLatestBackup();
            if (!string.IsNullOrEmpty(sessiontext))
            {
                //parse the session text
                try
                {
                    // Same dispatch as LoadSession, but here any exception aborts the whole parse,
                    // and blank or empty lines are skipped.
                    AppContext.settings = new AppEvents();
                    AppContext.backupManager = new BackupManager();
                    //class instances that we need to know about
                    foreach (string s in sessiontext.Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (string.IsNullOrWhiteSpace(s)) continue;
                        if (s.StartsWith(a.Messages.FileVersionPrefix())) Scheduling.KeyValueParser.GetValue(s, a.Messages.FileVersionPrefix());
                        else if (s.StartsWith(a.Messages.SplashScreenPrefix())) NormeNia.SplashScreen.RestoreState(Scheduling.KeyValueParser.GetValue(s, a.Messages.SplashScreenPrefix()));
                        else if (s.StartsWith(a.Messages.ProgramSettingsPrefix())) AppContext.settings = new AppEvents(Scheduling.KeyValueParser.GetValue(s, a.Messages.ProgramSettingsPrefix()));
                        else if (s.StartsWith(a.Messages.ViewManagerPrefix())) Scheduling.RestoreService.LoadState(Scheduling.KeyValueParser.GetValue(s, a.Messages.ViewManagerPrefix()));
                        else if (s.StartsWith(a.Messages.ExplorerSearchPrefix())) AppContext.LoadSearchHistory(Scheduling.KeyValueParser.GetValue(s, a.Messages.ExplorerSearchPrefix()));
                        else AppContext.backupManager.LoadEntry(s);
                    }
                    // Reached only after every line has been parsed.
                    HostErrors = true;
                }
                catch (Exception e)
                {
                    LogMessage(a.Messages.SessionBackupErrorPrefix() + e.Message + a.Messages.SentenceEnd());
                }
            }

            return HostErrors;
        }

        /// <summary>
        /// Builds the text that SaveSystemReport writes into the session store: a version line, one
        /// labelled line each for the splash screen, settings and view state, then the search
        /// history lines and the backup manager's summary text.
        /// </summary>
        internal static string SystemReport()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(a.Messages.VersionLabel() + Scheduling.ControlHelper.GetAppVersion().ToString());
            sb.Append(System.Environment.NewLine + a.Messages.SplashScreenLabel() + NormeNia.SplashScreen.SaveState());
            sb.Append(System.Environment.NewLine + a.Messages.ProgramSettingsLabel() + AppContext.settings.Serialize());
            sb.Append(System.Environment.NewLine + a.Messages.ViewManagerLabel() + Scheduling.RestoreService.SaveState());
            sb.Append(SearchHistoryText());
            sb.Append(AppContext.backupManager.BuildSummaryText());

            return sb.ToString();
        }

        internal static void SaveSystemReport()
        {
            // Overwrites the session through sessionStore, so Initialize must have created the
            // store first. ConfirmScheduledRun also calls this to save a postponed schedule at
            // once.
            sessionStore.Save(SystemReport());
        }

        /// <summary>
        /// closing down, save our file
        /// </summary>
        internal static void Shutdown(bool HasBeenInitialized)
        {
            //unset events
            DriveList.RemoveChangedHandler(new System.EventHandler<System.EventArgs>(OnDrivesChanged));

            // The flag is raised before the timer is cancelled and the coordinator is shut down,
            // so code that checks it can stop starting new work.
            shuttingDown = true;
            Scheduling.ScheduleTimer.Cancel();
            BackupCoordinator.Shutdown();

            //write out session
            if (HasBeenInitialized) SaveSystemReport();

            // Removing with a new delegate instance works because delegates to the same static
            // method compare equal.
            Scheduling.PackArchive.RemoveLogHandler(new System.EventHandler<Scheduling.PackArchive.MessageEventArgs>(OnPackArchiveLog));
            Scheduling.BackupRotator.Log -= new System.EventHandler<Scheduling.BackupRotator.LogEventArgs>(OnRotatorLog);

            //close event log
            if (logWriter != null && logOpen)
            {
                // Written while logOpen is still true, so the closing message reaches the file
                // before the writer is closed and released.
                LogMessage(a.Messages.LogClosedMessage());
                logOpen = false;
                logWriter.Close();
                logWriter = null;
            }
        }

        internal static bool RunBackupEntry(FileEntry e)
        {
            // Stays false unless one of the open calls reports success. Every path that ends with
            // false, except the early access-failure return, gives a warning beep at the end.
            bool result = false;
            if (e != null && !e.Archive.IsInitialized)
            {
                BackupArchive ent = e.Archive;
                NormeNia.BackupSet bset = ent.BackupSet;
                try
                {
                    // An access check that throws ends the attempt; the beep is skipped for silent
                    // sets, and the early return also skips the final beep.
                    bset.CheckAccess();
                }
                catch (Exception)
                {
                    //don't tell twice if asked
                    if (!bset.Silent) BeepOnWarning(true);
                    return false;
                }

                string backupLocation = e.GetLocation();
                NormeNia.BackupSet.ArchiveType at = e.GetArchiveType();
                // The directory of the entry's location has to be non-blank and reachable before
                // anything is opened, so an unplugged or offline location just gives false.
                string backupLocationDir = System.IO.Path.GetDirectoryName(backupLocation);
                //make sure location is still networked/available
                if (!string.IsNullOrWhiteSpace(backupLocationDir) && Scheduling.ControlHelper.IsPathAvailable(backupLocationDir))
                {
                    try
                    {
                        // Zip and Silo archives are both opened through the archive itself. A
                        // folder archive opens the item's own path under the location. Any other
                        // type leaves result false.
                        if (at == NormeNia.BackupSet.ArchiveType.Zip)
                        {
                            result = Scheduling.ControlHelper.OpenArchive(ent);
                        }
                        else if (at == NormeNia.BackupSet.ArchiveType.Folder)
                        {
                            result = Scheduling.ControlHelper.OpenPath(System.IO.Path.Combine(backupLocation, ent.GetItemPath(e)));
                        }
                        else if (at == NormeNia.BackupSet.ArchiveType.Silo)
                        {
                            result = Scheduling.ControlHelper.OpenArchive(ent);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Covers every case where nothing opened, including a missing entry, an unreachable
            // location and an exception while opening.
            if (!result) BeepOnWarning(true);

            return result;
        }

        private static void ClearTempFolder()
        {
            //clear out temp folder
            try
            {
                // The first file that cannot be deleted ends the loop, and the exception is
                // swallowed, so the remaining files stay until a later start.
                foreach (string file in System.IO.Directory.GetFiles(tempFolder))
                {
                    System.IO.File.Delete(file);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Work out time after later time and show popup for user to see when next scheduled backup will occur
        /// </summary>
        /// <param name="e"></param>
        internal static void ScheduleNextRun(System.DateTime e)
        {
            // MaxValue stands for "no run found", because FindNextSchedule leaves tvr null when no
            // enabled prompting schedule has a finite next time.
            System.DateTime run_date = System.DateTime.MaxValue;
            Scheduling.TaskSchedule tvr;
            NormeNia.BackupSet bs;
            // Passing true limits the search to schedules with AskToRun set, so only those
            // schedules arm the timer.
            FindNextSchedule(e, out tvr, out bs, true);
            if (tvr != null) run_date = tvr.GetNextRunTime(e);

            // The && stops tvr from being read when nothing was found, since run_date below
            // MaxValue means tvr was set.
            if (run_date < DateTime.MaxValue && tvr.AskToRun)
            {
                // Nothing happens if the timer already holds this exact time, so calling this
                // again with the same result neither re-arms the timer nor logs again.
                if (Scheduling.ScheduleTimer.GetScheduledTime() != run_date)
                {
                    // Only times at least a minute ahead are handed to the timer. Example: at
                    // 10:00:30 a run at 10:01:00 is too close and is logged as due instead.
                    if (run_date >= System.DateTime.Now.AddMinutes(1f))
                    {
                        if (Scheduling.ScheduleTimer.Schedule(run_date))
                        {
                            LogMessage(a.Messages.NextBackupScheduledPrefix() + Scheduling.DateTimeExtensions.ToFileStamp(run_date) + a.Messages.SentenceEnd());
                        }
                    }
                    else
                    {
                        // lastMissedRun keeps repeated calls from logging the same overdue time
                        // more than once.
                        if (run_date != lastMissedRun)
                        {
                            LogMessage(a.Messages.BackupDuePrefix() + Scheduling.DateTimeExtensions.ToFileStamp(run_date) + a.Messages.BackupDueSuffix());
                            lastMissedRun = run_date;
                        }
                    }
                }
            }
            else
            {
                // The "no backup scheduled" message is logged only when Cancel returns true, so
                // repeated calls with nothing scheduled do not fill the log.
                if (Scheduling.ScheduleTimer.Cancel()) LogMessage(a.Messages.NoBackupScheduledMessage());
            }
        }

        internal static string BaseFolder()
        {
            return baseFolder;
        }

        private static void SetBaseFolder(string thing)
        {
            baseFolder = thing;
        }

        internal static string SessionBackupPath()
        {
            return System.IO.Path.Combine(sessionBackupFolder, sessionFileName);
        }

        private static string SessionPath()
        {
            return System.IO.Path.Combine(sessionFolder, sessionFileName);
        }

        internal static string GetReportsPath()
        {
            return System.IO.Path.Combine(workFolder, a.Messages.ReportsSubfolderName());
        }

        internal static string GetTempPath()
        {
            return System.IO.Path.Combine(workFolder, a.Messages.TempSubfolderName());
        }

        internal static string ArchiveFolder()
        {
            return archiveFolder;
        }

        internal static string LogFolder()
        {
            return logFolder;
        }

        internal static string TempFolder()
        {
            return tempFolder;
        }

        internal static string ExportFolder()
        {
            return exportFolder;
        }

        internal static void LogFormatted(string e, params object[] args)
        {
            LogMessage(string.Format(e, args));
        }

        internal static void LogMessage(string va)
        {
            // Three configured substrings are removed and a regex cleanup is applied before the
            // timestamp prefix is added.
            string outtext = va.Replace(a.Messages.LogReplaceFirst(), a.Messages.Blank()).Replace(a.Messages.LogReplaceSecond(), a.Messages.Blank()).Replace(a.Messages.LogReplaceThird(), a.Messages.Blank());
            outtext = System.Text.RegularExpressions.Regex.Replace(outtext, a.Messages.LogCleanupPattern(), a.Messages.LogCleanupReplacement());
            string dt = Scheduling.DateFormatter.FormatDateTime(System.DateTime.Now) + a.Messages.LogTimeSeparator();
            string message = dt + outtext;
            // The comparison includes the timestamp, so a repeat is dropped only while the
            // formatted time has not changed since the last message.
            if (message == lastLogMessage) return;
            lastLogMessage = message;
            // lastLogMessage is updated even when the log is closed, so messages logged before
            // Initialize or after Shutdown are simply lost.
            if (logOpen && logWriter != null)
            {
                try
                {
                    // Locking on the writer keeps the in-memory list and the file in the same
                    // order when several threads log at once.
                    lock (logWriter)
                    {
                        logLines.Add(message);
                        logWriter.WriteLine(message);
                        logWriter.Flush();
                    }
                    // Listeners are called outside the lock, with the complete timestamped line. A
                    // listener that throws is caught below along with write errors.
                    RaiseLogWritten(new LogEventArgs(message));
                }
                catch (Exception)
                {
                    //just drop it
                }
            }
        }

        /// <summary>
        /// Subscribers receive every line LogMessage writes; the sender is always null because the
        /// event is static.
        /// </summary>
        internal static void AddLogListener(EventHandler<LogEventArgs> e)
        {
            lock (eventLock)
            {
                logWritten += e;
            }
        }

        internal static void RemoveLogListener(EventHandler<LogEventArgs> e)
        {
            lock (eventLock)
            {
                logWritten -= e;
            }
        }

        /// <summary>
        /// raise event as required
        /// </summary>
        /// <param name="e"></param>
        internal static void RaiseLogWritten(LogEventArgs e)
        {
            // Copying the delegate to a local means a listener removed on another thread after the
            // null check cannot cause a null call.
            EventHandler<LogEventArgs> handler = logWritten;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        /// <summary>
        /// dt: set the search string in the auto complete
        /// </summary>
        /// <param name="f"></param>
        /// <param name="g"></param>
        internal static void AddSearchHistory(string f, NormeNia.ExplorerSearchType g)
        {
            // The search type value is used directly as an index, so it must be 0, 1 or 2 to fit
            // the three collections.
            System.Windows.Forms.AutoCompleteStringCollection ab = searchHistories[(int)g];
            // Blank text and text already present, compared case-sensitively, are ignored.
            if (!string.IsNullOrWhiteSpace(f) && !ContainsSearch(f, g, false))
            {
                System.Collections.Generic.List<string> bb = new System.Collections.Generic.List<string>();
                bool cb = false;
                foreach (string e in ab)
                {
                    // Older entries that are strict prefixes of the new text are collected for
                    // removal. Example: with "rep" stored, adding "report" removes "rep" and
                    // stores "report".
                    if (f != e && f.StartsWith(e, false, System.Globalization.CultureInfo.CurrentCulture)) bb.Add(e);
                    // When an existing entry already starts with the new text, the new text is not
                    // added. Example: with "reports" stored, adding "rep" changes nothing.
                    if (e.StartsWith(f, false, System.Globalization.CultureInfo.CurrentCulture)) cb = true;
                }
                foreach (string b in bb)
                {
                    ab.Remove(b);
                }
                if (!cb)
                {
                    // The oldest entry, at index 0, is dropped only once the count is already
                    // above 16, and then the new text is appended at the end.
                    if (ab.Count > 16) ab.RemoveAt(0);
                    ab.Add(f);
                }
            }
        }

        private static bool ContainsSearch(string key, NormeNia.ExplorerSearchType type, bool exact)
        {
            bool result = false;
            if (!string.IsNullOrWhiteSpace(key))
            {
                key = key.Trim();
                foreach (string val in searchHistories[(int)type])
                {
                    // The third argument of string.Compare is ignoreCase, so exact=false gives a
                    // case-sensitive match. The key is trimmed first, but the stored values are
                    // not.
                    if (string.Compare(val, key, exact) == 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// return str container of string AutoComplete items
        /// </summary>
        /// <returns></returns>
        private static string SearchHistoryText()
        {
            string result = string.Empty;
            for (int ind = 0; ind < searchHistories.Length; ind++)
            {
                // Each collection gets its own line: the label followed by the index, then every
                // entry after a separator.
                result += System.Environment.NewLine + a.Messages.SearchHistoryLabel() + ind.ToString();
                foreach (string str in searchHistories[ind])
                {
                    // Entries containing '§' are left out, because LoadSearchHistory splits its
                    // input on that character.
                    if (!str.Contains('§')) result += a.Messages.SearchHistorySeparator() + str;
                }
            }
            return result;
        }

        private static void LoadSearchHistory(string e)
        {
            // The first fragment is the collection index and the rest are entries. Example:
            // "1§foo§bar" adds "foo" and "bar" to collection 1.
            string[] frags = e.Split('§');
            if (frags.Length > 0)
            {
                int Type = -1;
                // Text that is not a number or falls outside 0 to 15 is ignored; the matched
                // entries are then added without any duplicate check.
                if (int.TryParse(frags[0], out Type) && Type >= 0 && Type < 16)
                {
                    System.Windows.Forms.AutoCompleteStringCollection q = searchHistories[Type];
                    for (int i = 1; i < frags.Length; i++)
                    {
                        string frag = frags[i];
                        if (!string.IsNullOrWhiteSpace(frag)) q.Add(frag);
                    }
                }
            }
        }

        /// <summary>
        /// Returns records from every backup set, oldest first, for a time span that may be
        /// shortened so the total stays near the limit m (200 by default).
        /// </summary>
        internal static System.Collections.Generic.List<BackupRecord> GetBackupEntriesInRange(System.TimeSpan e, int m = 200)
        {
            System.Collections.Generic.List<BackupRecord> result = new System.Collections.Generic.List<BackupRecord>();

            int days = 2;

            // Rounds the requested span up to a power of two of at least 2 days. Example: 10 days
            // goes 2, 4, 8, 16, so the search starts at 16.
            while (days < e.TotalDays)
            {
                //check at 2,4,8,16... to get max range
                days = days * 2;
            }
            // Whichever is smaller, the requested span or the limit-derived span, is used for
            // fetching.
            System.TimeSpan ts = FindRangeForLimit(days, m);

            //use lowest
            if (ts < e) e = ts;

            foreach (NormeNia.BackupSet b in AppContext.backupManager.GetBackupSets())
            {
                result.AddRange(b.GetRecords(e));
            }

            // The records of all sets are merged and then sorted by date.
            result = result.OrderBy(o => o.Date).ToList();

            return result;
        }

        /// <summary>
        /// get a reate that provies maximum results less than MAX
        /// </summary>
        /// <param name="e"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        private static System.TimeSpan FindRangeForLimit(int e, int m)
        {
            // This is a binary search over day counts. hi_count stays above m, and low_count stays
            // at or below m. For example, with e=16 and m=200, counts of 500, 150, 250, 190 and
            // 210 at 16, 8, 12, 10 and 11 end with low 10, hi 11, and 10 days returned.
            int low_val = 0;
            int hi_val = e;

            int low_count = 0;
            int hi_count = CountEntries(hi_val);

            // The loop also ends once the two bounds are adjacent, or if low_count is no longer
            // below hi_count.
            while (hi_count > m && (low_val + 1 < hi_val) && low_count < hi_count)
            {
                int med_val = (low_val + hi_val) / 2;
                int med_count = CountEntries(med_val);
                if (med_count > m)
                {
                    hi_val = med_val;
                    hi_count = med_count;
                }
                else
                {
                    low_val = med_val;
                    low_count = med_count;
                }
            }

            // When even the upper bound is still above the limit, the lower bound is used instead,
            // because its count fit.
            if (hi_count > m)
            {
                //is still too high
                hi_val = low_val;
            }

            //force 1 anyway 
            if (hi_val == 0) hi_val = 1;

            if (IsDebugEnabled)
            {
                for (int i = e; i > 1; i--)
                {
                    if (CountEntries(i) <= m) break;
                }
            }

            // A result of 0 days has already been raised to 1, so at least a day is returned even
            // if a single day exceeds the limit.
            return System.TimeSpan.FromDays(hi_val);
        }

        /// <summary>
        /// Sums each set's record count for the given number of days; FindRangeForLimit calls this
        /// on every probe, once per set each time.
        /// </summary>
        private static int CountEntries(int e)
        {
            int s = 0;
            foreach (NormeNia.BackupSet b in AppContext.backupManager.backupSets)
            {
                s += b.CountRecords(e);
            }
            return s;
        }

        /// <summary>
        /// run backupset that are due to be run, schedule attempts for next day as well
        /// </summary>
        private static System.Collections.Generic.List<NormeNia.BackupSet> GetDueBackupSets(System.DateTime e)
        {
            System.Collections.Generic.List<NormeNia.BackupSet> ready = new System.Collections.Generic.List<NormeNia.BackupSet>();

            // A schedule is due when its next run after this point falls before e. Example: e at
            // 10:00 gives 9:58, so a 9:59 slot is due and a 9:57 slot is not.
            DateTime younger = e.AddMinutes(-2);

            foreach (NormeNia.BackupSet bs in AppContext.backupManager.GetBackupSets())
            {
                // Each set's status is refreshed against the window start before CanRunScheduled
                // is asked whether it may run.
                bs.UpdateStatus(younger);
                if (bs.CanRunScheduled())
                {
                    foreach (Scheduling.TaskSchedule tvr in bs.Schedules)
                    {
                        if (tvr.Enabled)
                        {
                            DateTime run_date = tvr.GetNextRunTime(younger);

                            // LastScheduledRun keeps the same slot from firing twice when
                            // consecutive checks fall inside the same two-minute window.
                            if (run_date < e && younger < run_date && bs.LastScheduledRun != run_date)
                            {
                                // A one-time schedule is removed as soon as it is picked up, and
                                // listeners are told, so it cannot fire again even if the run is
                                // declined.
                                if (tvr.Frequency is ArchiveStorage.OneTimeRecurrence)
                                {
                                    //remove once-off schedules as we try to run them
                                    if (bs.Schedules.Remove(tvr))
                                    {
                                        RaiseRunScheduled(bs, tvr, RunReason.Removed);
                                        RaiseStateChanged();
                                    }
                                }
                                // The slot is recorded before any prompt or access check, so a
                                // declined or failed run is still not retried for this slot.
                                bs.LastScheduledRun = run_date;

                                //check if it's already happened. Probably indicates schedule mismatch (during testing mostly or after power outage)
                                string ldt = bs.GetLastRunDate();
                                if (!string.IsNullOrEmpty(ldt))
                                {
                                    DateTime lrd = Scheduling.ControlHelper.ParseDate(ldt);

                                    // When the set's last recorded run is at or after this check,
                                    // less a second, the slot is logged as already run, and break
                                    // leaves the schedule loop for this set.
                                    if (e < lrd.AddSeconds(1))
                                    {
                                        LogMessage(a.Messages.ScheduledBackupPrefix() + bs.Name + a.Messages.ScheduledAtText() + Scheduling.DateFormatter.FormatDateTime(run_date) + a.Messages.AlreadyRunAtText() + Scheduling.DateFormatter.FormatDateTime(lrd) + a.Messages.SentenceEnd());
                                        break;
                                    }
                                }
                                RaiseStateChanged();
                                // For a postponed one-time schedule, the prompt shows the original
                                // time kept in EndDate by ConfirmScheduledRun. Other schedules
                                // show their own run time.
                                if (ConfirmScheduledRun(tvr.Frequency is ArchiveStorage.OneTimeRecurrence ? ((ArchiveStorage.OneTimeRecurrence)tvr.Frequency).EndDate < DateTime.MaxValue ? ((ArchiveStorage.OneTimeRecurrence)tvr.Frequency).EndDate : run_date : run_date, tvr, bs))
                                {
                                    try
                                    {
                                        //check we have access first
                                        bs.CheckAccess();
                                        // Only sets that pass the access check are stamped and
                                        // returned. Otherwise the reason is logged, shown in the
                                        // status bar and shown as an error balloon.
                                        if (bs.GetAccess())
                                        {
                                            bs.StampTimeStart(e.ToString(a.Messages.FileTimestampFormat()), tvr.Incremental, run_date);
                                            ready.Add(bs);
                                        }
                                        else
                                        {
                                            string reason = bs.GetNotReadyReason();
                                            LogMessage(reason);
                                            NormeNia.MainForm.Instance.SetStatus(reason);
                                            NormeNia.MainForm.Instance.ShowBalloon(reason, System.Windows.Forms.ToolTipIcon.Error, false);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        LogMessage(a.Messages.ScheduledBackupPrefix() + bs.Name + a.Messages.ScheduledAtText() + Scheduling.DateFormatter.FormatDateTime(run_date) + a.Messages.LocationUnavailableText() + bs.GetArchiveDirectory() + a.Messages.LocationUnavailableSuffix());
                                    }
                                }
                                // At most one schedule per set is handled in each check: after the
                                // first due slot, the loop moves on to the next set.
                                break;
                            }
                        }
                    }
                }
            }
            // The caller queues the returned sets. Those that failed or were declined are already
            // marked for their slot and are left out.
            return ready;
        }

        private static bool ConfirmScheduledRun(System.DateTime u, Scheduling.TaskSchedule tvr, NormeNia.BackupSet bs)
        {
            bool proceed = true;

            // Only WakeToRun schedules prompt; every other schedule goes ahead with true.
            if (tvr.WakeToRun)
            {
                // The set is marked busy while the modal dialog is open and cleared as soon as it
                // closes.
                bs.Busy.Set(true);
                NormeNia.RunScheduleDialog sb = new NormeNia.RunScheduleDialog();
                sb.scheduledTime = u;
                sb.SelectedBackup = bs;
                sb.ShowDialog(NormeNia.MainForm.Instance);
                bs.Busy.Set(false);

                //check what we are doing with it
                NormeNia.RunScheduleDialog.RunOption option = sb.GetRunOption();

                // Every choice except RunNow cancels this run. Postponing or skipping is recorded
                // below.
                if (option != NormeNia.RunScheduleDialog.RunOption.RunNow)
                {
                    proceed = false;
                }

                if (option == NormeNia.RunScheduleDialog.RunOption.AskLater || option == NormeNia.RunScheduleDialog.RunOption.RunLater)
                {
                    //snooze this schedule or set it to continue on next run method
                    System.DateTime newRunDate = Scheduling.DateTimeExtensions.CeilingTo(DateTime.Now.Add(sb.GetSelectedTime()), System.TimeSpan.FromMinutes(1));
                    // The postponed run becomes a one-time schedule at now plus the chosen delay,
                    // rounded up to the next minute, with EndDate keeping the original time.
                    // Example: 14:03:20 plus 15 minutes gives 14:19:00. Only AskLater prompts
                    // again.
                    Scheduling.TaskSchedule rt = new Scheduling.TaskSchedule(newRunDate.TimeOfDay) { Frequency = new ArchiveStorage.OneTimeRecurrence() { Date = newRunDate.Date, EndDate = u }, WakeToRun = option == NormeNia.RunScheduleDialog.RunOption.AskLater, Enabled = true, AskToRun = tvr.AskToRun, Incremental = tvr.Incremental };
                    bs.Schedules.Add(rt);
                    // Listeners are told and the session is saved right away, so the postponed run
                    // survives a restart.
                    RaiseStateChanged(); RaiseRunScheduled(bs, rt, RunReason.Added); SaveSystemReport();

                    LogMessage(a.Messages.ScheduledRunPrefix() + bs.Name + a.Messages.ScheduledForText() + Scheduling.DateTimeExtensions.ToFriendlyString(u) + a.Messages.PostponedToText() + Scheduling.DateTimeExtensions.ToFriendlyString(newRunDate) + a.Messages.SentenceEnd());
                }
                else if (option == NormeNia.RunScheduleDialog.RunOption.DontRun)
                {
                    // A skip is only logged; the schedule itself is left as it was.
                    LogMessage(a.Messages.ScheduledRunPrefix() + bs.Name + a.Messages.ScheduledForText() + Scheduling.DateTimeExtensions.ToFriendlyString(u) + a.Messages.SkippedSuffix());
                }

            }

            return proceed;
        }

        /// <summary>
        /// back operation backsets
        /// </summary>
        internal static bool CheckScheduledBackups()
        {
            DateTime i = DateTime.Now;
            DateTime last_run_date = DateTime.MinValue;
            Scheduling.TaskSchedule tvr;
            NormeNia.BackupSet bs;
            FindNextSchedule(i, out tvr, out bs, false);
            // Unlike ScheduleNextRun, this looks at all enabled schedules, not only prompting
            // ones. MinValue stays when none is found.
            if (tvr != null) last_run_date = tvr.GetNextRunTime(i);

            // The next run is logged only when it changes. lastNextRun starts at MinValue, so the
            // first call with no schedule logs nothing.
            if (last_run_date != lastNextRun)
            {
                lastNextRun = last_run_date;
                if (Scheduling.DateTimeExtensions.IsInSupportedRange(lastNextRun))
                {
                    LogMessage(a.Messages.NextRunPrefix() + Scheduling.DateTimeExtensions.ToFileStamp(lastNextRun) + a.Messages.NextRunSetText() + bs.Name + a.Messages.NextRunIncrementalText() + tvr.FormatIncremental(false) + a.Messages.SentenceEnd());
                }
                else
                {
                    LogMessage(a.Messages.NoNextRunMessage());
                }
            }

            // Due sets are queued as plain backup runs. The return value tells the caller whether
            // anything was queued.
            System.Collections.Generic.List<NormeNia.BackupSet> ready = GetDueBackupSets(i);
            foreach (NormeNia.BackupSet bs2 in ready)
            {
                BackupCoordinator.QueueBackup(bs2, NormeNia.BackupRunOperation.Backup);
            }
            return (ready.Count > 0);
        }

        /// <summary>
        /// Finds the enabled schedule of an enabled set with the earliest next run after e, and
        /// returns it together with its set. Both outputs stay null when none has a finite time.
        /// </summary>
        internal static void FindNextSchedule(System.DateTime e, out Scheduling.TaskSchedule tq, out NormeNia.BackupSet a, bool by = false)
        {
            tq = null;
            a = null;
            foreach (NormeNia.BackupSet b in AppContext.backupManager.GetBackupSets())
            {
                if (b.Enabled)
                {
                    foreach (Scheduling.TaskSchedule x in b.Schedules)
                    {
                        if (x.Enabled)
                        {
                            // With by=true, only schedules that have AskToRun set are considered.
                            if (!by || x.AskToRun)
                            {
                                DateTime t = x.GetNextRunTime(e);
                                // The current best is compared by calling GetNextRunTime again
                                // rather than by a stored time, and a strictly earlier time is
                                // needed to replace it, so ties keep the first schedule found.
                                if (tq == null || t < tq.GetNextRunTime(e))
                                {
                                    // A next time of MaxValue means the schedule will not run, so
                                    // it can never be selected.
                                    if (t < DateTime.MaxValue)
                                    {
                                        tq = x;
                                        a = b;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised whenever schedules or run state change, for example when a one-time schedule is
        /// removed or a postponed run is added.
        /// </summary>
        private static EventHandler<System.EventArgs> stateChanged;

        internal static void AddStateChangedListener(EventHandler<System.EventArgs> e)
        {
            lock (eventLock)
            {
                stateChanged += e;
            }
        }

        internal static void RemoveStateChangedListener(EventHandler<System.EventArgs> e)
        {
            lock (eventLock)
            {
                stateChanged -= e;
            }
        }

        /// <summary>
        /// Raised with a null sender and a new empty EventArgs; as with the log event, the delegate
        /// is read into a local before the null check.
        /// </summary>
        internal static void RaiseStateChanged()
        {
            EventHandler<System.EventArgs> handler = stateChanged;
            if (handler != null)
            {
                handler(null, new EventArgs());
            }
        }

        /// <summary>
        /// Tells listeners which schedule of which set was added or removed, with the reason.
        /// </summary>
        private static EventHandler<ArchiveStorage.RunScheduledEventArgs> runScheduled;

        internal static void AddRunScheduledListener(EventHandler<ArchiveStorage.RunScheduledEventArgs> e)
        {
            lock (eventLock)
            {
                runScheduled += e;
            }
        }

        internal static void RemoveRunScheduledListener(EventHandler<ArchiveStorage.RunScheduledEventArgs> e)
        {
            lock (eventLock)
            {
                runScheduled -= e;
            }
        }

        /// <summary>
        /// raise event as required
        /// </summary>
        /// <param name="e"></param>
        internal static void RaiseRunScheduled(NormeNia.BackupSet e, Scheduling.TaskSchedule m, RunReason av)
        {
            // The event arguments carry the set, the schedule and the reason, in that order.
            EventHandler<ArchiveStorage.RunScheduledEventArgs> handler = runScheduled;
            if (handler != null)
            {
                handler(null, new ArchiveStorage.RunScheduledEventArgs(e, m, av));
            }
        }
        /// <summary>
        /// beap
        /// </summary>
        internal static void BeepOnError()
        {
            // Both beeps need settings to be loaded with beeping enabled; a silenced main window
            // suppresses them.
            if (settings != null && settings.BeepEnabled)
            {
                if (!NormeNia.MainForm.IsSilenced())
                {
                    System.Console.Beep(800, 200);
                    System.Console.Beep(1000, 200);
                }
            }
        }

        internal static void BeepOnWarning(bool m = true)
        {
            if (settings != null && settings.BeepEnabled)
            {
                // With m=true the warning obeys silencing; with m=false it beeps even when
                // silenced, though still only when beeping is enabled.
                if (!m || !NormeNia.MainForm.IsSilenced()) System.Console.Beep(700, 200);
            }
        }

        /// <summary>
        /// gets license string
        /// </summary>
        internal static Licensing.License GetValidLicense()
        {
            // Checks run in a fixed order: installed, signature verified for the product name, not
            // expired, not revoked. The first failure throws an ApplicationException, and every
            // failure except a missing license is also logged.
            if (!LicenseManager.IsInstalled()) throw new System.ApplicationException(a.Messages.LicenseMissingMessage());
            string licence = LicenseManager.ReadLicense(a.Messages.ProductName());
            if (!LicenseManager.VerifyLicense(licence, a.Messages.ProductName()))
            {
                string message = a.Messages.LicenseInvalidMessage();
                LogMessage(message);
                throw new System.ApplicationException(message);
            }
            Licensing.License result = new Licensing.License(licence);
            // A license is expired only when its expiry is strictly before now.
            if (result.expiry < System.DateTime.Now)
            {
                string message = a.Messages.LicenseExpiredPrefix() + result.expiry.ToShortDateString() + a.Messages.SentenceEnd();
                LogMessage(message);
                throw new System.ApplicationException(message);
            }
            if (result.validation == Licensing.License.Validation.Revoked)
            {
                string message = a.Messages.LicenseRevokedMessage();
                LogMessage(message);
                throw new System.ApplicationException(message);
            }
            return result;
        }

        internal static void EnforceLicense()
        {
            // Applies the same checks as GetValidLicense, but each failure ends the process at
            // once without logging or throwing.
            if (!LicenseManager.IsInstalled())
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            string licence = LicenseManager.ReadLicense(a.Messages.ProductName());
            if (!LicenseManager.VerifyLicense(licence, a.Messages.ProductName()))
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            Licensing.License result = new Licensing.License(licence);
            if (result.expiry < System.DateTime.Now)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            if (result.validation == Licensing.License.Validation.Revoked)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }

        internal static void LogLicenseInfo(Licensing.License e)
        {
            // Writes one line with the holder's name, company or a fallback, renew date, expiry or
            // "never", and the comment when one is present.
            LogMessage(a.Messages.LicenseNamePrefix() + e.name + a.Messages.LicenseCompanyText() + (!string.IsNullOrEmpty(e.empty) ? e.empty : a.Messages.LicenseNoCompanyText()) + a.Messages.LicenseRenewText() + Scheduling.DateFormatter.FormatDateTime(e.renew) + a.Messages.LicenseExpiresText() + (e.nonexpiring() ? a.Messages.LicenseNeverExpiresText() : Scheduling.DateFormatter.FormatDate(e.expiry)) + (!string.IsNullOrEmpty(e.comment) ? a.Messages.LicenseCommentText() + e.comment : a.Messages.Blank()) + a.Messages.SentenceEnd());
        }
    }

    internal class FileTypeInfo
    {
        internal System.Drawing.Image Thumbnail;
        internal string Label = string.Empty;
    }

    /// <summary>
    /// Caches one icon and type label per lower-cased key, so each key is looked up through the
    /// shell helpers only once.
    /// </summary>
    internal class IconCache
    {
        internal FileTypeInfo GetEntry(string e)
        {
            FileTypeInfo result = null;
            // Keys are lower-cased before lookup and storage, so keys that differ only in case
            // share one entry.
            string key = e.ToLower();
            if (entries.ContainsKey(key))
            {
                result = entries[key];
            }
            else
            {
                FileTypeInfo i = new FileTypeInfo();
                i.Thumbnail = Scheduling.ControlHelper.GetFileIcon(key, false, true);
                i.Label = Scheduling.ControlHelper.GetFileTypeName(key);
                result = i;
                entries.Add(key, result);
            }
            return result;
        }

        private System.Collections.Generic.Dictionary<string, FileTypeInfo> entries = new System.Collections.Generic.Dictionary<string, FileTypeInfo>();
    }

    /// <summary>
    /// debug event args
    /// </summary>
    internal class LogEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds the complete formatted log line, timestamp included, as passed by RaiseLogWritten.
        /// </summary>
        private string message;

        /// <summary>
        /// Debug Event Constructor takes in debug string message
        /// </summary>
        /// <param name="e"></param>
        internal LogEventArgs(string e)
        {
            SetMessage(e);
        }

        internal string GetMessage()
        {
            return message;
        }

        internal void SetMessage(string e)
        {
            message = e;
        }
    }

    /// <summary>
    /// Wraps one string given at construction; it is read-only afterwards.
    /// </summary>
    internal class ItemChangedArgs
    {
        private readonly string value;
        internal ItemChangedArgs(string e)
        {
            value = e;
        }

        internal string GetValue()
        {
            return value;
        }
    }

    internal class ItemCompletedArgs
    {
        private readonly string text = string.Empty;
        internal ItemCompletedArgs(string e)
        {
            text = e;
        }

        internal string GetText()
        {
            return text;
        }
    }
}
