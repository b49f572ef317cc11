/*
 * Shows an exception as an error message box titled class.function, only when show is true;
 * failures while showing it are swallowed.
 */
using System;
using System.Windows.Forms;

namespace LibM5DriverInstall
{
    public class ClassMsgErr
    {
        public ClassMsgErr()
        {
        }
        public static void LogErr(string @class, string function, Exception ex, bool show)
        {
            try
            {
                if (show)
                {
                    MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, @class + "." + function, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            catch (Exception ex1)
            {
            }
        }
    }
}
