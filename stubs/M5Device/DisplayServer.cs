// Part of the M5 device stand-in (see Program.cs): the display side. It keeps a screen of eight
// menu rows, moves the highlight and the row values with the keys it receives, and answers each
// display request with the screen in the frame layout of LibM5Display.usrM5Display.classUdp_frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LibM5Display;
using Frame = LibM5Display.usrM5Display.classUdp_frame;

namespace M5Device
{
    public class DisplayServer
    {
        public const int Width = 256, Height = 128, Rows = 8, MaxValue = 15;
        public const byte KeyUp = 1, KeyRight = 2, KeyEnter = 3, KeyDown = 4, KeyLeft = 5, KeyEsc = 6;

        private readonly object _lock = new object();
        private readonly int[] _values = new int[Rows];
        private int _cursor;
        private UdpClient _udp;

        public int Cursor { get { lock (_lock) return _cursor; } }

        public void Start(IPAddress address)
        {
            _udp = new UdpClient(new IPEndPoint(address, usrM5Display.UdpPort));
            new Thread(Loop) { IsBackground = true, Name = "display" }.Start();
        }

        public void Stop()
        {
            _udp?.Close();
        }

        private void Loop()
        {
            while (true)
            {
                try
                {
                    IPEndPoint from = null;
                    byte[] rx = _udp.Receive(ref from);
                    List<Frame> reply = Answer(Frame.Parse(rx, rx.Length));
                    byte[] tx = Frame.ToBytes(reply);
                    _udp.Send(tx, tx.Length, from);
                }
                catch (ObjectDisposedException) { return; }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.Interrupted || e.SocketErrorCode == SocketError.OperationAborted) { return; }
                catch (SocketException) { }
                catch (Exception e) { Console.WriteLine("display: " + e.Message); }
            }
        }

        private List<Frame> Answer(List<Frame> request)
        {
            List<Frame> reply = new List<Frame>();
            foreach (Frame f in request)
            {
                if (f.kbd_data && f.d_len == 2)
                    Key(f.data[0], f.data[1]);
            }
            byte[] screen = Render();
            int strip = Width * Height / usrM5Display.NVIDEOFRAMES;
            foreach (Frame f in request)
            {
                if (f.interfaceTimingRequest)
                    reply.Add(new Frame(f.frame_num, usrM5Display.REQ_REPLY, f.blk_len, f.data));
                else if (!f.kbd_data && f.frame_num < usrM5Display.NVIDEOFRAMES)
                {
                    byte[] data = new byte[strip];
                    Array.Copy(screen, f.frame_num * strip, data, 0, strip);
                    reply.Add(new Frame(f.frame_num, usrM5Display.REQ_REPLY, Height / usrM5Display.NVIDEOFRAMES, data));
                }
            }
            return reply;
        }

        public void Key(byte msb, byte lsb)
        {
            lock (_lock)
            {
                switch (lsb)
                {
                    case KeyUp: _cursor = (_cursor + Rows - 1) % Rows; break;
                    case KeyDown: _cursor = (_cursor + 1) % Rows; break;
                    case KeyRight: _values[_cursor] = Math.Min(MaxValue, _values[_cursor] + 1); break;
                    case KeyLeft: _values[_cursor] = Math.Max(0, _values[_cursor] - 1); break;
                    case KeyEnter: _values[_cursor] = MaxValue; break;
                    case KeyEsc: _cursor = 0; break;
                }
            }
        }

        /// <summary>
        /// One byte a pixel: bit 7 lit with foreground colour bits 0-3, else background bits 4-6.
        /// Row r is a band of unlit background r, with a bar of its value's length lit in
        /// foreground r+1; the highlighted row is framed in foreground 0.
        /// </summary>
        public byte[] Render()
        {
            byte[] s = new byte[Width * Height];
            int rowH = Height / Rows;
            lock (_lock)
            {
                for (int y = 0; y < Height; y++)
                {
                    int r = y / rowH, ry = y % rowH;
                    for (int x = 0; x < Width; x++)
                    {
                        byte px = (byte)((r & 0x07) << 4);
                        bool frame = r == _cursor && (ry < 2 || ry >= rowH - 2 || x < 2 || x >= Width - 2);
                        if (frame)
                            px = 0x80;
                        else if (ry >= 4 && ry < rowH - 4 && x >= 8 && x < 8 + _values[r] * 16)
                            px = (byte)(0x80 | ((r + 1) & 0x0F));
                        s[y * Width + x] = px;
                    }
                }
            }
            return s;
        }
    }
}
