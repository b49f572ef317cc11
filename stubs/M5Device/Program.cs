// Stand-in for the M5 "Renrorix" converter, which cannot be had here: a console program on
// 127.0.0.1 that answers the PC's display requests (UDP) like the device. It runs until its
// standard input closes or it is killed.
using System;
using System.Net;
using System.Threading;

namespace M5Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            DisplayServer display = new DisplayServer();
            display.Start(address);
            Console.WriteLine("M5Device: display on udp " + address + ":" + LibM5Display.usrM5Display.UdpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
