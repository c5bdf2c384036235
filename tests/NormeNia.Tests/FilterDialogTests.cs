using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    /// <summary>
    /// Drives the exclusion dialog as a person would: its controls are clicked, and the boxes it
    /// opens are answered from a timer while they wait for the user.
    /// </summary>
    public class FilterDialogTests
    {
        private static void Call(object owner, string name, object sender = null)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { sender ?? owner, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action while each box the dialog opens is answered: the answer callback gets
        /// the box and closes it. Returns the texts of the boxes met.
        /// </summary>
        private static List<string> Answering(Action<Form> answer, Action action)
        {
            List<string> met = new List<string>();
            using (Harness.AnswerEvery<Form>(box =>
            {
                met.Add(Harness.MessageText(box));
                answer(box);
            }, box => box is RenameDialog || box is FileExcludeExtraColumnsDialog || box.GetType().Name == "MessageBoxForm"))
            {
                action();
            }
            return met;
        }

        private static void WithDialog(Action<EditExcludesDialog, string> test)
        {
            using (var program = new TestProgram())
            using (MainForm main = new MainForm())
            {
                string source = program.Folder("source");
                File.WriteAllBytes(Path.Combine(source, "big.bin"), new byte[4096]);
                File.WriteAllBytes(Path.Combine(source, "small.bin"), new byte[10]);
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
                using (EditExcludesDialog dialog = new EditExcludesDialog() { Backup = set })
                {
                    dialog.Show(main);
                    Application.DoEvents();
                    Harness.Field<CheckBox>(dialog, "cbOnlyIncludes").Checked = true;
                    Harness.Field<Button>(dialog, "btnShowPreview").PerformClick();
                    test(dialog, program.Root);
                    dialog.Close();
                }
            }
        }

        private static FileExcludeCandidateGridView Calculate(EditExcludesDialog dialog, string formula, List<string> boxes)
        {
            Harness.Field<TextBox>(dialog, "tbIncludes").Text = formula;
            boxes.AddRange(Answering(box => box.Close(), () =>
            {
                Harness.Field<Button>(dialog, "btnCalculateCandidates").PerformClick();
                Harness.WaitWhile(() => Harness.Field<ArchiveStorage.FileCollector>(dialog, "collector").IsRunning());
            }));
            return Harness.Field<FileExcludeCandidateGridView>(dialog, "gridFileExcludePreview");
        }

        [Fact]
        public void CalculateFillsThePreviewWithTheMatchingFilesAndTheChosenColumns()
        {
            WithDialog((dialog, root) =>
            {
                Answering(box =>
                {
                    CheckedListBox offered = box.Controls.OfType<FileExcludeExtraColumnsControl>().Single().Controls.OfType<CheckedListBox>().Single();
                    offered.SetItemChecked(offered.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf("$modified"), true);
                    box.DialogResult = DialogResult.OK;
                }, () => Harness.Field<Button>(dialog, "btnExtraColumns").PerformClick());
                List<string> boxes = new List<string>();

                FileExcludeCandidateGridView grid = Calculate(dialog, "$size / 1024 > 2", boxes);

                Assert.Empty(boxes);
                Assert.Equal(1, grid.RowCount);
                List<string> headers = grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText).ToList();
                Assert.Contains("$size", headers);
                Assert.Contains("$modified", headers);
                DataGridViewCell name = grid.Rows[0].Cells[headers.IndexOf(a.Messages.Field1())];
                Assert.Equal("big.bin", name.FormattedValue);
                Assert.Equal(File.GetLastWriteTime(Path.Combine(root, "source", "big.bin")).ToString(a.Messages.DateTimeVariableFormat()), grid.Rows[0].Cells[headers.IndexOf("$modified")].FormattedValue);
            });
        }

        [Fact]
        public void MalformedFormulaShowsItsErrorInTheDialog()
        {
            WithDialog((dialog, root) =>
            {
                List<string> boxes = new List<string>();

                FileExcludeCandidateGridView grid = Calculate(dialog, "($size > 1", boxes);

                Assert.Contains("UnbalancedParentheses", Assert.Single(boxes));
                Assert.Equal(0, grid.RowCount);
            });
        }

        [Fact]
        public void StopCancelsTheRunningCalculation()
        {
            WithDialog((dialog, root) =>
            {
                string many = Directory.CreateDirectory(Path.Combine(root, "source", "many")).FullName;
                for (int i = 0; i < 3000; i++)
                {
                    File.WriteAllBytes(Path.Combine(many, i + ".bin"), new byte[0]);
                }
                ArchiveStorage.FileCollector collector = Harness.Field<ArchiveStorage.FileCollector>(dialog, "collector");
                Harness.Field<TextBox>(dialog, "tbIncludes").Text = "$size < 0";

                Harness.Field<Button>(dialog, "btnCalculateCandidates").PerformClick();
                Harness.Field<Button>(dialog, "btnStop").PerformClick();
                Harness.WaitWhile(() => collector.IsRunning());

                Assert.True(collector.ScannedCount < 3000);
                Assert.EndsWith(string.Format(a.Messages.kco(), a.Messages.kcm(), collector.ScannedCount, 0), Harness.Field<TextBox>(dialog, "tbCandidatesStatus").Text);
            });
        }

        [Fact]
        public void PreviewOfEveryScannedFileStopsAt1000Rows()
        {
            WithDialog((dialog, root) =>
            {
                for (int i = 0; i < 1008; i++)
                {
                    File.WriteAllBytes(Path.Combine(root, "source", i + ".bin"), new byte[0]);
                }
                Harness.Field<CheckBox>(dialog, "cbSummarize").Checked = false;

                Assert.Equal(1000, Calculate(dialog, "$size < 0", new List<string>()).RowCount);
            });
        }

        [Fact]
        public void FilterLibrarySavesRenamesAndDeletesFilterFilesInTheFilterFolder()
        {
            WithDialog((dialog, root) =>
            {
                string folder = AppContext.settingsFolder;
                File.WriteAllText(Path.Combine(folder, "MyDocs.flt"), "$size > 1");
                ComboBox filters = Harness.Field<ComboBox>(dialog, "cmboFilters");
                TextBox includes = Harness.Field<TextBox>(dialog, "tbIncludes");
                Call(dialog, "cmboFilters_DropDown", filters);
                filters.SelectedItem = "MyDocs";
                Assert.Equal("$size > 1", includes.Text);

                includes.Text = "$size > 2";
                Assert.True(Harness.Field<Label>(dialog, "lblSaveChanges").Visible);
                Call(dialog, "OnSaveClick");
                Assert.Equal("$size > 2", File.ReadAllText(Path.Combine(folder, "MyDocs.flt")));

                Answering(box =>
                {
                    Harness.Field<TextBox>(box, "_newNameTextBox").Text = "Docs";
                    box.DialogResult = DialogResult.OK;
                }, () => Call(dialog, "OnRenameFilter"));
                Assert.Equal("Docs", filters.SelectedItem);
                Assert.True(File.Exists(Path.Combine(folder, "Docs.flt")));
                Assert.False(File.Exists(Path.Combine(folder, "MyDocs.flt")));

                Answering(box => box.DialogResult = DialogResult.Yes, () => Call(dialog, "OnDeleteFilter"));
                Assert.False(File.Exists(Path.Combine(folder, "Docs.flt")));
                Assert.DoesNotContain("Docs", filters.Items.Cast<string>());
            });
        }

        [Fact]
        public void OkSetsTheFilterOfTheSetAndSavesIt()
        {
            WithDialog((dialog, root) =>
            {
                Harness.Field<TextBox>(dialog, "tbExcludes").Text = "*.tmp";
                Call(dialog, "tbExcludes_Leave");
                Harness.Field<TextBox>(dialog, "tbIncludes").Text = "$size   >  100";
                BackupSet set = dialog.Backup;

                Harness.Field<Button>(dialog, "btnOk").PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(new[] { "*.tmp" }, set.ExcludeFilter.ExcludeFileFilters);
                Assert.True(set.ExcludeFilter.OnlyIncludeFileFilters);
                Assert.Equal("$size > 100", set.ExcludeFilter.IncludePathFiltersFileName);
                string saved = KeyValueParser.Escape("include=$size > 100");
                Assert.Contains(Directory.GetFiles(Path.Combine(root, "data"), "*", SearchOption.AllDirectories), file => File.ReadAllText(file).Contains(saved));
            });
        }
    }
}
