/*
 * Shows column definitions in a checked list, with a three-state all-items check box above it. The
 * check box counts items and checked items, and checks or unchecks all of them, through delegates
 * that InitCheckBox sets. A single item check queues FixCheckbox with BeginInvoke, so the
 * all-items box reads the counts after the new state is stored. A bulk check raises the
 * suppression counter so that its many ItemCheck events queue nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using a;
using Scheduling;

namespace NormeNia
{
	public class FileExcludeExtraColumnsControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private ToolTipCheckedListBox checkedListBoxExtraColumns;
		private BetterToolTip toolTip;
		private AllItemsCheckBox checkBoxAllItems;
		string variableGroup = Messages.DefaultVariableGroup();
		/// <summary>
		/// Raised around the bulk check in CheckAllItemsInCheckBox and read in the ItemCheck
		/// handler.
		/// </summary>
		private SuppressionCounter doubleEvent = new SuppressionCounter();

		public FileExcludeExtraColumnsControl()
		{
			InitializeComponent();
			InitCheckBox();
		}
		void InitCheckBox()
		{
			// The all-items box holds no reference to the list and only reaches it through these
			// delegates.
			AllItemsCheckBox allItemsCheckBox = checkBoxAllItems;
			allItemsCheckBox.GetNumItems = CheckedListBoxItemsCount;
			allItemsCheckBox.GetNumItemsSelected = CheckedListBoxCheckedItemsCount;
			allItemsCheckBox.SelectItems = checkBoxAllItemsChecked;
			allItemsCheckBox.TextWhenChecked = Messages.AllItemsToolTip();
			allItemsCheckBox.Initialize(false);
		}
		internal void SetEnabledState(bool enabled)
		{
			toolTip.Active = enabled;
			checkedListBoxExtraColumns.SetEnabled(enabled);
		}
		[System.ComponentModel.Category("Miscellaneous")]
		[System.ComponentModel.Description("Display \"<VariableGroup> Variables\" on the check box above list.")]
		public string VariableGroup
		{
			get => variableGroup;
			set
			{
				variableGroup = value;
				checkBoxAllItems.Text = variableGroup + Messages.VariablesSuffix();
			}
		}
		/// <summary>
		/// A name already present is skipped, so duplicates are dropped silently. The all-items box
		/// is refreshed in either case.
		/// </summary>
		internal void AddColumnItem(PathRules.ColumnDefinition col, bool isChecked)
		{
			if (FindColumnByName(col.colName) == null)
				checkedListBoxExtraColumns.Items.Add(col, isChecked);
			checkBoxAllItems.Initialize(false);
		}
		internal IEnumerable<PathRules.ColumnDefinition> GetCheckedColumns()
		{
			foreach (PathRules.ColumnDefinition col in checkedListBoxExtraColumns.CheckedItems)
				yield return col;
		}
		internal IEnumerable<PathRules.ColumnDefinition> GetAllColumns()
		{
			foreach (PathRules.ColumnDefinition col in checkedListBoxExtraColumns.Items)
				yield return col;
		}
		internal PathRules.ColumnDefinition FindColumnByName(string colName)
		{
			foreach (PathRules.ColumnDefinition col in GetAllColumns()) // search in all columns, checked or unchecked
			{
				if (TextFormatter.AreEqual(col.colName, true, colName))
					return col; // return the first one
			}
			return null; // not found
		}
		/// <summary>
		/// ItemCheck fires before the list stores the new state, so counting here would give the
		/// old count. BeginInvoke defers the refresh until after the change.
		/// </summary>
		void CheckedListBoxExtraColumnsItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!doubleEvent.IsSuppressed())
				BeginInvoke(new MethodInvoker(FixCheckbox));
		}
		void CheckAllItemsInCheckBox(bool isChecked)
		{
			doubleEvent.Adjust(true);
			for (int i = 0; i < checkedListBoxExtraColumns.Items.Count; i++)
				checkedListBoxExtraColumns.SetItemChecked(i, isChecked);
			doubleEvent.Adjust(false);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.checkedListBoxExtraColumns = new ToolTipCheckedListBox();
			this.toolTip = new BetterToolTip(this.components);
			this.checkBoxAllItems = new AllItemsCheckBox();
			this.SuspendLayout();
			// 
			// checkedListBoxExtraColumns
			// 
			this.checkedListBoxExtraColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.checkedListBoxExtraColumns.CheckOnClick = true;
			this.checkedListBoxExtraColumns.FormattingEnabled = true;
			this.checkedListBoxExtraColumns.IntegralHeight = false;
			this.checkedListBoxExtraColumns.Location = new Point(0, 20);
			this.checkedListBoxExtraColumns.Name = Messages.ExtraColumnsListName();
			this.checkedListBoxExtraColumns.Size = new Size(197, 186);
			this.checkedListBoxExtraColumns.TabIndex = 1;
			this.checkedListBoxExtraColumns.ItemCheck += new ItemCheckEventHandler(this.CheckedListBoxExtraColumnsItemCheck);
			// 
			// checkBoxAllItems
			// 
			this.checkBoxAllItems.AutoSize = true;
			this.checkBoxAllItems.Location = new Point(3, 2);
			this.checkBoxAllItems.Name = Messages.AllItemsCheckBoxName();
			this.checkBoxAllItems.Size = new Size(93, 17);
			this.checkBoxAllItems.TabIndex = 0;
			this.checkBoxAllItems.Text = Messages.AllItemsCheckBoxText();
			this.checkBoxAllItems.ThreeState = true;
			this.toolTip.SetToolTip(this.checkBoxAllItems, Messages.AllItemsCheckBoxToolTip());
			this.checkBoxAllItems.UseVisualStyleBackColor = true;
			// 
			// FileExcludeExtraColumnsControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxAllItems);
			this.Controls.Add(this.checkedListBoxExtraColumns);
			this.Name = Messages.FileExcludeExtraColumnsControlName();
			this.Size = new Size(197, 206);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		int CheckedListBoxItemsCount()
		{
			return checkedListBoxExtraColumns.Items.Count;
		}
		int CheckedListBoxCheckedItemsCount()
		{
			return checkedListBoxExtraColumns.CheckedItems.Count;
		}
		/// <summary>
		/// The all-items box calls this through its SelectItems delegate when the user toggles it.
		/// </summary>
		void checkBoxAllItemsChecked(bool isChecked)
		{
			CheckAllItemsInCheckBox(isChecked);
		}
		// this is a hack; we cannot modify the display until after all the event handlers for this event have run
		void FixCheckbox()
		{
			checkBoxAllItems.Initialize(false);
		}
	}
}
