using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Libm5Pad
{
    /// <summary>
    /// A window showing a text file downloaded from the device.
    /// </summary>
    public class FormRenrorixPad : Form
    {
        public usrM5pad UsrM5pad1;

        public FormRenrorixPad()
        {
            UsrM5pad1 = new usrM5pad();
            UsrM5pad1.Dock = DockStyle.Fill;
            Controls.Add(UsrM5pad1);
            Name = "FormRenrorixPad";
            Size = new Size(700, 500);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Shows the file beside owner, on owner's UI thread; with no owner it runs as a modal
        /// window on the calling thread.
        /// </summary>
        public void Mostra(Form owner)
        {
            Text = Path.GetFileName(UsrM5pad1.nomefile);
            if (owner == null)
                ShowDialog();
            else if (owner.InvokeRequired)
                owner.BeginInvoke(new MethodInvoker(() => Show(owner)));
            else
                Show(owner);
        }
    }
}
