using System;
using System.IO;
using System.Linq;
using PoE_ElvoVan_Updater;
using Xunit;

namespace PoEElvoVan.Tests
{
    public class UpdaterTests : Work
    {
        [Fact]
        public void DownloadFileWritesTheServedBytesAndNothingWhenNoServerAnswers()
        {
            byte[] exe = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            int port = FreePort();
            using (Serve(port, uri => uri.AbsolutePath == "/bin/elvovan.exe" ? exe : null))
            {
                Web.DownloadFile("http://127.0.0.1:" + port + "/bin/elvovan.exe", "elvovan.exe");
            }
            Assert.Equal(exe, File.ReadAllBytes("elvovan.exe"));

            Web.DownloadFile("http://127.0.0.1:" + FreePort() + "/bin/elvovan.exe", "missing.exe");
            Assert.False(File.Exists("missing.exe"));
        }
    }
}
