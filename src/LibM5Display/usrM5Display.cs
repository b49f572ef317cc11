using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace LibM5Display
{
    /// <summary>
    /// The converter's screen. A worker thread polls the device over UDP (port UdpPort, layout in
    /// classUdp_frame), carries the pending touch-pad key in each request and draws the reply in
    /// PictureBoxDisplay1 with the foreground/background colour tables.
    /// </summary>
    public class usrM5Display : UserControl
    {
        public const int UdpPort = 10020;
        public const byte FRAME_KBD = 16;
        public const byte FRAME_TIMING = 17;
        public const int NVIDEOFRAMES = 16;
        public const byte REQ_REQUEST = 0;
        public const byte REQ_REPLY = 1;
        private const int POLL_MS = 100;

        public delegate void TimeoutUdpDisplayEventHandler(double elapsedSec, bool ReconnectPPPseTimeoutUdp);
        public event TimeoutUdpDisplayEventHandler TimeoutUdpDisplay;
        public delegate void DisplayLogRasEventHandler(string desc);
        public event DisplayLogRasEventHandler DisplayLogRas;

        public Color[] afObjColorForeground = new Color[16];
        public Color[] afObjColorBackground = new Color[8];
        public PictureBox PictureBoxDisplay1 { get; set; }

        private ClassGestioneTasti _tasti = new ClassGestioneTasti();
        private ClassLogBuffer _logBuffer = new ClassLogBuffer();
        private string _ip = "";
        private Thread _th;
        private volatile bool _stop;
        private UdpClient _udp;
        private int _nFrameReaden;
        private Bitmap _lastBmp;
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// One sub-frame of a display datagram: a 6-byte header (frame_num, req_type, blk_len and
        /// d_len big-endian 16 bit) then d_len data bytes. Frames 0..15 are the horizontal video
        /// strips, 16 the keyboard, 17 the timing echo.
        /// </summary>
        public class classUdp_frame
        {
            public byte frame_num;
            public byte req_type;
            public int blk_len;
            public int d_len;
            public bool kbd_data;
            public bool interfaceTimingRequest;
            public byte[] data = new byte[0];

            public classUdp_frame(byte frame_num, byte req_type, int blk_len, byte[] data)
            {
                this.frame_num = frame_num;
                this.req_type = req_type;
                this.blk_len = blk_len;
                this.data = data ?? new byte[0];
                this.d_len = this.data.Length;
                kbd_data = frame_num == FRAME_KBD;
                interfaceTimingRequest = frame_num == FRAME_TIMING;
            }

            public static byte[] ToBytes(List<classUdp_frame> frames)
            {
                List<byte> b = new List<byte>();
                foreach (classUdp_frame f in frames)
                {
                    b.Add(f.frame_num);
                    b.Add(f.req_type);
                    b.Add((byte)(f.blk_len >> 8));
                    b.Add((byte)f.blk_len);
                    b.Add((byte)(f.data.Length >> 8));
                    b.Add((byte)f.data.Length);
                    b.AddRange(f.data);
                }
                return b.ToArray();
            }

            /// <summary>
            /// Reads the sub-frames of a datagram; a truncated last one is dropped.
            /// </summary>
            public static List<classUdp_frame> Parse(byte[] b, int count)
            {
                List<classUdp_frame> l = new List<classUdp_frame>();
                int i = 0;
                while (i + 6 <= count)
                {
                    int dlen = (b[i + 4] << 8) | b[i + 5];
                    if (i + 6 + dlen > count) break;
                    byte[] data = new byte[dlen];
                    Array.Copy(b, i + 6, data, 0, dlen);
                    l.Add(new classUdp_frame(b[i], b[i + 1], (b[i + 2] << 8) | b[i + 3], data));
                    i += 6 + dlen;
                }
                return l;
            }
        }

        /// <summary>
        /// What a reply held: how many video strips and whether the timing echo came back.
        /// </summary>
        public class classCheckFrame
        {
            public int nVideo;
            public bool timing;

            public override string ToString()
            {
                return "video " + nVideo + "/" + NVIDEOFRAMES + (timing ? " timing" : "");
            }
        }

        public usrM5Display()
        {
            Bitmap screen = My.Resources.Resources.Display_256_128;
            _width = screen.Width;
            _height = screen.Height;
            PictureBoxDisplay1 = new PictureBox();
            PictureBoxDisplay1.Name = "PictureBoxDisplay1";
            PictureBoxDisplay1.Dock = DockStyle.Fill;
            PictureBoxDisplay1.SizeMode = PictureBoxSizeMode.Zoom;
            PictureBoxDisplay1.BackColor = Color.Black;
            PictureBoxDisplay1.Image = screen;
            Controls.Add(PictureBoxDisplay1);
            Name = "usrM5Display";
            Size = new Size(_width * 2, _height * 2);

            LoadDefaultColors();
            ClassImpostazioniColori imp = new ClassImpostazioniColori();
            imp.LoadDisplayForeColors(afObjColorForeground);
            imp.LoadDisplayBackColors(afObjColorBackground);
            PictureBox p = PictureBoxDisplay1;
            imp.LoadBackPanelColors(ref p);
        }

        public bool RasLogEnabled
        {
            get { return My.MySettings.Default.enableLogRas; }
        }

        public string RasLogPath
        {
            get { return My.MySettings.Default.pathRasLog; }
        }

        public int GetNframeReaden
        {
            get { return _nFrameReaden; }
        }

        public void LoadDefaultColors()
        {
            Color[] vga = { Color.Black, Color.Navy, Color.Green, Color.Teal, Color.Maroon, Color.Purple, Color.Olive, Color.Silver,
                            Color.Gray, Color.Blue, Color.Lime, Color.Cyan, Color.Red, Color.Magenta, Color.Yellow, Color.White };
            // Foreground entry 0, the usual text colour, is white; the others and the background
            // follow the 16-colour VGA palette.
            for (int i = 0; i < afObjColorForeground.Length; i++)
                afObjColorForeground[i] = i == 0 ? Color.White : vga[i];
            for (int i = 0; i < afObjColorBackground.Length; i++)
                afObjColorBackground[i] = vga[i];
        }

        public void SetColorPanelDisplay(Color c)
        {
            PictureBoxDisplay1.BackColor = c;
        }

        public void MemorizzaM5IP(string ip)
        {
            _ip = ip;
        }

        /// <summary>
        /// Queues a key; the next request carries it to the device (a newer key replaces it).
        /// </summary>
        public void setValTasti(byte vfByteKeyMSB, byte vfByteKeyLSB)
        {
            _tasti.Add(vfByteKeyMSB, vfByteKeyLSB);
        }

        public void StartTh(string caller)
        {
            try
            {
                OnDisplayLogRas("Display start (" + caller + ") " + _ip + ":" + UdpPort);
                if (_th != null && _th.IsAlive)
                    return;
                _stop = false;
                _nFrameReaden = 0;
                _th = new Thread(thDisplay);
                _th.IsBackground = true;
                _th.Name = "usrM5Display";
                _th.Start();
            }
            catch (Exception ex)
            {
                OnDisplayLogRas("Display StartTh: " + ex.Message);
            }
        }

        public void StopTh()
        {
            try
            {
                _stop = true;
                CloseUdp();
                Thread th = _th;
                if (th != null && th != Thread.CurrentThread)
                    th.Join(2000);
                OnDisplayLogRas("Display stop, frames read: " + _nFrameReaden);
            }
            catch (Exception ex)
            {
                OnDisplayLogRas("Display StopTh: " + ex.Message);
            }
        }

        private void CloseUdp()
        {
            UdpClient u = _udp;
            _udp = null;
            if (u != null)
                u.Close();
        }

        private void OnDisplayLogRas(string desc)
        {
            DisplayLogRasEventHandler h = DisplayLogRas;
            if (h != null)
                h(desc);
        }

        private void thDisplay()
        {
            DateTime lastFrame = DateTime.Now;
            int npack = 0;
            while (!_stop)
            {
                try
                {
                    if (_udp == null)
                    {
                        UdpClient u = new UdpClient();
                        u.Client.ReceiveTimeout = 1000;
                        u.Connect(IPAddress.Parse(_ip), UdpPort);
                        _udp = u;
                    }
                    npack++;
                    List<classUdp_frame> tx = CreaRichiesta();
                    classCheckFrame check = new classCheckFrame();
                    double tick = Environment.TickCount;
                    byte[] req = classUdp_frame.ToBytes(tx);
                    _udp.Send(req, req.Length);
                    _logBuffer.Add(ClassLogBuffer.classDataLog.enumTipoUdp.Tx, npack, tick, tx, req.Length, "", ref check);

                    IPEndPoint ep = null;
                    byte[] rx = _udp.Receive(ref ep);
                    List<classUdp_frame> frames = classUdp_frame.Parse(rx, rx.Length);
                    string dtms = Disegna(frames, check) + " ms";
                    _logBuffer.Add(ClassLogBuffer.classDataLog.enumTipoUdp.Rx, npack, Environment.TickCount, frames, rx.Length, dtms, ref check);
                    if (check.nVideo == NVIDEOFRAMES)
                    {
                        Interlocked.Increment(ref _nFrameReaden);
                        lastFrame = DateTime.Now;
                    }
                }
                catch (Exception)
                {
                    // No reply in time, or the device is not there (yet): ask again.
                    if (_stop) break;
                }

                double elapsed = (DateTime.Now - lastFrame).TotalSeconds;
                if (My.MySettings.Default.EnableTimeoutUdp && elapsed >= My.MySettings.Default.TimeoutUdpSec)
                {
                    lastFrame = DateTime.Now;
                    bool reconnect = My.MySettings.Default.ReconnectPPPseTimeoutUdp;
                    OnDisplayLogRas("Display: no frame for " + elapsed.ToString("0.0") + " sec");
                    // Raised on a pool thread: a handler may stop this display.
                    ThreadPool.QueueUserWorkItem(o => TimeoutUdpDisplay?.Invoke(elapsed, reconnect));
                }
                Thread.Sleep(POLL_MS);
            }
            CloseUdp();
        }

        /// <summary>
        /// A request: every video strip, the pending key (0,0 = none) and the timing frame with
        /// this PC's tick, which the device echoes.
        /// </summary>
        private List<classUdp_frame> CreaRichiesta()
        {
            List<classUdp_frame> l = new List<classUdp_frame>();
            for (byte i = 0; i < NVIDEOFRAMES; i++)
                l.Add(new classUdp_frame(i, REQ_REQUEST, 0, null));
            ClassGestioneTasti.classkey k = _tasti.Get() ?? new ClassGestioneTasti.classkey(0, 0);
            l.Add(new classUdp_frame(FRAME_KBD, REQ_REQUEST, 1, new byte[] { k.vfByteKeyMSB, k.vfByteKeyLSB }));
            l.Add(new classUdp_frame(FRAME_TIMING, REQ_REQUEST, 1, BitConverter.GetBytes(Environment.TickCount)));
            return l;
        }

        /// <summary>
        /// Draws the video strips of a reply: each byte is a pixel, bit 7 lit with the foreground
        /// colour of bits 0-3, else the background colour of bits 4-6. Returns the round trip in ms.
        /// </summary>
        private int Disegna(List<classUdp_frame> frames, classCheckFrame check)
        {
            int dtms = -1;
            int rows = _height / NVIDEOFRAMES;
            int[] argb = new int[_width * _height];
            foreach (classUdp_frame f in frames)
            {
                if (f.req_type != REQ_REPLY) continue;
                if (f.interfaceTimingRequest && f.d_len == 4)
                {
                    check.timing = true;
                    dtms = Environment.TickCount - BitConverter.ToInt32(f.data, 0);
                }
                else if (f.frame_num < NVIDEOFRAMES && f.d_len == rows * _width)
                {
                    check.nVideo++;
                    int start = f.frame_num * rows * _width;
                    for (int i = 0; i < f.d_len; i++)
                    {
                        byte px = f.data[i];
                        Color c = (px & 0x80) != 0 ? afObjColorForeground[px & 0x0F] : afObjColorBackground[(px >> 4) & 0x07];
                        argb[start + i] = c.ToArgb();
                    }
                }
            }
            if (check.nVideo == NVIDEOFRAMES)
            {
                Bitmap bmp = new Bitmap(_width, _height, PixelFormat.Format32bppArgb);
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(argb, 0, bd.Scan0, argb.Length);
                bmp.UnlockBits(bd);
                classSafe.Image(bmp, PictureBoxDisplay1);
                if (_lastBmp != null)
                    _lastBmp.Dispose();
                _lastBmp = bmp;
            }
            return dtms;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                StopTh();
            base.Dispose(disposing);
        }
    }
}
