using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Asks for the folder that the selected archived folder is extracted into; the archived
    /// folder is shown above it.
    /// </summary>
    internal class ExplorerTargetFolderDialog : BaseForm
    {
        private readonly TextBox sourceBox;
        private readonly TextBox targetBox;
        private readonly Button browseButton;
        private readonly Button okButton;
        private readonly Button cancelButton;

        public ExplorerTargetFolderDialog()
        {
            this.sourceBox = new TextBox();
            this.targetBox = new TextBox();
            this.browseButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            Panel targetPanel = new Panel();

            this.SuspendLayout();

            this.sourceBox.Dock = DockStyle.Top;
            this.sourceBox.ReadOnly = true;

            this.browseButton.Text = Messages.button_Select;
            this.browseButton.AutoSize = true;
            this.browseButton.Dock = DockStyle.Right;
            this.browseButton.Click += this.OnBrowseClick;
            this.targetBox.Dock = DockStyle.Fill;
            targetPanel.Dock = DockStyle.Top;
            targetPanel.Height = this.browseButton.PreferredSize.Height;
            targetPanel.Controls.Add(this.targetBox);
            targetPanel.Controls.Add(this.browseButton);

            this.okButton.DialogResult = DialogResult.OK;

            this.Controls.Add(targetPanel);
            this.Controls.Add(this.sourceBox);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(420, 90), FormBorderStyle.FixedDialog);

            this.ResumeLayout(false);
        }

        internal void SetSourcePath(string path)
        {
            this.sourceBox.Text = path;
        }

        internal string GetTargetPath()
        {
            return this.targetBox.Text.Trim();
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = this.GetTargetPath();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.targetBox.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
