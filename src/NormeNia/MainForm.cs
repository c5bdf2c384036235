using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// The main window: the hub from which the program's screens and jobs are opened.
    /// </summary>
    internal class MainForm : Form
    {
        internal static MainForm Instance;

        internal MainForm()
        {
            Instance = this;
            this.Text = Messages.ProductName();
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
