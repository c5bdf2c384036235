using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// A small window that shows the steps of startup. Whether it is shown is kept in the session.
    /// </summary>
    internal static class SplashScreen
    {
        private static bool enabled = true;
        private static Form window;
        private static Label statusLabel;

        /// <summary>
        /// Shows the text, opening the window on first use.
        /// </summary>
        internal static void ShowStatus(string text)
        {
            if (!enabled) return;
            if (window == null)
            {
                window = new Form();
                window.FormBorderStyle = FormBorderStyle.None;
                window.StartPosition = FormStartPosition.CenterScreen;
                window.ShowInTaskbar = false;
                window.ClientSize = new Size(420, 60);
                statusLabel = new Label();
                statusLabel.Dock = DockStyle.Fill;
                statusLabel.TextAlign = ContentAlignment.MiddleCenter;
                statusLabel.BorderStyle = BorderStyle.FixedSingle;
                window.Controls.Add(statusLabel);
                window.Show();
            }
            statusLabel.Text = text;
            window.Refresh();
        }

        /// <summary>
        /// Closes the window once startup is over.
        /// </summary>
        internal static void Close()
        {
            if (window != null)
            {
                window.Close();
                window.Dispose();
                window = null;
                statusLabel = null;
            }
        }

        internal static string SaveState()
        {
            return enabled.ToString();
        }

        internal static void RestoreState(string text)
        {
            enabled = bool.Parse(text);
        }
    }
}
