using System;
using System.Linq;

namespace App.Archiving
{
    /// <summary>
    /// A stored network login, for a server or a share, with the outcome of its last login test.
    /// </summary>
    internal class Credential
    {
        private const char FieldSeparator = '|';

        /// <summary>
        /// The server or share the login is for, such as "\\server" or "\\server\share".
        /// </summary>
        internal string Name = string.Empty;

        internal string UserName = string.Empty;

        internal string Password = string.Empty;

        /// <summary>
        /// The account the last test logged in as.
        /// </summary>
        internal string LoginMethod = string.Empty;

        /// <summary>
        /// The status code of the last test's connection, 0 on success.
        /// </summary>
        internal object LoginStatus;

        /// <summary>
        /// What the last test threw, or null.
        /// </summary>
        internal Exception LoginException;

        /// <summary>
        /// Reads a credential written by Serialize().
        /// </summary>
        internal Credential(string value)
        {
            string[] fields = value.Split(FieldSeparator).Select(Uri.UnescapeDataString).ToArray();
            Name = fields[0];
            UserName = fields[1];
            Password = fields[2];
        }

        internal string Serialize()
        {
            return string.Join(FieldSeparator.ToString(), new string[] { Name, UserName, Password }.Select(field => Uri.EscapeDataString(field ?? string.Empty)));
        }

        /// <summary>
        /// Logs in to the server or share and, unless it was connected before, disconnects again.
        /// </summary>
        internal bool TestLogin()
        {
            LoginException = null;
            LoginStatus = null;
            LoginMethod = string.IsNullOrEmpty(UserName) ? Environment.UserName : UserName;
            try
            {
                bool wasConnected = ShareConnection.IsConnected(Name);
                int status = ShareConnection.Connect(Name, null, UserName, Password);
                LoginStatus = status;
                if (status != ShareConnection.Success)
                {
                    return false;
                }
                if (!wasConnected)
                {
                    ShareConnection.Disconnect(Name);
                }
                return true;
            }
            catch (Exception ex)
            {
                LoginException = ex;
                return false;
            }
        }
    }
}
