/*
 * Edits a backup set's exclude and include filters on a working copy, previews which files an
 * include formula matches, and writes the copy back only when OK validates. Collector events pass
 * through UiDispatcher.Invoke before they touch the grid or the status box. Named formulas live in
 * savedFilters, keyed by lower-cased name and rebuilt from example patterns plus settings-folder
 * files; cmboFilters mirrors it, and fnEnableDisableSave compares the stored pattern with
 * tbIncludes to flag unsaved edits. dontProcessFilterChange and textChangeSuppressor stop
 * programmatic updates from re-triggering the selection and text handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Localization;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
	public class EditExcludesDialog : BaseForm
	{
		#region Nested types
		/// <summary>
		/// Pairs a saved filter's display name, in its original casing, with its formula text;
		/// savedFilters keys entries by the lower-cased name, so lookups ignore case while the
		/// combo box still shows Name.
		/// </summary>
		private class FilterEntry
		{
			internal string Name = string.Empty;
			internal string Pattern = string.Empty;

			internal FilterEntry( string name, string pattern )
			{
				Name = name;
				Pattern = pattern;
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Must be assigned before the form loads, because the Load handler reads its name, filter
		/// and busy state, and OK writes Filter back into it.
		/// </summary>
		internal BackupSet Backup;
		/// <summary>
		/// Working copy built from Backup's config lines at load; check boxes and preview runs
		/// change this copy, and it replaces Backup.ExcludeFilter only after OK validates.
		/// </summary>
		internal FileExcludeFilter Filter;

		/// <summary>
		/// Runs the preview scan; each of its handlers hands work to UiDispatcher.Invoke before
		/// touching controls.
		/// </summary>
		private FileCollector collector = new FileCollector();
		/// <summary>
		/// Last status text built by ShowStatus; it is stored even while the grid is busy, and
		/// UpdateStatus falls back to it when the grid's filter text is blank.
		/// </summary>
		private string candidatesLastStatusMssg = string.Empty;
		/// <summary>
		/// Saved include formulas keyed by lower-cased name, rebuilt by PopulateSavedFilters and
		/// read by the combo box, rename checks and the unsaved-changes test.
		/// </summary>
		private Dictionary<string, FilterEntry> savedFilters = new Dictionary<string, FilterEntry>();
		private const string NEW_FILTER_NAME = "<New Filter>";
		/// <summary>
		/// Set around programmatic changes to cmboFilters so cmboFilters_SelectedIndexChanged does
		/// not overwrite tbIncludes with the selected pattern.
		/// </summary>
		private bool dontProcessFilterChange;
		/// <summary>
		/// Raised with Adjust(true) and lowered with Adjust(false) around code that rewrites
		/// tbIncludes, so tbIncludes_TextChanged skips recomputing the save state.
		/// </summary>
		private SuppressionCounter textChangeSuppressor = new SuppressionCounter();
		private const string REGEX_HELP_DLG_CONFIG_NAME = "Regular Expression Help";
		/// <summary>
		/// Columns referenced by the last formula started from btnCalculateCandidates, gathered by
		/// PathRules.ColumnCollector; GetColumnsForPreview reorders a copy of this list.
		/// </summary>
		private List<PathRules.ColumnDefinition> PreviewedColumns = new List<PathRules.ColumnDefinition>();
		/// <summary>
		/// True when the last preview started with summarizing off, which makes
		/// GetColumnsForPreview put the folder column first.
		/// </summary>
		private bool PreviewedFolders;
		/// <summary>
		/// Columns chosen in the extra-columns dialog, appended after the formula's columns when a
		/// column of that name is not already present.
		/// </summary>
		private List<PathRules.ColumnDefinition> editingExtraCols = new List<PathRules.ColumnDefinition>();
		/// <summary>
		/// Grid height remembered when the preview is maximized and put back when it is restored.
		/// </summary>
		private int previewGridHeight;

		private System.ComponentModel.IContainer components;
		private Button btnCancel;
		private Button btnOk;
		private ToolTip toolTip1;
		private GroupBox grpIncludes;
		private CheckBox cbRespectExcludes;
		private CheckBox cbOnlyIncludes;
		private Label lblExcludesHelp;
		private TextBox tbIncludes;
		private Button btnShowPreview;
		private MenuButtonControl msbtnOperators;
		private MenuButtonControl msbtnRelocatePreview;
		private Button btnInsert;
		private Label lblFilters;
		private Label lblSaveChanges;
		private ComboBox cmboFilters;
		private Button btnClearIncludes;
		private CheckBox cbIncludesRecursible;
		private Panel pnlMain;
		private TextBox tbExcludes;
		private Splitter splitter1;
		private Panel pnlContent;
		private Panel pnlPreview;
		private Button btnExtraColumns;
		private Button btnCalculateCandidates;
		private CheckBox cbSummarize;
		private GroupBox grpBuilder;
		private BetterNumericUpDown nudMaxSize;
		private BetterNumericUpDown nudMinSize;
		private Button btnClearBuilder;
		private Button btnBuildFilter;
		private Label lblKeywords;
		private Label lblAnd;
		private TextBox tbKeywords;
		private DateTimePicker dtpModifiedBefore;
		private CheckBox cbMatchAnyKeyword;
		private DateTimePicker dtpModifiedAfter;
		private Label lblModified;
		private CheckBox cbMinSize;
		private ComboBox cmboSizeUnit;
		private CheckBox cbMaxSize;
		private Button btnStop;
		private Splitter splitter2;
		private TextBox tbCandidatesStatus;
		private Button btnHelp;
		private ContextMenuStrip cmsInsert;
		private ToolStripMenuItem mnuFields;
		private ToolStripMenuItem mnuField1;
		private ToolStripMenuItem mnuField2;
		private ToolStripMenuItem mnuField3;
		private ToolStripMenuItem mnuField4;
		private ToolStripMenuItem mnuField5;
		private ToolStripMenuItem mnuField6;
		private ToolStripMenuItem mnuField7;
		private ToolStripMenuItem mnuField8;
		private ToolStripMenuItem mnuField9;
		private ToolStripMenuItem mnuOperators;
		private ToolStripMenuItem mnuOperator1;
		private ToolStripMenuItem mnuOperator2;
		private ToolStripMenuItem mnuOperator3;
		private ToolStripMenuItem mnuOperator4;
		private ToolStripMenuItem mnuOperator5;
		private ToolStripMenuItem mnuOperator6;
		private ToolStripMenuItem mnuOperator7;
		private ToolStripMenuItem mnuOperator8;
		private ToolStripMenuItem mnuFunctions;
		private ToolStripMenuItem mnuFunction1;
		private ToolStripMenuItem mnuFunctionGroup1;
		private ToolStripMenuItem mnuFunction2;
		private ToolStripMenuItem mnuFunction3;
		private ToolStripMenuItem mnuFunction4;
		private ToolStripMenuItem mnuFunctionGroup2;
		private ToolStripMenuItem mnuFunction5;
		private ToolStripMenuItem mnuFunction6;
		private ToolStripMenuItem mnuFunction7;
		private ToolStripMenuItem mnuFunction8;
		private ToolStripMenuItem mnuFunctionGroup3;
		private ToolStripMenuItem mnuFunction9;
		private ToolStripMenuItem mnuFunction10;
		private ToolStripMenuItem mnuFunction11;
		private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.Timer timerProgress;
		private FileExcludeCandidateGridView gridFileExcludePreview;
		private Label lblBackupWarning;
		private MaximizeButtonControl maximizeButtonControl1;
		#endregion

		public EditExcludesDialog()
		{
			InitializeComponent();
		}

		private void EditExcludesDialog_Load( object sender, EventArgs e )
		{
			this.Text = Messages.EditExcludesCaptionPrefix() + Backup.Name;
			// Copying through the config lines gives the dialog its own filter, so Cancel leaves
			// Backup.ExcludeFilter untouched.
			Filter = new FileExcludeFilter( Backup.ExcludeFilter.ToConfigLines() );

			cbRespectExcludes.Checked = Filter.RespectExcludes;
			tbExcludes.Lines = Filter.ExcludeFileFilters.ToArray();
			cbOnlyIncludes.Checked = Filter.OnlyIncludeFileFilters;
			cbIncludesRecursible.Checked = Filter.IncludesBelowAreIncluded;
			tbIncludes.Text = Filter.IncludePathFiltersFileName;

			this.InitBuilder();
			gridFileExcludePreview.ResetGrid();
			// Handlers attached here are detached again in OnClosed.
			gridFileExcludePreview.FilterChanged += new EventHandler<BetterGridView.FilterEventArgs>( gridFileExcludePreview_FilterChanged );
			collector.StateChanged += new EventHandler<EventArgs>( collector_Started );
			collector.Completed += new EventHandler<EventArgs>( collector_Finished );
			collector.ItemChanged += new EventHandler<ItemChangedArgs>( collector_ItemChanged );
			collector.ItemCompleted += new EventHandler<ItemCompletedArgs>( collector_ItemCompleted );
			collector.Progress += new EventHandler<RowEventArgs>( collector_Progress );
			maximizeButtonControl1.SetToolTips( Messages.MaximizeToolTip(), Messages.RestoreToolTip() );
			Backup.ShowBusyWarning( lblBackupWarning );

			// OnNewProgramSettings fills the saved-filter combo and menus first;
			// UpdateControlStates then reads Filter and the collector, and the preview pane starts
			// hidden.
			OnNewProgramSettings();
			UpdateControlStates();
			SetPreviewVisible( false );

			// Centres on the owner: an owner spanning 100 to 900 and a 400-wide form give Left =
			// 500 - 200 = 300.
			if (Owner != null)
			{
				this.Left = ((Owner.Left + Owner.Right) / 2) - (this.Width / 2);
				this.Top = ((Owner.Top + Owner.Bottom) / 2) - (this.Height / 2);
			}
		}

		/// <summary>
		/// Shows the grid's current filter description; a blank description makes UpdateStatus
		/// restore the last collector status.
		/// </summary>
		private void gridFileExcludePreview_FilterChanged( object sender, BetterGridView.FilterEventArgs e )
		{
			UpdateStatus( e.GetFilterText() );
		}

		/// <summary>
		/// Rebuilds the stored status as an optional time stamp and fixed suffix followed by the
		/// given text; blank input clears it. The text box is refreshed only while the grid is not
		/// busy, and Invalidate plus Update repaint it at once instead of waiting for the message
		/// loop.
		/// </summary>
		internal void ShowStatus( string statusSuffix, bool prependTime = true )
		{
			candidatesLastStatusMssg = string.Empty;
			if (!string.IsNullOrWhiteSpace( statusSuffix ))
			{
				if (prependTime)
				{
					candidatesLastStatusMssg = DateFormatter.FormatTime( DateTime.Now ) + Messages.CandidatesShowingSuffix();
				}
				candidatesLastStatusMssg += statusSuffix;
			}
			if (!gridFileExcludePreview.IsBusy())
			{
				tbCandidatesStatus.Text = candidatesLastStatusMssg;
				tbCandidatesStatus.Invalidate();
				tbCandidatesStatus.Update();
			}
		}

		/// <summary>
		/// Non-blank text is shown directly without replacing the stored message; blank text
		/// redisplays the stored message with prependTime false, because it already carries its
		/// time stamp.
		/// </summary>
		internal void UpdateStatus( string statusSuffix )
		{
			if (!string.IsNullOrWhiteSpace( statusSuffix ))
			{
				tbCandidatesStatus.Text = statusSuffix;
				return;
			}
			ShowStatus( candidatesLastStatusMssg, false );
		}

		/// <summary>
		/// Each record reaches AddRow through UiDispatcher.Invoke, the same path the other
		/// collector handlers use before touching controls.
		/// </summary>
		private void collector_Progress( object sender, RowEventArgs e )
		{
			UiDispatcher.Invoke( this, new Action( () => AddRow( e.Record ) ) );
		}

		private void collector_ItemCompleted( object sender, ItemCompletedArgs e )
		{
		}

		private void collector_ItemChanged( object sender, ItemChangedArgs e )
		{
			UiDispatcher.Invoke( this, new Action( () => OnItemChanged( e ) ) );
		}

		private void OnItemChanged( ItemChangedArgs e )
		{
			ShowStatus( e.GetValue(), true );
		}

		private void collector_Finished( object sender, EventArgs e )
		{
			UiDispatcher.Invoke( this, new Action( OnCollectionFinished ) );
		}

		/// <summary>
		/// Stopping the timer first keeps ShowProgress from overwriting the final status; the
		/// controls are then re-enabled and the rest of the application is told the state changed.
		/// </summary>
		private void OnCollectionFinished()
		{
			timerProgress.Stop();
			UpdateControlStates();
			AppContext.RaiseStateChanged();
		}

		private void collector_Started( object sender, EventArgs e )
		{
		}

		private void AddRow( PathRules row )
		{
			gridFileExcludePreview.AddRow( row, true );
		}

		/// <summary>
		/// The components check skips the clamping when the event fires before InitializeComponent
		/// has run. pnlMain is narrowed so pnlContent keeps its minimum width beside the splitter,
		/// e.g. a 938-wide client, a 492 minimum and a 6-wide splitter allow pnlMain at most 440;
		/// the status box is capped at a fifth of the client height.
		/// </summary>
		protected override void OnSizeChanged( EventArgs e )
		{
			if (components != null)
			{
				int width = ClientSize.Width - pnlContent.MinimumSize.Width - splitter1.Width;
				if (pnlMain.Width > width)
				{
					pnlMain.Width = width;
				}

				int height = ClientSize.Height / 5;
				if (tbCandidatesStatus.Height > height)
				{
					tbCandidatesStatus.Height = height;
				}
			}
			base.OnSizeChanged( e );
		}

		/// <summary>
		/// Unloads the collector and detaches each handler the Load handler attached; removing with
		/// a new delegate works because delegates for the same method and target compare equal.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
			gridFileExcludePreview.FilterChanged -= new EventHandler<BetterGridView.FilterEventArgs>( gridFileExcludePreview_FilterChanged );
			collector.Unload();
			collector.StateChanged -= new EventHandler<EventArgs>( collector_Started );
			collector.Completed -= new EventHandler<EventArgs>( collector_Finished );
			collector.ItemChanged -= new EventHandler<ItemChangedArgs>( collector_ItemChanged );
			collector.ItemCompleted -= new EventHandler<ItemCompletedArgs>( collector_ItemCompleted );
			collector.Progress -= new EventHandler<RowEventArgs>( collector_Progress );
			base.OnClosed( e );
		}

		/// <summary>
		/// Applies the tool-tip setting, then rebuilds savedFilters before the combo box that is
		/// filled from it, and builds the menus before fnEnableDisableSave enables their items.
		/// </summary>
		private void OnNewProgramSettings()
		{
			bool showToolTips = AppContext.settings.ShowToolTips;
			toolTip1.Active = gridFileExcludePreview.ShowCellToolTips = showToolTips;
			maximizeButtonControl1.SetToolTips( showToolTips );

			PopulateSavedFilters();
			PopulateRelocateSaved( true );
			PopulateSaveMenu();
			PopulateOperatorsMenu();
			fnEnableDisableSave();
		}

		/// <summary>
		/// Derives the enabled state of the dialog's controls from the collector and check boxes.
		/// While a scan runs, OK, Cancel and the editors are disabled; the formula controls also
		/// need only-includes checked. Stop is enabled only while running and not yet cancelled,
		/// and unchecking only-includes hides the preview.
		/// </summary>
		private void UpdateControlStates()
		{
			// Excludes are editable only while they are respected.
			tbExcludes.ReadOnly = !Filter.RespectExcludes;
			bool running = collector.IsRunning();
			bool cancelling = collector.IsCancelled();

			btnOk.Enabled = btnCancel.Enabled = cbRespectExcludes.Enabled = cbOnlyIncludes.Enabled =
				tbExcludes.Enabled = cbMatchAnyKeyword.Enabled = tbKeywords.Enabled =
				dtpModifiedAfter.Enabled = dtpModifiedBefore.Enabled = nudMinSize.Enabled = cbMinSize.Enabled =
				nudMaxSize.Enabled = cbMaxSize.Enabled = cbSummarize.Enabled = cmboSizeUnit.Enabled = !running;

			bool onlyIncludes = cbOnlyIncludes.Checked;
			bool includesEditable = !running & onlyIncludes;
			msbtnRelocatePreview.Enabled = cmboFilters.Enabled = msbtnOperators.Enabled = btnInsert.Enabled =
				cbIncludesRecursible.Enabled = btnShowPreview.Enabled = btnClearIncludes.Enabled =
				btnExtraColumns.Enabled = tbIncludes.Enabled = includesEditable;

			ControlHelper.SetEnabled( btnStop, running && !cancelling, AppEvents.StopColor );
			ControlHelper.SetEnabled( btnBuildFilter, !running, Color.Tan );
			ControlHelper.SetEnabled( btnCalculateCandidates, includesEditable, AppEvents.ActionColor );
			if (!onlyIncludes)
			{
				ShowPreview( false );
			}
		}

		/// <summary>
		/// Resets only the size part of the builder: both bounds unchecked, zero and disabled, with
		/// the unit set to the second entry of cmboSizeUnit.
		/// </summary>
		private void InitBuilder()
		{
			cbMaxSize.Checked = false;
			cbMinSize.Checked = false;
			nudMinSize.Value = decimal.Zero;
			nudMinSize.Enabled = false;
			nudMaxSize.Value = decimal.Zero;
			nudMaxSize.Enabled = false;
			cmboSizeUnit.SelectedIndex = 1;
		}

		/// <summary>
		/// Copies nothing: the chosen file must already sit inside the settings folder, and the
		/// method rescans that folder and selects the file's base name. The selection is made
		/// without dontProcessFilterChange, so the selection handler loads that filter's pattern
		/// into tbIncludes.
		/// </summary>
		private void OnImportClick( object sender, EventArgs e )
		{
			openFileDialog1.Filter = Messages.FilterFileDialogFilter();
			openFileDialog1.FileName = Messages.Blank();
			openFileDialog1.InitialDirectory = AppContext.settingsFolder;
			openFileDialog1.DefaultExt = Messages.FilterFileExtension();
			openFileDialog1.RestoreDirectory = true;
			openFileDialog1.ValidateNames = true;
			openFileDialog1.Title = Messages.ImportFilterTitle();

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string fileName = openFileDialog1.FileName;
				if (!string.IsNullOrWhiteSpace( fileName ))
				{
					if (!ControlHelper.IsSubPath( Path.GetDirectoryName( fileName ), AppContext.settingsFolder ))
					{
						ShowError( Messages.ImportMustBeInFilterFolder() + AppContext.settingsFolder + Messages.SentenceEnd() );
						return;
					}
					string filterName = Path.GetFileNameWithoutExtension( fileName );
					PopulateSavedFilters();
					PopulateRelocateSaved( true );
					cmboFilters.SelectedItem = filterName;
					fnEnableDisableSave();
				}
			}
		}

		private void OnSaveClick( object sender, EventArgs e )
		{
			SaveFilter();
		}

		/// <summary>
		/// Overwrites the selected filter's file with the trimmed formula and updates the cached
		/// pattern so the unsaved-changes marker clears. tbIncludes is trimmed under the suppressor
		/// so TextChanged does not recompute the marker before the cache is updated. If anything in
		/// the try throws, the error is shown and logged.
		/// </summary>
		private void SaveFilter()
		{
			string filterName = (string) cmboFilters.SelectedItem;
			if (string.IsNullOrWhiteSpace( filterName ))
			{
				AppContext.BeepOnWarning( true );
				return;
			}

			string filterPath = GetFilterFilePath( filterName );
			string filterText = tbIncludes.Text.Trim();
			if (string.IsNullOrEmpty( filterText ))
			{
				ShowError( Messages.CannotSaveEmptyFilter() );
				return;
			}

			textChangeSuppressor.Adjust( true );
			tbIncludes.Text = tbIncludes.Text.Trim();
			textChangeSuppressor.Adjust( false );
			try
			{
				File.WriteAllText( filterPath, filterText );
				savedFilters[filterName.ToLower()].Pattern = filterText;
				fnEnableDisableSave();
			}
			catch (Exception ex)
			{
				ShowError( Messages.SaveFilterFailed() );
				AppContext.LogMessage( Messages.SaveFilterErrorPrefix() + filterPath + Messages.ErrorDetailSeparator() + ex.Message + Messages.ErrorDetailEnd() );
			}
		}

		private void OnSaveAsClick( object sender, EventArgs e )
		{
			SaveFilterAs();
		}

		/// <summary>
		/// Writes the trimmed formula to a file chosen inside the settings folder, rescans the
		/// folder and selects the new name under dontProcessFilterChange, so tbIncludes keeps its
		/// text instead of reloading it.
		/// </summary>
		private void SaveFilterAs()
		{
			string newFilterText = tbIncludes.Text.Trim();
			if (string.IsNullOrWhiteSpace( newFilterText ))
			{
				ShowError( Messages.CannotSaveAsEmptyFilter() );
				return;
			}

			saveFileDialog1.Title = Messages.SaveFilterAsTitle();
			saveFileDialog1.InitialDirectory = AppContext.settingsFolder;
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Filter = Messages.SaveFilterDialogFilter();
			saveFileDialog1.FileName = Messages.Blank();
			saveFileDialog1.DefaultExt = Messages.FilterFileExtension();
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.ValidateNames = true;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string saveAsFileName = saveFileDialog1.FileName.Trim();
				if (!string.IsNullOrWhiteSpace( saveAsFileName ))
				{
					if (!ControlHelper.IsSubPath( Path.GetDirectoryName( saveAsFileName ), AppContext.settingsFolder ))
					{
						ShowError( Messages.SaveMustBeInFilterFolder() + AppContext.settingsFolder + Messages.SentenceEnd() );
						return;
					}

					string filterNameFromPath = Path.GetFileNameWithoutExtension( saveAsFileName );
					try
					{
						File.WriteAllText( saveAsFileName, newFilterText );
						PopulateSavedFilters();
						PopulateRelocateSaved( true );
						dontProcessFilterChange = true;
						cmboFilters.SelectedItem = filterNameFromPath;
						dontProcessFilterChange = false;
						fnEnableDisableSave();
					}
					catch (Exception ex)
					{
						ShowError( Messages.SaveFilterFailed() );
						AppContext.LogMessage( Messages.SaveFilterErrorPrefix() + saveAsFileName + Messages.ErrorDetailSeparator() + ex.Message + Messages.ErrorDetailEnd() );
					}
				}
			}
		}

		/// <summary>
		/// Names flagged by IsFilterDefaultNamed are refused; otherwise, after confirmation, the
		/// file is checked and deleted, the list is rebuilt with the first entry selected, and the
		/// formula box is emptied. Each failure path sets one message, shown at the end.
		/// </summary>
		private void OnDeleteFilter( object sender, EventArgs e )
		{
			string filterNameSelected = cmboFilters.SelectedItem as string;
			string errMessage = string.Empty;
			if (IsFilterDefaultNamed( filterNameSelected ))
			{
				errMessage = Messages.CannotDeleteExample();
			}
			else if (MainForm.Instance.AskUser( this, Messages.ConfirmDeletePrefix() + filterNameSelected + Messages.ConfirmDeleteSuffix() ))
			{
				string filterPath = GetFilterFilePath( filterNameSelected );
				if (!ControlHelper.existsFile( filterPath, 1000 ))
				{
					errMessage = Messages.FilterFileNotFoundPrefix() + filterPath + Messages.FilterFileNotFoundSuffix();
				}
				else if (ControlHelper.deleteFile( filterPath, true ))
				{
					PopulateSavedFilters();
					PopulateRelocateSaved( true );
					tbIncludes.Text = string.Empty;
				}
				else
				{
					errMessage = Messages.DeleteFilterFailed();
				}
			}
			if (!string.IsNullOrEmpty( errMessage ))
			{
				ShowError( errMessage );
			}
		}

		/// <summary>
		/// Stops at the first character found in the platform's invalid path or file-name sets or
		/// among backslash, colon and angle brackets; an empty name passes, so callers test for
		/// blank first.
		/// </summary>
		private bool AreValidNewPatternFNChars( string name )
		{
			bool valid = true;
			char[] invalidPathChars = Path.GetInvalidPathChars();
			char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
			foreach (char ch in name)
			{
				if (ch == '\\' || ch == ':' || ch == '<' || ch == '>'
					|| invalidPathChars.Contains( ch ) || invalidFileNameChars.Contains( ch ))
				{
					valid = false;
					break;
				}
			}
			return valid;
		}

		/// <summary>
		/// Joins the settings folder with the name plus the filter extension; the name is used as
		/// given, with no case folding.
		/// </summary>
		private string GetFilterFilePath( string filterName )
		{
			return Path.Combine( AppContext.settingsFolder, filterName + Messages.FilterFileExtension() );
		}

		/// <summary>
		/// Example filters cannot be renamed, and pending edits need the user's consent because
		/// selecting the renamed entry reloads its saved pattern into tbIncludes. The new name must
		/// then be non-blank, different, unused and free of invalid characters before the file is
		/// moved and the list rebuilt.
		/// </summary>
		private void OnRenameFilter( object sender, EventArgs e )
		{
			string patternName = cmboFilters.SelectedItem as string;
			string errText = string.Empty;
			if (IsFilterDefaultNamed( patternName ))
			{
				errText = Messages.CannotRenameExample();
			}
			else if (!lblSaveChanges.Visible || AskUser( Messages.RenameLosesChanges() ))
			{
				RenameDialog rename = new RenameDialog();
				rename.Text = Messages.RenameFilterTitle();
				rename.OriginalName = patternName;
				if (rename.ShowDialog() == DialogResult.OK)
				{
					string newName = rename.NewName;
					// Loops so a name ending in the extension twice loses both copies; only the
					// typed name is lower-cased for the comparison.
					while (newName.ToLower().EndsWith( Messages.FilterFileExtension() ))
					{
						newName = newName.Substring( 0, newName.Length - Messages.FilterFileExtension().Length );
					}

					if (string.IsNullOrWhiteSpace( newName ))
					{
						errText = Messages.NameMustNotBeEmpty();
					}
					else if (newName == patternName)
					{
						errText = Messages.NameUnchanged();
					}
					else if (savedFilters.ContainsKey( newName.ToLower() ))
					{
						errText = Messages.FilterNamePrefix() + newName + Messages.NameAlreadyUsedSuffix();
					}
					else if (!AreValidNewPatternFNChars( newName ))
					{
						errText = Messages.FilterNamePrefix() + newName + Messages.NameHasInvalidCharsSuffix();
					}
					else
					{
						string from = GetFilterFilePath( patternName );
						string to = GetFilterFilePath( newName );
						if (ControlHelper.MoveFile( from, to, false ))
						{
							PopulateSavedFilters();
							PopulateRelocateSaved( true );
							cmboFilters.SelectedItem = newName;
							fnEnableDisableSave();
						}
						else
						{
							errText = Messages.RenameFilterFailed();
						}
					}
				}
			}
			if (!string.IsNullOrEmpty( errText ))
			{
				ShowError( errText );
			}
		}

		/// <summary>
		/// Rebuilds the menu with import, save, save as, delete and rename; fnEnableDisableSave
		/// later enables items by these same display texts, so the texts act as item keys.
		/// </summary>
		private void PopulateSaveMenu()
		{
			msbtnRelocatePreview.ClearItems();
			msbtnRelocatePreview.MenuButtonText = Messages.SaveMenuText();

			addToRelocateOrSaveMenu( Messages.ImportMenuItem(), Messages.ImportMenuTip(), new EventHandler( this.OnImportClick ) );
			addToRelocateOrSaveMenu( Messages.SaveMenuItem(), Messages.SaveMenuTip(), new EventHandler( OnSaveClick ) );
			addToRelocateOrSaveMenu( Messages.SaveAsMenuItem(), Messages.SaveAsMenuTip(), new EventHandler( OnSaveAsClick ) );
			addToRelocateOrSaveMenu( Messages.DeleteMenuItem(), Messages.DeleteMenuTip(), new EventHandler( OnDeleteFilter ) );
			addToRelocateOrSaveMenu( Messages.RenameMenuItem(), Messages.RenameMenuTip(), new EventHandler( OnRenameFilter ) );
			msbtnRelocatePreview.SetToolTip( toolTip1, AppContext.settings.ShowToolTips ? toolTip1.GetToolTip( msbtnRelocatePreview ) : string.Empty );
		}

		/// <summary>
		/// Item tips are blanked when tool tips are turned off in settings.
		/// </summary>
		private void addToRelocateOrSaveMenu( string text, string toolTip, EventHandler handler )
		{
			msbtnRelocatePreview.AddItem( text, AppContext.settings.ShowToolTips ? toolTip : string.Empty, handler );
		}

		/// <summary>
		/// The new-filter entry comes first at index 0, followed by names in the dictionary's
		/// enumeration order. With select true the first entry is chosen without loading a pattern;
		/// callers that keep a selection pass false and restore it themselves.
		/// </summary>
		private void PopulateRelocateSaved( bool select = true )
		{
			cmboFilters.Items.Clear();
			cmboFilters.Items.Add( Messages.NewFilterItem() );
			foreach (string key in savedFilters.Keys)
			{
				cmboFilters.Items.Add( savedFilters[key].Name );
			}
			if (select)
			{
				SetSelectedFilter();
				fnEnableDisableSave();
			}
		}

		/// <summary>
		/// Selects index 0 while dontProcessFilterChange is set, so tbIncludes is neither cleared
		/// nor replaced.
		/// </summary>
		private void SetSelectedFilter()
		{
			dontProcessFilterChange = true;
			cmboFilters.SelectedIndex = 0;
			dontProcessFilterChange = false;
		}

		/// <summary>
		/// The marker shows only when the selected name is a stored filter whose pattern differs
		/// from tbIncludes exactly, whitespace included. Save needs both a changed pattern and a
		/// non-example name; delete and rename only the latter. With nothing selected, nothing
		/// changes.
		/// </summary>
		private void fnEnableDisableSave()
		{
			if (cmboFilters.SelectedItem != null)
			{
				string item = ((string) cmboFilters.SelectedItem).ToLower();
				bool savingChanges = (item != null
								&& item != Messages.NewFilterItem().ToLower()
								&& savedFilters.ContainsKey( item )
									&& savedFilters[item] != null
									&& savedFilters[item].Pattern != tbIncludes.Text);
				lblSaveChanges.Visible = savingChanges;

				bool notDefault = !IsFilterDefaultNamed( item );
				msbtnRelocatePreview.SetItemEnabled( Messages.SaveMenuItem(), notDefault && savingChanges );
				msbtnRelocatePreview.SetItemEnabled( Messages.DeleteMenuItem(), notDefault );
				msbtnRelocatePreview.SetItemEnabled( Messages.RenameMenuItem(), notDefault );
			}
		}

		/// <summary>
		/// A name counts as an example, which cannot be saved over, deleted or renamed, when it
		/// starts with the Messages.OperatorLess() text; null does not.
		/// </summary>
		private static bool IsFilterDefaultNamed( string filter )
		{
			return filter != null && filter.StartsWith( Messages.OperatorLess() );
		}

		// Adds the saved filter if not already added
		private bool AddSavedFilter( string name, string data )
		{
			bool added = false;
			string nameLower = name.ToLower();
			if (!savedFilters.ContainsKey( nameLower ))
			{
				savedFilters.Add( nameLower, new FilterEntry( name, data ) );
				added = true;
			}
			return added;
		}

		/// <summary>
		/// Rebuilds the cache from scratch: optional examples first, then top-level files in the
		/// settings folder matching the search pattern. A file that cannot be read, has a blank
		/// name or repeats an earlier name is logged and skipped without stopping the loop; a
		/// failure to list the folder is logged, leaving the examples.
		/// </summary>
		private void PopulateSavedFilters()
		{
			savedFilters.Clear();

			if (AppContext.settings.IncludeExampleFilters)
			{
				AddSavedFilter( Messages.ExampleFilter1Name(), Messages.ExampleFilter1Pattern() );
				AddSavedFilter( Messages.ExampleFilter2Name(), Messages.ExampleFilter2Pattern() );
				AddSavedFilter( Messages.ExampleFilter3Name(), Messages.ExampleFilter3Pattern() );
				AddSavedFilter( Messages.ExampleFilter4Name(), Messages.ExampleFilter4Pattern() );
			}

			try
			{
				foreach (string filterFilePath in Directory.GetFiles( AppContext.settingsFolder,
					Messages.FilterFileSearchPattern(), SearchOption.TopDirectoryOnly ))
				{
					try
					{
						string filterName = Path.GetFileNameWithoutExtension( filterFilePath );
						if (string.IsNullOrWhiteSpace( filterName ))
						{
							AppContext.LogMessage( Messages.BadFilterNamePrefix() + filterFilePath + Messages.BadFilterNameSuffix() );
							continue;
						}
						string filterData = File.ReadAllText( filterFilePath );

						if (!AddSavedFilter( filterName, filterData ))
						{
							AppContext.LogMessage( Messages.DuplicateFilterPrefix() + filterFilePath + Messages.SentenceEnd() );
						}
					}
					catch (Exception ex)
					{
						AppContext.LogMessage( Messages.LoadFilterErrorPrefix() + filterFilePath + Messages.LoadErrorSeparator() + ex.Message + Messages.ErrorDetailEnd() );
					}
				}
			}
			catch (Exception ex)
			{
				AppContext.LogMessage( Messages.EnumerateFiltersErrorPrefix() + AppContext.settingsFolder + Messages.LoadErrorSeparator() + ex.Message + Messages.ErrorDetailEnd() );
			}
		}

		/// <summary>
		/// Fails only when excludes are respected but the box is blank or whitespace.
		/// </summary>
		private bool ValidateExcludes()
		{
			bool valid = false;
			bool hasExcludes = !string.IsNullOrWhiteSpace( tbExcludes.Text );
			if (cbRespectExcludes.Checked && !hasExcludes)
			{
				ShowError( Messages.ExcludesEmpty() );
			}
			else
			{
				valid = true;
			}
			return valid;
		}

		/// <summary>
		/// A non-empty formula is test-applied to a throwaway copy of Filter, so a syntax error
		/// leaves Filter unchanged; a resulting node is validated and tbIncludes is replaced by the
		/// formatter's text under the suppressor. Only FormulaSyntaxException becomes a message. An
		/// empty formula fails only when only-includes is checked.
		/// </summary>
		private bool ValidateIncludes()
		{
			bool valid = false;
			bool hasIncludes = !string.IsNullOrWhiteSpace( tbIncludes.Text );
			bool onlyIncludes = cbOnlyIncludes.Checked;
			if (hasIncludes)
			{
				try
				{
					FileExcludeFilter testFilter = new FileExcludeFilter( Filter.ToConfigLines() );
					testFilter.ApplyConfigChange( tbIncludes.Text );
					FilterNode node = testFilter.IncludeFilterNode;
					if (node != null)
					{
						node.Visit( new PathRules.PathValidator() );
						PathRules.FormulaFormatter formatter = new PathRules.FormulaFormatter() { Text = tbIncludes.Text };
						node.Visit( formatter );
						textChangeSuppressor.Adjust( true );
						tbIncludes.Text = formatter.Text;
						textChangeSuppressor.Adjust( false );
					}
					valid = true;
				}
				catch (FormulaSyntaxException ex)
				{
					ShowError( Messages.IncludeFilterErrorPrefix() + ex.Detail );
				}
			}
			else if (onlyIncludes)
			{
				ShowError( Messages.IncludeFilterEmpty() );
			}
			else
			{
				valid = true;
			}
			return valid;
		}

		/// <summary>
		/// Applies the formula to the real Filter, clearing the include formula on a syntax error;
		/// btnOk_Click calls this only after ValidateIncludes accepted the same text.
		/// </summary>
		private void ApplyIncludeFilter()
		{
			try
			{
				Filter.ApplyConfigChange( tbIncludes.Text );
			}
			catch (FormulaSyntaxException)
			{
				Filter.ApplyConfigChange( string.Empty );
			}
		}

		/// <summary>
		/// Opens the insert menu one font height below and right of the caret, then returns focus
		/// to tbIncludes so the chosen item is pasted at the caret.
		/// </summary>
		private void btnInsert_Click( object sender, EventArgs e )
		{
			Point caret = ControlHelper.GetCaretPosition( tbIncludes );
			Point location = tbIncludes.PointToScreen( caret );
			location.Offset( this.Font.Height, this.Font.Height );
			cmsInsert.Show( location );
			tbIncludes.Focus();
		}

		/// <summary>
		/// Pastes the clicked item's text at the caret; items under a submenu whose text ends with
		/// the group marker get the parent's text prepended. Outside brackets the text is wrapped
		/// in the insert prefix and suffix and the caret then steps back one character; inside
		/// brackets a space is added unless one already follows.
		/// </summary>
		private void InsertMenuItem_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null)
			{
				return;
			}

			string insertText = item.Text;
			ToolStripItem ownerItem = item.OwnerItem;
			if (ownerItem != null && ownerItem.Text.EndsWith( Messages.GroupMarker() ))
			{
				insertText = ownerItem.Text + insertText;
			}

			TextBox textBox = tbIncludes;
			string text = textBox.Text;
			int caret = textBox.SelectionStart;
			string before = text.Substring( 0, caret );
			string after = text.Substring( caret );

			bool outsideBrackets = true;
			if (caret > 0)
			{
				// Example: before-text x [size finds '[' and counts as inside; before-text [a] x
				// finds ']' and counts as outside.
				int bracket = before.LastIndexOfAny( new char[] { '[', ']' } );
				if (bracket >= 0 && before[bracket] == '[')
				{
					outsideBrackets = false;
				}
			}

			if (outsideBrackets)
			{
				insertText = Messages.InsertPrefix() + insertText + Messages.InsertSuffix();
			}
			else if (after.Length == 0 || after[0] != ' ')
			{
				insertText += Messages.Space;
			}

			textBox.Paste( insertText );
			textBox.SelectionStart = caret + insertText.Length;
			if (outsideBrackets)
			{
				textBox.SelectionStart--;
			}

			// Operator items whose shortcut text equals the field shortcut also get the quote pair
			// pasted after them, with the caret moved back one character.
			if (item.OwnerItem == mnuOperators && item.ShortcutKeyDisplayString == Messages.FieldShortcut())
			{
				textBox.Paste( Messages.QuotePair() );
				textBox.SelectionStart--;
			}
		}

		/// <summary>
		/// Ctrl+S saves when a stored filter has unsaved edits or the new-filter entry holds a
		/// non-blank formula. Names flagged by IsFilterDefaultNamed go through Save As, posted with
		/// BeginInvoke so its dialog opens after the key event ends; the key is suppressed only
		/// when a save was started.
		/// </summary>
		private void tbIncludes_KeyDown( object sender, KeyEventArgs e )
		{
			if (e.Control && e.KeyCode == Keys.S)
			{
				string filterName = cmboFilters.SelectedItem as string;
				bool canSave = lblSaveChanges.Visible
					|| (filterName == Messages.NewFilterItem() && !string.IsNullOrWhiteSpace( tbIncludes.Text ));
				if (canSave)
				{
					if (!IsFilterDefaultNamed( cmboFilters.SelectedItem as string ))
					{
						SaveFilter();
					}
					else
					{
						this.BeginInvoke( new MethodInvoker( SaveFilterAs ) );
					}
					e.SuppressKeyPress = true;
				}
			}
		}

		/// <summary>
		/// User edits refresh the unsaved-changes marker; rewrites made under the suppressor skip
		/// it.
		/// </summary>
		private void tbIncludes_TextChanged( object sender, EventArgs e )
		{
			if (!textChangeSuppressor.IsSuppressed())
			{
				fnEnableDisableSave();
			}
		}

		/// <summary>
		/// Builds the operator menu from a two-column table of text and tip; rows whose text is
		/// null or empty become separators instead of items.
		/// </summary>
		private void PopulateOperatorsMenu()
		{
			string[,] operators = new string[,]
			{
				{ Messages.GroupMarker(), Messages.GroupMarkerTip() },
				{ Messages.Operator1(), Messages.Operator1Tip() },
				{ Messages.Operator2(), Messages.Operator2Tip() },
				{ Messages.Operator3(), Messages.Operator3Tip() },
				{ Messages.Operator4(), Messages.Operator4Tip() },
				{ Messages.Operator5(), Messages.Operator5Tip() },
				{ Messages.Operator6(), Messages.Operator6Tip() },
				{ Messages.Blank(), Messages.Blank() },
				{ Messages.Operator7(), Messages.Operator7Tip() },
				{ Messages.Operator8(), Messages.Operator8Tip() },
				{ Messages.Operator9(), Messages.Operator9Tip() },
				{ Messages.Operator10(), Messages.Operator10Tip() },
				{ Messages.Blank(), Messages.Blank() },
				{ Messages.Operator11(), Messages.Operator11Tip() },
				{ Messages.Operator12(), Messages.Operator12Tip() },
				{ Messages.Blank(), Messages.Blank() },
				{ Messages.Operator13(), Messages.Operator13Tip() },
				{ Messages.Operator14(), Messages.Operator14Tip() },
				{ Messages.Blank(), Messages.Blank() },
				{ Messages.Operator15(), Messages.Operator15Tip() }
			};

			msbtnOperators.ClearItems();
			for (int row = 0; row < operators.GetLength( 0 ); row++)
			{
				string text = operators[row, 0];
				string toolTip = operators[row, 1];
				if (string.IsNullOrEmpty( text ))
				{
					msbtnOperators.AddSeparator();
				}
				else
				{
					msbtnOperators.AddItem( text, toolTip, new EventHandler( OperatorMenuItem_Click ), Messages.Blank() );
				}
			}
			if (AppContext.settings.ShowToolTips)
			{
				msbtnOperators.SetToolTip( toolTip1, toolTip1.GetToolTip( msbtnOperators ) );
			}
		}

		private void OperatorMenuItem_Click( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// A user selection replaces tbIncludes with the stored pattern, or with empty text when
		/// the name is not in savedFilters, discarding unsaved edits.
		/// </summary>
		private void cmboFilters_SelectedIndexChanged( object sender, EventArgs e )
		{
			if (!dontProcessFilterChange)
			{
				string filterName = (cmboFilters.SelectedItem as string).ToLower();
				string pattern = string.Empty;
				if (savedFilters.ContainsKey( filterName ))
				{
					pattern = savedFilters[filterName].Pattern;
				}
				tbIncludes.Text = pattern;
				fnEnableDisableSave();
			}
		}

		/// <summary>
		/// Rescans the settings folder each time the list opens so files added or removed outside
		/// the dialog appear. The previous selection is restored quietly if it still exists;
		/// otherwise index 0 is selected, also without loading a pattern, before the combo is
		/// measured.
		/// </summary>
		private void cmboFilters_DropDown( object sender, EventArgs e )
		{
			ComboBox combo = sender as ComboBox;
			if (combo == null)
			{
				return;
			}

			string selected = combo.SelectedItem as string;
			PopulateSavedFilters();
			PopulateRelocateSaved( false );
			if (combo.Items.Contains( selected ))
			{
				dontProcessFilterChange = true;
				combo.SelectedItem = selected;
				dontProcessFilterChange = false;
			}
			else
			{
				SetSelectedFilter();
				fnEnableDisableSave();
			}
			ComboHelper.MeasureBiggestItem( combo );
		}

		/// <summary>
		/// Runs the checks in order and stops at the first failure; DialogResult.None keeps the
		/// form open despite btnOk's designer DialogResult of OK, so the user can correct input. On
		/// success the working filter replaces Backup.ExcludeFilter and the system report is saved.
		/// </summary>
		private void btnOk_Click( object sender, EventArgs e )
		{
			bool ok = ValidateExcludes();
			if (ok)
			{
				ok = ValidateIncludes();
			}
			if (ok)
			{
				ApplyIncludeFilter();
			}
			if (ok)
			{
				Backup.ExcludeFilter = Filter;
				AppContext.SaveSystemReport();
			}
			DialogResult = ok ? DialogResult.OK : DialogResult.None;
		}

		/// <summary>
		/// Rebuilds the exclude list from the box's lines, each trimmed and passed to
		/// AddExcludeFilter, then writes the list back so the text shows what the filter kept.
		/// </summary>
		private void tbExcludes_Leave( object sender, EventArgs e )
		{
			string[] lines = tbExcludes.Lines;
			Filter.ExcludeFileFilters.Clear();
			foreach (string line in lines)
			{
				Filter.AddExcludeFilter( line.Trim() );
			}
			tbExcludes.Lines = Filter.ExcludeFileFilters.ToArray();
		}

		/// <summary>
		/// The comparison skips work when the box already matches Filter, as when the Load handler
		/// sets Checked from Filter.
		/// </summary>
		private void cbRespectExcludes_CheckedChanged( object sender, EventArgs e )
		{
			if (Filter.RespectExcludes != cbRespectExcludes.Checked)
			{
				Filter.RespectExcludes = cbRespectExcludes.Checked;
				UpdateControlStates();
			}
		}

		/// <summary>
		/// Turning only-includes off also cancels any running scan, because UpdateControlStates
		/// then disables and hides the preview controls.
		/// </summary>
		private void cbOnlyIncludes_CheckedChanged( object sender, EventArgs e )
		{
			if (Filter.OnlyIncludeFileFilters != cbOnlyIncludes.Checked)
			{
				Filter.OnlyIncludeFileFilters = cbOnlyIncludes.Checked;
				if (!cbOnlyIncludes.Checked)
				{
					collector.Cancel( false );
				}
				UpdateControlStates();
			}
		}

		private void btnShowPreview_Click( object sender, EventArgs e )
		{
			ShowPreview( !pnlContent.Visible );
		}

		/// <summary>
		/// Keeps pane visibility and the toggle button's caption in step.
		/// </summary>
		private void ShowPreview( bool show )
		{
			SetPreviewVisible( show );
			btnShowPreview.Text = Messages.PreviewButtonPrefix() + (show ? Messages.PreviewHideSuffix() : Messages.PreviewShowSuffix());
		}

		/// <summary>
		/// Layout is suspended so the size changes apply in one pass. MinimumSize is cleared, the
		/// client is set to the smallest combined width, the resulting outer Width becomes the new
		/// MinimumSize, and the client is then restored to the full width. With designer sizes, the
		/// shown minimum is 440 + 6 + 492 = 938 client pixels.
		/// </summary>
		private void SetPreviewVisible( bool visible )
		{
			this.SuspendLayout();
			if (visible)
			{
				int fullWidth = pnlMain.Width + splitter1.Width + pnlContent.Width;
				int minimumWidth = pnlMain.MinimumSize.Width + splitter1.Width + pnlContent.MinimumSize.Width;
				pnlContent.Visible = splitter1.Visible = visible;
				this.MinimumSize = Size.Empty;
				this.SetClientSizeCore( minimumWidth, pnlMain.Height );
				int minimumFormWidth = this.Width;
				this.SetClientSizeCore( fullWidth, pnlMain.Height );
				this.MinimumSize = new Size( minimumFormWidth, pnlMain.Height );
				// Docks the main panel left beside the preview; when hidden it fills the form
				// alone.
				pnlMain.Dock = DockStyle.Left;
				pnlContent.BringToFront();
			}
			else
			{
				int mainWidth = pnlMain.Width;
				int minimumWidth = pnlMain.MinimumSize.Width;
				pnlContent.Visible = splitter1.Visible = visible;
				this.MinimumSize = Size.Empty;
				this.SetClientSizeCore( minimumWidth, pnlMain.Height );
				int minimumFormWidth = this.Width;
				this.SetClientSizeCore( mainWidth, pnlMain.Height );
				this.MinimumSize = new Size( minimumFormWidth, pnlMain.Height );
				pnlMain.Dock = DockStyle.Fill;
			}
			this.ResumeLayout();
		}

		private void btnHelp_Click( object sender, EventArgs e )
		{
			RestoreService.OpenView( new HelpTextViewSettings() );
		}

		/// <summary>
		/// Closes any help views still open so they do not outlive the dialog.
		/// </summary>
		private void EditExcludesDialog_FormClosed( object sender, FormClosedEventArgs e )
		{
			foreach (View view in RestoreService.GetViews( typeof( HelpTextViewSettings ) ))
			{
				view.Close();
			}
		}

		/// <summary>
		/// Clears the formula under the suppressor, resets the combo to index 0 without loading a
		/// pattern, then recomputes the save state once.
		/// </summary>
		private void btnClearIncludes_Click( object sender, EventArgs e )
		{
			textChangeSuppressor.Adjust( true );
			tbIncludes.Clear();
			textChangeSuppressor.Adjust( false );
			SetSelectedFilter();
			fnEnableDisableSave();
		}

		/// <summary>
		/// Written straight into Filter, unlike the formula, which reaches Filter only at OK or
		/// when a preview starts.
		/// </summary>
		private void cbIncludesRecursible_CheckedChanged( object sender, EventArgs e )
		{
			Filter.IncludesBelowAreIncluded = cbIncludesRecursible.Checked;
		}

		/// <summary>
		/// Requests cancellation and refreshes at once, which disables Stop because the collector
		/// now reports cancelled; other controls stay disabled while IsRunning still reports true.
		/// </summary>
		private void btnStop_Click( object sender, EventArgs e )
		{
			collector.Cancel( false );
			UpdateControlStates();
		}

		private void timerProgress_Tick( object sender, EventArgs e )
		{
			ShowProgress();
		}

		/// <summary>
		/// Called on each timerProgress tick; until something has been scanned the status is left
		/// alone, so the message set when the run started stays visible.
		/// </summary>
		private void ShowProgress()
		{
			int scanned = collector.ScannedCount;
			int matched = collector.MatchedCount;
			if (scanned > 0)
			{
				ShowStatus( string.Format( Messages.ProgressFormat(), scanned, matched ), true );
			}
		}

		/// <summary>
		/// Parses the formula with a rule set built from the recursive check box, validates and
		/// reformats it, loads its columns into the grid, gives Filter both text and node,
		/// configures the collector and starts the progress timer. A syntax error clears the text
		/// and node from Filter; any other exception is shown as its message. Controls are
		/// refreshed in every case.
		/// </summary>
		private void btnCalculateCandidates_Click( object sender, EventArgs e )
		{
			if (collector.IsRunning())
			{
				return;
			}

			// Repeats the only-includes and non-blank rules that ValidateIncludes applies at OK,
			// and also needs at least one source folder.
			if (!cbOnlyIncludes.Checked || string.IsNullOrWhiteSpace( tbIncludes.Text ))
			{
				ShowError( Messages.IncludeFilterEmpty() );
			}
			else if (Backup.Sources.Count == 0)
			{
				ShowError( Messages.NoSourceFolders() );
			}
			else
			{
				try
				{
					FilterNode node = FormulaParser.ParseCondition( tbIncludes.Text, new PathRules.PathRuleSet( cbIncludesRecursible.Checked, true ) );
					node.Visit( new PathRules.PathValidator() );
					PathRules.FormulaFormatter formatter = new PathRules.FormulaFormatter() { Text = tbIncludes.Text };
					node.Visit( formatter );
					textChangeSuppressor.Adjust( true );
					tbIncludes.Text = formatter.Text;
					textChangeSuppressor.Adjust( false );

					PathRules.ColumnCollector columnCollector = new PathRules.ColumnCollector();
					node.Visit( columnCollector );
					PreviewedColumns = columnCollector.Columns;
					PreviewedFolders = !cbSummarize.Checked;
					gridFileExcludePreview.LoadColumns( GetColumnsForPreview(), true );

					string filterText = tbIncludes.Text;
					// Two marker texts are removed only from the status copy; tbIncludes and
					// Filter keep the formatted formula.
					filterText = filterText.Replace( Messages.RemoveInStatus1(), Messages.Blank() ).Replace( Messages.RemoveInStatus2(), Messages.Blank() );
					ShowStatus( Messages.CalculatingForPrefix() + filterText, true );

					Filter.IncludePathFiltersFileName = tbIncludes.Text;
					Filter.IncludeFilterNode = node;
					collector.Configure( Backup.Sources, Filter, cbSummarize.Checked );
					timerProgress.Start();
				}
				catch (FormulaSyntaxException ex)
				{
					Filter.IncludePathFiltersFileName = string.Empty;
					Filter.IncludeFilterNode = null;
					ShowError( Messages.FilterSyntaxErrorFormat(), new object[] { ex.Detail } );
				}
				catch (Exception ex)
				{
					ShowError( ex.Message );
				}
			}
			UpdateControlStates();
		}

		/// <summary>
		/// Removes any column of that name, ignoring case, and inserts a fresh definition at index
		/// 0, so the name ends up first even if the formula never referenced it.
		/// </summary>
		private void MoveColumnToFront( ref List<PathRules.ColumnDefinition> columns, string columnName )
		{
			RemoveColumn( ref columns, columnName );
			columns.Insert( 0, PathRules.CreateColumn( columnName ) );
		}

		private void RemoveColumn( ref List<PathRules.ColumnDefinition> columns, string columnName )
		{
			columns.RemoveAll( column => TextFormatter.AreEqual( column.colName, true, columnName ) );
		}

		/// <summary>
		/// Drops the Messages.Field2() column from a copy of PreviewedColumns, then moves columns
		/// to the front one after another, so the last one moved ends first. Example: [A, Field1]
		/// with folders previewed becomes [Folder, Field4, Field1, A], followed by extra columns
		/// whose names are not already present.
		/// </summary>
		private List<PathRules.ColumnDefinition> GetColumnsForPreview()
		{
			if (PreviewedColumns == null)
			{
				return null;
			}

			List<PathRules.ColumnDefinition> cols = PreviewedColumns.ToList();
			RemoveColumn( ref cols, Messages.Field2() );
			MoveColumnToFront( ref cols, Messages.Field1() );
			MoveColumnToFront( ref cols, Messages.Field4() );
			if (PreviewedFolders)
			{
				MoveColumnToFront( ref cols, Messages.FolderField() );
			}
			foreach (PathRules.ColumnDefinition extra in editingExtraCols)
			{
				if (cols.Find( column => TextFormatter.AreEqual( column.colName, true, extra.colName ) ) == null)
				{
					cols.Add( extra );
				}
			}
			return cols;
		}

		/// <summary>
		/// The dialog gets the current extra-column list, and the list it holds afterwards replaces
		/// it whatever the dialog result; the grid columns are then rebuilt from
		/// GetColumnsForPreview.
		/// </summary>
		private void OnEditExtraColumns( object sender, EventArgs e )
		{
			FileExcludeExtraColumnsDialog dlg = new FileExcludeExtraColumnsDialog();
			dlg.Columns = editingExtraCols;
			dlg.ShowDialog( this );
			editingExtraCols = dlg.Columns;
			gridFileExcludePreview.LoadColumns( GetColumnsForPreview(), false );
		}

		/// <summary>
		/// Joins the keyword, date and size conditions, each skipped when empty, through
		/// AppendCondition and replaces tbIncludes only when something was produced. Builder errors
		/// travel as ApplicationException and end in one message box.
		/// </summary>
		private void btnBuildFilter_Click( object sender, EventArgs e )
		{
			try
			{
				string filter = BuildKeywordCondition( cbMatchAnyKeyword.Checked );
				string dates = BuildDateRange( Messages.Field6(), dtpModifiedAfter, dtpModifiedBefore );
				AppendCondition( ref filter, dates );
				string sizes = BuildSizeCondition();
				AppendCondition( ref filter, sizes );
				if (!string.IsNullOrEmpty( filter ))
				{
					tbIncludes.Text = filter;
				}
				else
				{
					throw new ApplicationException( Messages.BuilderNothingSelected() );
				}
			}
			catch (ApplicationException ex)
			{
				ShowError( ex.Message );
			}
		}

		/// <summary>
		/// With both bounds checked the minimum must be strictly below the maximum, so 5 and 5 are
		/// rejected. The values are cast to int, which the 99999 designer maximum keeps in range.
		/// </summary>
		private string BuildSizeCondition()
		{
			if (cbMinSize.Checked && cbMaxSize.Checked && nudMinSize.Value >= nudMaxSize.Value)
			{
				throw new ApplicationException( Messages.SizeRangeInvalid() );
			}
			string unit = cmboSizeUnit.Text;
			string atLeast = BuildSizeComparison( cbMinSize.Checked, Messages.Field9(), (int) nudMinSize.Value, unit, true );
			string atMost = BuildSizeComparison( cbMaxSize.Checked, Messages.Field9(), (int) nudMaxSize.Value, unit, false );
			return CombineConditions( atLeast, atMost );
		}

		/// <summary>
		/// One non-empty side is returned alone; two are joined by the and-joiner inside the group
		/// texts; two empty sides give an empty string.
		/// </summary>
		private string CombineConditions( string first, string second )
		{
			string combined = string.Empty;
			bool hasFirst = !string.IsNullOrEmpty( first );
			bool hasSecond = !string.IsNullOrEmpty( second );
			if (hasFirst && !hasSecond)
			{
				combined = first;
			}
			else if (!hasFirst && hasSecond)
			{
				combined = second;
			}
			else if (hasFirst && hasSecond)
			{
				combined = Messages.GroupOpen() + first + Messages.AndJoiner() + second + Messages.GroupClose();
			}
			return combined;
		}

		/// <summary>
		/// An unchecked picker contributes nothing; otherwise the date is formatted with
		/// Messages.DateFormat(), using Messages.OperatorGreater() for after and
		/// Messages.OperatorLess() otherwise.
		/// </summary>
		private string BuildDateCondition( string field, DateTimePicker picker, bool after )
		{
			string condition = string.Empty;
			if (picker.Checked)
			{
				string date = picker.Value.ToString( Messages.DateFormat() );
				condition = Messages.DateConditionStart() + field + Messages.Space
					+ (after ? Messages.OperatorGreater() : Messages.OperatorLess())
					+ Messages.DateValueStart() + date + Messages.DateValueEnd();
			}
			return condition;
		}

		/// <summary>
		/// Passes field, operator, unit and value, in that order, to
		/// Messages.SizeConditionFormat(); a disabled bound gives an empty string.
		/// </summary>
		private string BuildSizeComparison( bool enabled, string field, int value, string unit, bool atLeast )
		{
			string condition = string.Empty;
			if (enabled)
			{
				condition = string.Format( Messages.SizeConditionFormat(), new object[] { field, atLeast ? Messages.OperatorGreater() : Messages.OperatorLess(), unit, value } );
			}
			return condition;
		}

		/// <summary>
		/// When both pickers are checked the after date must be strictly earlier; the two optional
		/// conditions are then combined.
		/// </summary>
		private string BuildDateRange( string field, DateTimePicker from, DateTimePicker to )
		{
			if (dtpModifiedAfter.Checked && dtpModifiedBefore.Checked && dtpModifiedAfter.Value >= dtpModifiedBefore.Value)
			{
				throw new ApplicationException( Messages.DateRangeInvalid() );
			}
			string after = BuildDateCondition( field, from, true );
			string before = BuildDateCondition( field, to, false );
			return CombineConditions( after, before );
		}

		/// <summary>
		/// A blank condition leaves filter unchanged; otherwise it is appended, preceded by a line
		/// break and the and-joiner when filter already has content, so each builder part starts
		/// its own line.
		/// </summary>
		private void AppendCondition( ref string filter, string condition )
		{
			string result = filter;
			if (!string.IsNullOrWhiteSpace( condition ))
			{
				if (!string.IsNullOrWhiteSpace( filter ))
				{
					result = result + Environment.NewLine + Messages.AndJoiner();
				}
				result += condition;
			}
			filter = result;
		}

		/// <summary>
		/// Each word from SplitKeywords becomes a keyword clause, joined by the or-joiner when
		/// matchAny and the and-joiner otherwise; an any-match list is wrapped in a group. The
		/// keyword box is rewritten with the kept words separated by single spaces.
		/// </summary>
		private string BuildKeywordCondition( bool matchAny )
		{
			string condition = string.Empty;
			string keywords = string.Empty;
			foreach (string keyword in SplitKeywords( tbKeywords.Text ))
			{
				if (!string.IsNullOrWhiteSpace( keywords ))
				{
					keywords += Messages.Space;
				}
				keywords += keyword;

				if (!string.IsNullOrWhiteSpace( condition ))
				{
					condition += matchAny ? Messages.OrJoiner() : Messages.AndJoiner();
				}
				// Trimming removes the quotes a phrase keeps from SplitKeywords, so the format's
				// own quote arguments are not doubled.
				condition += string.Format( Messages.KeywordFormat(), '"', keyword.Trim( '"' ), '"' );
			}
			if (matchAny && !string.IsNullOrWhiteSpace( condition ))
			{
				condition = Messages.GroupOpen() + condition + Messages.GroupClose();
			}
			tbKeywords.Text = keywords;
			return condition;
		}

		/// <summary>
		/// Splits on spaces outside quotes and keeps a quoted phrase, quotes included, as one word;
		/// parentheses outside quotes are dropped. Example: a "b c" (d) yields a, "b c" and d. An
		/// unclosed quote keeps the rest of the text, opening quote included, as the last word.
		/// </summary>
		private List<string> SplitKeywords( string text )
		{
			bool inQuotes = false;
			List<string> words = new List<string>();
			string word = string.Empty;
			foreach (char ch in text)
			{
				if (ch == '"')
				{
					inQuotes = !inQuotes;
					if (inQuotes)
					{
						if (!IsIgnoredKeyword( word ))
						{
							words.Add( word );
						}
						word = string.Empty;
					}
					word += ch.ToString();
					if (!inQuotes)
					{
						if (!IsIgnoredKeyword( word ))
						{
							words.Add( word );
						}
						word = string.Empty;
					}
				}
				else if (inQuotes)
				{
					word += ch.ToString();
				}
				else if (ch == ' ')
				{
					if (!IsIgnoredKeyword( word ))
					{
						words.Add( word );
					}
					word = string.Empty;
				}
				else if (ch != '(' && ch != ')')
				{
					word += ch.ToString();
				}
			}
			if (!IsIgnoredKeyword( word ))
			{
				words.Add( word );
			}
			return words;
		}

		/// <summary>
		/// Discards blank words, a lone quote, an empty quoted pair and three words from Messages
		/// compared in lower case.
		/// </summary>
		private bool IsIgnoredKeyword( string word )
		{
			if (string.IsNullOrWhiteSpace( word ))
			{
				return true;
			}
			if (word.Length == 1 && word[0] == '"')
			{
				return true;
			}
			if (word.Length == 2 && word[0] == '"' && word[1] == '"')
			{
				return true;
			}
			string lower = word.ToLower();
			return lower == Messages.IgnoredWord1() || lower == Messages.IgnoredWord2() || lower == Messages.IgnoredWord3();
		}

		/// <summary>
		/// Each size up-down is usable only while its check box is ticked.
		/// </summary>
		private void cbMinSize_CheckedChanged( object sender, EventArgs e )
		{
			nudMinSize.Enabled = cbMinSize.Checked;
		}

		private void cbMaxSize_CheckedChanged( object sender, EventArgs e )
		{
			nudMaxSize.Enabled = cbMaxSize.Checked;
		}

		/// <summary>
		/// Resets the builder inputs: keywords and match-any cleared, both pickers set to today and
		/// unchecked, the unit back to the second entry, and both size bounds unchecked, which
		/// disables them, and zero.
		/// </summary>
		private void btnClearBuilder_Click( object sender, EventArgs e )
		{
			tbKeywords.Text = string.Empty;
			cbMatchAnyKeyword.Checked = false;
			dtpModifiedBefore.Value = dtpModifiedAfter.Value = DateTime.Now.Date;
			dtpModifiedBefore.Checked = dtpModifiedAfter.Checked = false;
			cmboSizeUnit.SelectedIndex = 1;
			cbMinSize.Checked = cbMaxSize.Checked = false;
			nudMaxSize.Value = decimal.Zero;
			nudMinSize.Value = decimal.Zero;
		}

		/// <summary>
		/// Maximizing hides the main panel, builder and splitter and stretches the grid to the
		/// builder's old bottom edge, remembering the previous height; restoring shows them and
		/// puts that height back. The grid layout is refreshed either way.
		/// </summary>
		private void maximizeButtonControl1_ButtonClick( object sender, EventArgs e )
		{
			if (maximizeButtonControl1.IsMaximized())
			{
				pnlMain.Hide();
				previewGridHeight = gridFileExcludePreview.Height;
				gridFileExcludePreview.Height = grpBuilder.Bottom - gridFileExcludePreview.Top;
				grpBuilder.Hide();
				splitter1.Hide();
			}
			else
			{
				pnlMain.Show();
				gridFileExcludePreview.Height = previewGridHeight;
				splitter1.Show();
				grpBuilder.Show();
			}
			gridFileExcludePreview.RefreshLayout( true );
		}

		/// <summary>
		/// Disposing the container also disposes the tool tip, insert menu and timer created with
		/// it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// pnlMain holds the exclude box, include group and OK/Cancel; pnlContent, hidden until a
		/// preview is shown, holds the grid, builder and status box, with a hidden splitter between
		/// them. The progress timer ticks every 5000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			btnCancel = new Button();
			btnOk = new Button();
			toolTip1 = new ToolTip( components );
			btnInsert = new Button();
			lblSaveChanges = new Label();
			cmboFilters = new ComboBox();
			btnClearIncludes = new Button();
			cbIncludesRecursible = new CheckBox();
			btnShowPreview = new Button();
			btnExtraColumns = new Button();
			btnCalculateCandidates = new Button();
			cbSummarize = new CheckBox();
			btnClearBuilder = new Button();
			btnBuildFilter = new Button();
			tbKeywords = new TextBox();
			dtpModifiedBefore = new DateTimePicker();
			cbMatchAnyKeyword = new CheckBox();
			dtpModifiedAfter = new DateTimePicker();
			cbMinSize = new CheckBox();
			cmboSizeUnit = new ComboBox();
			cbMaxSize = new CheckBox();
			btnStop = new Button();
			tbCandidatesStatus = new TextBox();
			nudMaxSize = new BetterNumericUpDown();
			nudMinSize = new BetterNumericUpDown();
			msbtnOperators = new MenuButtonControl();
			grpIncludes = new GroupBox();
			tbIncludes = new TextBox();
			msbtnRelocatePreview = new MenuButtonControl();
			lblFilters = new Label();
			cbOnlyIncludes = new CheckBox();
			cbRespectExcludes = new CheckBox();
			lblExcludesHelp = new Label();
			pnlMain = new Panel();
			lblBackupWarning = new Label();
			btnHelp = new Button();
			tbExcludes = new TextBox();
			splitter1 = new Splitter();
			pnlContent = new Panel();
			pnlPreview = new Panel();
			maximizeButtonControl1 = new MaximizeButtonControl();
			gridFileExcludePreview = new FileExcludeCandidateGridView();
			grpBuilder = new GroupBox();
			lblKeywords = new Label();
			lblAnd = new Label();
			lblModified = new Label();
			splitter2 = new Splitter();
			cmsInsert = new ContextMenuStrip( components );
			mnuFields = new ToolStripMenuItem();
			mnuField1 = new ToolStripMenuItem();
			mnuField2 = new ToolStripMenuItem();
			mnuField3 = new ToolStripMenuItem();
			mnuField4 = new ToolStripMenuItem();
			mnuField5 = new ToolStripMenuItem();
			mnuField6 = new ToolStripMenuItem();
			mnuField7 = new ToolStripMenuItem();
			mnuField8 = new ToolStripMenuItem();
			mnuField9 = new ToolStripMenuItem();
			mnuOperators = new ToolStripMenuItem();
			mnuOperator1 = new ToolStripMenuItem();
			mnuOperator2 = new ToolStripMenuItem();
			mnuOperator3 = new ToolStripMenuItem();
			mnuOperator4 = new ToolStripMenuItem();
			mnuOperator5 = new ToolStripMenuItem();
			mnuOperator6 = new ToolStripMenuItem();
			mnuOperator7 = new ToolStripMenuItem();
			mnuOperator8 = new ToolStripMenuItem();
			mnuFunctions = new ToolStripMenuItem();
			mnuFunction1 = new ToolStripMenuItem();
			mnuFunctionGroup1 = new ToolStripMenuItem();
			mnuFunction2 = new ToolStripMenuItem();
			mnuFunction3 = new ToolStripMenuItem();
			mnuFunction4 = new ToolStripMenuItem();
			mnuFunctionGroup2 = new ToolStripMenuItem();
			mnuFunction5 = new ToolStripMenuItem();
			mnuFunction6 = new ToolStripMenuItem();
			mnuFunction7 = new ToolStripMenuItem();
			mnuFunction8 = new ToolStripMenuItem();
			mnuFunctionGroup3 = new ToolStripMenuItem();
			mnuFunction9 = new ToolStripMenuItem();
			mnuFunction10 = new ToolStripMenuItem();
			mnuFunction11 = new ToolStripMenuItem();
			openFileDialog1 = new OpenFileDialog();
			saveFileDialog1 = new SaveFileDialog();
			timerProgress = new System.Windows.Forms.Timer( components );
			((System.ComponentModel.ISupportInitialize) nudMaxSize).BeginInit();
			((System.ComponentModel.ISupportInitialize) nudMinSize).BeginInit();
			grpIncludes.SuspendLayout();
			pnlMain.SuspendLayout();
			pnlContent.SuspendLayout();
			pnlPreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) gridFileExcludePreview).BeginInit();
			grpBuilder.SuspendLayout();
			cmsInsert.SuspendLayout();
			this.SuspendLayout();
			//
			// btnCancel
			//
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.AutoSize = true;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point( 371, 458 );
			btnCancel.Name = Messages.BtnCancelName();
			btnCancel.Size = new Size( 53, 23 );
			btnCancel.TabIndex = 7;
			btnCancel.Text = Messages.BtnCancelText();
			btnCancel.UseVisualStyleBackColor = true;
			//
			// btnOk
			//
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.AutoSize = true;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new Point( 312, 458 );
			btnOk.Name = Messages.BtnOkName();
			btnOk.Size = new Size( 53, 23 );
			btnOk.TabIndex = 6;
			btnOk.Text = Messages.BtnOkText();
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new EventHandler( btnOk_Click );
			//
			// btnInsert
			//
			btnInsert.AutoSize = true;
			btnInsert.Location = new Point( 13, 53 );
			btnInsert.Name = Messages.BtnInsertName();
			btnInsert.Size = new Size( 70, 23 );
			btnInsert.TabIndex = 4;
			btnInsert.Text = Messages.BtnInsertText();
			toolTip1.SetToolTip( btnInsert, Messages.BtnInsertTip() );
			btnInsert.UseVisualStyleBackColor = true;
			btnInsert.Click += new EventHandler( btnInsert_Click );
			//
			// lblSaveChanges
			//
			lblSaveChanges.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblSaveChanges.AutoSize = true;
			lblSaveChanges.ForeColor = SystemColors.Highlight;
			lblSaveChanges.Location = new Point( 324, 61 );
			lblSaveChanges.Name = Messages.LblSaveChangesName();
			lblSaveChanges.Size = new Size( 11, 13 );
			lblSaveChanges.TabIndex = 8;
			lblSaveChanges.Text = Messages.Operator8();
			toolTip1.SetToolTip( lblSaveChanges, Messages.LblSaveChangesTip() );
			lblSaveChanges.Visible = false;
			//
			// cmboFilters
			//
			cmboFilters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cmboFilters.DropDownHeight = 199;
			cmboFilters.DropDownStyle = ComboBoxStyle.DropDownList;
			cmboFilters.FormattingEnabled = true;
			cmboFilters.IntegralHeight = false;
			cmboFilters.Location = new Point( 188, 55 );
			cmboFilters.MaxDropDownItems = 10;
			cmboFilters.Name = Messages.CmboFiltersName();
			cmboFilters.Size = new Size( 134, 21 );
			cmboFilters.TabIndex = 7;
			toolTip1.SetToolTip( cmboFilters, Messages.CmboFiltersTip() );
			cmboFilters.DropDown += new EventHandler( cmboFilters_DropDown );
			cmboFilters.SelectedIndexChanged += new EventHandler( cmboFilters_SelectedIndexChanged );
			//
			// btnClearIncludes
			//
			btnClearIncludes.Location = new Point( 13, 26 );
			btnClearIncludes.Name = Messages.BtnClearIncludesName();
			btnClearIncludes.Size = new Size( 43, 23 );
			btnClearIncludes.TabIndex = 1;
			btnClearIncludes.Text = Messages.ClearText();
			toolTip1.SetToolTip( btnClearIncludes, Messages.BtnClearIncludesTip() );
			btnClearIncludes.UseVisualStyleBackColor = true;
			btnClearIncludes.Click += new EventHandler( btnClearIncludes_Click );
			//
			// cbIncludesRecursible
			//
			cbIncludesRecursible.AutoSize = true;
			cbIncludesRecursible.Location = new Point( 62, 30 );
			cbIncludesRecursible.Name = Messages.CbIncludesRecursibleName();
			cbIncludesRecursible.Size = new Size( 82, 17 );
			cbIncludesRecursible.TabIndex = 2;
			cbIncludesRecursible.Text = Messages.CbIncludesRecursibleText();
			toolTip1.SetToolTip( cbIncludesRecursible, Messages.CbIncludesRecursibleTip() );
			cbIncludesRecursible.UseVisualStyleBackColor = true;
			cbIncludesRecursible.CheckedChanged += new EventHandler( cbIncludesRecursible_CheckedChanged );
			//
			// btnShowPreview
			//
			btnShowPreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnShowPreview.Location = new Point( 311, 26 );
			btnShowPreview.Name = Messages.BtnShowPreviewName();
			btnShowPreview.Size = new Size( 107, 23 );
			btnShowPreview.TabIndex = 3;
			btnShowPreview.Text = Messages.BtnShowPreviewText();
			toolTip1.SetToolTip( btnShowPreview, Messages.BtnShowPreviewTip() );
			btnShowPreview.UseVisualStyleBackColor = true;
			btnShowPreview.Click += new EventHandler( btnShowPreview_Click );
			//
			// btnExtraColumns
			//
			btnExtraColumns.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnExtraColumns.AutoSize = true;
			btnExtraColumns.BackColor = Color.AntiqueWhite;
			btnExtraColumns.Location = new Point( 365, 15 );
			btnExtraColumns.Name = Messages.BtnExtraColumnsName();
			btnExtraColumns.Size = new Size( 88, 23 );
			btnExtraColumns.TabIndex = 3;
			btnExtraColumns.Text = Messages.BtnExtraColumnsText();
			toolTip1.SetToolTip( btnExtraColumns, Messages.BtnExtraColumnsTip() );
			btnExtraColumns.UseVisualStyleBackColor = false;
			btnExtraColumns.Click += new EventHandler( OnEditExtraColumns );
			//
			// btnCalculateCandidates
			//
			btnCalculateCandidates.AutoSize = true;
			btnCalculateCandidates.FlatStyle = FlatStyle.Flat;
			btnCalculateCandidates.Location = new Point( 0, 14 );
			btnCalculateCandidates.Name = Messages.BtnCalculateCandidatesName();
			btnCalculateCandidates.Size = new Size( 123, 25 );
			btnCalculateCandidates.TabIndex = 0;
			btnCalculateCandidates.Text = Messages.BtnCalculateCandidatesText();
			toolTip1.SetToolTip( btnCalculateCandidates, Messages.BtnCalculateCandidatesTip() );
			btnCalculateCandidates.UseVisualStyleBackColor = true;
			btnCalculateCandidates.Click += new EventHandler( btnCalculateCandidates_Click );
			//
			// cbSummarize
			//
			cbSummarize.AutoSize = true;
			cbSummarize.Checked = true;
			cbSummarize.CheckState = CheckState.Checked;
			cbSummarize.Location = new Point( 179, 19 );
			cbSummarize.Name = Messages.CbSummarizeName();
			cbSummarize.Size = new Size( 135, 17 );
			cbSummarize.TabIndex = 2;
			cbSummarize.Text = Messages.CbSummarizeText();
			toolTip1.SetToolTip( cbSummarize, Messages.CbSummarizeTip() );
			cbSummarize.UseVisualStyleBackColor = true;
			//
			// btnClearBuilder
			//
			btnClearBuilder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnClearBuilder.Location = new Point( 435, 23 );
			btnClearBuilder.Name = Messages.BtnClearBuilderName();
			btnClearBuilder.Size = new Size( 43, 23 );
			btnClearBuilder.TabIndex = 2;
			btnClearBuilder.Text = Messages.ClearText();
			toolTip1.SetToolTip( btnClearBuilder, Messages.BtnClearBuilderTip() );
			btnClearBuilder.UseVisualStyleBackColor = true;
			btnClearBuilder.Click += new EventHandler( btnClearBuilder_Click );
			//
			// btnBuildFilter
			//
			btnBuildFilter.AutoSize = true;
			btnBuildFilter.FlatStyle = FlatStyle.Flat;
			btnBuildFilter.Location = new Point( 21, 19 );
			btnBuildFilter.Name = Messages.BtnBuildFilterName();
			btnBuildFilter.Size = new Size( 129, 25 );
			btnBuildFilter.TabIndex = 0;
			btnBuildFilter.Text = Messages.BtnBuildFilterText();
			toolTip1.SetToolTip( btnBuildFilter, Messages.BtnBuildFilterTip() );
			btnBuildFilter.UseVisualStyleBackColor = true;
			btnBuildFilter.Click += new EventHandler( btnBuildFilter_Click );
			//
			// tbKeywords
			//
			tbKeywords.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbKeywords.Font = new Font( Messages.FontName(), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)) );
			tbKeywords.Location = new Point( 77, 51 );
			tbKeywords.Name = Messages.TbKeywordsName();
			tbKeywords.Size = new Size( 401, 22 );
			tbKeywords.TabIndex = 4;
			toolTip1.SetToolTip( tbKeywords, Messages.TbKeywordsTip() );
			//
			// dtpModifiedBefore
			//
			dtpModifiedBefore.Checked = false;
			dtpModifiedBefore.CustomFormat = Messages.DatePickerFormat();
			dtpModifiedBefore.Format = DateTimePickerFormat.Custom;
			dtpModifiedBefore.Location = new Point( 314, 80 );
			dtpModifiedBefore.Name = Messages.DtpModifiedBeforeName();
			dtpModifiedBefore.ShowCheckBox = true;
			dtpModifiedBefore.Size = new Size( 160, 20 );
			dtpModifiedBefore.TabIndex = 8;
			toolTip1.SetToolTip( dtpModifiedBefore, Messages.DtpModifiedBeforeTip() );
			dtpModifiedBefore.Value = new DateTime( 2017, 8, 15, 6, 54, 58, 0 );
			//
			// cbMatchAnyKeyword
			//
			cbMatchAnyKeyword.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cbMatchAnyKeyword.AutoSize = true;
			cbMatchAnyKeyword.Location = new Point( 322, 27 );
			cbMatchAnyKeyword.Name = Messages.CbMatchAnyKeywordName();
			cbMatchAnyKeyword.Size = new Size( 107, 17 );
			cbMatchAnyKeyword.TabIndex = 1;
			cbMatchAnyKeyword.Text = Messages.CbMatchAnyKeywordText();
			toolTip1.SetToolTip( cbMatchAnyKeyword, Messages.CbMatchAnyKeywordTip() );
			cbMatchAnyKeyword.UseVisualStyleBackColor = true;
			//
			// dtpModifiedAfter
			//
			dtpModifiedAfter.Checked = false;
			dtpModifiedAfter.CustomFormat = Messages.DatePickerFormat();
			dtpModifiedAfter.Format = DateTimePickerFormat.Custom;
			dtpModifiedAfter.Location = new Point( 133, 80 );
			dtpModifiedAfter.Name = Messages.DtpModifiedAfterName();
			dtpModifiedAfter.ShowCheckBox = true;
			dtpModifiedAfter.Size = new Size( 160, 20 );
			dtpModifiedAfter.TabIndex = 6;
			toolTip1.SetToolTip( dtpModifiedAfter, Messages.DtpModifiedAfterTip() );
			dtpModifiedAfter.Value = new DateTime( 2017, 8, 15, 6, 54, 26, 0 );
			//
			// cbMinSize
			//
			cbMinSize.AutoSize = true;
			cbMinSize.CheckAlign = ContentAlignment.MiddleRight;
			cbMinSize.Location = new Point( 64, 106 );
			cbMinSize.Name = Messages.CbMinSizeName();
			cbMinSize.Size = new Size( 86, 17 );
			cbMinSize.TabIndex = 9;
			cbMinSize.Text = Messages.CbMinSizeText();
			toolTip1.SetToolTip( cbMinSize, Messages.CbMinSizeTip() );
			cbMinSize.UseVisualStyleBackColor = true;
			cbMinSize.CheckedChanged += new EventHandler( cbMinSize_CheckedChanged );
			//
			// cmboSizeUnit
			//
			cmboSizeUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			cmboSizeUnit.FormattingEnabled = true;
			cmboSizeUnit.Items.AddRange( new object[] { Messages.SizeUnit1(), Messages.SizeUnit2(), Messages.SizeUnit3() } );
			cmboSizeUnit.Location = new Point( 312, 104 );
			cmboSizeUnit.Name = Messages.CmboSizeUnitName();
			cmboSizeUnit.Size = new Size( 41, 21 );
			cmboSizeUnit.TabIndex = 13;
			toolTip1.SetToolTip( cmboSizeUnit, Messages.CmboSizeUnitTip() );
			//
			// cbMaxSize
			//
			cbMaxSize.AutoSize = true;
			cbMaxSize.CheckAlign = ContentAlignment.MiddleRight;
			cbMaxSize.Location = new Point( 215, 106 );
			cbMaxSize.Name = Messages.CbMaxSizeName();
			cbMaxSize.Size = new Size( 35, 17 );
			cbMaxSize.TabIndex = 11;
			cbMaxSize.Text = Messages.AndText();
			toolTip1.SetToolTip( cbMaxSize, Messages.CbMaxSizeTip() );
			cbMaxSize.UseVisualStyleBackColor = true;
			cbMaxSize.CheckedChanged += new EventHandler( cbMaxSize_CheckedChanged );
			//
			// btnStop
			//
			btnStop.FlatStyle = FlatStyle.Flat;
			btnStop.Location = new Point( 127, 14 );
			btnStop.Name = Messages.BtnStopName();
			btnStop.Size = new Size( 46, 25 );
			btnStop.TabIndex = 1;
			btnStop.Text = Messages.BtnStopText();
			toolTip1.SetToolTip( btnStop, Messages.BtnStopTip() );
			btnStop.UseVisualStyleBackColor = true;
			btnStop.Click += new EventHandler( btnStop_Click );
			//
			// tbCandidatesStatus
			//
			tbCandidatesStatus.Dock = DockStyle.Bottom;
			tbCandidatesStatus.Location = new Point( 0, 443 );
			tbCandidatesStatus.Multiline = true;
			tbCandidatesStatus.Name = Messages.TbCandidatesStatusName();
			tbCandidatesStatus.ReadOnly = true;
			tbCandidatesStatus.Size = new Size( 492, 50 );
			tbCandidatesStatus.TabIndex = 2;
			toolTip1.SetToolTip( tbCandidatesStatus, Messages.TbCandidatesStatusTip() );
			//
			// nudMaxSize
			//
			nudMaxSize.Location = new Point( 253, 104 );
			nudMaxSize.Maximum = new decimal( new int[] { 99999, 0, 0, 0 } );
			nudMaxSize.Name = Messages.NudMaxSizeName();
			nudMaxSize.Size = new Size( 53, 20 );
			nudMaxSize.TabIndex = 12;
			nudMaxSize.TextAlign = HorizontalAlignment.Right;
			toolTip1.SetToolTip( nudMaxSize, Messages.NudMaxSizeTip() );
			//
			// nudMinSize
			//
			nudMinSize.Location = new Point( 156, 104 );
			nudMinSize.Maximum = new decimal( new int[] { 99999, 0, 0, 0 } );
			nudMinSize.Name = Messages.NudMinSizeName();
			nudMinSize.Size = new Size( 53, 20 );
			nudMinSize.TabIndex = 10;
			nudMinSize.TextAlign = HorizontalAlignment.Right;
			toolTip1.SetToolTip( nudMinSize, Messages.NudMinSizeTip() );
			//
			// msbtnOperators
			//
			msbtnOperators.AutoSize = true;
			msbtnOperators.DropDownColor = SystemColors.Control;
			msbtnOperators.Location = new Point( 86, 52 );
			msbtnOperators.Margin = new Padding( 0 );
			msbtnOperators.MenuButtonText = Messages.MsbtnOperatorsText();
			msbtnOperators.Name = Messages.MsbtnOperatorsName();
			msbtnOperators.Size = new Size( 35, 23 );
			msbtnOperators.TabIndex = 5;
			toolTip1.SetToolTip( msbtnOperators, Messages.MsbtnOperatorsTip() );
			//
			// grpIncludes
			//
			grpIncludes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpIncludes.Controls.Add( tbIncludes );
			grpIncludes.Controls.Add( btnShowPreview );
			grpIncludes.Controls.Add( msbtnOperators );
			grpIncludes.Controls.Add( msbtnRelocatePreview );
			grpIncludes.Controls.Add( btnInsert );
			grpIncludes.Controls.Add( lblFilters );
			grpIncludes.Controls.Add( lblSaveChanges );
			grpIncludes.Controls.Add( cmboFilters );
			grpIncludes.Controls.Add( btnClearIncludes );
			grpIncludes.Controls.Add( cbIncludesRecursible );
			grpIncludes.Controls.Add( cbOnlyIncludes );
			grpIncludes.Location = new Point( 7, 143 );
			grpIncludes.Name = Messages.GrpIncludesName();
			grpIncludes.Size = new Size( 430, 308 );
			grpIncludes.TabIndex = 3;
			grpIncludes.TabStop = false;
			//
			// tbIncludes
			//
			tbIncludes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbIncludes.Font = new Font( Messages.FontName(), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)) );
			tbIncludes.Location = new Point( 13, 88 );
			tbIncludes.Multiline = true;
			tbIncludes.Name = Messages.TbIncludesName();
			tbIncludes.ScrollBars = ScrollBars.Vertical;
			tbIncludes.Size = new Size( 405, 214 );
			tbIncludes.TabIndex = 10;
			tbIncludes.TextChanged += new EventHandler( tbIncludes_TextChanged );
			tbIncludes.KeyDown += new KeyEventHandler( tbIncludes_KeyDown );
			//
			// msbtnRelocatePreview
			//
			msbtnRelocatePreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			msbtnRelocatePreview.AutoSize = true;
			msbtnRelocatePreview.DropDownColor = SystemColors.Control;
			msbtnRelocatePreview.Location = new Point( 340, 53 );
			msbtnRelocatePreview.Margin = new Padding( 0 );
			msbtnRelocatePreview.MenuButtonText = Messages.MsbtnRelocatePreviewText();
			msbtnRelocatePreview.Name = Messages.MsbtnRelocatePreviewName();
			msbtnRelocatePreview.Size = new Size( 78, 23 );
			msbtnRelocatePreview.TabIndex = 9;
			//
			// lblFilters
			//
			lblFilters.AutoSize = true;
			lblFilters.Location = new Point( 124, 58 );
			lblFilters.Name = Messages.LblFiltersName();
			lblFilters.Size = new Size( 58, 13 );
			lblFilters.TabIndex = 6;
			lblFilters.Text = Messages.LblFiltersText();
			lblFilters.TextAlign = ContentAlignment.MiddleRight;
			//
			// cbOnlyIncludes
			//
			cbOnlyIncludes.AutoSize = true;
			cbOnlyIncludes.Location = new Point( 6, 0 );
			cbOnlyIncludes.Name = Messages.CbOnlyIncludesName();
			cbOnlyIncludes.Size = new Size( 197, 17 );
			cbOnlyIncludes.TabIndex = 0;
			cbOnlyIncludes.Text = Messages.CbOnlyIncludesText();
			cbOnlyIncludes.UseVisualStyleBackColor = true;
			cbOnlyIncludes.CheckedChanged += new EventHandler( cbOnlyIncludes_CheckedChanged );
			//
			// cbRespectExcludes
			//
			cbRespectExcludes.AutoSize = true;
			cbRespectExcludes.Location = new Point( 14, 6 );
			cbRespectExcludes.Name = Messages.CbRespectExcludesName();
			cbRespectExcludes.Size = new Size( 196, 17 );
			cbRespectExcludes.TabIndex = 0;
			cbRespectExcludes.Text = Messages.CbRespectExcludesText();
			cbRespectExcludes.UseVisualStyleBackColor = true;
			cbRespectExcludes.CheckedChanged += new EventHandler( cbRespectExcludes_CheckedChanged );
			//
			// lblExcludesHelp
			//
			lblExcludesHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblExcludesHelp.BackColor = SystemColors.Info;
			lblExcludesHelp.BorderStyle = BorderStyle.FixedSingle;
			lblExcludesHelp.Location = new Point( 254, 29 );
			lblExcludesHelp.Name = Messages.LblExcludesHelpName();
			lblExcludesHelp.Padding = new Padding( 4 );
			lblExcludesHelp.Size = new Size( 171, 101 );
			lblExcludesHelp.TabIndex = 2;
			lblExcludesHelp.Text = Messages.LblExcludesHelpText();
			lblExcludesHelp.TextAlign = ContentAlignment.MiddleLeft;
			//
			// pnlMain
			//
			pnlMain.Controls.Add( lblBackupWarning );
			pnlMain.Controls.Add( btnHelp );
			pnlMain.Controls.Add( tbExcludes );
			pnlMain.Controls.Add( grpIncludes );
			pnlMain.Controls.Add( lblExcludesHelp );
			pnlMain.Controls.Add( btnCancel );
			pnlMain.Controls.Add( cbRespectExcludes );
			pnlMain.Controls.Add( btnOk );
			pnlMain.Dock = DockStyle.Left;
			pnlMain.Location = new Point( 0, 0 );
			pnlMain.MinimumSize = new Size( 440, 0 );
			pnlMain.Name = Messages.PnlMainName();
			pnlMain.Size = new Size( 440, 493 );
			pnlMain.TabIndex = 0;
			//
			// lblBackupWarning
			//
			lblBackupWarning.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblBackupWarning.BackColor = SystemColors.Info;
			lblBackupWarning.BorderStyle = BorderStyle.FixedSingle;
			lblBackupWarning.ForeColor = Color.FromArgb( 162, 0, 0 );
			lblBackupWarning.Location = new Point( 72, 454 );
			lblBackupWarning.Name = Messages.LblBackupWarningName();
			lblBackupWarning.Padding = new Padding( 3, 0, 0, 0 );
			lblBackupWarning.Size = new Size( 234, 33 );
			lblBackupWarning.TabIndex = 5;
			lblBackupWarning.Text = Messages.LblBackupWarningText();
			lblBackupWarning.TextAlign = ContentAlignment.MiddleLeft;
			lblBackupWarning.Visible = false;
			//
			// btnHelp
			//
			btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnHelp.Location = new Point( 20, 458 );
			btnHelp.Name = Messages.BtnHelpName();
			btnHelp.Size = new Size( 46, 23 );
			btnHelp.TabIndex = 4;
			btnHelp.Text = Messages.BtnHelpText();
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += new EventHandler( btnHelp_Click );
			//
			// tbExcludes
			//
			tbExcludes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbExcludes.Location = new Point( 7, 29 );
			tbExcludes.Multiline = true;
			tbExcludes.Name = Messages.TbExcludesName();
			tbExcludes.ScrollBars = ScrollBars.Both;
			tbExcludes.Size = new Size( 241, 101 );
			tbExcludes.TabIndex = 1;
			tbExcludes.Leave += new EventHandler( tbExcludes_Leave );
			//
			// splitter1
			//
			splitter1.Location = new Point( 440, 0 );
			splitter1.MinExtra = 500;
			splitter1.MinSize = 440;
			splitter1.Name = Messages.Splitter1Name();
			splitter1.Size = new Size( 6, 493 );
			splitter1.TabIndex = 1;
			splitter1.TabStop = false;
			splitter1.Visible = false;
			//
			// pnlContent
			//
			pnlContent.Controls.Add( pnlPreview );
			pnlContent.Controls.Add( splitter2 );
			pnlContent.Controls.Add( tbCandidatesStatus );
			pnlContent.Dock = DockStyle.Fill;
			pnlContent.Location = new Point( 446, 0 );
			pnlContent.MinimumSize = new Size( 492, 0 );
			pnlContent.Name = Messages.PnlContentName();
			pnlContent.Size = new Size( 492, 493 );
			pnlContent.TabIndex = 2;
			pnlContent.Visible = false;
			//
			// pnlPreview
			//
			pnlPreview.Controls.Add( maximizeButtonControl1 );
			pnlPreview.Controls.Add( gridFileExcludePreview );
			pnlPreview.Controls.Add( btnExtraColumns );
			pnlPreview.Controls.Add( btnCalculateCandidates );
			pnlPreview.Controls.Add( cbSummarize );
			pnlPreview.Controls.Add( grpBuilder );
			pnlPreview.Controls.Add( btnStop );
			pnlPreview.Dock = DockStyle.Fill;
			pnlPreview.Location = new Point( 0, 0 );
			pnlPreview.MinimumSize = new Size( 0, 300 );
			pnlPreview.Name = Messages.PnlPreviewName();
			pnlPreview.Size = new Size( 492, 437 );
			pnlPreview.TabIndex = 0;
			//
			// maximizeButtonControl1
			//
			maximizeButtonControl1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			maximizeButtonControl1.Location = new Point( 459, 15 );
			maximizeButtonControl1.Name = Messages.MaximizeButtonName();
			maximizeButtonControl1.Size = new Size( 23, 23 );
			maximizeButtonControl1.TabIndex = 4;
			maximizeButtonControl1.ButtonClick += new EventHandler<EventArgs>( maximizeButtonControl1_ButtonClick );
			//
			// gridFileExcludePreview
			//
			gridFileExcludePreview.AllowUserToAddRows = false;
			gridFileExcludePreview.AllowUserToDeleteRows = false;
			gridFileExcludePreview.AllowUserToResizeRows = false;
			gridFileExcludePreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gridFileExcludePreview.BackgroundColor = SystemColors.Control;
			gridFileExcludePreview.CellBorderStyle = DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = SystemColors.Control;
			dataGridViewCellStyle1.Font = new Font( Messages.FontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)) );
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
			gridFileExcludePreview.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			gridFileExcludePreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Control;
			dataGridViewCellStyle2.Font = new Font( Messages.FontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)) );
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			gridFileExcludePreview.DefaultCellStyle = dataGridViewCellStyle2;
			gridFileExcludePreview.Location = new Point( 0, 45 );
			gridFileExcludePreview.MultiSelect = false;
			gridFileExcludePreview.Name = Messages.GridPreviewName();
			gridFileExcludePreview.RowHeadersVisible = false;
			gridFileExcludePreview.RowTemplate.Height = 20;
			gridFileExcludePreview.SelectionMode = DataGridViewSelectionMode.CellSelect;
			gridFileExcludePreview.Size = new Size( 484, 249 );
			gridFileExcludePreview.StandardTab = true;
			gridFileExcludePreview.TabIndex = 5;
			//
			// grpBuilder
			//
			grpBuilder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpBuilder.Controls.Add( nudMaxSize );
			grpBuilder.Controls.Add( nudMinSize );
			grpBuilder.Controls.Add( btnClearBuilder );
			grpBuilder.Controls.Add( btnBuildFilter );
			grpBuilder.Controls.Add( lblKeywords );
			grpBuilder.Controls.Add( lblAnd );
			grpBuilder.Controls.Add( tbKeywords );
			grpBuilder.Controls.Add( dtpModifiedBefore );
			grpBuilder.Controls.Add( cbMatchAnyKeyword );
			grpBuilder.Controls.Add( dtpModifiedAfter );
			grpBuilder.Controls.Add( lblModified );
			grpBuilder.Controls.Add( cbMinSize );
			grpBuilder.Controls.Add( cmboSizeUnit );
			grpBuilder.Controls.Add( cbMaxSize );
			grpBuilder.Location = new Point( 0, 300 );
			grpBuilder.Name = Messages.GrpBuilderName();
			grpBuilder.Size = new Size( 484, 134 );
			grpBuilder.TabIndex = 6;
			grpBuilder.TabStop = false;
			grpBuilder.Text = Messages.GrpBuilderText();
			//
			// lblKeywords
			//
			lblKeywords.AutoSize = true;
			lblKeywords.Location = new Point( 19, 56 );
			lblKeywords.Name = Messages.LblKeywordsName();
			lblKeywords.Size = new Size( 52, 13 );
			lblKeywords.TabIndex = 3;
			lblKeywords.Text = Messages.LblKeywordsText();
			//
			// lblAnd
			//
			lblAnd.AutoSize = true;
			lblAnd.Location = new Point( 296, 84 );
			lblAnd.Name = Messages.LblAndName();
			lblAnd.Size = new Size( 16, 13 );
			lblAnd.TabIndex = 7;
			lblAnd.Text = Messages.AndText();
			//
			// lblModified
			//
			lblModified.AutoSize = true;
			lblModified.Location = new Point( 18, 84 );
			lblModified.Name = Messages.LblModifiedName();
			lblModified.Size = new Size( 112, 13 );
			lblModified.TabIndex = 5;
			lblModified.Text = Messages.LblModifiedText();
			//
			// splitter2
			//
			splitter2.Dock = DockStyle.Bottom;
			splitter2.Location = new Point( 0, 437 );
			splitter2.MinExtra = 400;
			splitter2.Name = Messages.Splitter2Name();
			splitter2.Size = new Size( 492, 6 );
			splitter2.TabIndex = 1;
			splitter2.TabStop = false;
			//
			// cmsInsert
			//
			cmsInsert.Items.AddRange( new ToolStripItem[] { mnuFields, mnuOperators, mnuFunctions } );
			cmsInsert.Name = Messages.CmsInsertName();
			cmsInsert.Size = new Size( 153, 70 );
			//
			// mnuFields
			//
			mnuFields.DropDownItems.AddRange( new ToolStripItem[] { mnuField1, mnuField2, mnuField3, mnuField4, mnuField5, mnuField6, mnuField7, mnuField8, mnuField9 } );
			mnuFields.Name = Messages.MnuFieldsName();
			mnuFields.Size = new Size( 152, 22 );
			mnuFields.Text = Messages.MnuFieldsText();
			//
			// mnuField1
			//
			mnuField1.Name = Messages.MnuField1Name();
			mnuField1.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuField1.Size = new Size( 245, 22 );
			mnuField1.Text = Messages.Field1();
			mnuField1.ToolTipText = Messages.Field1Tip();
			mnuField1.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField2
			//
			mnuField2.Name = Messages.MnuField2Name();
			mnuField2.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuField2.Size = new Size( 245, 22 );
			mnuField2.Text = Messages.Field2();
			mnuField2.ToolTipText = Messages.Field2Tip();
			mnuField2.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField3
			//
			mnuField3.Name = Messages.MnuField3Name();
			mnuField3.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuField3.Size = new Size( 245, 22 );
			mnuField3.Text = Messages.Field3();
			mnuField3.ToolTipText = Messages.Field3Tip();
			mnuField3.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField4
			//
			mnuField4.Name = Messages.MnuField4Name();
			mnuField4.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuField4.Size = new Size( 245, 22 );
			mnuField4.Text = Messages.Field4();
			mnuField4.ToolTipText = Messages.Field4Tip();
			mnuField4.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField5
			//
			mnuField5.Name = Messages.MnuField5Name();
			mnuField5.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuField5.Size = new Size( 245, 22 );
			mnuField5.Text = Messages.Field5();
			mnuField5.ToolTipText = Messages.Field5Tip();
			mnuField5.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField6
			//
			mnuField6.Name = Messages.MnuField6Name();
			mnuField6.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuField6.Size = new Size( 245, 22 );
			mnuField6.Text = Messages.Field6();
			mnuField6.ToolTipText = Messages.Field6Tip();
			mnuField6.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField7
			//
			mnuField7.Name = Messages.MnuField7Name();
			mnuField7.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuField7.Size = new Size( 245, 22 );
			mnuField7.Text = Messages.Field7();
			mnuField7.ToolTipText = Messages.Field7Tip();
			mnuField7.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField8
			//
			mnuField8.Name = Messages.MnuField8Name();
			mnuField8.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuField8.Size = new Size( 245, 22 );
			mnuField8.Text = Messages.Field8();
			mnuField8.ToolTipText = Messages.Field8Tip();
			mnuField8.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuField9
			//
			mnuField9.Name = Messages.MnuField9Name();
			mnuField9.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuField9.Size = new Size( 245, 22 );
			mnuField9.Text = Messages.Field9();
			mnuField9.ToolTipText = Messages.Field9Tip();
			mnuField9.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperators
			//
			mnuOperators.DropDownItems.AddRange( new ToolStripItem[] { mnuOperator1, mnuOperator2, mnuOperator3, mnuOperator4, mnuOperator5, mnuOperator6, mnuOperator7, mnuOperator8 } );
			mnuOperators.Name = Messages.MnuOperatorsName();
			mnuOperators.Size = new Size( 152, 22 );
			mnuOperators.Text = Messages.MnuOperatorsText();
			//
			// mnuOperator1
			//
			mnuOperator1.Name = Messages.MnuOperator1Name();
			mnuOperator1.ShortcutKeyDisplayString = Messages.OperatorShortcut();
			mnuOperator1.Size = new Size( 175, 22 );
			mnuOperator1.Text = Messages.Symbol1();
			mnuOperator1.ToolTipText = Messages.MnuOperator1Tip();
			mnuOperator1.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator2
			//
			mnuOperator2.Name = Messages.MnuOperator2Name();
			mnuOperator2.ShortcutKeyDisplayString = Messages.OperatorShortcut();
			mnuOperator2.Size = new Size( 175, 22 );
			mnuOperator2.Text = Messages.Symbol2();
			mnuOperator2.ToolTipText = Messages.MnuOperator2Tip();
			mnuOperator2.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator3
			//
			mnuOperator3.Name = Messages.MnuOperator3Name();
			mnuOperator3.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuOperator3.Size = new Size( 175, 22 );
			mnuOperator3.Text = Messages.OperatorLess();
			mnuOperator3.ToolTipText = Messages.MnuOperator3Tip();
			mnuOperator3.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator4
			//
			mnuOperator4.Name = Messages.MnuOperator4Name();
			mnuOperator4.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuOperator4.Size = new Size( 175, 22 );
			mnuOperator4.Text = Messages.OperatorGreater();
			mnuOperator4.ToolTipText = Messages.MnuOperator4Tip();
			mnuOperator4.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator5
			//
			mnuOperator5.Name = Messages.MnuOperator5Name();
			mnuOperator5.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuOperator5.Size = new Size( 175, 22 );
			mnuOperator5.Text = Messages.Symbol5();
			mnuOperator5.ToolTipText = Messages.MnuOperator5Tip();
			mnuOperator5.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator6
			//
			mnuOperator6.Name = Messages.MnuOperator6Name();
			mnuOperator6.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuOperator6.Size = new Size( 175, 22 );
			mnuOperator6.Text = Messages.Symbol6();
			mnuOperator6.ToolTipText = Messages.MnuOperator6Tip();
			mnuOperator6.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator7
			//
			mnuOperator7.Name = Messages.MnuOperator7Name();
			mnuOperator7.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuOperator7.Size = new Size( 175, 22 );
			mnuOperator7.Text = Messages.Symbol7();
			mnuOperator7.ToolTipText = Messages.MnuOperator7Tip();
			mnuOperator7.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuOperator8
			//
			mnuOperator8.Name = Messages.MnuOperator8Name();
			mnuOperator8.ShortcutKeyDisplayString = Messages.FieldShortcut();
			mnuOperator8.Size = new Size( 175, 22 );
			mnuOperator8.Text = Messages.Symbol8();
			mnuOperator8.ToolTipText = Messages.MnuOperator8Tip();
			mnuOperator8.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunctions
			//
			mnuFunctions.DropDownItems.AddRange( new ToolStripItem[] { mnuFunction1, mnuFunctionGroup1, mnuFunction4, mnuFunctionGroup2, mnuFunctionGroup3 } );
			mnuFunctions.Name = Messages.MnuFunctionsName();
			mnuFunctions.Size = new Size( 152, 22 );
			mnuFunctions.Text = Messages.MnuFunctionsText();
			//
			// mnuFunction1
			//
			mnuFunction1.Name = Messages.MnuFunction1Name();
			mnuFunction1.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction1.Size = new Size( 206, 22 );
			mnuFunction1.Text = Messages.MnuFunction1Text();
			mnuFunction1.ToolTipText = Messages.MnuFunction1Tip();
			mnuFunction1.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunctionGroup1
			//
			mnuFunctionGroup1.DropDownItems.AddRange( new ToolStripItem[] { mnuFunction2, mnuFunction3 } );
			mnuFunctionGroup1.Name = Messages.MnuFunctionGroup1Name();
			mnuFunctionGroup1.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunctionGroup1.Size = new Size( 206, 22 );
			mnuFunctionGroup1.Text = Messages.MnuFunctionGroup1Text();
			//
			// mnuFunction2
			//
			mnuFunction2.Name = Messages.MnuFunction2Name();
			mnuFunction2.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction2.Size = new Size( 254, 22 );
			mnuFunction2.Text = Messages.MnuFunction2Text();
			mnuFunction2.ToolTipText = Messages.MnuFunction2Tip();
			mnuFunction2.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction3
			//
			mnuFunction3.Name = Messages.MnuFunction3Name();
			mnuFunction3.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction3.Size = new Size( 254, 22 );
			mnuFunction3.Text = Messages.MnuFunction3Text();
			mnuFunction3.ToolTipText = Messages.MnuFunction3Tip();
			mnuFunction3.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction4
			//
			mnuFunction4.Name = Messages.MnuFunction4Name();
			mnuFunction4.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction4.Size = new Size( 206, 22 );
			mnuFunction4.Text = Messages.MnuFunction4Text();
			mnuFunction4.ToolTipText = Messages.MnuFunction4Tip();
			mnuFunction4.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunctionGroup2
			//
			mnuFunctionGroup2.DropDownItems.AddRange( new ToolStripItem[] { mnuFunction5, mnuFunction6, mnuFunction7, mnuFunction8 } );
			mnuFunctionGroup2.Name = Messages.MnuFunctionGroup2Name();
			mnuFunctionGroup2.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunctionGroup2.Size = new Size( 206, 22 );
			mnuFunctionGroup2.Text = Messages.MnuFunctionGroup2Text();
			//
			// mnuFunction5
			//
			mnuFunction5.Name = Messages.MnuFunction5Name();
			mnuFunction5.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction5.Size = new Size( 193, 22 );
			mnuFunction5.Text = Messages.MnuFunction5Text();
			mnuFunction5.ToolTipText = Messages.MnuFunction5Tip();
			mnuFunction5.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction6
			//
			mnuFunction6.Name = Messages.MnuFunction6Name();
			mnuFunction6.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction6.Size = new Size( 193, 22 );
			mnuFunction6.Text = Messages.MnuFunction6Text();
			mnuFunction6.ToolTipText = Messages.MnuFunction6Tip();
			mnuFunction6.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction7
			//
			mnuFunction7.Name = Messages.MnuFunction7Name();
			mnuFunction7.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction7.Size = new Size( 193, 22 );
			mnuFunction7.Text = Messages.MnuFunction7Text();
			mnuFunction7.ToolTipText = Messages.MnuFunction7Tip();
			mnuFunction7.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction8
			//
			mnuFunction8.Name = Messages.MnuFunction8Name();
			mnuFunction8.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction8.Size = new Size( 193, 22 );
			mnuFunction8.Text = Messages.MnuFunction8Text();
			mnuFunction8.ToolTipText = Messages.MnuFunction8Tip();
			mnuFunction8.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunctionGroup3
			//
			mnuFunctionGroup3.DropDownItems.AddRange( new ToolStripItem[] { mnuFunction9, mnuFunction10, mnuFunction11 } );
			mnuFunctionGroup3.Name = Messages.MnuFunctionGroup3Name();
			mnuFunctionGroup3.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunctionGroup3.Size = new Size( 206, 22 );
			mnuFunctionGroup3.Text = Messages.MnuFunctionGroup3Text();
			//
			// mnuFunction9
			//
			mnuFunction9.Name = Messages.MnuFunction9Name();
			mnuFunction9.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction9.Size = new Size( 173, 22 );
			mnuFunction9.Text = Messages.MnuFunction9Text();
			mnuFunction9.ToolTipText = Messages.MnuFunction9Tip();
			mnuFunction9.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction10
			//
			mnuFunction10.Name = Messages.MnuFunction10Name();
			mnuFunction10.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction10.Size = new Size( 173, 22 );
			mnuFunction10.Text = Messages.MnuFunction10Text();
			mnuFunction10.ToolTipText = Messages.MnuFunction10Tip();
			mnuFunction10.Click += new EventHandler( InsertMenuItem_Click );
			//
			// mnuFunction11
			//
			mnuFunction11.Name = Messages.MnuFunction11Name();
			mnuFunction11.ShortcutKeyDisplayString = Messages.OtherShortcut();
			mnuFunction11.Size = new Size( 173, 22 );
			mnuFunction11.Text = Messages.MnuFunction11Text();
			mnuFunction11.ToolTipText = Messages.MnuFunction11Tip();
			mnuFunction11.Click += new EventHandler( InsertMenuItem_Click );
			//
			// timerProgress
			//
			timerProgress.Interval = 5000;
			timerProgress.Tick += new EventHandler( timerProgress_Tick );
			//
			// EditExcludesDialog
			//
			this.AutoScaleDimensions = new SizeF( 6f, 13f );
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size( 938, 493 );
			this.Controls.Add( pnlContent );
			this.Controls.Add( splitter1 );
			this.Controls.Add( pnlMain );
			MaximizeBox = false;
			MinimizeBox = false;
			this.MinimumSize = new Size( 515, 400 );
			this.Name = Messages.FormName();
			StartPosition = FormStartPosition.CenterParent;
			this.Text = Messages.FormText();
			FormClosed += new FormClosedEventHandler( EditExcludesDialog_FormClosed );
			Load += new EventHandler( EditExcludesDialog_Load );
			((System.ComponentModel.ISupportInitialize) nudMaxSize).EndInit();
			((System.ComponentModel.ISupportInitialize) nudMinSize).EndInit();
			grpIncludes.ResumeLayout( false );
			grpIncludes.PerformLayout();
			pnlMain.ResumeLayout( false );
			pnlMain.PerformLayout();
			pnlContent.ResumeLayout( false );
			pnlContent.PerformLayout();
			pnlPreview.ResumeLayout( false );
			pnlPreview.PerformLayout();
			((System.ComponentModel.ISupportInitialize) gridFileExcludePreview).EndInit();
			grpBuilder.ResumeLayout( false );
			grpBuilder.PerformLayout();
			cmsInsert.ResumeLayout( false );
			this.ResumeLayout( false );
		}
	}
}
