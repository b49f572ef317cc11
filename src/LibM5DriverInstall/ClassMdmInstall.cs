using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace LibM5DriverInstall
{
    /// <summary>
    /// The M5 modem driver's view of the FTDI USB-serial converters (VID 0403, PID 6015).
    /// </summary>
    public class ClassMdmInstall
    {
        private const string keyFtdibus = @"SYSTEM\CurrentControlSet\Enum\FTDIBUS";
        // The FTDI bus driver lists here the device instances that are present now.
        private const string keyFtdibusActive = @"SYSTEM\CurrentControlSet\Services\FTDIBUS\Enum";

        public class classPortPlugged
        {
            public string Name = "";
            public bool Plugged;
        }

        /// <summary>
        /// owner is the window the installer works for; reading the ports needs none.
        /// </summary>
        public ClassMdmInstall(object owner)
        {
        }

        /// <summary>
        /// Every COM port the FTDI driver has installed for a VID 0403/PID 6015 converter, with
        /// Plugged set when that converter is present now.
        /// </summary>
        public List<classPortPlugged> GetFTDI6015Plugged()
        {
            List<classPortPlugged> ports = new List<classPortPlugged>();
            try
            {
                List<string> active = new List<string>();
                using (RegistryKey rkActive = Registry.LocalMachine.OpenSubKey(keyFtdibusActive))
                {
                    if (rkActive != null)
                    {
                        foreach (string valueName in rkActive.GetValueNames())
                        {
                            if (rkActive.GetValue(valueName) is string instance)
                                active.Add(instance.ToUpper());
                        }
                    }
                }

                using (RegistryKey rkBus = Registry.LocalMachine.OpenSubKey(keyFtdibus))
                {
                    if (rkBus == null) return ports;
                    foreach (string vidpid in rkBus.GetSubKeyNames())
                    {
                        if (!vidpid.ToUpper().StartsWith("VID_0403+PID_6015")) continue;
                        using (RegistryKey rkDevice = rkBus.OpenSubKey(vidpid))
                        {
                            foreach (string instance in rkDevice.GetSubKeyNames())
                            {
                                using (RegistryKey rkParams = rkDevice.OpenSubKey(instance + @"\Device Parameters"))
                                {
                                    object portName = rkParams?.GetValue("PortName");
                                    if (portName == null) continue;
                                    classPortPlugged p = new classPortPlugged();
                                    p.Name = portName.ToString();
                                    p.Plugged = active.Contains(("FTDIBUS\\" + vidpid + "\\" + instance).ToUpper());
                                    ports.Add(p);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClassMsgErr.LogErr("ClassMdmInstall", "GetFTDI6015Plugged", ex, false);
            }
            return ports;
        }
    }
}
