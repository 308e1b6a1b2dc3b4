using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PoE_ElvoVan;
using Xunit;

// Every test works in a folder of its own through the process-wide working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PoEElvoVan.Tests
{
    /// <summary>
    /// Runs each test in a new empty working folder, and puts back the folder and the profile after it.
    /// </summary>
    public abstract class Work : IDisposable
    {
        readonly string home = Environment.CurrentDirectory;
        readonly string dir = Path.Combine(Path.GetTempPath(), "elvovan-" + Path.GetRandomFileName());

        protected Work()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = home;
            main.profile = false;
            main.profilename = "default";
            Directory.Delete(dir, true);
        }

        protected static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, text);
        }

        protected static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Answers each request on 127.0.0.1:port with the bytes answer gives for its address, 404 for null.
        /// </summary>
        protected static HttpListener Serve(int port, Func<Uri, byte[]> answer)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = answer(context.Request.Url);
                        if (body == null) { context.Response.StatusCode = 404; }
                        else
                        {
                            context.Response.ContentLength64 = body.Length;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        context.Response.Close();
                    }
                }
                catch (Exception) { } // the listener was closed
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
