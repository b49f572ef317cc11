using System;
using System.Threading;
using System.Windows.Forms;

namespace LibMsgBox
{
    /// <summary>
    /// Message boxes that stay above every other window, so a warning raised by a worker thread is
    /// not hidden behind the main form.
    /// </summary>
    public static class TopMostMessageBox
    {
        /// <summary>
        /// Shows the box and blocks the caller until it is closed.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form topmostForm = new Form())
            {
                // An invisible top-most owner keeps the box in front of the other windows.
                topmostForm.TopMost = true;
                topmostForm.ShowInTaskbar = false;
                topmostForm.StartPosition = FormStartPosition.CenterScreen;
                return MessageBox.Show(topmostForm, text, caption, buttons, icon);
            }
        }

        /// <summary>
        /// Returns at once. The box is shown on the UI thread of the application's first window,
        /// so that all drawing stays on one thread; without a window it is shown on a pool thread.
        /// </summary>
        public static void ShowNoBlock(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            WaitCallback show = o =>
            {
                try
                {
                    Show(text, caption, buttons, icon);
                }
                catch (Exception)
                {
                }
            };
            try
            {
                Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (main != null && main.IsHandleCreated)
                {
                    main.BeginInvoke(show, (object)null);
                    return;
                }
            }
            catch (Exception)
            {
            }
            ThreadPool.QueueUserWorkItem(show);
        }
    }
}
