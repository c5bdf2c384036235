using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using Messages = a.Messages;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class CredentialTests
    {
        private static Action<Form> FillCredential(string name, string user, string password)
        {
            return form =>
            {
                Assert.IsType<EditCredentialDialog>(form);
                Harness.Field<TextBox>(form, "nameBox").Text = name;
                Harness.Field<TextBox>(form, "userBox").Text = user;
                Harness.Field<TextBox>(form, "passwordBox").Text = password;
                Harness.Click(form, "okButton");
            };
        }

        private static Credential Stored(string name)
        {
            return AppContext.backupManager.FindCredentialByExactName(name);
        }

        private static string[] Listed(NetworkCredentialsDialog dialog)
        {
            return Harness.Field<DataGridView>(dialog, "m_netCredDialogList").Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value).ToArray();
        }

        [Fact]
        public void CredentialIsAddedEditedTestedAndRemovedAfterConfirming()
        {
            using (var program = new RunningProgram())
            {
                program.Share("nnsrvtest", "backup");

                Harness.Answer(() => Harness.Command(program.Main, Messages.NetCredDialogTitle()), dialog =>
                {
                    var credentials = (NetworkCredentialsDialog)dialog;
                    Harness.Answer(() => Harness.Click(credentials, "m_netCredDialogButtonAdd"), FillCredential(@"\\nnsrvtest\backup", "anna", "secret"));
                    Assert.Equal(new[] { @"\\nnsrvtest\backup" }, Listed(credentials));
                    Assert.Equal("anna", Stored(@"\\nnsrvtest\backup").UserName);

                    Harness.Answer(() => Harness.Click(credentials, "m_netCredDialogButtonEdit"), FillCredential(@"\\nnsrvtest", "bob", "other"));
                    Assert.Equal(new[] { @"\\nnsrvtest" }, Listed(credentials));
                    Assert.Null(Stored(@"\\nnsrvtest\backup"));
                    Assert.Equal("other", Stored(@"\\nnsrvtest").Password);
                    Assert.Null(AppContext.backupManager.FindCredentialByPrefix(@"\\nnsrvtest2\backup"));

                    Harness.Click(credentials, "m_netCredDialogButtonTest");
                    string result = Harness.Field<TextBox>(credentials, "m_netCredDialogTestResultBox").Text;
                    Assert.Equal(Messages.CredentialTestSuccessful1() + @"\\nnsrvtest" + Messages.CredentialTestSuccessful2() + "bob" + Messages.CredentialTestSuccessful3(), result);

                    Harness.Answer(() => Harness.Click(credentials, "m_netCredDialogButtonRemove"), Harness.MessageBox(@"\\nnsrvtest", DialogResult.No));
                    Assert.NotNull(Stored(@"\\nnsrvtest"));
                    Harness.Answer(() => Harness.Click(credentials, "m_netCredDialogButtonRemove"), Harness.MessageBox(@"\\nnsrvtest", DialogResult.Yes));
                    Assert.Null(Stored(@"\\nnsrvtest"));
                    Assert.Empty(Listed(credentials));
                    credentials.Close();
                });
            }
        }

        [Fact]
        public void LoginTestToAnUnknownServerShowsTheStatus()
        {
            using (var program = new RunningProgram())
            {
                Harness.Answer(() => Harness.Command(program.Main, Messages.NetCredDialogTitle()), dialog =>
                {
                    Harness.Answer(() => Harness.Click(dialog, "m_netCredDialogButtonAdd"), FillCredential(@"\\nowhere", "anna", "secret"));
                    Harness.Click(dialog, "m_netCredDialogButtonTest");
                    string result = Harness.Field<TextBox>(dialog, "m_netCredDialogTestResultBox").Text;
                    Assert.EndsWith(Messages.CredentialTestFailed3() + string.Format(Messages.CredentialTestFailed4(), ShareConnection.BadNetPath), result);
                    dialog.Close();
                });
            }
        }

        [Fact]
        public void ADuplicateOrEmptyCredentialNameIsRefused()
        {
            using (var program = new RunningProgram())
            {
                Harness.Answer(() => Harness.Command(program.Main, Messages.NetCredDialogTitle()), dialog =>
                {
                    Harness.Answer(() => Harness.Click(dialog, "m_netCredDialogButtonAdd"), FillCredential(@"\\nas", "anna", "secret"));
                    Harness.Answer(() => Harness.Click(dialog, "m_netCredDialogButtonAdd"), form =>
                    {
                        Harness.Answer(() => FillCredential(@"\\NAS", "bob", "x")(form), Harness.MessageBox(Messages.NameExistsError(), DialogResult.OK));
                        Harness.Field<TextBox>(form, "nameBox").Text = " ";
                        Harness.Click(form, "okButton");
                        Assert.True(form.Visible);
                        form.Close();
                    });
                    Assert.Equal("anna", Stored(@"\\nas").UserName);
                    Assert.Single(AppContext.backupManager.credentials);
                    dialog.Close();
                });
            }
        }
    }
}
