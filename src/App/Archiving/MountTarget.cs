using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace App.Archiving
{
    /// <summary>
    /// A place that backups are stored on or read from: a volume, a network share or a mapped drive.
    /// In the session each one is a line that starts with its kind's prefix.
    /// </summary>
    internal abstract class MountTarget
    {
        protected const char FieldSeparator = '|';

        /// <summary>
        /// The name the user gave; empty means the default name.
        /// </summary>
        internal string CustomName = string.Empty;

        internal bool ReconnectAtLogin;

        /// <summary>
        /// Creation time of the root folder.
        /// </summary>
        internal DateTime CreatedDate;

        /// <summary>
        /// When the resource was set up.
        /// </summary>
        internal DateTime SetUpDate;

        /// <summary>
        /// True while the resource can be reached.
        /// </summary>
        internal bool IsReachable;

        protected MountTarget()
        {
        }

        protected MountTarget(Queue<string> fields)
        {
            CustomName = fields.Dequeue();
            ReconnectAtLogin = bool.Parse(fields.Dequeue());
            CreatedDate = ParseDate(fields.Dequeue());
            SetUpDate = ParseDate(fields.Dequeue());
            IsReachable = bool.Parse(fields.Dequeue());
        }

        /// <summary>
        /// Reads a session line back; null when the line is not a resource line.
        /// </summary>
        internal static MountTarget FromSessionLine(string line)
        {
            if (line.StartsWith(DriveResource.Prefix))
            {
                return new DriveResource(ReadFields(line, DriveResource.Prefix));
            }
            if (line.StartsWith(RemovableDisk.Prefix))
            {
                return new RemovableDisk(ReadFields(line, RemovableDisk.Prefix));
            }
            if (line.StartsWith(NetworkShare.Prefix))
            {
                return new NetworkShare(ReadFields(line, NetworkShare.Prefix));
            }
            if (line.StartsWith(MappedDrive.Prefix))
            {
                return new MappedDrive(ReadFields(line, MappedDrive.Prefix));
            }
            return null;
        }

        /// <summary>
        /// The session line of this resource, prefix included.
        /// </summary>
        internal string ToSessionLine()
        {
            return GetPrefix() + string.Join(FieldSeparator.ToString(), GetFields().Select(field => Uri.EscapeDataString(field ?? string.Empty)));
        }

        protected abstract string GetPrefix();

        protected virtual List<string> GetFields()
        {
            return new List<string>
            {
                CustomName,
                ReconnectAtLogin.ToString(),
                CreatedDate.Ticks.ToString(CultureInfo.InvariantCulture),
                SetUpDate.Ticks.ToString(CultureInfo.InvariantCulture),
                IsReachable.ToString()
            };
        }

        /// <summary>
        /// The root folder of the resource.
        /// </summary>
        internal abstract string GetPath();

        /// <summary>
        /// The name by which sets and items refer to the resource; it does not change when the
        /// user renames the resource.
        /// </summary>
        internal virtual string GetReferenceName()
        {
            return GetPath();
        }

        internal abstract string GetTypeName();

        internal abstract string DefaultName { get; }

        internal string GetDisplayName()
        {
            return string.IsNullOrWhiteSpace(CustomName) ? DefaultName : CustomName;
        }

        /// <summary>
        /// A custom name may be empty (the default name is used then) but must not be the name of
        /// another resource.
        /// </summary>
        internal bool VerifyCustomName(Form owner, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            foreach (MountTarget other in AppContext.backupManager.GetResources())
            {
                if (other != this && string.Compare(other.GetDisplayName(), name, true) == 0)
                {
                    MessageBox.Show(owner, Messages.NameExistsError(), owner.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Brings IsReachable up to date and returns it; with connect set, a resource that needs a
        /// connection is connected first.
        /// </summary>
        internal abstract bool UpdateReachable(bool connect);

        /// <summary>
        /// True when the other resource is the same place, though maybe another instance.
        /// </summary>
        internal abstract bool IsSamePlace(MountTarget other);

        /// <summary>
        /// The first resource of the list that is the same place as this one, or null.
        /// </summary>
        internal MountTarget FindSamePlace(List<MountTarget> list)
        {
            lock (list)
            {
                return list.Find(candidate => IsSamePlace(candidate));
            }
        }

        private static Queue<string> ReadFields(string line, string prefix)
        {
            return new Queue<string>(line.Substring(prefix.Length).Split(FieldSeparator).Select(Uri.UnescapeDataString));
        }

        private static DateTime ParseDate(string ticks)
        {
            return new DateTime(long.Parse(ticks, CultureInfo.InvariantCulture));
        }
    }
}
