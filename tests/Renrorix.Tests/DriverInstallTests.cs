/*
 * Writes FTDI converter keys into HKLM by hand and checks that GetFTDI6015Plugged lists each port
 * installed under product 6015. It marks as plugged only those whose serial has an instance value
 * under Services\FTDIBUS\Enum. PlugFtdi and UnplugFtdi are also used by the link tests. Writing
 * under HKLM needs administrator rights.
 */
using System.Linq;
using LibM5DriverInstall;
using Microsoft.Win32;
using Xunit;

namespace Renrorix.Tests
{
    public class DriverInstallTests
    {
        // Writes the keys the FTDI driver writes for one converter: its port under Enum\FTDIBUS and,
        // when present, its instance under Services\FTDIBUS\Enum.
        internal static void PlugFtdi(string serial, string port, bool present)
        {
            // The key name joins vendor, product and serial: serial TSTA0001 gives
            // VID_0403+PID_6015+TSTA0001.
            string vidpid = "VID_0403+PID_6015+" + serial;
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + vidpid + @"\0000\Device Parameters"))
                k.SetValue("PortName", port);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\FTDIBUS\Enum"))
            {
                // A present converter gets an instance value naming its Enum path; for an absent
                // one the value is removed, and false stops DeleteValue from throwing when the
                // value was never there.
                if (present)
                    k.SetValue(serial, @"FTDIBUS\" + vidpid + @"\0000");
                else
                    k.DeleteValue(serial, false);
            }
        }

        internal static void UnplugFtdi(string serial)
        {
            // Both deletes pass false, so unplugging a serial that was never plugged does not
            // throw.
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\VID_0403+PID_6015+" + serial, false);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\FTDIBUS\Enum"))
                k.DeleteValue(serial, false);
        }

        [Fact]
        public void GetFTDI6015PluggedListsInstalledPortsAndWhichArePresent()
        {
            PlugFtdi("TSTA0001", "COM41", true);
            PlugFtdi("TSTA0002", "COM42", false);
            // Product 6001 rather than 6015, so this port must be left out of the list.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\VID_0403+PID_6001+TSTA0003\0000\Device Parameters"))
                k.SetValue("PortName", "COM43");
            try
            {
                var ports = new ClassMdmInstall(null).GetFTDI6015Plugged();
                Assert.True(ports.Single(p => p.Name == "COM41").Plugged);
                Assert.False(ports.Single(p => p.Name == "COM42").Plugged);
                Assert.DoesNotContain(ports, p => p.Name == "COM43");
            }
            finally
            {
                // The keys are removed even when an assertion fails, since HKLM keeps them after
                // the test ends.
                UnplugFtdi("TSTA0001");
                UnplugFtdi("TSTA0002");
                Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\VID_0403+PID_6001+TSTA0003", false);
            }
        }
    }
}
