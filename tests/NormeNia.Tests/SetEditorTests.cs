using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;
using Messages = a.Messages;

namespace NormeNia.Tests
{
    public class SetEditorTests
    {
        private static T Field<T>(object owner, string name)
        {
            return DialogDriver.Get<T>(owner, name);
        }

        /// <summary>
        /// Types a path into the editor's storage path box and leaves the box, which resolves the
        /// storage of the path.
        /// </summary>
        private static void TypeStoragePath(Form editor, string path)
        {
            FileStoragePathControl control = Field<FileStoragePathControl>(editor, "storagePathControl");
            TextBox box = Field<TextBox>(control, "txtPath");
            box.Focus();
            box.Text = path;
            Field<TextBox>(editor, "textBoxName").Focus();
            Application.DoEvents();
        }

        private static string[] ListedSets(MainForm main)
        {
            return Field<DataGridView>(main, "setGrid").Rows.Cast<DataGridViewRow>().Select(row => ((BackupSet)row.Tag).Name).ToArray();
        }

        private static void SelectSet(MainForm main, string name)
        {
            DataGridView grid = Field<DataGridView>(main, "setGrid");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => ((BackupSet)row.Tag).Name == name).Cells[0];
        }

        /// <summary>
        /// Selects the set in the main window's list and opens the editor on it.
        /// </summary>
        private static void EditSet(RunningProgram program, string name, Action<Form> answer)
        {
            SelectSet(program.Main, name);
            DialogDriver.Answer(() => DialogDriver.Command(program.Main, Messages.DialogButtonEdit()), editor =>
            {
                Assert.Equal(name, Field<TextBox>(editor, "textBoxName").Text);
                answer(editor);
            });
        }

        private static BackupSet AddSet(RunningProgram program, string name, string target)
        {
            DialogDriver.Answer(() => DialogDriver.Command(program.Main, Messages.DialogButtonAdd()), editor =>
            {
                Field<TextBox>(editor, "textBoxName").Text = name;
                TypeStoragePath(editor, target);
                Field<Button>(editor, "buttonOk").PerformClick();
            });
            return AppContext.backupManager.FindBackupSetByName(name);
        }

        [Fact]
        public void NewSetIsCreatedWithItsStorageArchiveTypeRetentionAndFlags()
        {
            using (var program = new RunningProgram())
            {
                string target = program.Folder("target");
                DialogDriver.Answer(() => DialogDriver.Command(program.Main, Messages.DialogButtonAdd()), editor =>
                {
                    Field<TextBox>(editor, "textBoxName").Text = "Docs";
                    TypeStoragePath(editor, target);
                    Field<RadioButton>(editor, "radioZip").Checked = true;
                    Field<RadioButton>(editor, "radioFull").Checked = true;
                    ArchiveRetentionPanel retention = Field<ArchiveRetentionPanel>(editor, "retentionPanel");
                    Field<RadioButton>(retention, "countRadioButton").Checked = true;
                    Field<NumericUpDown>(retention, "countUpDown").Value = 5;
                    Field<CheckBox>(editor, "checkSpaceLimit").Checked = true;
                    Field<NumericUpDown>(editor, "numericSpaceLimit").Value = 2;
                    Field<ComboBox>(editor, "comboUnit").SelectedIndex = 1;
                    Field<CheckBox>(editor, "checkWarnOnSize").Checked = true;
                    Field<CheckBox>(editor, "checkShowLog").Checked = true;
                    Field<CheckBox>(editor, "checkSimpleMode").Checked = true;
                    Field<CheckBox>(editor, "checkAllowMove").Checked = true;
                    Field<Button>(editor, "buttonOk").PerformClick();
                });

                Assert.Contains("Docs", ListedSets(program.Main));
                BackupSet set = AppContext.backupManager.FindBackupSetByName("Docs");
                Assert.Equal(Path.Combine(target, "Docs"), set.GetArchiveDirectory());
                Assert.True(Directory.Exists(Path.Combine(target, "Docs")));
                Assert.Equal(BackupSet.ArchiveType.Zip, set.StorageType);
                Assert.Equal(BackupSet.ArchiveDirectoryFormat.Full, set.DirectoryFormat);
                Assert.Equal(5, Assert.IsType<CountArchiveRetentionRule>(set.RetentionRule).Count);
                Assert.True(set.SpaceLimitEnabled);
                Assert.Equal(2, set.SizeLimit.UnitCount);
                Assert.Equal(SpaceLimit.SpaceUnit.GB, set.SizeLimit.Unit);
                Assert.True(set.WarnOnSize && set.ShowLog && set.SimpleMode && set.AllowMove);
            }
        }

        [Theory]
        [InlineData("time")]
        [InlineData("space")]
        [InlineData("all")]
        public void RetentionRuleChosenInTheEditorIsKeptAndShownAgain(string kind)
        {
            using (var program = new RunningProgram())
            {
                BackupSet set = AddSet(program, "Docs", program.Folder("target"));
                EditSet(program, "Docs", editor =>
                {
                    ArchiveRetentionPanel retention = Field<ArchiveRetentionPanel>(editor, "retentionPanel");
                    Field<RadioButton>(retention, kind + "RadioButton").Checked = true;
                    if (kind == "time") Field<NumericUpDown>(retention, "daysUpDown").Value = 30;
                    if (kind == "space")
                    {
                        Field<NumericUpDown>(retention, "spaceUpDown").Value = 700;
                        Field<ComboBox>(retention, "spaceUnitComboBox").SelectedIndex = 0;
                    }
                    Field<Button>(editor, "buttonOk").PerformClick();
                });
                string saved = set.RetentionRule.Serialize();
                if (kind == "time") Assert.Equal(30, Assert.IsType<TimeArchiveRetentionRule>(set.RetentionRule).Days);
                if (kind == "space")
                {
                    SpaceLimit limit = Assert.IsType<SpaceArchiveRetentionRule>(set.RetentionRule).Limit;
                    Assert.Equal(700, limit.UnitCount);
                    Assert.Equal(SpaceLimit.SpaceUnit.MB, limit.Unit);
                }
                if (kind == "all") Assert.IsType<AllArchiveRetentionRule>(set.RetentionRule);

                EditSet(program, "Docs", editor =>
                {
                    Field<Button>(editor, "buttonOk").PerformClick();
                });
                Assert.Equal(saved, set.RetentionRule.Serialize());
            }
        }

        [Fact]
        public void RenameRenamesTheArchiveFoldersAndCancelChangesNothing()
        {
            using (var program = new RunningProgram())
            {
                string target = program.Folder("target");
                BackupSet set = AddSet(program, "Docs", target);
                File.WriteAllText(Path.Combine(set.GetArchiveDirectory(), "kept.txt"), "kept");
                Directory.CreateDirectory(set.GetTempDirectory());

                EditSet(program, "Docs", editor =>
                {
                    Field<TextBox>(editor, "textBoxName").Text = "Papers";
                    Field<RadioButton>(editor, "radioSilo").Checked = true;
                    Field<Button>(editor, "buttonCancel").PerformClick();
                });
                Assert.Equal("Docs", set.Name);
                Assert.Equal(BackupSet.ArchiveType.Folder, set.StorageType);
                Assert.True(File.Exists(Path.Combine(target, "Docs", "kept.txt")));

                EditSet(program, "Docs", editor =>
                {
                    Field<TextBox>(editor, "textBoxName").Text = "Papers";
                    Field<Button>(editor, "buttonOk").PerformClick();
                });
                Assert.Equal("Papers", set.Name);
                Assert.Equal(new[] { "Papers" }, ListedSets(program.Main).Where(name => name == "Papers" || name == "Docs"));
                Assert.True(File.Exists(Path.Combine(target, "Papers", "kept.txt")));
                Assert.False(Directory.Exists(Path.Combine(target, "Docs")));
                Assert.True(Directory.Exists(Path.Combine(AppContext.ArchiveFolder(), "Papers")));
                Assert.False(Directory.Exists(Path.Combine(AppContext.ArchiveFolder(), "Docs")));
            }
        }

        [Fact]
        public void EmptyOrDuplicateNameIsRefusedWithItsMessage()
        {
            using (var program = new RunningProgram())
            {
                string target = program.Folder("target");
                AddSet(program, "Docs", target);
                BackupSet other = AddSet(program, "Photos", target);
                EditSet(program, "Photos", editor =>
                {
                    Button ok = Field<Button>(editor, "buttonOk");
                    Field<TextBox>(editor, "textBoxName").Text = " ";
                    DialogDriver.Answer(() => ok.PerformClick(), DialogDriver.MessageBox(Messages.NameEmptyError(), DialogResult.OK));
                    Field<TextBox>(editor, "textBoxName").Text = "DOCS";
                    DialogDriver.Answer(() => ok.PerformClick(), DialogDriver.MessageBox(Messages.NameExistsError(), DialogResult.OK));
                    Assert.True(editor.Visible);
                    editor.Close();
                });
                Assert.Equal("Photos", other.Name);
                Assert.True(Directory.Exists(Path.Combine(target, "Photos")));
            }
        }

        [Fact]
        public void StorageMovedWithItsDataWhenTheUserAsks()
        {
            using (var program = new RunningProgram())
            {
                string first = program.Folder("first");
                string second = program.Folder("second");
                string source = program.Folder("source");
                File.WriteAllText(Path.Combine(source, "kept.txt"), "kept");
                BackupSet set = AddSet(program, "Docs", first);
                set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
                set.BackupVolCom();
                string[] archived = Directory.GetFiles(set.GetArchiveDirectory(), "*", SearchOption.AllDirectories).Select(path => path.Substring(first.Length)).ToArray();
                Assert.NotEmpty(archived);
                EditSet(program, "Docs", editor =>
                {
                    TypeStoragePath(editor, second);
                    DialogDriver.Answer(() => Field<Button>(editor, "buttonOk").PerformClick(), DialogDriver.MessageBox(Messages.AskMoveData(), DialogResult.Yes));
                });
                Assert.Equal(Path.Combine(second, "Docs"), set.GetArchiveDirectory());
                Assert.Equal(archived, Directory.GetFiles(set.GetArchiveDirectory(), "*", SearchOption.AllDirectories).Select(path => path.Substring(second.Length)).ToArray());
                Assert.False(Directory.Exists(Path.Combine(first, "Docs")));
            }
        }
    }
}
