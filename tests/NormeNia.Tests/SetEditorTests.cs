using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;
using Messages = a.Messages;

namespace NormeNia.Tests
{
    public class SetEditorTests
    {
        /// <summary>
        /// Types a path into the editor's storage path box and leaves the box, which resolves the
        /// storage of the path.
        /// </summary>
        private static void TypeStoragePath(Form editor, string path)
        {
            FileStoragePathControl control = Harness.Field<FileStoragePathControl>(editor, "storagePathControl");
            TextBox box = Harness.Field<TextBox>(control, "txtPath");
            box.Focus();
            box.Text = path;
            Harness.Field<TextBox>(editor, "textBoxName").Focus();
            Application.DoEvents();
        }

        private static string[] ListedSets(MainForm main)
        {
            return Harness.Field<DataGridView>(main, "setGrid").Rows.Cast<DataGridViewRow>().Select(row => ((BackupSet)row.Tag).Name).ToArray();
        }

        /// <summary>
        /// Selects the set in the main window's list and opens the editor on it.
        /// </summary>
        private static void EditSet(RunningProgram program, string name, Action<Form> answer)
        {
            program.SelectSet(name);
            Harness.Answer(() => Harness.Command(program.Main, Messages.DialogButtonEdit()), editor =>
            {
                Assert.Equal(name, Harness.Field<TextBox>(editor, "textBoxName").Text);
                answer(editor);
            });
        }

        private static BackupSet AddSet(RunningProgram program, string name, string target)
        {
            Harness.Answer(() => Harness.Command(program.Main, Messages.DialogButtonAdd()), editor =>
            {
                Harness.Field<TextBox>(editor, "textBoxName").Text = name;
                TypeStoragePath(editor, target);
                Harness.Field<Button>(editor, "buttonOk").PerformClick();
            });
            return AppContext.backupManager.FindBackupSetByName(name);
        }

        [Fact]
        public void NewSetIsCreatedWithItsStorageArchiveTypeRetentionAndFlags()
        {
            using (var program = new RunningProgram())
            {
                string target = program.Folder("target");
                Harness.Answer(() => Harness.Command(program.Main, Messages.DialogButtonAdd()), editor =>
                {
                    Harness.Field<TextBox>(editor, "textBoxName").Text = "Docs";
                    TypeStoragePath(editor, target);
                    Harness.Field<RadioButton>(editor, "radioZip").Checked = true;
                    Harness.Field<RadioButton>(editor, "radioFull").Checked = true;
                    ArchiveRetentionPanel retention = Harness.Field<ArchiveRetentionPanel>(editor, "retentionPanel");
                    Harness.Field<RadioButton>(retention, "countRadioButton").Checked = true;
                    Harness.Field<NumericUpDown>(retention, "countUpDown").Value = 5;
                    Harness.Field<CheckBox>(editor, "checkSpaceLimit").Checked = true;
                    Harness.Field<NumericUpDown>(editor, "numericSpaceLimit").Value = 2;
                    Harness.Field<ComboBox>(editor, "comboUnit").SelectedIndex = 1;
                    Harness.Field<CheckBox>(editor, "checkWarnOnSize").Checked = true;
                    Harness.Field<CheckBox>(editor, "checkShowLog").Checked = true;
                    Harness.Field<CheckBox>(editor, "checkSimpleMode").Checked = true;
                    Harness.Field<CheckBox>(editor, "checkAllowMove").Checked = true;
                    Harness.Field<Button>(editor, "buttonOk").PerformClick();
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

        [Fact]
        public void SetStoredOnAShareIsAcceptedAndRunsIntoTheFolderThatServesTheShare()
        {
            using (var program = new RunningProgram())
            {
                string served = program.Share("nnsrvtest", "docs");
                string source = program.Folder("source");
                File.WriteAllText(Path.Combine(source, "a.txt"), "a");
                BackupSet set = AddSet(program, "OnShare", @"\\nnsrvtest\docs");
                set.StorageType = BackupSet.ArchiveType.Zip;
                program.Main.AddItems(set, BackupItemType.Directory, source);
                program.SelectSet("OnShare");

                Harness.Command(program.Main, Messages.RunNowText());
                Harness.WaitWhile(set.IsRunning);

                string zip = Assert.Single(Directory.GetFiles(Path.Combine(served, "OnShare"), "*.zip"));
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    Assert.Contains(archive.Entries, entry => entry.FullName.EndsWith("a.txt"));
                }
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
                    ArchiveRetentionPanel retention = Harness.Field<ArchiveRetentionPanel>(editor, "retentionPanel");
                    Harness.Field<RadioButton>(retention, kind + "RadioButton").Checked = true;
                    if (kind == "time") Harness.Field<NumericUpDown>(retention, "daysUpDown").Value = 30;
                    if (kind == "space")
                    {
                        Harness.Field<NumericUpDown>(retention, "spaceUpDown").Value = 700;
                        Harness.Field<ComboBox>(retention, "spaceUnitComboBox").SelectedIndex = 0;
                    }
                    Harness.Field<Button>(editor, "buttonOk").PerformClick();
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
                    Harness.Field<Button>(editor, "buttonOk").PerformClick();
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
                    Harness.Field<TextBox>(editor, "textBoxName").Text = "Papers";
                    Harness.Field<RadioButton>(editor, "radioSilo").Checked = true;
                    Harness.Field<Button>(editor, "buttonCancel").PerformClick();
                });
                Assert.Equal("Docs", set.Name);
                Assert.Equal(BackupSet.ArchiveType.Folder, set.StorageType);
                Assert.True(File.Exists(Path.Combine(target, "Docs", "kept.txt")));

                EditSet(program, "Docs", editor =>
                {
                    Harness.Field<TextBox>(editor, "textBoxName").Text = "Papers";
                    Harness.Field<Button>(editor, "buttonOk").PerformClick();
                });
                Assert.Equal("Papers", set.Name);
                Assert.Equal(new[] { "Papers" }, ListedSets(program.Main).Where(name => name == "Papers" || name == "Docs"));
                Assert.True(File.Exists(Path.Combine(target, "Papers", "kept.txt")));
                Assert.False(Directory.Exists(Path.Combine(target, "Docs")));
                Assert.True(Directory.Exists(Path.Combine(AppContext.ArchiveFolder(), "Papers")));
                Assert.False(Directory.Exists(Path.Combine(AppContext.ArchiveFolder(), "Docs")));

                // When the temporary folder cannot move, the set keeps its name and its archives.
                File.WriteAllText(Path.Combine(AppContext.ArchiveFolder(), "Notes"), "in the way");
                EditSet(program, "Papers", editor =>
                {
                    Harness.Field<TextBox>(editor, "textBoxName").Text = "Notes";
                    Harness.Answer(() => Harness.Field<Button>(editor, "buttonOk").PerformClick(), Harness.MessageBox(Messages.RenameFailedPrefix(), DialogResult.OK));
                    editor.Close();
                });
                Assert.Equal("Papers", set.Name);
                Assert.True(File.Exists(Path.Combine(target, "Papers", "kept.txt")));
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
                    Button ok = Harness.Field<Button>(editor, "buttonOk");
                    Harness.Field<TextBox>(editor, "textBoxName").Text = " ";
                    Harness.Answer(() => ok.PerformClick(), Harness.MessageBox(Messages.NameEmptyError(), DialogResult.OK));
                    Harness.Field<TextBox>(editor, "textBoxName").Text = "DOCS";
                    Harness.Answer(() => ok.PerformClick(), Harness.MessageBox(Messages.NameExistsError(), DialogResult.OK));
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
                program.Main.AddItems(set, BackupItemType.Directory, source);
                set.BackupVolCom();
                string[] archived = Directory.GetFiles(set.GetArchiveDirectory(), "*", SearchOption.AllDirectories).Select(path => path.Substring(first.Length)).ToArray();
                Assert.NotEmpty(archived);
                EditSet(program, "Docs", editor =>
                {
                    TypeStoragePath(editor, second);
                    Harness.Answer(() => Harness.Field<Button>(editor, "buttonOk").PerformClick(), Harness.MessageBox(Messages.AskMoveData(), DialogResult.Yes));
                });
                Assert.Equal(Path.Combine(second, "Docs"), set.GetArchiveDirectory());
                Assert.Equal(archived, Directory.GetFiles(set.GetArchiveDirectory(), "*", SearchOption.AllDirectories).Select(path => path.Substring(second.Length)).ToArray());
                Assert.False(Directory.Exists(Path.Combine(first, "Docs")));
            }
        }
    }
}
