using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ArchiveStorage;

namespace NormeNia
{
    /// <summary>
    /// One check box per offered search variable under the group's caption; the checked ones
    /// become extra columns.
    /// </summary>
    internal class FileSearchExtraColumnsControl : UserControl
    {
        private readonly Label groupLabel;
        private readonly FlowLayoutPanel boxPanel;
        private readonly ToolTip toolTip;

        private string variableGroup = string.Empty;

        public FileSearchExtraColumnsControl()
        {
            this.groupLabel = new Label();
            this.boxPanel = new FlowLayoutPanel();
            this.toolTip = new ToolTip();

            this.groupLabel.Dock = DockStyle.Top;
            this.groupLabel.AutoSize = true;

            this.boxPanel.Dock = DockStyle.Fill;
            this.boxPanel.FlowDirection = FlowDirection.TopDown;
            this.boxPanel.WrapContents = false;
            this.boxPanel.AutoScroll = true;

            this.Controls.Add(this.boxPanel);
            this.Controls.Add(this.groupLabel);
        }

        /// <summary>
        /// The caption above the check boxes: the group's name and the variables suffix.
        /// </summary>
        public string VariableGroup
        {
            get { return this.variableGroup; }
            set
            {
                this.variableGroup = value;
                this.groupLabel.Text = value + Messages.VariablesSuffix();
            }
        }

        /// <summary>
        /// Turns the tool tips of the check boxes on or off.
        /// </summary>
        internal void SetShowToolTips(bool showToolTips)
        {
            this.toolTip.Active = showToolTips;
        }

        /// <summary>
        /// Adds a check box for the variable; its tool tip repeats the name in full.
        /// </summary>
        internal void AddVariable(RuleSetContainer.VariableDefinition variable, bool isChecked)
        {
            CheckBox box = new CheckBox();
            box.AutoSize = true;
            box.Text = variable.Name;
            box.Tag = variable;
            box.Checked = isChecked;
            this.toolTip.SetToolTip(box, variable.Name);
            this.boxPanel.Controls.Add(box);
        }

        /// <summary>
        /// The variables whose boxes are checked, in the order they were added.
        /// </summary>
        internal IEnumerable<RuleSetContainer.VariableDefinition> GetCheckedVariables()
        {
            return this.boxPanel.Controls.OfType<CheckBox>().Where(box => box.Checked).Select(box => (RuleSetContainer.VariableDefinition)box.Tag).ToList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
