using System.Drawing;
using System.Windows.Forms;

namespace LibM5_AES
{
    /// <summary>
    /// One byte shown as eight check boxes, bit 7 at the top and bit 0 at the bottom.
    /// </summary>
    public class bit8 : UserControl
    {
        public bit8()
        {
            this.SuspendLayout();
            for (int i = 7; i >= 0; i--)
            {
                CheckBox chk = new CheckBox();
                chk.Name = "chkBit" + i;
                chk.Text = "bit " + i + " (0x" + (1 << i).ToString("X2") + ")";
                chk.Location = new Point(6, 4 + (7 - i) * 20);
                chk.Size = new Size(120, 18);
                this.Controls.Add(chk);
            }
            this.Name = "bit8";
            this.Size = new Size(134, 169);
            this.ResumeLayout(false);
        }
    }
}
