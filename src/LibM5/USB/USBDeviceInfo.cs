/*
 * Read-only record of one WMI USB device's DeviceID, PNPDeviceID and Description, set once by the
 * constructor through private setters. GetComPortList creates these from Win32_USBHub results and
 * uses DeviceID to match devices against FTDI registry entries.
 */
namespace LibM5.USB
{
    internal class USBDeviceInfo
    {
        private string m_DeviceID;
        private string m_PnpDeviceID;
        private string m_Description;

        public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            DeviceID = deviceID;
            PnpDeviceID = pnpDeviceID;
            Description = description;
        }

        public string DeviceID
        {
            get { return m_DeviceID; }
            private set { m_DeviceID = value; }
        }

        public string PnpDeviceID
        {
            get { return m_PnpDeviceID; }
            private set { m_PnpDeviceID = value; }
        }

        public string Description
        {
            get { return m_Description; }
            private set { m_Description = value; }
        }
    }
}
