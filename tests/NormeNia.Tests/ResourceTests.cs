using System;
using System.IO;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void LocalFoldersLieOnADriveAndSharesConnectWithTheirLogin()
        {
            string root = Path.Combine(Path.GetTempPath(), "nn-resources-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            Environment.SetEnvironmentVariable(ShareConnection.RootVariable, Path.Combine(root, "shares"));
            Directory.CreateDirectory(Path.Combine(root, "shares", "server", "share"));
            string folder = Directory.CreateDirectory(Path.Combine(root, "local")).FullName;
            AppContext.Initialize();
            try
            {
                MountTarget local = AppContext.backupManager.GetOrCreateResource(folder);
                Assert.IsType<DriveResource>(local);
                Assert.StartsWith(local.GetPath(), folder);
                Assert.True(local.xv(false));
                Assert.Same(local, AppContext.backupManager.FindResourceForPath(folder));

                MountTarget share = AppContext.backupManager.GetOrCreateResource(@"\\server\share");
                Assert.IsType<NetworkShare>(share);
                Assert.True(ShareConnection.IsConnected(@"\\server\share"));

                var login = new Credential(Uri.EscapeDataString(@"\\server") + "|user|secret");
                Assert.True(AppContext.backupManager.TryAddCredential(login));
                Assert.True(login.TestLogin());
                Assert.False(ShareConnection.IsConnected(@"\\server"));

                var missing = new Credential(Uri.EscapeDataString(@"\\server\missing") + "|user|secret");
                Assert.False(missing.TestLogin());
                Assert.Equal(ShareConnection.BadNetName, missing.LoginStatus);
            }
            finally
            {
                AppContext.Shutdown(true);
                ShareConnection.Disconnect(@"\\server\share");
                Environment.SetEnvironmentVariable(ShareConnection.RootVariable, null);
            }
        }
    }
}
