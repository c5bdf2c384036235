using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace App.Archiving
{
    /// <summary>
    /// The drives of the machine. A rescan replaces the list (never edits it in place) and tells the
    /// change handlers when a drive came, went or changed; after Initialize the drives are rescanned
    /// every few seconds.
    /// </summary>
    internal static class DriveList
    {
        private const int ScanInterval = 2000;

        private static readonly object scanLock = new object();

        private static List<Drive> drives = new List<Drive>();

        private static string scannedState = string.Empty;

        private static EventHandler<EventArgs> changed;

        private static Timer scanTimer;

        /// <summary>
        /// The drives found by the last scan.
        /// </summary>
        internal static List<Drive> Drives
        {
            get
            {
                return drives;
            }
        }

        internal static void Initialize()
        {
            Scan();
            if (scanTimer == null)
            {
                scanTimer = new Timer(state => Rescan(), null, ScanInterval, ScanInterval);
            }
        }

        internal static void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            changed += handler;
        }

        internal static void RemoveChangedHandler(EventHandler<EventArgs> handler)
        {
            changed -= handler;
        }

        /// <summary>
        /// Rescans the drives, calls the change handlers when anything changed, and returns the
        /// new list.
        /// </summary>
        internal static List<Drive> Rescan()
        {
            if (Scan())
            {
                changed?.Invoke(null, EventArgs.Empty);
            }

            return drives;
        }

        /// <summary>
        /// The ready local volumes.
        /// </summary>
        internal static IEnumerable<Drive> LocalVolumes()
        {
            return drives.Where(drive => drive.IsLocalVolume());
        }

        /// <summary>
        /// A list whose drives all look as before is kept, so the Drive objects stay the same.
        /// </summary>
        private static bool Scan()
        {
            lock (scanLock)
            {
                List<Drive> list = DriveInfo.GetDrives().Select(info => new Drive(info)).ToList();
                string state = string.Join(Environment.NewLine, list.Select(drive => string.Join("|", drive.RootPath, drive.Info.DriveType, drive.IsLocalVolume(), drive.TotalSize, drive.VolumeLabel, drive.RemotePath)));
                if (state == scannedState)
                {
                    return false;
                }
                scannedState = state;
                drives = list;
                return true;
            }
        }
    }
}
