using System;
using System.IO;
using System.Linq;
using App.Archiving;
using NormeNia;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class StartupTests
    {
        [Fact]
        public void SessionIsSavedAtShutdownAndReadAtTheNextStartAndTheLogIsWritten()
        {
            string data = Path.Combine(Path.GetTempPath(), "nn-start-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            var heard = new System.Text.StringBuilder();
            AppContext.Initialize();
            try
            {
                Assert.StartsWith(data, AppContext.BaseFolder());
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Name = "kept-set";
                AppContext.searchHistories[0].Add("kept-search");
                AppContext.AddLogListener((sender, e) => heard.AppendLine(e.GetMessage()));
                AppContext.LogMessage("log-line");
            }
            finally
            {
                AppContext.Shutdown(true);
            }
            Assert.Contains("log-line", heard.ToString());
            Assert.Contains("log-line", File.ReadAllText(AppContext.logFilePath));

            AppContext.searchHistories[0].Clear();
            AppContext.Initialize();
            try
            {
                Assert.NotNull(AppContext.backupManager.FindBackupSetByName("kept-set"));
                Assert.Contains("kept-search", AppContext.searchHistories[0].Cast<string>());
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }

        [Fact]
        public void LicenceCheckRefusesWithoutALicence()
        {
            ApplicationException refused = Assert.Throws<ApplicationException>(() => AppContext.GetValidLicense());
            Assert.Equal(a.Messages.LicenseMissingMessage(), refused.Message);
        }
    }
}
