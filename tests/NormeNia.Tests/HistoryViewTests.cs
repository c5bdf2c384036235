using System.Linq;
using System.Windows.Forms;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class HistoryViewTests
    {
        [Fact]
        public void HistoryLogShowsTheLogLiveFindsTextAndKeepsTheWordWrapChoice()
        {
            using (var set = new BackedUpSet())
            {
                AppContext.LogMessage("before-open");
                var view = (HistoryLogView)new Nodes.HistoryLogViewSettings().CreateView();
                view.Show();
                Harness.Pump();
                var box = Harness.Field<TextBoxEx>(view, "logStatusBox");
                Assert.Contains("before-open", box.Text);

                AppContext.LogMessage("while-open");
                Harness.Pump(200);
                Assert.Contains("while-open", box.Text);

                var wrap = Harness.Field<CheckBox>(view, "wordWrapCheckBox");
                bool wrapped = !wrap.Checked;
                wrap.Checked = wrapped;
                Assert.Equal(wrapped, box.WordWrap);
                Assert.Equal(wrapped, AppContext.settings.LogWordWrap);

                var find = Harness.Field<FindBarControl>(view, "findBarExtender");
                Harness.Field<CheckBox>(view, "findCheckBox").Checked = true;
                Assert.True(find.Visible);
                Harness.Field<TextBox>(find, "findText").Text = "BEFORE-open";
                Assert.Equal("before-open", box.SelectedText);
                view.Close();
            }
        }

        [Fact]
        public void HelpOfTheExcludesDialogOpensTheHelpTextAndClosesWithTheDialog()
        {
            using (var set = new BackedUpSet())
            using (var dialog = new EditExcludesDialog() { Backup = set.Set })
            {
                dialog.Show();
                Harness.Pump();
                Harness.Field<Button>(dialog, "btnHelp").PerformClick();
                Harness.Pump();
                RichTextView help = Application.OpenForms.OfType<RichTextView>().Single();
                Assert.Equal(a.Messages.lgp(), help.DisplayText);
                dialog.Close();
                Harness.Pump();
                Assert.True(help.IsDisposed);
            }
        }
    }
}
