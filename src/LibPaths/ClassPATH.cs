using System;
using System.IO;

namespace LibPaths
{
    /// <summary>
    /// The folders the Renrorix libraries share: the application-data folder, the update download
    /// folder inside it, and the folder the program runs from.
    /// </summary>
    public static class ClassPATH
    {
        /// <summary>
        /// Creates (if missing) and returns the application-data folder "Renrorix".
        /// </summary>
        public static string CreaDirAppdataRenrorix()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Renrorix");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Creates (if missing) and returns the folder the software update is downloaded to.
        /// </summary>
        public static string GetPathDownload()
        {
            string dir = Path.Combine(CreaDirAppdataRenrorix(), "Download");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The folder Renrorix is installed in: the folder of the running program.
        /// </summary>
        public static string GetLastPathRenrorix()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
