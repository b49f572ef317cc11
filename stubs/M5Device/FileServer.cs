// Part of the M5 device stand-in (see Program.cs): the file transfer. FSEND=<path> and the
// RL*/RA* commands make a file of the device's folder ready ("FT DOWNLOAD READY [n]"), FRCVE=<name>
// gets ready to store one ("FT UPLOAD READY", a missing name is a parameter error); the data then
// flows on TCP 10021, and FTSTA tells the state: 150/151 busy, 226 done, 206 aborted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace M5Device
{
    public class FileServer
    {
        public const int DataPort = 10021;
        private readonly string _root;
        private readonly object _lock = new object();
        private readonly Dictionary<string, long> _lastRead = new Dictionary<string, long>();
        private byte[] _download;
        private string _upload;
        private string _status = "0:FT IDLE";
        private TcpListener _listener;

        public FileServer(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        public void Start(IPAddress address)
        {
            _listener = new TcpListener(address, DataPort);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "data" }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
        }

        /// <summary>
        /// The device path of today's file of a RL*/RA* command, like yyyy\MM\dd\EVENTS.TXT.
        /// </summary>
        public static string TodayFile(string mnemo)
        {
            string name;
            switch (mnemo.Substring(2))
            {
                case "EVT": name = "EVENTS.TXT"; break;
                case "EV2": name = "EVENTS2.TXT"; break;
                case "LDT": name = "DATA_LOG.CSV"; break;
                default: name = "STESTLOG.CSV"; break;
            }
            return DateTime.Now.ToString("yyyy\\\\MM\\\\dd\\\\") + name;
        }

        public string Command(string mnemo, string rest, int place)
        {
            lock (_lock)
            {
                switch (mnemo)
                {
                    case "FSEND":
                        return rest.StartsWith("=") ? Offer(rest.Substring(1).Trim(), false) : null;
                    case "RLEVT": case "RLEV2": case "RLLDT": case "RLSVD":
                        return Offer(TodayFile(mnemo), true);
                    case "RAEVT": case "RAEV2": case "RALDT": case "RASVD":
                        return Offer(TodayFile(mnemo), false);
                    case "FRCVE":
                        if (!rest.StartsWith("=")) return null;
                        if (rest.Substring(1).Trim() == "") return place + "," + CommandServer.ERR_PARAMETER;
                        _upload = Path.Combine(_root, Path.GetFileName(rest.Substring(1).Trim()));
                        _download = null;
                        _status = "151:FT UPLOADING";
                        return "FT UPLOAD READY";
                    case "FTSTA":
                        return place + "," + _status;
                }
                return null;
            }
        }

        // Makes the file (or, for "last", what was added since the last read) ready on the data port.
        private string Offer(string devicePath, bool sinceLastRead)
        {
            string path = Path.Combine(_root, devicePath.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(path)) return "FT FILE OPEN ERR";
            byte[] all = File.ReadAllBytes(path);
            long from = 0;
            if (sinceLastRead) _lastRead.TryGetValue(path, out from);
            if (from > all.Length) from = 0;
            if (all.Length - from <= 0) return "FT NULL SIZE";
            _download = new byte[all.Length - from];
            Array.Copy(all, from, _download, 0, _download.Length);
            _lastRead[path] = all.Length;
            _upload = null;
            _status = "150:FT DOWNLOADING";
            return "FT DOWNLOAD READY [" + _download.Length + "]";
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Transfer(c)) { IsBackground = true, Name = "transfer" }.Start();
            }
        }

        private void Transfer(TcpClient c)
        {
            byte[] download;
            string upload;
            lock (_lock)
            {
                download = _download;
                upload = _upload;
                _download = null;
                _upload = null;
            }
            bool ok = false;
            try
            {
                using (c)
                using (NetworkStream s = c.GetStream())
                {
                    if (download != null)
                    {
                        s.Write(download, 0, download.Length);
                        ok = true;
                    }
                    else if (upload != null)
                    {
                        using (FileStream f = new FileStream(upload + ".part", FileMode.Create))
                            s.CopyTo(f);
                        File.Copy(upload + ".part", upload, true);
                        File.Delete(upload + ".part");
                        ok = true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("data: " + e.Message);
            }
            if (download != null || upload != null)
                lock (_lock) _status = ok ? "226:FT TRANSFER COMPLETE" : "206:FT TRANSFER ABORTED";
        }
    }
}
