using System;
using System.IO;

namespace LibLog
{
    /// <summary>
    /// Appends timestamped lines to Log.txt in the application-data folder.
    /// </summary>
    public static class ClassLog
    {
        private static readonly object lockObj = new object();

        public static void Addtext(string text)
        {
            try
            {
                string file = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "Log.txt");
                lock (lockObj)
                {
                    File.AppendAllText(file, "[" + DateTime.Now.ToString("dd/MM/yy HH:mm:ss.fff") + "] " + text + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
