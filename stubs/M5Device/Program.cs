// Stand-in for the M5 "Renrorix" converter, which cannot be had here: a console program on
// 127.0.0.1 that answers the PC like the device does, on the command port (TCP 23,
// CommandServer) and the display (UDP, DisplayServer). Its command list and values come from
// commands.txt beside it. It runs until killed.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace M5Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            CommandServer commands = new CommandServer(Path.Combine(dir, "commands.txt"));
            commands.Start(address, 23);
            DisplayServer display = new DisplayServer();
            display.Start(address);
            Console.WriteLine("M5Device: commands on tcp " + address + ":23, display on udp " + address + ":" + LibM5Display.usrM5Display.UdpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
