using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using LibCtrl;
using SPB;

namespace LibHTTP
{
    public static class ClassNet
    {
        /// <summary>
        /// HTTP GET of url into localFile, showing the progress in lblDesc and pbar (either may be
        /// null). expectedBytes (0 = use the server's length) sizes the progress. Returns the bytes
        /// written; throws on any failure, leaving localFile as it was.
        /// </summary>
        public static int DownloadFile(string url, string localFile, Label lblDesc, SmoothProgressBar pbar, int expectedBytes, bool overwrite)
        {
            if (!overwrite && File.Exists(localFile))
                throw new IOException("File exists: " + localFile);
            string temp = localFile + ".part";
            int total = 0;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 20000;
            request.ReadWriteTimeout = 20000;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                    long size = expectedBytes > 0 ? expectedBytes : response.ContentLength;
                    byte[] buffer = new byte[16384];
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        total += n;
                        if (size > 0)
                        {
                            if (pbar != null)
                                pbar.Value = (int)(100L * total / size);
                            Safe.Control.Text((total / 1024).ToString() + " / " + (size / 1024).ToString() + " kB", lblDesc);
                        }
                    }
                }
                if (File.Exists(localFile))
                    File.Delete(localFile);
                File.Move(temp, localFile);
            }
            finally
            {
                if (File.Exists(temp))
                    File.Delete(temp);
            }
            return total;
        }
    }
}
