using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Scheduling;

namespace NormeNia
{
    /// <summary>
    /// Picks the extra columns of the exclude preview. Columns holds the chosen columns; it is
    /// replaced by the checked ones only when the dialog closes with OK.
    /// </summary>
    internal class FileExcludeExtraColumnsDialog : BaseForm
    {
        private readonly FileExcludeExtraColumnsControl columnsControl;
        private readonly Button okButton;
        private readonly Button cancelButton;

        internal List<PathRules.ColumnDefinition> Columns = new List<PathRules.ColumnDefinition>();

        /// <summary>
        /// The column variables offered: the file properties the preview rows can show.
        /// </summary>
        private readonly string[] columnVariableNames = PathRules.ColumnVariableNames;

        public FileExcludeExtraColumnsDialog()
        {
            this.columnsControl = new FileExcludeExtraColumnsControl();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.SuspendLayout();

            this.columnsControl.Dock = DockStyle.Fill;

            this.okButton.DialogResult = DialogResult.OK;

            this.Controls.Add(this.columnsControl);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(240, 280), FormBorderStyle.SizableToolWindow);
            this.Text = a.Messages.kal();
            this.Load += this.OnDialogLoad;
            this.FormClosed += this.OnDialogClosed;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// The chosen columns come first and checked, then the other offered columns unchecked.
        /// </summary>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            this.columnsControl.SetEnabledState(true);
            foreach (PathRules.ColumnDefinition column in this.Columns)
            {
                this.columnsControl.AddColumnItem(column, true);
            }

            foreach (string name in this.columnVariableNames)
            {
                this.columnsControl.AddColumnItem(PathRules.CreateColumn(name), false);
            }
        }

        private void OnDialogClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                this.Columns = this.columnsControl.GetCheckedColumns().ToList();
            }
        }
    }
}
