/*
 * Sets DevMgr_Show_NonPresent_Devices to "1" when ShowHide is true and "0" otherwise; any error is
 * shown in a message box.
 */
using System;
using System.Windows.Forms;

namespace LibM5DriverInstall
{
    public class ClassShowHideDevice
    {
        public ClassShowHideDevice()
        {
        }
        // See Windows Help on the environment variable DevMgr_Show_NonPresent_Devices 
        // for more details.
        // https://msdn.microsoft.com/en-us/library/windows/hardware/ff541327(v=vs.85).aspx
        public static void DevMgr_Show_NonPresent_Devices(bool ShowHide)
        {
            try
            {
                string xVariable = "DevMgr_Show_NonPresent_Devices";
                string sValue = "0";
                if (ShowHide)
                {
                    sValue = "1";
                }
                // This overload changes only the current process's environment, so only processes
                // it starts after this call inherit the new value.
                System.Environment.SetEnvironmentVariable(xVariable, sValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
