/*
 * Shows an OK message box without holding up the caller. Show packs the text, title and icon into
 * a classData and queues _msgboxErr on the thread pool, which displays the box through
 * TopMostMessageBox with the current time added to the title. Exceptions on either side are
 * swallowed, so the caller gets no sign of failure.
 */
using Microsoft.VisualBasic;
using System;
using System.Threading;
using System.Windows.Forms;


namespace LibM5Display
{
    public class ClassMessageBoxOkNonBloccante
    {

        private class classData
        {
            public string message;
            public string Title;
            public MessageBoxIcon icon;
            public classData()
            {
                message = "";
                Title = "";
                icon = MessageBoxIcon.None;
            }

        }

        public static void Show(string message, string Title, MessageBoxIcon icon)
        {
            try
            {
                var p = new classData();
                p.message = message;
                p.Title = Title;
                p.icon = icon;
                ThreadPool.QueueUserWorkItem(_msgboxErr, p);
            }
            catch (Exception ex)
            {
            }
        }

        private static void _msgboxErr(object p)
        {
            try
            {
                var c = (classData)p;
                // The HH.mm.ss.fffff format gives five fractional-second digits, for example
                // 14.03.27.12345.
                TopMostMessageBox.Show(c.message, c.Title + " " + Strings.Format(DateAndTime.Now, "HH.mm.ss.fffff"), MessageBoxButtons.OK, c.icon);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
