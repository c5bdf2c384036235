/*
 * Lets the user tick which of a fixed list of column variables are shown. On load, each name
 * becomes a definition in the control, checked when SelectedVariables already holds it. On close,
 * SelectedVariables is rebuilt from the checked entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ArchiveStorage;
using Scheduling;

namespace NormeNia
{
	public partial class FileSearchExtraColumnsDialog : BaseForm
	{
		internal List<RuleSetContainer.VariableDefinition> SelectedVariables;
		internal string[] _columnVariableNames = new string[]
		{
			a.Messages.kcw(),
			a.Messages.kcx(),
			a.Messages.kcu(),
			a.Messages.kcv(),
			a.Messages.jtg(),
			a.Messages.jtj(),
			a.Messages.jxa()
		};

		public FileSearchExtraColumnsDialog()
		{
			InitializeComponent();
		}

		void OnDialogLoad(object sender, EventArgs e)
		{
			// SelectedVariables must be non-null by now, because FindSelectedVariable calls Find
			// on it.
			SetUpGroupControlCheckBoxes(filterVariablesControl, _columnVariableNames);
			// The dialog's own tooltips and the control's tooltips follow the same setting.
			toolTip.Active = App.Archiving.AppContext.settings.ShowToolTips;
		}

		void SetUpGroupControlCheckBoxes(FileSearchExtraColumnsControl control, params string[] variableNames)
		{
			control.SetShowToolTips(App.Archiving.AppContext.settings.ShowToolTips);
			AddVariableCheckBoxes(control, variableNames);
		}

		void AddVariableCheckBoxes(FileSearchExtraColumnsControl control, params string[] variableNames)
		{
			foreach (string variableName in variableNames)
			{
				RuleSetContainer.VariableDefinition variable = RuleSetContainer.CreateDefinition(variableName);
				bool shown = FindSelectedVariable(variableName) != null;
				control.AddVariable(variable, shown);
			}
		}

		void OnDialogClosed(object sender, FormClosedEventArgs e)
		{
			// FormClosed fires for every close, including the cancel button, so the list is
			// rebuilt whichever way the dialog ends.
			SelectedVariables = new List<RuleSetContainer.VariableDefinition>();

			foreach (RuleSetContainer.VariableDefinition filterVariable in GetControlVariables())
			{
				AddSelectedVariable(filterVariable);
			}
		}

		IEnumerable<RuleSetContainer.VariableDefinition> GetControlVariables()
		{
			return filterVariablesControl.GetCheckedVariables();
		}

		void AddSelectedVariable(RuleSetContainer.VariableDefinition filterVariable)
		{
			// Every variable the control returns is marked, even one that is then skipped as a
			// duplicate or because IsUnknown is set.
			filterVariable.IsChosen = true;

			// Names are compared through TextFormatter.AreEqual, ignoring case, so a name already
			// in the list is added once only.
			if (FindSelectedVariable(filterVariable.Name) == null && !filterVariable.IsUnknown)
			{
				SelectedVariables.Add(filterVariable);
			}
		}

		RuleSetContainer.VariableDefinition FindSelectedVariable(string variableName)
		{
			return SelectedVariables.Find(x => TextFormatter.AreEqual(x.Name, true, variableName));
		}
	}
}
