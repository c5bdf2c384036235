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
            var program = new TestProgram();
            try
            {
                program.Share("nnsrvtest", "share");
                string folder = program.Folder("local");
                MountTarget local = AppContext.backupManager.GetOrCreateResource(folder);
                Assert.IsType<DriveResource>(local);
                Assert.StartsWith(local.GetPath(), folder);
                Assert.True(local.UpdateReachable(false));
                Assert.Same(local, AppContext.backupManager.FindResourceForPath(folder));

                MountTarget share = AppContext.backupManager.GetOrCreateResource(@"\\nnsrvtest\share");
                Assert.IsType<NetworkShare>(share);
                Assert.True(ShareConnection.IsConnected(@"\\nnsrvtest\share"));

                var login = new Credential(Uri.EscapeDataString(@"\\nnsrvtest") + "|user|secret");
                Assert.True(AppContext.backupManager.TryAddCredential(login));
                Assert.True(login.TestLogin());
                Assert.False(ShareConnection.IsConnected(@"\\nnsrvtest"));

                var missing = new Credential(Uri.EscapeDataString(@"\\nnsrvtest\missing") + "|user|secret");
                Assert.False(missing.TestLogin());
                Assert.Equal(ShareConnection.BadNetName, missing.LoginStatus);
            }
            finally
            {
                program.Dispose();
                ShareConnection.Disconnect(@"\\nnsrvtest\share");
            }
        }
    }
}
