using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace App.Archiving
{
    /// <summary>
    /// A drive letter connected to a network share.
    /// </summary>
    internal class MappedDrive : ResourceContainer
    {
        internal const string Prefix = "MappedDrive:";

        /// <summary>
        /// The drive letter.
        /// </summary>
        internal char Letter;

        internal MappedDrive()
        {
        }

        internal MappedDrive(Queue<string> fields)
            : base(fields)
        {
            Letter = (char)int.Parse(fields.Dequeue(), CultureInfo.InvariantCulture);
        }

        protected override string GetPrefix()
        {
            return Prefix;
        }

        protected override List<string> GetFields()
        {
            List<string> fields = base.GetFields();
            fields.Add(((int)Letter).ToString(CultureInfo.InvariantCulture));
            return fields;
        }

        internal override string GetPath()
        {
            return GetLocalName() + Path.DirectorySeparatorChar;
        }

        internal override string GetTypeName()
        {
            return Messages.key_FileStorageResources_MappedDrive;
        }

        /// <summary>
        /// The drive, such as "Z:".
        /// </summary>
        protected override string GetLocalName()
        {
            return string.Concat(Letter, Path.VolumeSeparatorChar);
        }

        internal override bool IsSamePlace(MountTarget other)
        {
            MappedDrive drive = other as MappedDrive;
            return drive != null && drive.Letter == Letter && string.Compare(drive.DefaultPath.TrimEnd('\\'), DefaultPath.TrimEnd('\\'), true) == 0;
        }
    }
}
