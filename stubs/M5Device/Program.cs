// Stand-in for the M5 "Renrorix" converter, which cannot be had here: a console program on
// 127.0.0.1 that answers the PC like the device does, on the command port (TCP 23,
// CommandServer) and the display (UDP, DisplayServer). Its command list and values come from
// commands.txt beside it; its files (TCP 10021, FileServer) live in the folder given by
// "--files DIR" (default: files beside it); BufferSamples answers the buffer commands. "--plug COMn" also plugs its USB cable: it writes the registry keys the
// FTDI driver writes for a present VID 0403/PID 6015 converter on that port. It runs until killed.
using System;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;

namespace M5Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            int plug = Array.IndexOf(args, "--plug");
            if (plug >= 0 && plug + 1 < args.Length)
                Plug(args[plug + 1]);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            CommandServer commands = new CommandServer(Path.Combine(dir, "commands.txt"));
            int files = Array.IndexOf(args, "--files");
            FileServer fileServer = new FileServer(files >= 0 && files + 1 < args.Length ? args[files + 1] : Path.Combine(dir, "files"));
            fileServer.Start(address);
            commands.Extra.Add(fileServer.Command);
            commands.Extra.Add(new BufferSamples().Command);
            commands.Start(address, 23);
            DisplayServer display = new DisplayServer();
            display.Start(address);
            Console.WriteLine("M5Device: commands on tcp " + address + ":23, files on tcp " + address + ":" + FileServer.DataPort + ", display on udp " + address + ":" + LibM5Display.usrM5Display.UdpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Plug(string port)
        {
            string instance = @"VID_0403+PID_6015+M5" + port.ToUpper() + @"\0000";
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + instance + @"\Device Parameters"))
                k.SetValue("PortName", port);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\FTDIBUS\Enum"))
                k.SetValue("M5" + port.ToUpper(), @"FTDIBUS\" + instance);
            Console.WriteLine("M5Device: USB converter plugged on " + port);
        }
    }
}
