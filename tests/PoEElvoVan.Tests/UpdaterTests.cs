/*
 * Tests that Web.DownloadFile saves the served bytes exactly, and that when no server answers it
 * returns false and leaves the existing file as it was, with no elvovan.exe.new left behind.
 */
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
        public void DownloadFileWritesTheServedBytesAndKeepsTheOldFileWhenNoServerAnswers()
        {
            // Non-text bytes check that the file is written exactly as served.
            byte[] exe = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            int port = FreePort();
            using (Serve(port, uri => uri.AbsolutePath == "/bin/elvovan.exe" ? exe : null))
            {
                Assert.True(Web.DownloadFile("http://127.0.0.1:" + port + "/bin/elvovan.exe", "elvovan.exe"));
            }
            Assert.Equal(exe, File.ReadAllBytes("elvovan.exe"));

            // A fresh free port has no listener, so the request cannot get an answer.
            Assert.False(Web.DownloadFile("http://127.0.0.1:" + FreePort() + "/bin/elvovan.exe", "elvovan.exe"));
            Assert.Equal(exe, File.ReadAllBytes("elvovan.exe"));
            Assert.False(File.Exists("elvovan.exe.new"));
        }
    }
}
