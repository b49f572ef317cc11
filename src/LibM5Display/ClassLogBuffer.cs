/*
 * Collects UDP transmit and receive records in a rolling buffer and writes them as
 * semicolon-separated rows to CSV files under c:\temp\UDP. _thPush stamps each record with the
 * time since the previous record and keeps only the newest ten. _thPop builds a timestamped file
 * name, writes the header row with NewFile, and then appends the buffered rows with _save, which
 * empties the buffer. _thPush and _save share the buffer and the last tick under _lockObj. PrintFD
 * turns one record into a row with fixed slot columns for video frames, the keyboard frame and the
 * timing frame.
 */
using LibM5Display.My;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace LibM5Display
{
    public class ClassLogBuffer
    {
        public const bool EXECUTELOG = false;
        /// <summary>
        /// Limit on buffered records. Because _thPush drops the oldest record beyond it, one _save
        /// writes at most ten rows.
        /// </summary>
        public const int NmaxLineSave = 10;
        /// <summary>
        /// Folder that NewFile and _save combine with the file name before writing.
        /// </summary>
        private const string Path = @"c:\temp\UDP";
        private const string PathBuff = @"c:\temp\UDP\buffer";
        private const bool Esegui = true;
        private object _lockObj;
        /// <summary>
        /// Tick of the previously pushed record. It starts at 0, so the first record's dtTick
        /// equals its own tick.
        /// </summary>
        private double _lastTick;

        /// <summary>
        /// dati rx tx
        /// </summary>
        public class classDataLog
        {

            public enum enumTipoUdp
            {
                Tx = 0,
                Rx = 1
            }

            /// <summary>
            /// Frames carried by one packet. PrintFD places each frame in a column chosen by its
            /// kind or by its frame_num.
            /// </summary>
            public List<usrM5Display.classUdp_frame> listUdp_frame;
            public int npack;
            public double tick;
            public int nbytesLetti;
            public string dtms;
            public enumTipoUdp TipoUdp;
            /// <summary>
            /// Set by _thPush to this record's tick minus the previous record's tick. It is printed
            /// with one decimal under the dt [ms] header.
            /// </summary>
            public double dtTick;
            /// <summary>
            /// Text appended at the end of the row for both Tx and Rx records.
            /// </summary>
            public string checkFrame;

            public classDataLog()
            {
                listUdp_frame = new List<usrM5Display.classUdp_frame>();
                npack = 0;
                dtTick = 0;
                checkFrame = "";
            }
        }

        private List<classDataLog> _listLog;


        /// <summary>
        /// The H format gives hours without a leading zero below ten, so 9:07:05 becomes 9.07.05.
        /// Dots separate the time parts because Windows file names cannot contain colons.
        /// </summary>
        public string CreateNomeFile(DateTime d)
        {
            try
            {
                string nomeFile = "UDP_" + Strings.Format(d, "dd-MM-yyyy") + "_" + Strings.Format(d, "H.mm.ss") + ".csv";
                return nomeFile;
            }
            catch (Exception ex)
            {
            }

            // Reached only if formatting throws, in which case the caller gets null.
            return default;
        }



        /// <summary>
        /// Snapshot of a raw receive buffer, the byte counts reported with it, and the time the
        /// snapshot was made.
        /// </summary>
        public class classBuffUdpLog
        {
            public List<byte> buff;
            public DateTime dataOra;
            public double dt;
            public int BytesUDPDisponibili;
            public int nbytesLetti;
            public bool ReceivedAllBytes;

            /// <summary>
            /// Fields get defaults before the try block, so if AddRange throws on a null buffUpsRx,
            /// the object still has an empty buff and zero counts, and dt keeps its default of 0.
            /// </summary>
            public classBuffUdpLog(byte[] buffUpsRx, double dt, int BytesUDPDisponibili, int nbytesLetti, bool ReceivedAllBytes)
            {
                buff = new List<byte>();
                this.BytesUDPDisponibili = 0;
                this.nbytesLetti = 0;
                this.ReceivedAllBytes = false;
                try
                {
                    dataOra = DateAndTime.Now;
                    buff = new List<byte>();
                    buff.AddRange(buffUpsRx);
                    this.BytesUDPDisponibili = BytesUDPDisponibili;
                    this.dt = dt;
                    this.nbytesLetti = nbytesLetti;
                    this.ReceivedAllBytes = ReceivedAllBytes;
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Unlike CreateNomeFile, this uses HH, so hours always have two digits, for example
            /// 09.07.05.
            /// </summary>
            public static string GetNomeFile(DateTime d)
            {
                try
                {
                    string nomeFile = "buffUDP_" + Strings.Format(d, "dd-MM-yyyy") + "_" + Strings.Format(d, "HH.mm.ss") + ".csv";
                    return nomeFile;
                }
                catch (Exception ex)
                {
                }

                return default;
            }

            public static void SaveBuffUdp(List<classBuffUdpLog> buffList)
            {
                try
                {
                }
                catch (Exception ex)
                {
                }
            }
        }

        public void Add(classDataLog.enumTipoUdp TipoUdp, int npack, double tick, List<usrM5Display.classUdp_frame> list, int nbytesLetti, string dtms, ref usrM5Display.classCheckFrame checkFrame)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassLogBuffer.Add", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// o must be a classDataLog. Any other value makes the cast throw, and the catch drops the
        /// record without notice.
        /// </summary>
        private void _thPush(object o)
        {
            try
            {
                var p = (classDataLog)o;
                lock (_lockObj)
                {
                    // The difference is taken inside the lock, so it follows the order in which
                    // pushes acquire the lock. For example, ticks 1000 and then 1250 give the
                    // second record a dtTick of 250.
                    p.dtTick = p.tick - _lastTick;
                    _lastTick = p.tick;
                    _listLog.Add(p);
                    // One Add can push the count at most one past the limit, so a single
                    // RemoveAt(0) keeps the ten newest records.
                    if (_listLog.Count > NmaxLineSave)
                        _listLog.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// o must convert to a date, which names the file. NewFile writes the header before _save
        /// appends the rows, so the header comes first in a new file.
        /// </summary>
        private void _thPop(object o)
        {
            try
            {
                var d = Conversions.ToDate(o);
                string n = CreateNomeFile(d);
                NewFile(d, n);
                var sw = new Stopwatch();
                sw.Reset();
                sw.Start();
                _save(n);
                sw.Reset();
                sw.Start();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rows are built and the buffer is cleared inside one lock, so a record pushed during the
        /// save goes to the next save instead of being written twice or lost. The file write
        /// happens after the lock is released. Passing true appends to the file NewFile started,
        /// and an empty buffer appends an empty string.
        /// </summary>
        private void _save(string NomeFile)
        {
            try
            {
                var sb = new StringBuilder();
                string path = LibM5Display.My.MyProject.Computer.FileSystem.CombinePath(Path, NomeFile);
                lock (_lockObj)
                {
                    if (_listLog.Count > 0)
                    {
                        int loopTo = _listLog.Count - 1;
                        for (int idx = 0; idx <= loopTo; idx++)
                            sb.Append(PrintFD(_listLog[idx]));
                        _listLog.Clear();
                    }
                }

                LibM5Display.My.MyProject.Computer.FileSystem.WriteAllText(path, sb.ToString(), true);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Column titles start in the order PrintFD writes: five fixed fields, slots F_00 to F_15,
        /// then the keyboard and timing slots, followed by the Req columns that precede checkFrame
        /// in a row.
        /// </summary>
        private string header()
        {
            try
            {
                string s = "type[Tx/Rx]; n pack;  tick [sec];  dt [ms]; n bytes;  ";
                for (int i = 0; i <= 15; i++)
                {
                    if (i == 0)
                        s += "F_" + Strings.Format(i, "00") + " [num:ReqType:BL];";
                    else
                        s += "F_" + Strings.Format(i, "00") + ";";
                }

                s = s + "Kyeboard [K:ReqType:BL]; Timing [T:Tx/Rx:ReqType:DL:BL];Req type;";
                for (int i = 0; i <= 15; i++)
                    s = s + "Req Fvid_" + Strings.Format(i, "00") + ";";
                s = s + "Req kbd;  Req timing";
                s = s + "\r\n";
                return s;
            }
            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// For each frame, builds one cell and records its slot in l at the same index. Keyboard
        /// frames take slot 16, timing frames slot 17, and other frames their frame_num. The row
        /// then walks slots 0 to 17, so each cell lands under its header column whatever the order
        /// of the frames. When two frames share a slot, ExistIndex finds only the first, and the
        /// other is not printed.
        /// </summary>
        private StringBuilder PrintFD(classDataLog p)
        {
            try
            {
                var l = new List<int>();
                var listsb = new List<StringBuilder>();
                int loopTo = p.listUdp_frame.Count - 1;
                for (int idx = 0; idx <= loopTo; idx++)
                {
                    var sb = new StringBuilder();

                    // A frame flagged as keyboard is treated as keyboard even if its timing flag
                    // is also set.
                    if (p.listUdp_frame[idx].kbd_data)
                    {
                        l.Add(16);
                        sb.Append("K");
                        sb.Append(':');
                        sb.Append(p.listUdp_frame[idx].req_type.ToString());
                        sb.Append(':');
                        sb.Append(Strings.Format(p.listUdp_frame[idx].blk_len, "000"));
                        sb.Append(";");
                    }
                    else if (p.listUdp_frame[idx].interfaceTimingRequest)
                    {
                        l.Add(17);
                        sb.Append("T");
                        sb.Append(':');
                        sb.Append(p.TipoUdp.ToString());
                        sb.Append(":");
                        sb.Append(p.listUdp_frame[idx].req_type.ToString());
                        sb.Append(':');
                        sb.Append(Strings.Format(p.listUdp_frame[idx].d_len, "000"));
                        sb.Append(':');
                        sb.Append(Strings.Format(p.listUdp_frame[idx].blk_len, "00"));
                        sb.Append(";");
                    }
                    else
                    {
                        l.Add(p.listUdp_frame[idx].frame_num);
                        sb.Append(Strings.Format(p.listUdp_frame[idx].frame_num, "00"));
                        sb.Append(':');
                        sb.Append(p.listUdp_frame[idx].req_type.ToString());
                        sb.Append(':');
                        sb.Append(Strings.Format(p.listUdp_frame[idx].blk_len, "000"));
                        sb.Append(";");

                    }

                    listsb.Add(sb);
                }

                var fsb = new StringBuilder();
                fsb.Append(p.TipoUdp.ToString());
                fsb.Append(";");
                fsb.Append(Strings.Format(p.npack, "00"));
                fsb.Append(";");
                // Tick is divided by 1000 to match the tick [sec] header, so 12345 prints as
                // 12.345.
                fsb.Append(Strings.Format(p.tick / 1000d, "0.000"));
                fsb.Append(";");
                fsb.Append(Strings.Format(p.dtTick, "0.0"));
                fsb.Append(";");
                fsb.Append(p.nbytesLetti.ToString());
                fsb.Append(";");

                // quadri video, kbd, interfaceTiming
                // Each slot column holds the cell of its frame, or stays empty. Example: frames at
                // slots 3 and 16 give ";;;" then the slot 3 cell, twelve ";" and the slot 16 cell.
                for (int j = 0; j <= 17; j++)
                {
                    int i = ExistIndex(l, j);
                    if (i >= 0)
                        fsb.Append(listsb[i]);
                    else
                        fsb.Append(";");
                }

                if (p.TipoUdp == classDataLog.enumTipoUdp.Tx)
                    fsb.Append(p.checkFrame);
                if (p.TipoUdp == classDataLog.enumTipoUdp.Rx)
                    fsb.Append(p.checkFrame);
                fsb.Append("\r");
                fsb.Append("\n");
                return fsb;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassLogBuffer.PrintFD", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached after the error box is shown, and the caller gets null instead of a row.
            return default;
        }

        /// <summary>
        /// Maps true to "1" and false to "0".
        /// </summary>
        private string GetBool(bool val)
        {
            try
            {
                if (val == true)
                    return "1";
                return "0";
            }
            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// Linear search that returns the position of the first entry equal to idx, or -1 if there
        /// is none. PrintFD uses that position to pick the matching cell from listsb.
        /// </summary>
        private int ExistIndex(List<int> l, int idx)
        {
            try
            {
                int loopTo = l.Count - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    if (l[i] == idx)
                    {
                        return i;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// The header is appended rather than written over existing content, so reusing a name that
        /// already exists puts a second header inside the file. On failure it shows the error and
        /// returns false.
        /// </summary>
        public bool NewFile(DateTime d, string nomefile)
        {
            try
            {
                string path = LibM5Display.My.MyProject.Computer.FileSystem.CombinePath(Path, nomefile);
                LibM5Display.My.MyProject.Computer.FileSystem.WriteAllText(path, header(), true);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Create new file log UDP", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return default;
        }

        /// <summary>
        /// The lock object and the buffer are created here because _thPush and _save use them
        /// without checking for null.
        /// </summary>
        public ClassLogBuffer()
        {
            _lockObj = new object();
            _lastTick = 0d;
            _listLog = new List<classDataLog>();
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        public void StartSaveLastLines(DateTime d)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes s to TopMostMessageBox.ShowNoBlock with an empty caption and an information icon.
        /// </summary>
        public static void PrintMsg(string desc, string s)
        {
            try
            {
                TopMostMessageBox.ShowNoBlock(s, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
