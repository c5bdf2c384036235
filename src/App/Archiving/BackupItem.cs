using System.IO;
using NormeNia;
using Scheduling;

namespace App.Archiving
{
    /// <summary>
    /// One source of a backup set: a file or a folder, with the resource it lies on.
    /// </summary>
    internal class BackupItem
    {
        // Separator between the fields of a saved item; '*' cannot occur in a path.
        private const char FieldSeparator = '*';
        private const string TypeKey = "type";
        private const string PathKey = "path";
        private const string SubfoldersKey = "subfolders";
        private const string OptionKey = "option";
        private const string ResourceKey = "resource";

        private int type;
        private string path = string.Empty;
        private bool includeSubfolders = true;
        private MountTarget resource;

        // Name of the source resource, as saved; used to bind the resource again after loading.
        internal string ResourceName = string.Empty;

        // The item option shown in the set's item list.
        internal bool Option;

        internal BackupItem(string path, int type)
        {
            this.path = path;
            this.type = type;
        }

        /// <summary>
        /// Reads the text written by Serialize. Unknown keys are skipped.
        /// </summary>
        internal BackupItem(string text)
        {
            foreach (string field in text.Split(FieldSeparator))
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value))
                {
                    value = KeyValueParser.Unescape(value);
                    if (key == TypeKey)
                    {
                        type = int.Parse(value);
                    }
                    else if (key == PathKey)
                    {
                        path = value;
                    }
                    else if (key == SubfoldersKey)
                    {
                        includeSubfolders = bool.Parse(value);
                    }
                    else if (key == OptionKey)
                    {
                        Option = bool.Parse(value);
                    }
                    else if (key == ResourceKey)
                    {
                        ResourceName = value;
                    }
                }
            }
        }

        internal string Serialize()
        {
            return KeyValueParser.GetNameValueExpression(TypeKey, type.ToString())
                + FieldSeparator + KeyValueParser.GetNameValueExpression(PathKey, KeyValueParser.Escape(path))
                + FieldSeparator + KeyValueParser.GetNameValueExpression(SubfoldersKey, includeSubfolders.ToString())
                + FieldSeparator + KeyValueParser.GetNameValueExpression(OptionKey, Option.ToString())
                + FieldSeparator + KeyValueParser.GetNameValueExpression(ResourceKey, KeyValueParser.Escape(resource != null ? resource.GetReferenceName() : ResourceName));
        }

        /// <summary>
        /// Binds the item to its source resource.
        /// </summary>
        internal void BindResource(MountTarget target)
        {
            resource = target;
            if (target != null)
            {
                ResourceName = target.GetReferenceName();
            }
        }

        /// <summary>
        /// Finds the source resource through the manager when the item has none yet.
        /// </summary>
        internal void ResolveResource(BackupManager manager, bool rescanDrives)
        {
            if (resource == null)
            {
                BindResource(manager.ResolveSourceResource(this, rescanDrives));
            }
        }

        /// <summary>
        /// Sets whether the subfolders of a folder item are backed up too.
        /// </summary>
        internal void SetIncludeSubfolders(bool subfolders)
        {
            includeSubfolders = subfolders;
        }

        /// <summary>
        /// An item without a path has no source resource.
        /// </summary>
        internal bool HasNoPath()
        {
            return string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Drops the resource binding; the saved name stays so the item can be bound again.
        /// </summary>
        internal void UnbindResource()
        {
            resource = null;
        }

        internal string GetPath()
        {
            return path;
        }

        /// <summary>
        /// The item's own name: the last part of its path, or the whole path for a root.
        /// </summary>
        internal string GetName()
        {
            string name = Path.GetFileName(path.TrimEnd('\\'));
            return string.IsNullOrEmpty(name) ? path : name;
        }

        internal int GetItemType()
        {
            return type;
        }

        internal bool IncludesSubfolders()
        {
            return includeSubfolders;
        }

        internal bool Exists()
        {
            return type == BackupItemType.File ? File.Exists(path) : Directory.Exists(path);
        }

        internal MountTarget GetResource()
        {
            return resource;
        }

        /// <summary>
        /// The display name of the resource the item lies on.
        /// </summary>
        internal string GetResourceDisplayName()
        {
            return resource != null ? resource.GetDisplayName() : string.Empty;
        }
    }
}
