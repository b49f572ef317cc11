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
                string path = Path.IsPathRooted(_nomefile) || RootFolder == "" ? _nomefile : Path.Combine(RootFolder, _nomefile);
                txtFile.Text = File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }
    }
}
