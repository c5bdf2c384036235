using System;
using System.IO;

namespace App.Archiving
{
    /// <summary>
    /// One drive of the machine as found by the last drive scan.
    /// </summary>
    internal class Drive
    {
        /// <summary>
        /// The drive as the system reports it.
        /// </summary>
        internal readonly DriveInfo Info;

        /// <summary>
        /// Root folder of the drive, such as "C:\" or "/".
        /// </summary>
        internal readonly string RootPath;

        /// <summary>
        /// Capacity in bytes; with the label it tells one volume from another whatever its letter.
        /// 0 when the drive is not ready.
        /// </summary>
        internal readonly long TotalSize;

        /// <summary>
        /// Volume label, empty when the drive is not ready.
        /// </summary>
        internal readonly string VolumeLabel = string.Empty;

        /// <summary>
        /// Remote path a network drive is connected to, empty when unknown.
        /// </summary>
        internal readonly string RemotePath = string.Empty;

        private readonly bool ready;

        internal Drive(DriveInfo info)
        {
            Info = info;
            RootPath = info.Name;
            try
            {
                ready = info.IsReady;
                if (ready)
                {
                    TotalSize = info.TotalSize;
                    VolumeLabel = info.VolumeLabel ?? string.Empty;
                }
            }
            catch (IOException)
            {
                ready = false;
            }
            catch (UnauthorizedAccessException)
            {
                ready = false;
            }
            if (IsNetworkDrive())
            {
                RemotePath = ShareConnection.GetConnection(RootPath.TrimEnd(Path.DirectorySeparatorChar)) ?? string.Empty;
            }
        }

        /// <summary>
        /// The drive letter, upper case ('/' for a root on Linux).
        /// </summary>
        internal char GetLetter()
        {
            return char.ToUpperInvariant(RootPath[0]);
        }

        /// <summary>
        /// Free space in bytes, 0 when it cannot be read.
        /// </summary>
        internal long GetFreeSpace()
        {
            try
            {
                return Info.AvailableFreeSpace;
            }
            catch (IOException)
            {
                return 0;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
        }

        /// <summary>
        /// True for a ready local volume, fixed or removable.
        /// </summary>
        internal bool IsLocalVolume()
        {
            return ready && (Info.DriveType == DriveType.Fixed || Info.DriveType == DriveType.Removable);
        }

        /// <summary>
        /// True for a network drive.
        /// </summary>
        internal bool IsNetworkDrive()
        {
            return Info.DriveType == DriveType.Network;
        }
    }
}
