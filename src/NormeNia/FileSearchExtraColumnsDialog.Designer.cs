namespace NormeNia
{
	partial class FileSearchExtraColumnsDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label hintLabel;
		private FileSearchExtraColumnsControl filterVariablesControl;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cancelButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.hintLabel = new System.Windows.Forms.Label();
			this.filterVariablesControl = new FileSearchExtraColumnsControl();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(214, 154);
			this.cancelButton.Name = a.Messages.kae();
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = a.Messages.kaf();
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// hintLabel
			// 
			this.hintLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.hintLabel.BackColor = System.Drawing.SystemColors.Info;
			this.hintLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.hintLabel.Location = new System.Drawing.Point(156, 32);
			this.hintLabel.Name = a.Messages.kag();
			this.hintLabel.Padding = new System.Windows.Forms.Padding(4);
			this.hintLabel.Size = new System.Drawing.Size(133, 111);
			this.hintLabel.TabIndex = 1;
			this.hintLabel.Text = a.Messages.krq();
			this.hintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// filterVariablesControl
			// 
			this.filterVariablesControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.filterVariablesControl.Location = new System.Drawing.Point(12, 12);
			this.filterVariablesControl.Name = a.Messages.kai();
			this.filterVariablesControl.Size = new System.Drawing.Size(138, 131);
			this.filterVariablesControl.TabIndex = 0;
			this.filterVariablesControl.VariableGroup = a.Messages.kaj();
			// 
			// FileSearchExtraColumnsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(301, 189);
			this.Controls.Add(this.filterVariablesControl);
			this.Controls.Add(this.hintLabel);
			this.Controls.Add(this.cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(317, 228);
			this.Name = a.Messages.krr();
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = a.Messages.kal();
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnDialogClosed);
			this.Load += new System.EventHandler(this.OnDialogLoad);
			this.ResumeLayout(false);
		}
	}
}
