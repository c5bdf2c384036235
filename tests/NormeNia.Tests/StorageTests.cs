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
    public class StorageTests
    {
        private static DataGridView Grid(Form dialog)
        {
            return Harness.Field<DataGridView>(dialog, "FileStorageGrid");
        }

        private static MountTarget[] Listed(Form dialog)
        {
            return Grid(dialog).Rows.Cast<DataGridViewRow>().Select(row => (MountTarget)row.Tag).ToArray();
        }

        private static void SelectRow(Form dialog, MountTarget storage)
        {
            DataGridViewRow row = Grid(dialog).Rows.Cast<DataGridViewRow>().Single(candidate => candidate.Tag == storage);
            Grid(dialog).CurrentCell = row.Cells[0];
        }

        /// <summary>
        /// Double-clicks the row of the storage place, which opens its edit dialog.
        /// </summary>
        private static void DoubleClickRow(Form dialog, MountTarget storage)
        {
            SelectRow(dialog, storage);
            MethodInfo handler = typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
            handler.Invoke(Grid(dialog), new object[] { new DataGridViewCellEventArgs(0, Grid(dialog).CurrentRow.Index) });
        }

        [Fact]
        public void VolumeAndShareAreAddedEditedAndRemovedUnlessASetUsesThem()
        {
            using (var program = new RunningProgram())
            {
                program.Share("nnsrvtest", "backup");
                foreach (MountTarget known in AppContext.backupManager.GetResources())
                {
                    AppContext.backupManager.RemoveResource(known);
                }

                Harness.Answer(() => Harness.Command(program.Main, Messages.text_ManageDrivesDialog), dialog =>
                {
                    Assert.Empty(Listed(dialog));

                    string volume = null;
                    Harness.Answer(() => Harness.Click(dialog, "btnAddVolume"), add =>
                    {
                        ListBox volumes = Harness.Field<ListBox>(add, "volumeList");
                        Assert.NotEmpty(volumes.Items);
                        volume = volumes.SelectedItem.ToString();
                        Harness.Click(add, "okButton");
                    });
                    MountTarget addedVolume = Assert.Single(Listed(dialog));
                    Assert.IsType<DriveResource>(addedVolume);
                    Assert.StartsWith(addedVolume.GetPath(), volume);

                    Harness.Answer(() => Harness.Click(dialog, "btnAddNetworkShare"), add =>
                    {
                        // A share whose folder is missing is refused and the dialog stays open.
                        Harness.Field<TextBox>(add, "pathBox").Text = @"\\nnsrvtest\missing";
                        Harness.Click(add, "okButton");
                        Assert.True(add.Visible);
                        Harness.Field<TextBox>(add, "pathBox").Text = @"\\nnsrvtest\backup";
                        Harness.Click(add, "okButton");
                    });
                    NetworkShare share = Assert.IsType<NetworkShare>(Listed(dialog).Last());
                    Assert.Equal(@"\\nnsrvtest\backup", share.GetPath());
                    Assert.Same(share, Harness.Field<FileStorageGridView>(dialog, "FileStorageGrid").GetStorageFromSelectedRow());

                    Harness.Answer(() => DoubleClickRow(dialog, addedVolume), edit =>
                    {
                        Harness.Field<RadioButton>(edit, "EditDriveNoLabelRadio").Checked = true;
                        // A label another storage place has is refused and the dialog stays open.
                        Harness.Field<TextBox>(edit, "EditDriveLabelText").Text = share.GetDisplayName();
                        Harness.Answer(() => Harness.Click(edit, "EditDriveOKButton"), Harness.MessageBox(Messages.NameExistsError(), DialogResult.OK));
                        Assert.Equal(DialogResult.None, edit.DialogResult);
                        Harness.Field<TextBox>(edit, "EditDriveLabelText").Text = "Disk-A";
                        Harness.Click(edit, "EditDriveOKButton");
                    });
                    Assert.Equal("Disk-A", addedVolume.GetDisplayName());
                    Assert.Equal("Disk-A", Grid(dialog).Rows[0].Cells[0].Value);

                    Harness.Answer(() => DoubleClickRow(dialog, share), edit =>
                    {
                        Harness.Field<TextBox>(edit, "NetworkShareCustomPathRadioText").Text = "Nas";
                        Harness.Click(edit, "NetworkShareOKButton");
                    });
                    Assert.Equal("Nas", share.GetDisplayName());

                    // A set that keeps its archives on the share.
                    BackupSet set = new BackupSet(AppContext.backupManager) { Name = "on-nas" };
                    set.SetMountTarget(share);
                    AppContext.backupManager.AttachBackupSet(set, false);
                    AppContext.backupManager.backupSets.Add(set);

                    Harness.Click(dialog, "btnRefresh");
                    Assert.Same(share, Harness.Field<FileStorageGridView>(dialog, "FileStorageGrid").GetStorageFromSelectedRow());

                    Harness.Answer(() => Harness.Click(dialog, "btnAdd"), Harness.MessageBox("on-nas", DialogResult.OK));
                    Assert.Contains(share, Listed(dialog));

                    SelectRow(dialog, addedVolume);
                    Harness.Answer(() => Harness.Click(dialog, "btnAdd"), Harness.MessageBox("Disk-A", DialogResult.Cancel));
                    Assert.Contains(addedVolume, Listed(dialog));
                    Harness.Answer(() => Harness.Click(dialog, "btnAdd"), Harness.MessageBox("Disk-A", DialogResult.OK));
                    Assert.Equal(new MountTarget[] { share }, Listed(dialog));
                    Assert.Equal(new MountTarget[] { share }, AppContext.backupManager.GetResources());
                    dialog.Close();
                });
            }
        }

        [Fact]
        public void ShareKeepsItsChosenLoginWhenALoginIsNamedLikeItsPath()
        {
            using (var program = new RunningProgram())
            {
                program.Share("nnsrvtest", "data");
                Assert.True(AppContext.backupManager.TryAddCredential(new Credential("office|user|secret")));
                Assert.True(AppContext.backupManager.TryAddCredential(new Credential(Uri.EscapeDataString(@"\\nnsrvtest\data") + "|user|secret")));
                NetworkShare share = new NetworkShare { DefaultPath = @"\\nnsrvtest\data", RemoteCredentialsResourceName = "office" };
                AppContext.backupManager.AddResource(share);

                Harness.Answer(() => Harness.Command(program.Main, Messages.text_ManageDrivesDialog), dialog =>
                {
                    Harness.Answer(() => DoubleClickRow(dialog, share), edit =>
                    {
                        Assert.IsType<EditNetworkShareDialog>(edit);
                        Harness.Click(edit, "NetworkShareOKButton");
                    });
                    dialog.Close();
                });
                Assert.Equal("office", share.RemoteCredentialsResourceName);
            }
        }

        [Fact]
        public void MappedDriveIsEditedAndAStorageASetUsesIsNotEdited()
        {
            using (var program = new RunningProgram())
            {
                MappedDrive drive = new MappedDrive { Letter = 'Z', DefaultPath = @"\\nas\backup" };
                AppContext.backupManager.AddResource(drive);
                NetworkShare share = new NetworkShare { DefaultPath = @"\\nas\data" };
                AppContext.backupManager.AddResource(share);
                BackupSet set = new BackupSet(AppContext.backupManager) { Name = "on-data" };
                set.SetMountTarget(share);
                AppContext.backupManager.backupSets.Add(set);

                Harness.Answer(() => Harness.Command(program.Main, Messages.text_ManageDrivesDialog), dialog =>
                {
                    Harness.Answer(() => DoubleClickRow(dialog, drive), edit =>
                    {
                        Assert.IsType<EditMappedDriveDialog>(edit);
                        Harness.Field<TextBox>(edit, "EditMappedCustomRemotePathTextBox").Text = share.GetDisplayName();
                        Harness.Answer(() => Harness.Click(edit, "EditMappedDriveOKButton"), Harness.MessageBox(Messages.NameExistsError(), DialogResult.OK));
                        Assert.Equal(DialogResult.None, edit.DialogResult);
                        Harness.Field<TextBox>(edit, "EditMappedCustomRemotePathTextBox").Text = "Zed";
                        Harness.Field<CheckBox>(edit, "ReconnectCheckBox").Checked = true;
                        Harness.Click(edit, "EditMappedDriveOKButton");
                    });
                    Assert.Equal("Zed", drive.GetDisplayName());
                    Assert.True(drive.ReconnectAtLogin);
                    Assert.Contains("Zed", Grid(dialog).Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value));

                    Harness.Answer(() => DoubleClickRow(dialog, share), edit =>
                    {
                        Harness.Field<TextBox>(edit, "NetworkShareCustomPathRadioText").Text = "Data";
                        Harness.Answer(() => Harness.Click(edit, "NetworkShareOKButton"), Harness.MessageBox(Messages.ERR_EditObjectFailed1(), DialogResult.OK));
                        Assert.Equal(DialogResult.None, edit.DialogResult);
                        edit.Close();
                    });
                    Assert.Equal(@"\\nas\data", share.GetDisplayName());
                    dialog.Close();
                });
            }
        }
    }
}
