using System;
using System.Collections.Generic;
using System.IO;

namespace LibRasBook
{
    /// <summary>
    /// The M5 entries of the RAS phonebook file M5.pbk: one [entry] section each, the COM port of
    /// its cable in the Port= line.
    /// </summary>
    public class ClassRasBook
    {
        public class classEntry
        {
            public string EntryName = "";
            public string ComPort = "";
        }

        public ClassRasBook()
        {
        }

        /// <summary>
        /// The phonebook M5.pbk in the M5 folder of the machine's common application data.
        /// </summary>
        public static string CreaPathPhonebook()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "M5");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "M5.pbk");
        }

        /// <summary>
        /// The entries in file order; empty when the file is missing.
        /// </summary>
        public List<classEntry> GetEntryList()
        {
            List<classEntry> l = new List<classEntry>();
            string path = CreaPathPhonebook();
            if (!File.Exists(path))
                return l;
            classEntry e = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    e = new classEntry();
                    e.EntryName = line.Substring(1, line.Length - 2);
                    l.Add(e);
                }
                else if (e != null && e.ComPort == "" && line.StartsWith("Port=", StringComparison.OrdinalIgnoreCase))
                {
                    e.ComPort = line.Substring(5).Trim();
                }
            }
            return l;
        }
    }
}
