/*
 * Shows download progress as a bar and a label. Init stores the file count n and resets the bar,
 * NextStep sets the bar from a zero-based index, and Finish fills the bar and reports a total
 * against n. OnOff, Init, NextStep and Finish each swallow any exception.
 */
using System;

namespace LibM5
{
    public partial class usrBarDownMulti
    {
        /// <summary>
        /// File total from Init; NextStep divides by it and Finish reports it.
        /// </summary>
        private int n = 0;

        public usrBarDownMulti()
        {
            this.Load += new System.EventHandler(this.usrBarDownMulti_Load);
            // La chiamata è richiesta dalla finestra di progettazione.
            InitializeComponent();
        }

        private void usrBarDownMulti_Load(object sender, System.EventArgs e)
        {
            Safe.Control.Text("", lblProgBarDownUpload);
        }

        public void OnOff(bool onOff)
        {
            try
            {
                Safe.Control.Visible(onOff, this);
            }
            catch (Exception)
            {
            }
        }

        public void Init(int n)
        {
            try
            {
                this.n = n;
                pbarDownloadUpload.Value = 0;
                Safe.Control.Text("Downloading " + n.ToString() + " files ...", lblProgBarDownUpload);
            }
            catch (Exception)
            {
            }
        }

        public void NextStep(int i)
        {
            try
            {
                // With n = 4 and i = 1, percent is 200/4 = 50. If n is still 0, percent is
                // infinite, the checked cast below overflows, and the catch leaves the bar
                // unchanged.
                double percent = (double)checked(100 * (i + 1)) / n;
                pbarDownloadUpload.Value = checked((int)Math.Round(percent));
                Safe.Control.Text("Downloading " + checked(i + 1).ToString() + "/" + n.ToString(), lblProgBarDownUpload);
            }
            catch (Exception)
            {
            }
        }

        public void Finish(int nall)
        {
            try
            {
                pbarDownloadUpload.Value = 100;
                Safe.Control.Text("Tot:  " + nall.ToString() + "/" + n.ToString() + " files", lblProgBarDownUpload);
            }
            catch (Exception)
            {
            }
        }
    }
}
