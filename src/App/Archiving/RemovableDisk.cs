using System;
using System.Collections.Generic;

namespace App.Archiving
{
    /// <summary>
    /// A removable disk, known by its volume alone, so it is found again under whatever letter it
    /// gets.
    /// </summary>
    internal class RemovableDisk : NetworkResource
    {
        internal const string Prefix = "RemovableDisk:";

        internal RemovableDisk()
        {
        }

        internal RemovableDisk(Queue<string> fields)
            : base(fields)
        {
        }

        internal override string DefaultName
        {
            get
            {
                return DefaultVolumeLabel;
            }
        }

        protected override string GetPrefix()
        {
            return Prefix;
        }

        /// <summary>
        /// The letter changes from one plug-in to the next, so the volume names the disk.
        /// </summary>
        internal override string GetReferenceName()
        {
            return DefaultVolumeLabel + FieldSeparator + TotalSize;
        }

        internal override string GetTypeName()
        {
            return Messages.key_FileStorageResources_RemovableDisk;
        }

        protected override bool IsOnDrive(Drive drive)
        {
            return drive.TotalSize == TotalSize && drive.VolumeLabel == DefaultVolumeLabel;
        }

        internal override bool IsSamePlace(MountTarget other)
        {
            RemovableDisk disk = other as RemovableDisk;
            return disk != null && disk.TotalSize == TotalSize && disk.DefaultVolumeLabel == DefaultVolumeLabel;
        }
    }
}
