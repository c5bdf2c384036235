using System.Windows.Forms;
using NormeNia;
using Xunit;

namespace NormeNia.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensAndCloses()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.Same(form, MainForm.Instance);
                Assert.True(form.Visible);
                form.Close();
            }
        }
    }
}
