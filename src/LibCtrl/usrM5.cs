using System.Drawing;
using System.Windows.Forms;

namespace LibCtrl
{
    /// <summary>
    /// The RAS link's status: its LED and the status text of the last link event.
    /// </summary>
    public class usrM5 : UserControl
    {
        public ClassLedCircle LedStatusRas { get; set; }
        public Label lblSts { get; set; }

        public usrM5()
        {
            LedStatusRas = new ClassLedCircle();
            LedStatusRas.Dock = DockStyle.Top;
            lblSts = new Label();
            lblSts.Dock = DockStyle.Fill;
            Controls.Add(lblSts);
            Controls.Add(LedStatusRas);
            Name = "usrM5";
            Size = new Size(200, 44);
        }
    }
}
