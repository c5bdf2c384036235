/*
 * Loads the newest usable timestamped copy of one file from the same directory, and falls back to
 * the file itself. GetLatestBackup gets its candidates from GetVersionFiles, which skips copies
 * whose suffix isn't a timestamp and deletes copies that fail ReadFile's trailer check. It then
 * deletes copies beyond the kept count and picks the newest in-range timestamp. Problems are
 * reported through the static Log event, and the loaded text is kept in content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Scheduling {
    /// <summary>
    /// Config file management
    /// </summary>
    internal class BackupRotator {
        /// <summary>EOF marker for file</summary>
        private const string EofMarker = "<EOF>";
        /// <summary>timestamp format</summary>
        private const string TimestampFormat = "yyyyMMdd_HHmmss";

        /// <summary>max number of kept versions</summary>
        private readonly int maxVersions = 10;
        /// <summary>full path with file name</summary>
        private readonly string filePath = string.Empty;
        /// <summary>loaded file content</summary>
        private string content = string.Empty;

        /// <summary>
        /// get file name
        /// </summary>
        private string FileName {
            get { return Path.GetFileName(filePath); }
        }
        /// <summary> get file dir </summary>
        private string DirectoryName {
            get { return Path.GetDirectoryName(filePath); }
        }

        internal BackupRotator(string f, int n) {
            filePath = f;
            maxVersions = n;
        }

        /// <summary>
        /// check file data is correct then trim and return
        /// </summary>
        private string ReadFile(string fileName) {
            string Ret = string.Empty;
            if (!File.Exists(fileName)) return Ret;

            // If reading fails, the error is logged and Ret stays empty. Every later branch then
            // leaves it empty or sets Error, so the result is empty.
            try {
                Ret = File.ReadAllText(fileName).Trim();
            } catch (Exception E) {
                LogFormat(Messages.inn(), fileName, E.Message);
            }

            string Error = string.Empty;

            // Content that ends with the end marker is accepted once the marker is stripped, with
            // no checksum check.
            if (Ret.EndsWith(Messages.gst())) {
                Ret = Ret.Substring(0, Ret.Length - Messages.gst().Length).Trim();
            } else {
                //check crc
                int Dn = Ret.LastIndexOf(Environment.NewLine);
                // Otherwise the last line must be a checksum line that starts with Messages.gsu()
                // and ends with Messages.gsv(). The text between its first three characters and
                // its last character is parsed as a signed integer.
                if (Dn > -1) {
                    string Endc = Ret.Substring(Dn).Trim();
                    if (Endc.StartsWith(Messages.gsu()) && Endc.EndsWith(Messages.gsv())) {
                        int Crc = -1;
                        if (!int.TryParse(Endc.Substring(3, Endc.Length - 4), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Crc)) {
                            Error = Messages.gsw();
                        } else {
                            // The checksum covers everything before the newline that opens the
                            // checksum line, so that newline and the line are cut off before
                            // comparing.
                            Ret = Ret.Substring(0, Dn);
                            if (Crc != TextFormatter.Checksum(Ret))
                                Error = Messages.gsx();
                        }
                    } else {
                        Error = Messages.gsy();                        
                    }
                } else {
                    Error = Messages.gsy();
                }
            }
            if (!string.IsNullOrEmpty(Error)) {
                Ret = string.Empty;
                LogFormat(Messages.ino(), fileName, Error);
            }
            return Ret;
        }

        /// <summary>
        /// Get all version of config file
        /// </summary>
        private List<string> GetVersionFiles() {
            // Sorting and then reversing lists the names in descending order. GetLatestBackup
            // relies on this order when it deletes each valid copy at index maxVersions or later.
            string[] FileList = Directory.GetFiles(DirectoryName, FileName + Messages.gnt());
            Array.Sort(FileList);
            Array.Reverse(FileList);

            //clear and delete invalide
            List<string> RemovedList = new List<string>();
            foreach (string VFile in FileList) {
                string S = Path.GetExtension(VFile);
                // When the extension starts with Messages.gmv(), its first character is dropped
                // before the rest is parsed as a timestamp.
                if (S.StartsWith(Messages.gmv())) {
                    S = S.Substring(1);
                }

                // Copies with an unparsable suffix are excluded from the result but left on disk.
                if (ParseTimestamp(S) == DateTime.MinValue) {
                    RemovedList.Add(VFile);
                } else {
                    string Data = ReadFile(VFile);
                    if (string.IsNullOrWhiteSpace(Data)) {
                        try {
                            // The copy is added to the removed list before deleting, so it stays
                            // excluded even if File.Delete throws.
                            RemovedList.Add(VFile);
                            File.Delete(VFile);
                            LogFormat(Messages.inp(), VFile);
                        } catch (Exception E) {
                            LogFormat(Messages.inq(), VFile, E.Message);
                        }
                    }
                }
            }
            List<string> Ret = new List<string>();
            foreach (string VItem in FileList) {
                if (!RemovedList.Contains(VItem)) {
                    Ret.Add(VItem);
                }
            }
            return Ret;
        }

        /// <summary>
        /// Load config file
        /// </summary>
        internal string GetLatestBackup() {
            content = string.Empty;

            List<string> FileList = GetVersionFiles();
            string Max = string.Empty;
            string Latest = string.Empty;

            // Only copies stamped within the last 100 years up to now, both in UTC, can be chosen.
            // Future or older stamps are logged and skipped.
            DateTime N = DateTime.Now.ToUniversalTime();
            DateTime From = N.AddYears(-100);

            for (int VLoop = 0; VLoop < FileList.Count; VLoop++) {
                string VFileName = FileList[VLoop];
                string S = Path.GetExtension(VFileName);
                if (S.StartsWith(Messages.gmv())) {
                    S = S.Substring(1);
                }
                DateTime VD = ParseTimestamp(S);
                // Indexes count only the valid copies, in descending name order. With maxVersions
                // 3 and five valid copies, the copies at indexes 3 and 4 are deleted.
                if (VLoop >= maxVersions) {
                    try {
                        File.Delete(VFileName);
                    } catch (Exception E) {
                        LogFormat(Messages.inq(), VFileName, E.Message);
                    }
                    continue;
                } else if (VD > From && VD <= N) {
                    // Max starts empty, so the first in-range copy is taken. A later one replaces
                    // it only when its suffix compares greater, ignoring case.
                    if (string.Compare(S, Max, true, CultureInfo.InvariantCulture) > 0) {
                        Max = S;
                        Latest = VFileName;
                    }
                } else {
                    LogFormat(Messages.inr(), Path.GetFileName(VFileName));
                }
            }

            // With no usable copy, the base file is read instead. The result can still be empty
            // when that file is missing or fails its check.
            if (string.IsNullOrEmpty(Latest)) {
                Latest = filePath;
            }
            if (!string.IsNullOrEmpty(Latest)) {
                content = ReadFile(Latest);
                if (!string.IsNullOrWhiteSpace(content)) {
                    LogFormat(Messages.ins(), Latest);
                }
            }
            return content;
        }

        private static DateTime ParseTimestamp(string str) {
            DateTime Ret = DateTime.MinValue;
            // Parsed with the invariant culture and read as UTC. A failed parse returns
            // DateTime.MinValue, which the callers treat as not a timestamp.
            if (DateTime.TryParseExact(str, Messages.gsf(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out Ret)) {
                Ret = Ret.ToUniversalTime();
            }
            return Ret;
        }

        /// <summary>
        /// notify event file error
        /// </summary>
        internal static event EventHandler<LogEventArgs> Log;

        /// <summary>
        /// Raised with a null sender. With no subscribers, the message is dropped.
        /// </summary>
        private static void OnLog(LogEventArgs arg) {
            if (Log != null) {
                Log.Invoke(null, arg);
            }
        }
        private static void RaiseLog(string msg) {
            OnLog(new LogEventArgs(msg));
        }
        internal static void LogFormat(string s, params object[] args) {
            string S = string.Format(s, args);
            RaiseLog(S);
        }

        /// <summary>
        /// Warning/Error event args
        /// </summary>
        internal class LogEventArgs : EventArgs {
            /// <summary>warning/error message</summary>
            private string message;

            internal LogEventArgs(string message) {
                Message = message;
            }

            internal string Message { get { return message; } set { message = value; } }
        }
    }
}
