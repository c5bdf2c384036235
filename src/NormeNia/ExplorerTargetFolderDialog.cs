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
            FlowLayoutPanel buttons = new FlowLayoutPanel();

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

            this.okButton.Text = Messages.ok;
            this.okButton.DialogResult = DialogResult.OK;
            this.cancelButton.Text = Messages.CancelButtonText();
            this.cancelButton.DialogResult = DialogResult.Cancel;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Controls.Add(this.cancelButton);
            buttons.Controls.Add(this.okButton);

            this.Controls.Add(targetPanel);
            this.Controls.Add(this.sourceBox);
            this.Controls.Add(buttons);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(420, 90);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;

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
