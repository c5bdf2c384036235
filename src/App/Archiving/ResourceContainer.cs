using System;
using System.Collections.Generic;

namespace App.Archiving
{
    /// <summary>
    /// A resource on another machine, reached through a connection to a network share.
    /// </summary>
    internal abstract class ResourceContainer : MountTarget
    {
        /// <summary>
        /// The share, such as "\\server\share".
        /// </summary>
        internal string DefaultPath = string.Empty;

        protected ResourceContainer()
        {
        }

        protected ResourceContainer(Queue<string> fields)
            : base(fields)
        {
            DefaultPath = fields.Dequeue();
        }

        protected override List<string> GetFields()
        {
            List<string> fields = base.GetFields();
            fields.Add(DefaultPath);
            return fields;
        }

        internal override string DefaultName
        {
            get
            {
                return DefaultPath;
            }
        }

        /// <summary>
        /// The local name the share is connected under, or null for a connection without one.
        /// </summary>
        protected abstract string GetLocalName();

        /// <summary>
        /// The stored login whose name is the longest start of the share's path, or null.
        /// </summary>
        protected virtual Credential GetCredential()
        {
            return AppContext.backupManager.FindCredentialByPrefix(DefaultPath);
        }

        internal override bool UpdateReachable(bool connect)
        {
            string localName = GetLocalName();
            IsReachable = localName == null ? ShareConnection.IsConnected(DefaultPath) : string.Compare(ShareConnection.GetConnection(localName), DefaultPath.TrimEnd('\\'), true) == 0;
            if (!IsReachable && connect)
            {
                Credential credential = GetCredential();
                IsReachable = ShareConnection.Connect(DefaultPath, localName, credential?.UserName, credential?.Password) == ShareConnection.Success;
            }
            return IsReachable;
        }

        /// <summary>
        /// Applies changed settings: unless the connection is kept it is dropped, then the share is
        /// connected again with the current settings when connect is set.
        /// </summary>
        internal void ApplySettings(bool connect, bool keepConnection)
        {
            if (!keepConnection)
            {
                ShareConnection.Disconnect(GetLocalName() ?? DefaultPath);
                IsReachable = false;
            }
            UpdateReachable(connect);
        }
    }
}
