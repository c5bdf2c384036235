// Stand-in for the operating system's network-share connection (on Windows the WNet API:
// WNetAddConnection2, WNetCancelConnection2 and WNetGetConnection). It makes no network traffic:
// a share \\server\share\folder is served by the local folder /server/share/folder, the folder that
// the program's own file access reaches for that path under Mono's path mapping (MONO_IOMAP=all).
// A server exists when its folder exists, a share when its folder exists. There are no accounts,
// so any user name and password log in. Connections live as long as the process. Status codes
// are the Windows error codes the WNet calls answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App.Archiving
{
    /// <summary>
    /// Connects, disconnects and looks up network shares, mapped to local folders.
    /// </summary>
    internal static class ShareConnection
    {
        internal const int Success = 0;

        internal const int BadNetPath = 53;

        internal const int BadNetName = 67;

        internal const int AlreadyAssigned = 85;

        internal const int NotConnected = 2250;

        private const string Root = "/";

        private static readonly Dictionary<string, string> connections = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The local folder that serves a remote path, or null when the path names no server.
        /// </summary>
        internal static string GetLocalFolder(string remotePath)
        {
            string[] parts = SplitRemotePath(remotePath);
            if (parts.Length == 0)
            {
                return null;
            }
            return Path.Combine(new string[] { Root }.Concat(parts).ToArray());
        }

        /// <summary>
        /// Connects the remote path, under the local name (a drive such as "Z:") or, when the local
        /// name is null, without one.
        /// </summary>
        internal static int Connect(string remotePath, string localName, string userName, string password)
        {
            string[] parts = SplitRemotePath(remotePath);
            if (parts.Length == 0 || !Directory.Exists(Path.Combine(Root, parts[0])))
            {
                return BadNetPath;
            }
            if (!Directory.Exists(GetLocalFolder(remotePath)))
            {
                return BadNetName;
            }
            string remote = TrimRemotePath(remotePath);
            lock (connections)
            {
                string existing;
                if (localName != null && connections.TryGetValue(localName, out existing) && string.Compare(existing, remote, true) != 0)
                {
                    return AlreadyAssigned;
                }
                connections[localName ?? remote] = remote;
            }
            return Success;
        }

        /// <summary>
        /// Drops the connection made under a local name, or the one made without a local name to a
        /// remote path.
        /// </summary>
        internal static int Disconnect(string name)
        {
            lock (connections)
            {
                return connections.Remove(TrimRemotePath(name)) ? Success : NotConnected;
            }
        }

        /// <summary>
        /// The remote path connected under a local name, or null.
        /// </summary>
        internal static string GetConnection(string localName)
        {
            string remote;
            lock (connections)
            {
                return connections.TryGetValue(localName, out remote) ? remote : null;
            }
        }

        internal static bool IsConnected(string remotePath)
        {
            string remote = TrimRemotePath(remotePath);
            lock (connections)
            {
                return connections.Values.Any(connected => string.Compare(connected, remote, true) == 0);
            }
        }

        private static string TrimRemotePath(string remotePath)
        {
            return remotePath.TrimEnd('\\', '/');
        }

        private static string[] SplitRemotePath(string remotePath)
        {
            return (remotePath ?? string.Empty).Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
