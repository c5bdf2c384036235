using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    public partial class RunScheduleDialog
    {
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Label lblPrompt;
        private RadioButton chkRunNow;
        private RadioButton chkDontRun;
        private RadioButton chkAskLater;
        private Label lblAskLaterUnit;
        private TimePicker cntAskLaterTime;
        private StableLabel cidTinyState;
        private Label lblActionReason;
        private RadioButton chkRunLater;
        private Label lblRunLaterUnit;
        private TimePicker cntRunLaterTime;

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
            btnOK = new Button();
            lblPrompt = new Label();
            chkRunNow = new RadioButton();
            chkDontRun = new RadioButton();
            chkAskLater = new RadioButton();
            lblAskLaterUnit = new Label();
            cntAskLaterTime = new TimePicker();
            cidTinyState = new StableLabel();
            lblActionReason = new Label();
            chkRunLater = new RadioButton();
            lblRunLaterUnit = new Label();
            cntRunLaterTime = new TimePicker();
            this.SuspendLayout();
            //
            // btnOK
            //
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(318, 166);
            btnOK.Name = Messages.OkButtonName();
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 11;
            btnOK.Text = Messages.OkButtonText();
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // lblPrompt
            //
            lblPrompt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblPrompt.AutoSize = true;
            lblPrompt.Location = new Point(12, 12);
            lblPrompt.Name = Messages.PromptLabelName();
            lblPrompt.Size = new Size(136, 13);
            lblPrompt.TabIndex = 0;
            lblPrompt.Text = Messages.PromptLabelText();
            lblPrompt.TextAlign = ContentAlignment.MiddleLeft;
            //
            // chkRunNow
            //
            chkRunNow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkRunNow.AutoSize = true;
            chkRunNow.Location = new Point(28, 37);
            chkRunNow.Name = Messages.RunNowName();
            chkRunNow.Size = new Size(107, 17);
            chkRunNow.TabIndex = 2;
            chkRunNow.TabStop = true;
            chkRunNow.Text = Messages.RunNowText();
            chkRunNow.UseVisualStyleBackColor = true;
            chkRunNow.CheckedChanged += new EventHandler(RunOption_CheckedChanged);
            //
            // chkDontRun
            //
            chkDontRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkDontRun.AutoSize = true;
            chkDontRun.Location = new Point(28, 63);
            chkDontRun.Name = Messages.DontRunName();
            chkDontRun.Size = new Size(156, 17);
            chkDontRun.TabIndex = 3;
            chkDontRun.TabStop = true;
            chkDontRun.Text = Messages.DontRunText();
            chkDontRun.UseVisualStyleBackColor = true;
            chkDontRun.CheckedChanged += new EventHandler(RunOption_CheckedChanged);
            //
            // chkAskLater
            //
            chkAskLater.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkAskLater.AutoSize = true;
            chkAskLater.Location = new Point(28, 89);
            chkAskLater.Name = Messages.AskLaterName();
            chkAskLater.Size = new Size(100, 17);
            chkAskLater.TabIndex = 4;
            chkAskLater.TabStop = true;
            chkAskLater.Text = Messages.AskLaterText();
            chkAskLater.UseVisualStyleBackColor = true;
            chkAskLater.CheckedChanged += new EventHandler(RunOption_CheckedChanged);
            //
            // lblAskLaterUnit
            //
            lblAskLaterUnit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblAskLaterUnit.AutoSize = true;
            lblAskLaterUnit.Location = new Point(188, 91);
            lblAskLaterUnit.Name = Messages.AskLaterUnitName();
            lblAskLaterUnit.Size = new Size(72, 13);
            lblAskLaterUnit.TabIndex = 6;
            lblAskLaterUnit.Text = Messages.TimeUnitText();
            //
            // cntAskLaterTime
            //
            cntAskLaterTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cntAskLaterTime.CustomFormat = Messages.TimeFormat();
            cntAskLaterTime.Format = DateTimePickerFormat.Custom;
            cntAskLaterTime.Location = new Point(132, 88);
            cntAskLaterTime.MaxValue = TimeSpan.Parse(Messages.TimeMaxValue());
            cntAskLaterTime.MinValue = TimeSpan.Parse(Messages.TimeMinValue());
            cntAskLaterTime.Name = Messages.AskLaterTimeName();
            cntAskLaterTime.ShowUpDown = true;
            cntAskLaterTime.Size = new Size(53, 20);
            cntAskLaterTime.TabIndex = 5;
            cntAskLaterTime.Value = new DateTime(2023, 1, 10, 0, 10, 0, 0);
            cntAskLaterTime.ValueChanged += new EventHandler(TimePicker_ValueChanged);
            //
            // cidTinyState
            //
            cidTinyState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cidTinyState.Location = new Point(149, 8);
            cidTinyState.Name = Messages.BackupNameLabelName();
            cidTinyState.Size = new Size(255, 20);
            cidTinyState.TabIndex = 1;
            cidTinyState.Text = Messages.BackupNameLabelText();
            cidTinyState.Visible = false;
            //
            // lblActionReason
            //
            lblActionReason.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblActionReason.AutoSize = true;
            lblActionReason.Location = new Point(25, 143);
            lblActionReason.Name = Messages.ActionReasonLabelName();
            lblActionReason.Size = new Size(336, 13);
            lblActionReason.TabIndex = 10;
            lblActionReason.Text = Messages.ActionReasonLabelText();
            //
            // chkRunLater
            //
            chkRunLater.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkRunLater.AutoSize = true;
            chkRunLater.Location = new Point(28, 115);
            chkRunLater.Name = Messages.RunLaterName();
            chkRunLater.Size = new Size(152, 17);
            chkRunLater.TabIndex = 7;
            chkRunLater.TabStop = true;
            chkRunLater.Text = Messages.RunLaterText();
            chkRunLater.UseVisualStyleBackColor = true;
            //
            // lblRunLaterUnit
            //
            lblRunLaterUnit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRunLaterUnit.AutoSize = true;
            lblRunLaterUnit.Location = new Point(240, 117);
            lblRunLaterUnit.Name = Messages.RunLaterUnitName();
            lblRunLaterUnit.Size = new Size(72, 13);
            lblRunLaterUnit.TabIndex = 9;
            lblRunLaterUnit.Text = Messages.TimeUnitText();
            //
            // cntRunLaterTime
            //
            cntRunLaterTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cntRunLaterTime.CustomFormat = Messages.TimeFormat();
            cntRunLaterTime.Format = DateTimePickerFormat.Custom;
            cntRunLaterTime.Location = new Point(183, 114);
            cntRunLaterTime.MaxValue = TimeSpan.Parse(Messages.TimeMaxValue());
            cntRunLaterTime.MinValue = TimeSpan.Parse(Messages.TimeMinValue());
            cntRunLaterTime.Name = Messages.RunLaterTimeName();
            cntRunLaterTime.ShowUpDown = true;
            cntRunLaterTime.Size = new Size(53, 20);
            cntRunLaterTime.TabIndex = 8;
            cntRunLaterTime.Value = new DateTime(2023, 1, 10, 0, 10, 0, 0);
            cntRunLaterTime.ValueChanged += new EventHandler(TimePicker_ValueChanged);
            //
            // RunScheduleDialog
            //
            AcceptButton = btnOK;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(405, 196);
            this.Controls.Add(lblRunLaterUnit);
            this.Controls.Add(cntRunLaterTime);
            this.Controls.Add(chkRunLater);
            this.Controls.Add(lblActionReason);
            this.Controls.Add(cidTinyState);
            this.Controls.Add(lblAskLaterUnit);
            this.Controls.Add(cntAskLaterTime);
            this.Controls.Add(chkAskLater);
            this.Controls.Add(chkDontRun);
            this.Controls.Add(chkRunNow);
            this.Controls.Add(lblPrompt);
            this.Controls.Add(btnOK);
            MaximizeBox = false;
            this.MaximumSize = new Size(600, 235);
            MinimizeBox = false;
            this.MinimumSize = new Size(390, 235);
            this.Name = Messages.FormName();
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = Messages.FormTitle();
            TopMost = true;
            Load += new EventHandler(RunScheduleDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
