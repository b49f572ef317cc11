/*
 * Finds the COM port names of attached FTDI USB serial adapters with vendor 0403 and product 6015
 * by combining two sources. GetComPortList first reads the registry under HKEY_LOCAL_MACHINE
 * Enum\FTDIBUS, pairing each device's Device Parameters PortName with its bus key name. It then
 * asks WMI's Win32_USBHub for devices described as "USB Serial Converter". A port is kept only
 * when a WMI device's instance segment is a prefix of the serial field of a registry entry. Errors
 * are shown in a message box through Msg instead of being thrown, so callers get a list back,
 * possibly empty or partial.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Management;
using System.Text.RegularExpressions;
using System.IO.Ports;

using Microsoft.Win32;
using System.Windows.Forms;

namespace LibM5.USB
{
    public  class FTDI_ComPorts
    {
        public const bool debugMsg = true;

        /// <summary>
        /// Registry path below HKEY_LOCAL_MACHINE whose subkeys are vendor/product names, each
        /// holding one subkey per device, as walked by ComPortNamesFTDI_1.
        /// </summary>
        private const string keyFtdibus = @"SYSTEM\CurrentControlSet\Enum\FTDIBUS";

        /// <summary>
        /// Shows the exception text and stack trace in a modal error box titled with the failing
        /// function. Any exception raised while showing it is swallowed, so reporting an error
        /// never throws back into the caller's catch block.
        /// </summary>
        static void Msg(Exception ex, string func)
        {
            try
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "FTDI_ComPorts." + func, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex1)
            {
            }
        }

        /// <summary>
        /// Returns true when Enum has a subkey named FTDIBUS, compared case-insensitively. If the
        /// Enum key can't be opened, OpenSubKey yields null and the call on it throws. That
        /// exception, like any other, is caught and gives false.
        /// </summary>
        static bool FtdiBusExists()
        {
            bool r;
            try
            {
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine;

                string[] subKeys = registryKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum").GetSubKeyNames();

                r = false;
                foreach (var item in subKeys)
                {
                    if (item.ToUpper() == "FTDIBUS")
                    {
                        r = true;
                        break;
                    }
                }
            }        
            catch (Exception ex)
            {
                r = false;
            }

            return r;
        }
        /// <summary>
        /// Walks FTDIBUS vendor/product keys beginning with VID_0403+PID_6015 and reads PortName
        /// for each device subkey below them. The result is a list of strings such as
        /// "COM4\VID_0403+PID_6015+". Failures outside the per-device loop go to Msg and return
        /// what was collected so far.
        /// </summary>
        static List<string> ComPortNamesFTDI_1(string VID, string PID)
        {
            List<string> all = new List<string>();
            try
            {

                int indice = 0;

                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine;

                indice = 0;
                if (FtdiBusExists())
                {
                    string[] subKeys = registryKey.OpenSubKey(keyFtdibus).GetSubKeyNames();

                    foreach (var vidpid in subKeys)
                    {
                        if (vidpid.ToUpper().StartsWith("VID_0403+PID_6015"))
                        {
                            string[] subKeysVidPid = registryKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + vidpid).GetSubKeyNames();

                            foreach (var serialNo in subKeysVidPid)
                            {
                                // A device key lacking Device Parameters or PortName throws here,
                                // and is skipped without affecting the remaining devices.
                                try
                                {
                                    indice++;
                                    string ss = registryKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + vidpid + @"\" + serialNo + @"\Device Parameters").GetValue("PortName").ToString();

                                    all.Add(ss + @"\VID_0403+PID_6015+");
                                }
                                catch (Exception ex) { }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Msg(ex, "ComPortNamesFTDI");
            }

            return all;

        }
        /// <summary>
        /// Searches every FTDIBUS key whose name matches the given vendor and product, and returns
        /// one "PortName\keyName" string per device that has a Device Parameters PortName. An
        /// exception stops the scan and is reported through Msg, returning the entries gathered
        /// before it.
        /// </summary>
        static List<string> ComPortNamesFTDI(string VID, string PID)
        {
            List<string> all = new List<string>();

            try
            {
                // The '.' matches any single character between the two IDs, and the match ignores
                // case. For example, with "0403" and "6015" the pattern "^VID_0403.PID_6015"
                // matches "vid_0403+pid_6015+XYZ".
                string pattern = String.Format("^VID_{0}.PID_{1}", VID, PID);
                Regex _rx = new Regex(pattern, RegexOptions.IgnoreCase);
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine;

                Microsoft.Win32.RegistryKey rk1 = registryKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");
                string[] subKeys = rk1.GetSubKeyNames();
                foreach (var vidpid in subKeys)
                {
                    // This comparison is case sensitive, unlike the check in FtdiBusExists.
                    if (vidpid == "FTDIBUS")
                    {
                        Microsoft.Win32.RegistryKey rk2 = rk1.OpenSubKey(vidpid);
                        string[] subKeysVidPid = rk2.GetSubKeyNames();
                        foreach (var vidpidVal in subKeysVidPid)
                        {
                            if (_rx.Match(vidpidVal).Success)
                            {
                                Microsoft.Win32.RegistryKey rk3 = rk2.OpenSubKey(vidpidVal);
                                string[] subKeysVidPidVal = rk3.GetSubKeyNames();
                                foreach (var serialNo in subKeysVidPidVal)
                                {
                                    Microsoft.Win32.RegistryKey rk4 = rk3.OpenSubKey(serialNo);
                                    // Each level is null-checked, so devices without a Device
                                    // Parameters key or a PortName value are skipped rather than
                                    // failing the whole scan.
                                    if (rk4 != null)
                                    {
                                        Microsoft.Win32.RegistryKey rk5 = rk4.OpenSubKey(@"Device Parameters");
                                        if (rk5 != null)
                                        {
                                            object pn = rk5.GetValue("PortName");
                                            if (pn != null)
                                            {
                                                // Keeps the full key name after the backslash, e.g.
                                                // "COM7\VID_0403+PID_6015+FT1ABCA", so
                                                // GetComPortList can split off the serial field
                                                // later.
                                                all.Add(((string)pn) + @"\" + vidpidVal);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Msg(ex, "ComPortNamesFTDI");
            }

            return all;
        }
        /// <summary>
        /// Returns the port names, such as "COM7", of FTDI 0403/6015 adapters that appear both in
        /// the registry and in WMI, in WMI enumeration order. Any exception is reported through
        /// Msg, and the ports matched up to that point are returned.
        /// </summary>
        public static List<string> GetComPortList()
        {
            List<string> comPortList = new List<string>();
            List<string> comPortList2 = new List<string>();
            try
            {
                // Registry entries in "PortName\VID_xxxx+PID_yyyy+serial" form, used as the lookup
                // table for the WMI devices below.
                comPortList = ComPortNamesFTDI("0403", "6015");

                {
                    //STEP 1:
                    List<USBDeviceInfo> usbDevices = new List<USBDeviceInfo>();

                    using (var searcher = new ManagementObjectSearcher("Select * From  Win32_USBHub "))
                    {
                        using (var collection = searcher.Get())
                        {
                            foreach (var device in collection)
                            {
                                // Only hubs whose Description is exactly "USB Serial Converter"
                                // are kept. A null Description compares unequal and is skipped.
                                if (((string)device.GetPropertyValue("Description")) == "USB Serial Converter")
                                {
                                    usbDevices.Add(new USBDeviceInfo(
                                        (string)device.GetPropertyValue("DeviceID"),
                                        (string)device.GetPropertyValue("PNPDeviceID"),
                                        (string)device.GetPropertyValue("Description")
                                    ));
                                }
                            }
                        }
                    }


                    //STEP 2:

                    if (
                        comPortList != null && comPortList.Count > 0 &&
                        comPortList.Count >= usbDevices.Count
                        )
                    {
                        // Reached only when the registry gave at least one entry and no fewer
                        // entries than WMI devices. Otherwise nothing is matched and an empty list
                        // is returned.
                        for (int i = 0; i < usbDevices.Count; i++)
                        {
                            string deviceID = usbDevices[i].DeviceID;
                            //      "USB\VID_04E2&PID_1414\6&1B81D21A&0&2"
                            if (deviceID != "" && deviceID.IndexOf('\\') >= 0)
                            {
                                // "USB\VID_0403&PID_6015\FT1ABC" splits into "USB", the
                                // vendor/product segment and the instance "FT1ABC". At least three
                                // parts and both IDs in segment 1 are required.
                                string[] deviceVidPid_Cod = deviceID.Split('\\');
                                if (deviceVidPid_Cod != null && deviceVidPid_Cod.Length >= 3 &&
                                    deviceVidPid_Cod[1].ToUpper().IndexOf("VID_0403") >= 0 &&
                                    deviceVidPid_Cod[1].ToUpper().IndexOf("PID_6015") >= 0
                                    )
                                {
                                    for (int j = 0; j < comPortList.Count; j++)
                                    {
                                        // Example: "COM7\VID_0403+PID_6015+FT1ABCA" splits on '\'
                                        // into "COM7" and the key name. The key name splits on '+'
                                        // into a third field "FT1ABCA". That field starts with
                                        // "FT1ABC", so "COM7" is taken.
                                        string[] comPorts_Cod = comPortList[j].Split('\\');
                                        if (comPorts_Cod != null && comPorts_Cod.Length >= 2 && comPorts_Cod[1].IndexOf('+') >= 0)
                                        {
                                            string[] comPorts_Cod1 = comPorts_Cod[1].Split('+');
                                            if (comPorts_Cod1 != null && comPorts_Cod1.Length >= 3 && comPorts_Cod1[2].ToUpper().StartsWith(deviceVidPid_Cod[2].ToUpper()))
                                            {
                                                {
                                                    comPortList2.Add(comPorts_Cod[0]);
                                                    // Only the first matching registry entry is used for
                                                    // each WMI device, so a device contributes at most
                                                    // one port.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    return comPortList2;
                }
            }
            catch (Exception ex)
            {
                Msg(ex, "GetComPortList");
            }
            return comPortList2;
        }
        /// <summary>
        /// Queries WMI's root\WMI MSSerial_PortName class and gathers the PortName text of
        /// instances whose InstanceName contains "USB Serial Port" into a local list.
        /// </summary>
        static void f1()
        {

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI",
                              "SELECT * FROM MSSerial_PortName");

            String[] portnames = SerialPort.GetPortNames();
            List<String> ports = new List<String>();

            foreach (ManagementObject queryObj in searcher.Get())
            {
                string s1 = "InstanceName: {0}" + queryObj.GetPropertyValue("InstanceName").ToString();
                string s2 = "PortName: {0}" + queryObj.GetPropertyValue("PortName").ToString();

                if (queryObj["InstanceName"].ToString().Contains("USB Serial Port"))
                    ports.Add(s2);
            }
        }
    }
}
