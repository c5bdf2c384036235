using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Base window of the program's views; it holds the view's settings and the hooks the host
    /// calls when options, backup sets or storage change.
    /// </summary>
    public class View : Form
    {
        /// <summary>
        /// The settings object that created this view; its Geometry is restored on load and
        /// stored again on close.
        /// </summary>
        internal Scheduling.ViewSettings Settings;

        public View()
        {
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.Manual;
        }

        internal virtual bool IsTransferring
        {
            get { return false; }
        }

        internal virtual void StopTransfer()
        {
        }

        internal virtual void BeginUpdate()
        {
            this.PerformLayout();
            this.Invalidate(true);
        }

        internal virtual void BeginUpdateWithFlag(bool flag)
        {
            this.BeginUpdate();
        }

        internal virtual void ApplyOptions()
        {
        }

        internal virtual void ResetSelection()
        {
        }

        internal virtual void Reload()
        {
        }

        internal virtual void RefreshViews()
        {
            this.Invalidate(true);
        }

        internal virtual void RefreshFutureRuns()
        {
        }

        internal virtual void OnVisibilityChanged()
        {
        }

        internal virtual void OnBackupSetChanged(BackupSet backupSet)
        {
        }

        internal bool IsBusy()
        {
            return this.IsTransferring;
        }

        /// <summary>
        /// Places the window where its settings last left it and applies the current options.
        /// </summary>
        internal void InitializeView()
        {
            if (this.Settings != null && this.Settings.Geometry != null)
            {
                Rectangle bounds = new Rectangle(this.Settings.Geometry.Location, this.Settings.Geometry.Size);
                bounds.Width = Math.Max(bounds.Width, this.MinimumSize.Width);
                bounds.Height = Math.Max(bounds.Height, this.MinimumSize.Height);

                // A window saved on a screen that is no longer there is moved back onto the
                // nearest one.
                Rectangle area = Screen.GetWorkingArea(bounds);
                if (!area.IntersectsWith(bounds))
                {
                    bounds.Location = area.Location;
                }

                this.Bounds = bounds;
            }

            this.ApplyOptions();
        }

        /// <summary>
        /// Reloads the view on the UI thread; backup set changes may be reported from a worker
        /// thread.
        /// </summary>
        internal void ReloadView()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.Reload));
            }
            else
            {
                this.Reload();
            }
        }

        /// <summary>
        /// Shows a message over the view. With information false the user is asked to confirm,
        /// and the result tells whether OK was chosen.
        /// </summary>
        internal bool ShowMessage(string message, bool information = true)
        {
            if (information)
            {
                MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }

            return MessageBox.Show(this, message, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        /// <summary>
        /// Puts one line per backup set (name, latest backup, storage) on the clipboard and shows
        /// the same text.
        /// </summary>
        internal void ShowSharingText()
        {
            StringBuilder text = new StringBuilder();

            foreach (BackupSet backupSet in AppContext.backupManager.GetBackupSets())
            {
                text.Append(backupSet.Name).Append('\t')
                    .Append(backupSet.GetLatestBackupId()).Append('\t')
                    .Append(backupSet.GetArchiveDirectory())
                    .AppendLine();
            }

            if (text.Length > 0)
            {
                Clipboard.SetText(text.ToString());
                this.ShowMessage(text.ToString());
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Only a normal window has a size worth keeping; a minimised one would be restored as
            // a bar.
            if (!e.Cancel && this.Settings != null && this.WindowState == FormWindowState.Normal)
            {
                this.Settings.Geometry = new Scheduling.WindowGeometry(this.Size, this.Location);
            }
        }
    }
}
