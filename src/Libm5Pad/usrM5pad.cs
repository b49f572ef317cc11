using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Libm5Pad
{
    /// <summary>
    /// A read-only text view of one file. nomefile names the file; a relative name is taken in
    /// RootFolder.
    /// </summary>
    public class usrM5pad : UserControl
    {
        internal TextBox txtFile;
        private string _nomefile = "";

        public usrM5pad()
        {
            txtFile = new TextBox();
            txtFile.Multiline = true;
            txtFile.ReadOnly = true;
            txtFile.ScrollBars = ScrollBars.Both;
            txtFile.WordWrap = false;
            txtFile.Dock = DockStyle.Fill;
            txtFile.Font = new Font(FontFamily.GenericMonospace, 9f);
            Controls.Add(txtFile);
            Name = "usrM5pad";
        }

        public string RootFolder { get; set; } = "";

        public string nomefile
        {
            get { return _nomefile; }
            set
            {
                _nomefile = value ?? "";
                // A name with a drive, like c:\M5data\..., is rooted too, also where the system has no drives.
                bool rooted = Path.IsPathRooted(_nomefile) || _nomefile.IndexOf(':') == 1;
                string path = rooted || RootFolder == "" ? _nomefile : Path.Combine(RootFolder, _nomefile);
                // Read straight away: under Mono, File.Exists does not map a path with backslashes.
                try
                {
                    txtFile.Text = File.ReadAllText(path);
                }
                catch (Exception)
                {
                    txtFile.Text = "";
                }
            }
        }
    }
}
