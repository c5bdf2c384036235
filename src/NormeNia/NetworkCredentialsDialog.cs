/*
 * Shows the backup manager's credentials in a grid and lets the user add, edit, remove and test
 * them. Add and edit open EditCredentialDialog, and remove asks the backup manager to drop the
 * credential by name. After each successful change the whole grid is rebuilt through
 * displayCredentialList and the affected credential is selected again. A test calls TestLogin
 * between FormBusyScope.BeginBusy and EndBusy, then shows an icon and a message in the panel's
 * lower text box, below the splitter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
	public class NetworkCredentialsDialog : BaseForm
	{
		private System.ComponentModel.IContainer m_netCredDialogComponents = null;
		private System.Windows.Forms.Button m_netCredDialogButtonClose;
		private ResourceCredentialsGridView m_netCredDialogList;
		private System.Windows.Forms.Button m_netCredDialogButtonAdd;
		private System.Windows.Forms.Button m_netCredDialogButtonRemove;
		private System.Windows.Forms.Button m_netCredDialogButtonEdit;
		private System.Windows.Forms.Button m_netCredDialogButtonTest;
		private System.Windows.Forms.PictureBox m_netCredDialogTestPicture;
		private System.Windows.Forms.TextBox m_netCredDialogTestResultBox;
		private System.Windows.Forms.Panel m_netCredDialogPanel;
		private System.Windows.Forms.Splitter m_netCredDialogSplitter;

		public NetworkCredentialsDialog()
		{
			InitializeComponent();
		}

		private void netCredDialog_Load(object sender, EventArgs e)
		{
			m_netCredDialogList.DisplayCells();

			// The grid is filled only after DisplayCells has run on it.
			displayCredentialList();

			m_netCredDialogList.ShowCellToolTips = AppContext.settings.ShowToolTips;
		}

		private void netCredDialog_btnAdd_Click(object sender, EventArgs e)
		{
			EditCredentialDialog editCredDialog = new EditCredentialDialog();
			editCredDialog.AddAction = true;

			if (editCredDialog.ShowDialog(this) == DialogResult.OK)
			{
				// The list is rebuilt before selecting, so the new credential already has a row to
				// select.
				displayCredentialList();

				m_netCredDialogList.SelectCellPosition(editCredDialog.Credential);
			}
		}

		private void netCredDialog_btnRemove_Click(object sender, EventArgs e)
		{
			Credential selectedCell = m_netCredDialogList.GetSelectedCell();
			if (selectedCell != null)
			{
				if (MainForm.Instance.AskUser(this, Messages.RemoveCredentialConfirm() + selectedCell.Name + Messages.RemoveCredentialConfirm2()))
				{
					// The grid is rebuilt only when RemoveCredential returns true. Otherwise an
					// error is shown and the rows stay as they were.
					if (AppContext.backupManager.RemoveCredential(selectedCell.Name))
					{
						displayCredentialList();
					}

					else
					{
						ShowError(Messages.CredentialRemoveError());
					}
				}
			}

			else
			{
				// With nothing selected, the only feedback is a warning beep.
				AppContext.BeepOnWarning(true);
			}
		}

		private void displayCredentialList()
		{
			// The grid receives the result of CopyListLocked, not backupManager.credentials
			// itself.
			m_netCredDialogList.SetCells(ListCopier<Credential>.CopyListLocked(AppContext.backupManager.credentials), true, true, true);
		}

		private void netCredDialog_btnEdit_Click(object sender, EventArgs e)
		{
			Credential toEdit = m_netCredDialogList.GetSelectedCell();
			if (toEdit != null)
			{
				EditCredentialDialog editCredDialog = new EditCredentialDialog();
				editCredDialog.AddAction = false;
				// The dialog gets the same Credential object that is selected, so toEdit can be
				// used to find its row again after the refresh.
				editCredDialog.Credential = toEdit;
				if (editCredDialog.ShowDialog(this) == DialogResult.OK)
				{
					displayCredentialList();
					m_netCredDialogList.SelectCellPosition(toEdit);
				}
			}

			else
			{
				AppContext.BeepOnWarning(true);
			}
		}

		private void netCredDialog_btnTest_Click(object sender, EventArgs e)
		{
			// The old result is cleared first, so nothing stale stays on screen, even when nothing
			// is selected.
			clearTestResult();

			bool testOk = false;
			Credential toEdit = m_netCredDialogList.GetSelectedCell();
			if (toEdit != null)
			{
				FormBusyScope.BeginBusy(false, false);

				testOk = toEdit.TestLogin();

				FormBusyScope.EndBusy();

				string testResultString = string.Empty;
				// There are three outcomes: success; failure with an exception, which shows the
				// exception text; and failure without one, which formats LoginStatus into the
				// message.
				if (testOk)
				{
					testResultString = Messages.CredentialTestSuccessful1() + toEdit.Name + Messages.CredentialTestSuccessful2() + toEdit.LoginMethod + Messages.CredentialTestSuccessful3();
				}
				else if (toEdit.LoginException != null)
				{
					testResultString = Messages.CredentialTestFailedException() + toEdit.LoginException.Message;
				}

				else
				{
					testResultString = Messages.CredentialTestSuccessful1() + toEdit.Name + Messages.CredentialTestSuccessful2() + toEdit.LoginMethod + Messages.CredentialTestFailed3() + string.Format(Messages.CredentialTestFailed4(), toEdit.LoginStatus);
				}

				displayTestResult(testOk, testResultString);
			}

			else
			{
				AppContext.BeepOnWarning(true);
			}
		}

		private void clearTestResult()
		{
			// The previous bitmap is disposed before it is dropped, so its GDI resources are
			// released.
			m_netCredDialogTestPicture.Image?.Dispose();
			m_netCredDialogTestPicture.Image = null;
			m_netCredDialogTestResultBox.Text = string.Empty;
		}

		private void displayTestResult(bool success, string message)
		{
			m_netCredDialogTestPicture.Image?.Dispose();
			// ToBitmap produces a separate Bitmap, so the icon can be disposed once the conversion
			// is done.
			using (Icon icon = success ? ImageResources.AlertIcon() : ImageResources.MainIcon())
			{
				m_netCredDialogTestPicture.Image = icon.ToBitmap();
			}
			m_netCredDialogTestResultBox.Text = message;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if (m_netCredDialogComponents != null)
			{
				if (m_netCredDialogList.Height < m_netCredDialogSplitter.MinSize)
				{
					m_netCredDialogTestResultBox.Height = m_netCredDialogSplitter.MinExtra;
				}
			}

			base.OnSizeChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_netCredDialogComponents != null)
				{
					m_netCredDialogComponents.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Control names and captions come from Messages. Close is both AcceptButton and
		/// CancelButton and returns Cancel, so Enter and Esc both close the dialog. The splitter's
		/// MinSize and MinExtra of 50 keep the grid and the result box at least 50 pixels high.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle netCredDialog_dgvListCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle netCredDialog_dgvListRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.m_netCredDialogButtonClose = new System.Windows.Forms.Button();
			this.m_netCredDialogButtonAdd = new System.Windows.Forms.Button();
			this.m_netCredDialogButtonRemove = new System.Windows.Forms.Button();
			this.m_netCredDialogButtonEdit = new System.Windows.Forms.Button();
			this.m_netCredDialogButtonTest = new System.Windows.Forms.Button();
			this.m_netCredDialogTestPicture = new System.Windows.Forms.PictureBox();
			this.m_netCredDialogTestResultBox = new System.Windows.Forms.TextBox();
			this.m_netCredDialogPanel = new System.Windows.Forms.Panel();
			this.m_netCredDialogSplitter = new System.Windows.Forms.Splitter();
			this.m_netCredDialogList = new ResourceCredentialsGridView();
			((System.ComponentModel.ISupportInitialize)(this.m_netCredDialogTestPicture)).BeginInit();
			this.m_netCredDialogPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_netCredDialogList)).BeginInit();
			this.SuspendLayout();
			// 
			// m_netCredDialogButtonClose
			// 
			this.m_netCredDialogButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_netCredDialogButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_netCredDialogButtonClose.Location = new System.Drawing.Point(435, 7);
			this.m_netCredDialogButtonClose.Name = Messages.NetCredDialogCloseId();
			this.m_netCredDialogButtonClose.Size = new System.Drawing.Size(75, 23);
			this.m_netCredDialogButtonClose.TabIndex = 4;
			this.m_netCredDialogButtonClose.Text = Messages.NetCredDialogCloseText();
			this.m_netCredDialogButtonClose.UseVisualStyleBackColor = true;
			// 
			// m_netCredDialogButtonAdd
			// 
			this.m_netCredDialogButtonAdd.AutoSize = true;
			this.m_netCredDialogButtonAdd.Location = new System.Drawing.Point(4, 7);
			this.m_netCredDialogButtonAdd.Name = Messages.NetCredDialogAddId();
			this.m_netCredDialogButtonAdd.Size = new System.Drawing.Size(57, 23);
			this.m_netCredDialogButtonAdd.TabIndex = 0;
			this.m_netCredDialogButtonAdd.Text = Messages.DialogButtonAdd();
			this.m_netCredDialogButtonAdd.UseVisualStyleBackColor = true;
			this.m_netCredDialogButtonAdd.Click += new System.EventHandler(this.netCredDialog_btnAdd_Click);
			// 
			// m_netCredDialogButtonRemove
			// 
			this.m_netCredDialogButtonRemove.AutoSize = true;
			this.m_netCredDialogButtonRemove.Location = new System.Drawing.Point(67, 7);
			this.m_netCredDialogButtonRemove.Name = Messages.NetCredDialogRemoveId();
			this.m_netCredDialogButtonRemove.Size = new System.Drawing.Size(57, 23);
			this.m_netCredDialogButtonRemove.TabIndex = 1;
			this.m_netCredDialogButtonRemove.Text = Messages.DialogButtonRemove();
			this.m_netCredDialogButtonRemove.UseVisualStyleBackColor = true;
			this.m_netCredDialogButtonRemove.Click += new System.EventHandler(this.netCredDialog_btnRemove_Click);
			// 
			// m_netCredDialogButtonEdit
			// 
			this.m_netCredDialogButtonEdit.AutoSize = true;
			this.m_netCredDialogButtonEdit.Location = new System.Drawing.Point(130, 7);
			this.m_netCredDialogButtonEdit.Name = Messages.NetCredDialogEditId();
			this.m_netCredDialogButtonEdit.Size = new System.Drawing.Size(57, 23);
			this.m_netCredDialogButtonEdit.TabIndex = 2;
			this.m_netCredDialogButtonEdit.Text = Messages.DialogButtonEdit();
			this.m_netCredDialogButtonEdit.UseVisualStyleBackColor = true;
			this.m_netCredDialogButtonEdit.Click += new System.EventHandler(this.netCredDialog_btnEdit_Click);
			// 
			// m_netCredDialogButtonTest
			// 
			this.m_netCredDialogButtonTest.AutoSize = true;
			this.m_netCredDialogButtonTest.Location = new System.Drawing.Point(193, 7);
			this.m_netCredDialogButtonTest.Name = Messages.NetCredDialogTestId();
			this.m_netCredDialogButtonTest.Size = new System.Drawing.Size(57, 23);
			this.m_netCredDialogButtonTest.TabIndex = 3;
			this.m_netCredDialogButtonTest.Text = Messages.NetCredDialogTestText();
			this.m_netCredDialogButtonTest.UseVisualStyleBackColor = true;
			this.m_netCredDialogButtonTest.Click += new System.EventHandler(this.netCredDialog_btnTest_Click);
			// 
			// m_netCredDialogTestPicture
			// 
			this.m_netCredDialogTestPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.m_netCredDialogTestPicture.Location = new System.Drawing.Point(256, 7);
			this.m_netCredDialogTestPicture.Name = Messages.NetCredDialogTestPictureId();
			this.m_netCredDialogTestPicture.Size = new System.Drawing.Size(24, 24);
			this.m_netCredDialogTestPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_netCredDialogTestPicture.TabIndex = 24;
			this.m_netCredDialogTestPicture.TabStop = false;
			// 
			// m_netCredDialogTestResultBox
			// 
			this.m_netCredDialogTestResultBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_netCredDialogTestResultBox.Location = new System.Drawing.Point(0, 195);
			this.m_netCredDialogTestResultBox.Multiline = true;
			this.m_netCredDialogTestResultBox.Name = Messages.NetCredDialogTestMessageBoxId();
			this.m_netCredDialogTestResultBox.ReadOnly = true;
			this.m_netCredDialogTestResultBox.Size = new System.Drawing.Size(506, 71);
			this.m_netCredDialogTestResultBox.TabIndex = 2;
			// 
			// m_netCredDialogPanel
			// 
			this.m_netCredDialogPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_netCredDialogPanel.Controls.Add(this.m_netCredDialogList);
			this.m_netCredDialogPanel.Controls.Add(this.m_netCredDialogSplitter);
			this.m_netCredDialogPanel.Controls.Add(this.m_netCredDialogTestResultBox);
			this.m_netCredDialogPanel.Location = new System.Drawing.Point(4, 37);
			this.m_netCredDialogPanel.Name = Messages.NetCredDialogPanelId();
			this.m_netCredDialogPanel.Size = new System.Drawing.Size(506, 266);
			this.m_netCredDialogPanel.TabIndex = 5;
			// 
			// m_netCredDialogSplitter
			// 
			this.m_netCredDialogSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_netCredDialogSplitter.Location = new System.Drawing.Point(0, 189);
			this.m_netCredDialogSplitter.MinExtra = 50;
			this.m_netCredDialogSplitter.MinSize = 50;
			this.m_netCredDialogSplitter.Name = Messages.NetCredDialogSplitterId();
			this.m_netCredDialogSplitter.Size = new System.Drawing.Size(506, 6);
			this.m_netCredDialogSplitter.TabIndex = 1;
			this.m_netCredDialogSplitter.TabStop = false;
			// 
			// m_netCredDialogList
			// 
			this.m_netCredDialogList.AllowUserToAddRows = false;
			this.m_netCredDialogList.AllowUserToDeleteRows = false;
			this.m_netCredDialogList.AllowUserToResizeRows = false;
			this.m_netCredDialogList.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_netCredDialogList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			netCredDialog_dgvListCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			netCredDialog_dgvListCellStyle.BackColor = System.Drawing.SystemColors.Control;
			netCredDialog_dgvListCellStyle.Font = new System.Drawing.Font(Messages.DefaultFontName(), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			netCredDialog_dgvListCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			netCredDialog_dgvListCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			netCredDialog_dgvListCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			netCredDialog_dgvListCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.m_netCredDialogList.ColumnHeadersDefaultCellStyle = netCredDialog_dgvListCellStyle;
			this.m_netCredDialogList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			netCredDialog_dgvListRowStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			netCredDialog_dgvListRowStyle.BackColor = System.Drawing.SystemColors.Control;
			netCredDialog_dgvListRowStyle.Font = new System.Drawing.Font(Messages.DefaultFontName(), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			netCredDialog_dgvListRowStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			netCredDialog_dgvListRowStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			netCredDialog_dgvListRowStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			netCredDialog_dgvListRowStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.m_netCredDialogList.DefaultCellStyle = netCredDialog_dgvListRowStyle;
			this.m_netCredDialogList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_netCredDialogList.Location = new System.Drawing.Point(0, 0);
			this.m_netCredDialogList.MultiSelect = false;
			this.m_netCredDialogList.Name = Messages.NetCredDialogListId();
			this.m_netCredDialogList.RowHeadersVisible = false;
			this.m_netCredDialogList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.m_netCredDialogList.Size = new System.Drawing.Size(506, 189);
			this.m_netCredDialogList.StandardTab = true;
			this.m_netCredDialogList.TabIndex = 0;
			// 
			// NetworkCredentialsDialog
			// 
			this.AcceptButton = this.m_netCredDialogButtonClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_netCredDialogButtonClose;
			this.ClientSize = new System.Drawing.Size(514, 306);
			this.Controls.Add(this.m_netCredDialogPanel);
			this.Controls.Add(this.m_netCredDialogTestPicture);
			this.Controls.Add(this.m_netCredDialogButtonTest);
			this.Controls.Add(this.m_netCredDialogButtonEdit);
			this.Controls.Add(this.m_netCredDialogButtonRemove);
			this.Controls.Add(this.m_netCredDialogButtonAdd);
			this.Controls.Add(this.m_netCredDialogButtonClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = Messages.NetCredDialogId();
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Messages.NetCredDialogTitle();
			this.Load += new System.EventHandler(this.netCredDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_netCredDialogTestPicture)).EndInit();
			this.m_netCredDialogPanel.ResumeLayout(false);
			this.m_netCredDialogPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_netCredDialogList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
