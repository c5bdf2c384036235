/*
 * A form that shows the application log in a read-only text box and keeps adding new lines while
 * it is open. On Load it applies the word-wrap setting and loads the existing AppContext.logLines.
 * It then registers OnLogAppended while holding the lock on AppContext.logWriter. FormClosed
 * removes that listener and the find-bar handler that Load added. New lines go through
 * UiDispatcher.RunOrQueue before they reach the text box. The find checkbox and the find bar's
 * visibility are kept in step both ways.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using a;
using App.Archiving;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class HistoryLogView : View
    {
        private System.ComponentModel.IContainer components = null;
        private Label logFileLabel;
        private Label logFileCaption;
        private Button openLogFileButton;
        private Button logSettingsButton;
        private ToolTip toolTip;
        private FindBarControl findBarExtender;
        private TextBoxEx logStatusBox;
        private CheckBox findCheckBox;
        private CheckBox wordWrapCheckBox;
        private Panel containerPanel;


        public HistoryLogView()
        {
            InitializeComponent();
        }

        internal HistoryLogViewSettings GetHost()
        {
            return Settings as HistoryLogViewSettings;
        }

        private void HistoryLogView_Load(object sender, EventArgs e)
        {
            // The form stays hidden while it is filled and becomes visible again once loading is
            // done.
            this.Visible = false;
            this.Text = Messages.kok();

            InitializeView();

            var wordWrap = AppContext.settings.LogWordWrap;
            logStatusBox.SetWordWrap(wordWrap);
            wordWrapCheckBox.Checked = wordWrap;
            logFileLabel.Text = DateFormatter.FormatDateTime(AppContext.startTime);
            toolTip.SetToolTip(logFileLabel, DateTimeExtensions.ToCompactString(AppContext.startTime));

            findBarExtender.TargetBox = logStatusBox;
            findBarExtender.StartPosition = FindBarControl.DefaultPosition.End;
            // This handler is removed in HistoryLogView_FormClosed.
            findBarExtender.AddVisibilityChangedHandler(FindBarVisibilityChanged);

            // BeginBulkLoad and EndBulkLoad bracket the bulk load of existing log text.
            logStatusBox.BeginBulkLoad();
            // The existing lines are copied and the listener is added under the same lock. Any
            // writer that takes this lock therefore sees both steps happen together.
            lock (AppContext.logWriter) {
                logStatusBox.AddLines(AppContext.logLines);
                AppContext.AddLogListener(OnLogAppended);
            }
            logStatusBox.EndBulkLoad();

            Visible = true;
            // The caret is moved to the end of the text, then scrolled into view, so the newest
            // lines are shown.
            logStatusBox.SelectionStart = logStatusBox.Text.Length;
            logStatusBox.ScrollToCaret();
            logStatusBox.Focus();
        }

        private void HistoryLogView_FormClosed(object sender, FormClosedEventArgs e)
        {
            AppContext.RemoveLogListener(OnLogAppended);
            findBarExtender.RemoveVisibilityChangedHandler(FindBarVisibilityChanged);
        }

        private void FindBarVisibilityChanged(object sender, EventArgs e)
        {
            // Keeps the checkbox in step when the bar's visibility changes elsewhere, for example
            // through HideBar in ApplyOptions.
            findCheckBox.Checked = findBarExtender.Visible;
        }

        override internal void ApplyOptions()
        {
            toolTip.Active = AppContext.settings.ShowToolTips;
            findBarExtender.HideBar();
        }

        private void OnLogAppended(object sender, LogEventArgs e)
        {
            // The message is read inside the lambda, so it is fetched when the dispatcher runs the
            // action.
            UiDispatcher.RunOrQueue(this, () => AppendLog(e.GetMessage()));
        }

        private void AppendLog(string text)
        {
            logStatusBox.AddLine(text);
        }

        private void OpenLogFileButton_Click(object o, EventArgs e)
        {
            // Starts a process named by Messages.jjo(), with the log file path placed between two
            // strings from Messages as its argument.
            Process.Start(Messages.jjo(), Messages.jjs() + AppContext.logFilePath + Messages.goz());
        }

        private void LogSettingsButton_Click(object o, EventArgs e)
        {
            MainForm.Instance.ShowColorOptions();
        }

        private void HistoryLogView_KeyDown(object sender, KeyEventArgs e)
        {
            findBarExtender.HandleKey(e);
        }

        private void WordWrapCheckBox_CheckedChanged(object o, EventArgs e)
        {
            // The new value is stored in settings and saved first; the text box is re-wrapped only
            // when its current wrap differs.
            var value = AppContext.settings.LogWordWrap = wordWrapCheckBox.Checked;
            AppContext.SaveSystemReport();
            if (logStatusBox.WordWrap != value) {
                logStatusBox.SetWordWrap(value);
            }
        }

        private void FindCheckBox_CheckedChanged(object s, EventArgs e)
        {
            findBarExtender.ShowBar(findCheckBox.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls in their designer state. The log box starts read-only with wrapping
        /// off, and Load overrides the wrapping from settings. The find bar is docked at the
        /// bottom, beside the panel that fills the rest of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.logFileLabel = new System.Windows.Forms.Label();
            this.logFileCaption = new System.Windows.Forms.Label();
            this.openLogFileButton = new System.Windows.Forms.Button();
            this.logSettingsButton = new System.Windows.Forms.Button();
            this.toolTip = new ToolTip(this.components);
            this.findCheckBox = new System.Windows.Forms.CheckBox();
            this.wordWrapCheckBox = new System.Windows.Forms.CheckBox();
            this.findBarExtender = new FindBarControl();
            this.logStatusBox = new TextBoxEx();
            this.containerPanel = new System.Windows.Forms.Panel();
            this.containerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // logFileLabel
            // 
            this.logFileLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.logFileLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logFileLabel.Location = new System.Drawing.Point(78, 5);
            this.logFileLabel.Name = Messages.kol();
            this.logFileLabel.Size = new System.Drawing.Size(121, 23);
            this.logFileLabel.TabIndex = 1;
            this.logFileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            toolTip.SetToolTip(this.logFileLabel, Messages.kom());
            // 
            // logFileCaption
            // 
            this.logFileCaption.AutoSize = true;
            this.logFileCaption.Location = new System.Drawing.Point(10, 10);
            this.logFileCaption.Name = Messages.kon();
            this.logFileCaption.Size = new System.Drawing.Size(64, 13);
            this.logFileCaption.TabIndex = 0;
            this.logFileCaption.Text = Messages.koo();
            // 
            // openLogFileButton
            // 
            this.openLogFileButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.openLogFileButton.AutoSize = true;
            this.openLogFileButton.Location = new System.Drawing.Point(441, 5);
            this.openLogFileButton.Name = Messages.kop();
            this.openLogFileButton.Size = new System.Drawing.Size(78, 23);
            this.openLogFileButton.TabIndex = 4;
            this.openLogFileButton.Text = Messages.koq();
            toolTip.SetToolTip(this.openLogFileButton, Messages.kor());
            this.openLogFileButton.UseVisualStyleBackColor = true;
            this.openLogFileButton.Click += new System.EventHandler(this.OpenLogFileButton_Click);
            // 
            // logSettingsButton
            // 
            this.logSettingsButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.logSettingsButton.AutoSize = true;
            this.logSettingsButton.Location = new System.Drawing.Point(525, 5);
            this.logSettingsButton.Name = Messages.jmw();
            this.logSettingsButton.Size = new System.Drawing.Size(82, 23);
            this.logSettingsButton.TabIndex = 5;
            this.logSettingsButton.Text = Messages.jmx();
            toolTip.SetToolTip(this.logSettingsButton, Messages.kos());
            this.logSettingsButton.UseVisualStyleBackColor = true;
            this.logSettingsButton.Click += new System.EventHandler(this.LogSettingsButton_Click);
            // 
            // findCheckBox
            // 
            this.findCheckBox.AutoSize = true;
            this.findCheckBox.Location = new System.Drawing.Point(287, 8);
            this.findCheckBox.Name = Messages.kot();
            this.findCheckBox.Size = new System.Drawing.Size(91, 17);
            this.findCheckBox.TabIndex = 3;
            this.findCheckBox.Text = Messages.kou();
            toolTip.SetToolTip(this.findCheckBox, Messages.kov());
            this.findCheckBox.UseVisualStyleBackColor = true;
            this.findCheckBox.CheckedChanged += new System.EventHandler(this.FindCheckBox_CheckedChanged);
            // 
            // wordWrapCheckBox
            // 
            this.wordWrapCheckBox.AutoSize = true;
            this.wordWrapCheckBox.Location = new System.Drawing.Point(205, 8);
            this.wordWrapCheckBox.Name = Messages.kow();
            this.wordWrapCheckBox.Size = new System.Drawing.Size(76, 17);
            this.wordWrapCheckBox.TabIndex = 2;
            this.wordWrapCheckBox.Text = Messages.kox();
            toolTip.SetToolTip(this.wordWrapCheckBox, Messages.koy());
            this.wordWrapCheckBox.UseVisualStyleBackColor = true;
            this.wordWrapCheckBox.CheckedChanged += new System.EventHandler(this.WordWrapCheckBox_CheckedChanged);
            // 
            // findBarExtender
            // 
            this.findBarExtender.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.findBarExtender.Location = new System.Drawing.Point(0, 437);
            this.findBarExtender.Name = Messages.koz();
            this.findBarExtender.Size = new System.Drawing.Size(616, 25);
            this.findBarExtender.TabIndex = 1;
            this.findBarExtender.Visible = false;
            // 
            // logStatusBox
            // 
            this.logStatusBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.logStatusBox.Location = new System.Drawing.Point(6, 33);
            this.logStatusBox.MaxLength = 100000000;
            this.logStatusBox.Multiline = true;
            this.logStatusBox.Name = Messages.kpa();
            this.logStatusBox.ReadOnly = true;
            this.logStatusBox.ScrollBars = ((ScrollBars)((ScrollBars.Vertical | ScrollBars.Horizontal)));
            this.logStatusBox.Size = new System.Drawing.Size(604, 399);
            this.logStatusBox.TabIndex = 6;
            this.logStatusBox.WordWrap = false;
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.logFileLabel);
            this.containerPanel.Controls.Add(this.logStatusBox);
            this.containerPanel.Controls.Add(this.findCheckBox);
            this.containerPanel.Controls.Add(this.openLogFileButton);
            this.containerPanel.Controls.Add(this.wordWrapCheckBox);
            this.containerPanel.Controls.Add(this.logFileCaption);
            this.containerPanel.Controls.Add(this.logSettingsButton);
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(0, 0);
            this.containerPanel.Name = Messages.gmz();
            this.containerPanel.Size = new System.Drawing.Size(616, 437);
            this.containerPanel.TabIndex = 0;
            // 
            // HistoryLogView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 462);
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.findBarExtender);
            this.MinimumSize = new System.Drawing.Size(565, 150);
            this.Name = Messages.kpb();
            this.Text = Messages.hzo();
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistoryLogView_FormClosed);
            this.Load += new System.EventHandler(this.HistoryLogView_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HistoryLogView_KeyDown);
            this.containerPanel.ResumeLayout(false);
            this.containerPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
