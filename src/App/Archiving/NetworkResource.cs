using System;
using System.Collections.Generic;
using System.Globalization;

namespace App.Archiving
{
    /// <summary>
    /// A volume of this machine: a drive, or a removable disk that may come back under another
    /// letter.
    /// </summary>
    internal abstract class NetworkResource : MountTarget
    {
        /// <summary>
        /// Root folder of the volume, such as "E:\".
        /// </summary>
        internal string RootPath = string.Empty;

        internal char DriveLetter;

        /// <summary>
        /// Capacity in bytes; with the label it tells one volume from another.
        /// </summary>
        internal long TotalSize;

        internal string DefaultVolumeLabel = string.Empty;

        protected NetworkResource()
        {
        }

        protected NetworkResource(Queue<string> fields)
            : base(fields)
        {
            RootPath = fields.Dequeue();
            DriveLetter = (char)int.Parse(fields.Dequeue(), CultureInfo.InvariantCulture);
            TotalSize = long.Parse(fields.Dequeue(), CultureInfo.InvariantCulture);
            DefaultVolumeLabel = fields.Dequeue();
        }

        protected override List<string> GetFields()
        {
            List<string> fields = base.GetFields();
            fields.Add(RootPath);
            fields.Add(((int)DriveLetter).ToString(CultureInfo.InvariantCulture));
            fields.Add(TotalSize.ToString(CultureInfo.InvariantCulture));
            fields.Add(DefaultVolumeLabel);
            return fields;
        }

        internal override string GetPath()
        {
            return RootPath;
        }

        /// <summary>
        /// True when the drive holds this volume.
        /// </summary>
        protected abstract bool IsOnDrive(Drive drive);

        /// <summary>
        /// Looks for the volume among the drives of the last scan; where it is found, its root and
        /// letter are taken from the drive.
        /// </summary>
        internal override bool UpdateReachable(bool connect)
        {
            Drive drive = DriveList.Drives.Find(IsOnDrive);
            IsReachable = drive != null;
            if (IsReachable)
            {
                RootPath = drive.RootPath;
                DriveLetter = drive.GetLetter();
            }
            return IsReachable;
        }
    }
}
