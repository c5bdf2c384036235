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
        internal readonly DriveInfo aia;

        /// <summary>
        /// Root folder of the drive, such as "C:\" or "/".
        /// </summary>
        internal readonly string aib;

        /// <summary>
        /// Capacity in bytes; with the label it tells one volume from another whatever its letter.
        /// 0 when the drive is not ready.
        /// </summary>
        internal readonly long aic;

        /// <summary>
        /// Volume label, empty when the drive is not ready.
        /// </summary>
        internal readonly string aid = string.Empty;

        /// <summary>
        /// Remote path a network drive is connected to, empty when unknown.
        /// </summary>
        internal readonly string aie = string.Empty;

        private readonly bool ready;

        internal Drive(DriveInfo info)
        {
            aia = info;
            aib = info.Name;
            try
            {
                ready = info.IsReady;
                if (ready)
                {
                    aic = info.TotalSize;
                    aid = info.VolumeLabel ?? string.Empty;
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
            if (ail())
            {
                aie = ShareConnection.GetConnection(aib.TrimEnd(Path.DirectorySeparatorChar)) ?? string.Empty;
            }
        }

        /// <summary>
        /// The drive letter, upper case ('/' for a root on Linux).
        /// </summary>
        internal char aig()
        {
            return char.ToUpperInvariant(aib[0]);
        }

        /// <summary>
        /// Free space in bytes, 0 when it cannot be read.
        /// </summary>
        internal long aii()
        {
            try
            {
                return aia.AvailableFreeSpace;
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
        internal bool aij()
        {
            return ready && (aia.DriveType == DriveType.Fixed || aia.DriveType == DriveType.Removable);
        }

        /// <summary>
        /// True for a network drive.
        /// </summary>
        internal bool ail()
        {
            return aia.DriveType == DriveType.Network;
        }
    }
}
