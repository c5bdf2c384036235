/*
 * Carries a backup job through an event: the constructor stores it through a private setter, and
 * GetPayload returns that same reference to handlers.
 */
using System;
using System.Windows.Forms;

namespace App.Archiving
{
    class PayloadEventArgs : EventArgs
    {
        /// <summary>
        /// Assigned only by the constructor, so it is never replaced afterwards.
        /// </summary>
        private Nodes.BackupJob payload;

        internal PayloadEventArgs(Nodes.BackupJob backupJob)
        {
            SetPayload(backupJob);
        }

        internal Nodes.BackupJob GetPayload()
        {
            return payload;
        }

        private void SetPayload(Nodes.BackupJob value)
        {
            payload = value;
        }
    }
}
