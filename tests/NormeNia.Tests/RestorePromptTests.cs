using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NormeNia.Tests
{
    public class RestorePromptTests
    {
        private static void Restore(ArchiveExplorerView view, string button, Action<Form> answer, int expectedPrompts)
        {
            int asked = 0;
            using (Harness.AnswerEvery<Form>(dialog => { asked++; answer(dialog); }, dialog => dialog is RestoreFileWarningDialog || dialog is RestoreFileToDialog))
            {
                Harness.Field<Button>(view, button).PerformClick();
                Harness.WaitWhile(() => view.IsBusy());
            }
            Assert.Equal(expectedPrompts, asked);
        }

        [Fact]
        public void OverwriteOnceForAllReplacesEveryExistingFileAfterOneQuestion()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string docs = Path.Combine(set.Source, "docs");
                File.WriteAllText(Path.Combine(docs, "report_12.docx"), "changed");
                File.WriteAllText(Path.Combine(docs, "Report_x.txt"), "changed");
                ArchiveExplorerView view = ExplorerViewTests.OpenAndTickDocs(set, out _);

                Restore(view, "deleteFilesButton", dialog =>
                {
                    Assert.IsType<RestoreFileWarningDialog>(dialog);
                    Harness.Field<RadioButton>(dialog, "rdoLegacyOnce").Checked = true;
                    Harness.Field<CheckBox>(dialog, "chkApplySafetyToAll").Checked = true;
                    Harness.Field<Button>(dialog, "okButton").PerformClick();
                }, 1);

                Assert.Equal("report", File.ReadAllText(Path.Combine(docs, "report_12.docx")));
                Assert.Equal("other", File.ReadAllText(Path.Combine(docs, "Report_x.txt")));
                view.Close();
            }
        }

        [Fact]
        public void RememberedFolderIsAskedOnceAndCancelEndsTheRestore()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string output = Directory.CreateDirectory(Path.Combine(set.Root, "out")).FullName;
                string other = Directory.CreateDirectory(Path.Combine(set.Root, "other")).FullName;
                ArchiveExplorerView view = ExplorerViewTests.OpenAndTickDocs(set, out _);

                Restore(view, "endActionButton", dialog =>
                {
                    Harness.Field<TextBox>(dialog, "destFolder").Text = output;
                    Harness.Field<CheckBox>(dialog, "keepDirStructCheck").Checked = true;
                    Harness.Field<Button>(dialog, "completeButton").PerformClick();
                }, 1);
                Assert.Equal(new[] { "Report_x.txt", "report_12.docx" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));

                Restore(view, "endActionButton", dialog =>
                {
                    Harness.Field<TextBox>(dialog, "destFolder").Text = other;
                    Harness.Field<Button>(dialog, "completeCancelButton").PerformClick();
                }, 1);
                Assert.Empty(Directory.GetFiles(other));
                view.Close();
            }
        }
    }
}
