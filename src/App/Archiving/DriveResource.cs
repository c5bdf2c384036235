using System;
using System.Collections.Generic;

namespace App.Archiving
{
    /// <summary>
    /// A drive of this machine, fixed or removable, known by its root folder and its volume.
    /// </summary>
    internal class DriveResource : NetworkResource
    {
        internal const string Prefix = "DriveResource:";

        internal bool IsRemovable;

        internal bool ReconnectDriveLetter;

        internal DriveResource()
        {
        }

        internal DriveResource(Queue<string> fields)
            : base(fields)
        {
            IsRemovable = bool.Parse(fields.Dequeue());
            ReconnectDriveLetter = bool.Parse(fields.Dequeue());
        }

        internal override string DefaultName
        {
            get
            {
                return RootPath;
            }
        }

        protected override string GetPrefix()
        {
            return Prefix;
        }

        protected override List<string> GetFields()
        {
            List<string> fields = base.GetFields();
            fields.Add(IsRemovable.ToString());
            fields.Add(ReconnectDriveLetter.ToString());
            return fields;
        }

        internal override string GetTypeName()
        {
            return IsRemovable ? Messages.key_FileStorageResources_RemovableDrive : Messages.key_FileStorageResources_FixedDrive;
        }

        protected override bool IsOnDrive(Drive drive)
        {
            return drive.RootPath == RootPath && drive.TotalSize == TotalSize && drive.VolumeLabel == DefaultVolumeLabel;
        }

        internal override bool IsSamePlace(MountTarget other)
        {
            DriveResource drive = other as DriveResource;
            return drive != null && drive.RootPath == RootPath && drive.TotalSize == TotalSize && drive.DefaultVolumeLabel == DefaultVolumeLabel;
        }
    }
}
