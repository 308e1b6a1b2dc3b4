/*
 * Wraps WebClient for three download jobs: appending a page's text to a file, returning a page's
 * text, and saving a URL's bytes to a file. Each method creates its own client, sets UTF-8 for
 * text and enables TLS 1.0 to 1.2 before connecting. None rethrows: failures, including a
 * malformed URL, are reported through msg.CMW, so callers carry on afterwards.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace PoE_ElvoVan
{
    class web
    {
        public static void SaveString(string url, string path)
        {
            WebClient client = new WebClient();
            client.Encoding = Encoding.UTF8;            
            // ServicePointManager.SecurityProtocol is process-wide, so this also changes the
            // protocols used by every later HTTPS connection in the program.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                Uri uri = new Uri(url);
                string content = client.DownloadString(uri);
                // Appends rather than overwrites, so saving to an existing file leaves its old
                // content ahead of the new text.
                File.AppendAllText(path, content, Encoding.UTF8);
            }
            catch (WebException e)
            {
                msg.CMW(e.Message, true, 3);
                msg.CMW("URL: " + url, true, 3);
            }
            catch (Exception er)
            {
                msg.CMW(er.Message, true, 3);
            }
        }

        public static string ReadString(string url)
        {
            var client = new WebClient();
            client.Encoding = Encoding.UTF8;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string content = "";
            try
            {
                Uri uri = new Uri(url);
                content = client.DownloadString(uri);
            }
            catch (WebException e)
            {
                msg.CMW(e.Message, true, 3);
                msg.CMW("URL: " + url, true, 3);
            }
            catch (Exception er)
            {
                msg.CMW(er.Message, true, 3);
            }
            // Returns the empty string on any failure, which callers cannot tell apart from an
            // empty page.
            return content;
        }

        public static void DownloadFile(string url, string path)
        {
            var client = new WebClient();
            client.Encoding = Encoding.UTF8;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                Uri uri = new Uri(url);
                // Writes the raw bytes beside path and replaces any existing file only once the
                // download has succeeded; the Encoding set above affects only string downloads.
                client.DownloadFile(uri, path + ".new");
                File.Copy(path + ".new", path, true);
                File.Delete(path + ".new");
            }
            catch (WebException e)
            {
                msg.CMW(e.Message, true, 3);
                msg.CMW("URL: " + url, true, 3);
            }
            catch (Exception er)
            {
                msg.CMW(er.Message, true, 3);
            }
        }
    }
}
