using System;
using System.Collections.Generic;

namespace App.Archiving
{
    /// <summary>
    /// A network share used by its path, without a drive letter.
    /// </summary>
    internal class NetworkShare : ResourceContainer
    {
        internal const string Prefix = "NetworkShare:";

        /// <summary>
        /// Name of the stored login to connect with; empty means the login found by the share's
        /// path.
        /// </summary>
        internal string RemoteCredentialsResourceName = string.Empty;

        internal NetworkShare()
        {
        }

        internal NetworkShare(Queue<string> fields)
            : base(fields)
        {
            RemoteCredentialsResourceName = fields.Dequeue();
        }

        protected override string GetPrefix()
        {
            return Prefix;
        }

        protected override List<string> GetFields()
        {
            List<string> fields = base.GetFields();
            fields.Add(RemoteCredentialsResourceName);
            return fields;
        }

        internal override string GetPath()
        {
            return DefaultPath;
        }

        internal override string GetTypeName()
        {
            return Messages.key_FileStorageResources_NetworkDrive;
        }

        protected override string GetLocalName()
        {
            return null;
        }

        protected override Credential GetCredential()
        {
            if (string.IsNullOrEmpty(RemoteCredentialsResourceName))
            {
                return base.GetCredential();
            }
            return AppContext.backupManager.FindCredentialByExactName(RemoteCredentialsResourceName);
        }

        internal override bool IsSamePlace(MountTarget other)
        {
            NetworkShare share = other as NetworkShare;
            return share != null && string.Compare(share.DefaultPath.TrimEnd('\\'), DefaultPath.TrimEnd('\\'), true) == 0;
        }
    }
}
