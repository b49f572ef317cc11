/*
 * Drives one Windows RAS dial-up link through DotRas with a background state machine:
 * StateMachineThread dials the phonebook entry in ConnectionName, waits for the link, hangs up,
 * and reconnects or shuts down according to Status. Callers mostly ask for work by writing Status
 * through CambiaStato, directly or through helpers such as StartDisconnectRas,
 * StartWaitRestartRasThread and disposeTh, and the loop carries it out. Watcher events and the
 * hang-up path set and clear _RasIsConnected, which the loop polls through IsConnected. On connect
 * it starts the display and ClassConnM5 threads, and on loss it stops them. PrintLog feeds
 * ClassLogRas, which writes queued lines in stamp order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using DotRas;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Management;
using Microsoft.Win32.SafeHandles;
using LibM5Display;
using LibCtrl;
using LibMsgBox;
using LibConnectionType;
using LibPaths;

namespace LibM5
{
    // Gestione non nativa per windows ras
    // Connessione e disconnessione tramite thread paralleli
    public class ClassConnRas
    {
        /// <summary>
        /// Raised by the state machine in WaitConnect once IsConnected turns true. That code runs
        /// on a thread-pool thread, so handlers that touch controls must marshal to the UI thread
        /// themselves.
        /// </summary>
        public delegate void ConnectedEventHandler();
        private ConnectedEventHandler ConnectedEvent;
        /// <summary>
        /// Raised from watcher_Disconnected after the connected flag has been cleared. The
        /// constructor subscribes ClassConnRas_Disconnected, whose body is empty.
        /// </summary>
        public delegate void DisconnectedEventHandler();
        private DisconnectedEventHandler DisconnectedEvent;

        public event ConnectedEventHandler Connected
        {
            add { ConnectedEvent += value; }
            remove { ConnectedEvent -= value; }
        }

        #region "Declare"
        /// <summary>
        /// Folder that GetPhoneBookPathLibra combines with "M5_L&lt;line&gt;.pbk" to build the
        /// Libra phonebook path.
        /// </summary>
        public const string PhoneBookPathLibra = "\\\\plantserver.example\\Plant\\Configurazione\\Configurations\\Impostazioni Sistema\\";
        /// <summary>
        /// Folder of the RD phonebooks; GetPhoneBookPath builds their names as
        /// "M5_&lt;impianto&gt;.pbk" from a literal with this same prefix.
        /// </summary>
        public const string PhoneBookPathRD = "\\\\plantserver.example\\Impianti\\Configurazione\\Configurations\\Impostazioni Sistema\\";
        /// <summary>
        /// Supplies TipoCon and PhoneBookFile, which NomeRasPhoneByPcName uses when the machine
        /// name does not pick a phonebook.
        /// </summary>
        private ClassConnection _connType;
        /// <summary>
        /// Line number inserted into the Libra phonebook name; for example "3" gives M5_L3.pbk.
        /// </summary>
        private string NlineaLibra;
        /// <summary>
        /// Backing field of the dialer property. Connetti rebuilds it when it is null, and the
        /// generic failure path in Connetti disposes it and sets it to null.
        /// </summary>
        DotRas.RasDialer _dialer;
        /// <summary>
        /// Handle returned by the latest Dial. MemorizzaIndirizziIp and getInfo look the active
        /// connection up by it, and HangUp closes and disposes it.
        /// </summary>
        public DotRas.RasHandle handle;
        /// <summary>
        /// Phonebook entry to dial and hang up. SetEntry replaces it, and the new value is used
        /// from the next Connetti or HangUp.
        /// </summary>
        private string ConnectionName;
        /// <summary>
        /// Used as SynchronizingObject for the dialer and the watcher, so their events are
        /// marshalled onto this form's thread.
        /// </summary>
        private Form formmain;
        /// <summary>
        /// Created on the first Connetti and reused afterwards. Its events write _RasIsConnected.
        /// The generic failure path in Connetti disposes it and sets it to null, so the next dial
        /// builds a new one.
        /// </summary>
        public RasConnectionWatcher watcher;
        private RasConnection connection;
        /// <summary>
        /// _ledStatusRas shows the state-machine caption and colour. _ledEventRas is toggled on
        /// every dialer event so that repeated events show as blinks.
        /// </summary>
        private ClassLedCircle _ledStatusRas;
        private ClassLedCircle _ledEventRas;
        private Control _lblPhoneBook;
        private Control _lblError;
        private Label _lblSts;
        private Label _lblDeviceIp;
        /// <summary>
        /// Asynchronous per-instance log. It must exist before PrintLog can forward anything to it.
        /// </summary>
        private ClassLogRas logRas;
        /// <summary>
        /// The only connectivity flag the state machine looks at. The watcher handlers set and
        /// clear it, and _disconnectThread clears it after HangUp; it is read and written without a
        /// lock.
        /// </summary>
        private bool _RasIsConnected;
        /// <summary>
        /// Server IP address of the RAS link's IP projection, stored by MemorizzaIndirizziIp.
        /// PrintIpOff only resets the label, so this value outlives a disconnect.
        /// </summary>
        private string _ipAddr;
        /// <summary>
        /// Its tabs are cleared when the display reports a UDP timeout.
        /// </summary>
        public ClassFlist Flist;
        /// <summary>
        /// TCP socket that the state machine closes when a CONNECTED link is lost.
        /// </summary>
        private ClassClientM5 M5TcpSocket;
        /// <summary>
        /// Its thread is started while CONNECTED and stopped on disconnect, restart and dispose;
        /// disposeConn closes its socket.
        /// </summary>
        private ClassConnM5 _ConnM5;
        private ClassClientM5 _clientM5;
        private ClassLog log;
        /// <summary>
        /// When false, PrintLog still writes to the console if LogRasToConsole is set, but it skips
        /// logRas and the class log.
        /// </summary>
        public bool LogRasEnabled;
        /// <summary>
        /// Target text box for printStatistics.
        /// </summary>
        private TextBox txtLinkStat;
        /// <summary>
        /// When false, Connetti returns false without dialing. With autorestart on, the Connecting
        /// state then keeps retrying about every 150 ms until this is set back to true.
        /// </summary>
        private bool _AbilitaConnessione;
        /// <summary>
        /// Exposed through the AutorestartConn indexer. It decides whether a failed dial, or a
        /// disconnect that has completed, leads back to Connecting.
        /// </summary>
        private bool _autorestartConn;
        /// <summary>
        /// Seconds that threadRestartAuto waits after WaitDisconnect reaches DISCONNECTED before it
        /// asks for Connecting again.
        /// </summary>
        private const double AutorestartConnSec = 2;        
        /// <summary>
        /// Shows the raw value of every handle added to _listHandles; ReleaseHandles clears it.
        /// </summary>
        public ListBox listboxHandles;
        /// <summary>
        /// Optional indicator that is switched on and off by the watcher link events.
        /// </summary>
        public ClassLedCircle ledpp;
        /// <summary>
        /// Starts true. When false, Connetti refuses to dial and WaitConnect falls back to
        /// DISCONNECTED; a link that is already CONNECTED is not affected.
        /// </summary>
        private bool _usbPlugged;
        /// <summary>
        /// Current state of the machine, read and written only through Status under _lockObj.
        /// </summary>
        private Stati _status;
        private object _lockObj;
        private int cstst;
        /// <summary>
        /// Pause in ms used by Wait(false) in the resting states IDLE, CONNECTED and DISCONNECTED;
        /// waitSmallms is the shorter pause used by the transitional states.
        /// </summary>
        private const int waitBigms = 200;
        private const int waitSmallms = 150;
        /// <summary>
        /// Last caption logged by _printLedStatusRas. Because a state repeats on every pass, only a
        /// change of caption is logged.
        /// </summary>
        private string _lastCaption;
        /// <summary>
        /// The loop queues a statistics refresh only while this is false; printStatistics sets it
        /// on entry and clears it in its finally block.
        /// </summary>
        private bool _isPrintingSt;
        /// <summary>
        /// Handles collected in Connetti, both after a dial and on the generic failure path, and
        /// kept until ReleaseHandles closes and releases them.
        /// </summary>
        private List<RasHandle> _listHandles;
        /// <summary>
        /// True for the whole duration of a Connetti call; its finally block resets it.
        /// </summary>
        private bool _ISconnecting;
        /// <summary>
        /// Counts generic exceptions caught in Connetti. At 10 it turns autorestart off, resets to
        /// 0 and asks for Disconnect.
        /// </summary>
        private int _ntentConnect;
        /// <summary>
        /// Chooses the phonebook source in GetPhoneBookPath. For the RD values the enum name goes
        /// into the file name, so RD_L34 gives M5_RD_L34.pbk.
        /// </summary>
        public enum EnumImpianto
        {
            Libra, RD_L12, RD_L34, RD_L5, CurrentDirOrLocalPC, CustomPath
        };
        /// <summary>
        /// IDLE, CONNECTED and DISCONNECTED are resting states the loop stays in. Start,
        /// Connecting, Disconnect, Restart and Dispose act once and move on. The Wait states poll
        /// IsConnected. DISPOSED makes the loop return, and its finally block then writes CLOSED.
        /// </summary>
        public enum Stati
        {
            Start, IDLE, Connecting, WaitConnect, CONNECTED, Disconnect, WaitDisconnect, DISCONNECTED, Restart
            , WaitRestart, Dispose, WaitDispose, DISPOSED, CLOSED
        };
        #endregion

        #region "LogRas"
        /// <summary>
        /// Log sink for one connection. print queues each line to the thread pool; _add stamps it
        /// with stopwatch ticks and stores it; a loop started by the constructor emits the oldest
        /// stamp first to the text box and, when enabled, to a file.
        /// </summary>
        public class ClassLogRas
        {

            private TextBox txtLogRas;
            private Stopwatch _sw = new Stopwatch();
            private List<string> lst = new List<string>();
            private List<long> lstsw = new List<long>();
            private bool _LogRasToFile;
            private string _PathLogFileRas = "";
            private string _ConnectionName = "";
            private object lockobj = new object();

            /// <summary>
            /// Returns at once. The line is stamped and stored on a pool thread, so two lines
            /// printed in quick succession are not guaranteed to keep their call order.
            /// </summary>
            public void print(string s)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(_add), s);
            }

            private string _nomefile = "";

            /// <summary>
            /// The tick stamp is taken inside the same lock as the two Add calls, which keeps lst
            /// and lstsw aligned index for index. Any exception is swallowed.
            /// </summary>
            private void _add(object o)
            {
                try
                {
                    string s = (string)o;
                    lock (lockobj)
                    {
                        lstsw.Add(_sw.ElapsedTicks);
                        lst.Add(s);
                    }
                }
                catch (Exception ex)
                {
                }

            }


            /// <summary>
            /// The file name is computed once here, so every line of this instance goes to the same
            /// file. The stopwatch is restarted before the printing loop is queued, so stamps count
            /// from construction.
            /// </summary>
            public ClassLogRas(TextBox txtLogRas, bool LogRasToFile, string PathLogFileRas, string ConnectionName)
            {
                try
                {
                    _LogRasToFile = LogRasToFile;
                    _PathLogFileRas = PathLogFileRas;
                    _ConnectionName = ConnectionName;
                    this.txtLogRas = txtLogRas;
                    createNomeFile();
                    _sw.Reset();
                    _sw.Start();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(_thprint));
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Emits one line per pass. It sleeps 16 ms while more than one line is waiting and 100
            /// ms otherwise; for example, 10 queued lines are all written within about 9 × 16 = 144
            /// ms.
            /// </summary>
            private void _thprint(object o)
            {
                try
                {
                    Int32 ms = 100;
                    Int32 nel = 0;
                    Int32 idx = 0;

                    while (true)
                    {
                        // The text-box append and the file write both happen under lockobj, so
                        // _add blocks while a line is being emitted.
                        lock (lockobj)
                        {
                            nel = lst.Count;
                            if (nel > 0)
                            {
                                if (nel == 1) { ms = 100; } else { ms = 16; }
                                // The line and its stamp are removed at the same index, which
                                // keeps the two lists paired.
                                idx = idxmin(lstsw);
                                Safe.Textbox.AppendText(lst[idx] + "\r\n", txtLogRas);
                                Save(lst[idx]);
                                lst.RemoveAt(idx);
                                lstsw.RemoveAt(idx);
                            }
                            else
                            {
                                ms = 100;
                            }
                        }
                        Thread.Sleep(ms);
                    }

                }
                catch (Exception ex)
                {
                }

            }

            /// <summary>
            /// When file logging is on, creates the folder if it is missing and names the file
            /// "LogRas_&lt;ConnectionName&gt;_dd-MM-yyyy_HH.mm.ss.txt". On failure it shows a
            /// non-blocking message box.
            /// </summary>
            private void createNomeFile()
            {
                try
                {

                    if (_LogRasToFile)
                    {
                        DateTime dt = DateAndTime.Now;
                        if (!My.MyProject.Computer.FileSystem.DirectoryExists(_PathLogFileRas))
                        {
                            My.MyProject.Computer.FileSystem.CreateDirectory(_PathLogFileRas);
                        }
                        _nomefile = "LogRas_" + _ConnectionName + "_" + Strings.Format(dt, "dd-MM-yyyy") + "_" + Strings.Format(dt, "HH.mm.ss") + ".txt";
                    }
                }
                catch (Exception ex)
                {
                    TopMostMessageBox.ShowNoBlock(ex.Message + "\r\n" + "File name: " + _nomefile + "\r\n" + "Folder: " + _PathLogFileRas, "Create file log ras", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// Opens the file in append mode, writes one line and closes it again for every line;
            /// it does nothing when file logging is off. Errors are ignored.
            /// </summary>
            private void Save(string riga)
            {
                try
                {
                    if (_LogRasToFile)
                    {
                        string nomefile = My.MyProject.Computer.FileSystem.CombinePath(_PathLogFileRas, _nomefile);
                        using (StreamWriter sw = new StreamWriter(nomefile, true))
                        {
                            sw.WriteLine(riga);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Linear scan for the smallest stamp; among equal stamps the first one wins. It
            /// returns 0 for a single element, and 0 on any exception.
            /// </summary>
            private Int32 idxmin(List<long> lstsw)
            {
                Int32 res = 0;
                try
                {
                    if (lstsw.Count == 1)
                    {
                        res = 0;
                    }
                    else
                    {
                        long min = lstsw[0];
                        Int32 idx = 0;
                        for (Int32 i = 0; i <= lstsw.Count - 1; i++)
                        {
                            if (lstsw[i] < min)
                            {
                                min = lstsw[i];
                                idx = i;
                            }
                        }
                        res = idx;
                    }
                }
                catch (Exception ex)
                {
                }
                return res;
            }
        }

        #endregion

        // thread conn
        public class dataDispose
        {
            /// <summary>
            /// State object handed to disposeTh through the thread pool; disposeTh reads only
            /// timeoutms.
            /// </summary>
            public Form form;
            public int timeoutms;

            public dataDispose()
            {
                // Defaults to 0 ms.
                timeoutms = 0;
            }
        }

        #region "Init"
        /// <summary>
        /// Sets the defaults first, then creates logRas so that PrintLog works, then stores the
        /// collaborators, lists the phonebook entries and finally queues the state machine, which
        /// starts in IDLE and dials nothing until a caller moves it to Start or Connecting.
        /// </summary>
        public ClassConnRas(string ConnectionName, ClassLedCircle ledStatusRas, Control lblPhoneBook, Control lblError, ListBox lst,
            Label lblSts, ClassLedCircle ledEventRas, ClassLog log, string NlineaLibra, TextBox txtLogRas, Label lblDeviceIp,
            TextBox txtLinkStat, ClassConnection connType, bool LogRasToFile, string PathLogFileRas, Form formmain, ClassClientM5 M5TcpSocket)
        {

            // Subscribes the class's own handler to its Disconnected event.
            Disconnected += ClassConnRas_Disconnected;

            this.NlineaLibra = "";
            dialer = new RasDialer();
            handle = null;
            this.ConnectionName = "";
            _RasIsConnected = false;
            _ipAddr = "";
            LogRasEnabled = true;
            _AbilitaConnessione = true;
            _autorestartConn = true;
            _usbPlugged = true;
            // IDLE is a resting state, so no dial happens until another state is requested.
            _status = Stati.IDLE;
            _lockObj = new object();
            cstst = 0;
            _lastCaption = "";
            _isPrintingSt = false;
            _listHandles = new List<RasHandle>();
            _ISconnecting = false;
            _ntentConnect = 0;

            try
            {
                // Created before the first PrintLog call, because PrintLog forwards to logRas only
                // when it is not null.
                logRas = new ClassLogRas(txtLogRas, LogRasToFile, PathLogFileRas, ConnectionName);

                this.log = log;   // log classe Debug
                _connType = connType;
                this.M5TcpSocket = M5TcpSocket;

                PrintLog("ClassConnRas:  new");

                // Entry name selezionato in base alla linea
                this.NlineaLibra = NlineaLibra;

                _lblPhoneBook = lblPhoneBook;
                _lblError = lblError;
                _lblSts = lblSts;
                _lblDeviceIp = lblDeviceIp;
                this.txtLinkStat = txtLinkStat;
                _ledStatusRas = ledStatusRas;
                _ledEventRas = ledEventRas;
                this.ConnectionName = ConnectionName;
                this.formmain = formmain;

                // Replaces the dialer created above; the property setter moves the event
                // subscriptions to the new instance.
                dialer = new RasDialer();
                // The dialer's events are raised on the main form's thread.
                dialer.SynchronizingObject = this.formmain;

                // NomeRasPhoneByPcName may read _connType, so this must come after _connType has
                // been assigned.
                GetEntryNames(lst);   // aggiorna lista connessioni del phonebook

                // Queued last, so the loop starts with every field already set.
                Start();
            }
            catch (Exception ex)
            {
                printError(ex, "New", ConnectionName);
            }

        }
        #endregion

        /// <summary>
        /// The setter detaches the four handlers from the old dialer before attaching them to the
        /// new one, so a replaced dialer raises nothing into this class. Assigning null only
        /// detaches; the old dialer is not disposed here.
        /// </summary>
        public virtual RasDialer dialer
        {
            get
            {
                return _dialer;
            }
            set
            {

                if (_dialer != null)
                {
                    _dialer.StateChanged -= dialer_StateChanged;
                    _dialer.Error -= dialer_Error;
                    _dialer.Disposed -= dialer_Disposed;
                    _dialer.DialCompleted -= dialer_DialCompleted;

                }

                _dialer = value;
                if (_dialer != null)
                {
                    _dialer.StateChanged += dialer_StateChanged;
                    _dialer.Error += dialer_Error;
                    _dialer.Disposed += dialer_Disposed;
                    _dialer.DialCompleted += dialer_DialCompleted;
                }

            }
        }

        LibM5Display.usrM5Display _displayM5Value;
        /// <summary>
        /// Same detach-then-attach pattern for the display's TimeoutUdpDisplay and DisplayLogRas
        /// events; set through SetDisplayM5.
        /// </summary>
        private LibM5Display.usrM5Display _displayM5
        {
            get
            {
                return _displayM5Value;
            }
            set
            {
                if (_displayM5Value != null)
                {
                    _displayM5Value.TimeoutUdpDisplay -= _displayM5_TimeoutUdpDisplay;
                    _displayM5Value.DisplayLogRas -= _displayM5_LogRas;
                }
                _displayM5Value = value;
                if (_displayM5Value != null)
                {
                    _displayM5Value.TimeoutUdpDisplay += _displayM5_TimeoutUdpDisplay;
                    _displayM5Value.DisplayLogRas += _displayM5_LogRas;
                }
            }
        }

        #region " Error MsgBox"
        /// <summary>
        /// Frame 1 of the new stack trace is the method that called MsgErr, so the log line names
        /// the caller. The error is only logged; a message box appears only if the logging itself
        /// throws, for example when log is null.
        /// </summary>
        private void MsgErr(Exception ex)
        {
            try
            {
                StackTrace t = new StackTrace();
                int sfi = 1;
                StackFrame sf = t.GetFrame(sfi);
                string function = sf.GetMethod().Name;

                DateTime doggi = DateAndTime.Now;
                string dtms = Strings.Format(doggi, "dd-MM-yyyy") + " " + Strings.Format(doggi, "HH:mm:ss.fff");
                string descEx = "function: " + function + ": class: " + this.GetType().Name + "\r\n\r\nerror:" + ex.Message + "\r\n\r\n" + ex.StackTrace;
                log.Print("MsgErr: class: " + this.GetType().Name + ", function: " + function + " : " + (ex.Message + ". " + ex.StackTrace));
            }
            catch (Exception ex2)
            {
                TopMostMessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// The string argument serves only as a reason in the log: this["x"] = false logs
        /// "AutorestartConn = False (x)". IndexerName sets the name under which other .NET
        /// languages see this indexer.
        /// </summary>
        [IndexerName("AutorestartConn")]
        public bool this[string desc]
        {
            get
            {
                return _autorestartConn;
            }
            set
            {
                _autorestartConn = value;
                PrintLog("AutorestartConn = " + value.ToString() + " (" + desc + ")");
            }

        }

        /// <summary>
        /// The setter logs the new value before assigning it. Connetti reads the field at the start
        /// of each dial.
        /// </summary>
        public bool AbilitaConnessione
        {
            get
            {
                return _AbilitaConnessione;
            }
            set
            {
                PrintLog("AbilitaConnessione = " + value.ToString());
                _AbilitaConnessione = value;
            }

        }

        #region "PrintLog"
        /// <summary>
        /// Writes to the console first when LogRasToConsole is set. Only when LogRasEnabled does it
        /// queue "[dd/MM/yy HH:mm:ss.fff] text" to logRas and add a marked line to the class log.
        /// Errors are swallowed.
        /// </summary>
        public void PrintLog(string s)
        {
            try
            {
                LogCons(s);
                if (LogRasEnabled)
                {
                    DateTime t = DateAndTime.Now;
                    if (logRas != null)
                    {
                        logRas.print("[" + Strings.Format(t, "dd/MM/yy") + " " + Strings.Format(t, "HH:mm:ss.fff") + "] " + s);
                    }
                    if (log != null)
                    {
                        log.Print("@@@@@---RAS--@@@@@: " + s);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Empty until the first successful MemorizzaIndirizziIp; a disconnect does not clear it.
        /// </summary>
        public string IpAddress
        {
            get
            {
                return _ipAddr;
            }

        }

        /// <summary>
        /// Only sets the plug flag and logs it; no state change is requested.
        /// </summary>
        public void USBinitialState(bool onOff)
        {
            try
            {
                _usbPlugged = onOff;
                PrintLog("USBinitialState:" + _usbPlugged);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Hangs up synchronously on the caller's thread, outside the state machine. It does not
        /// clear _RasIsConnected, so the loop sees the drop only through the watcher events.
        /// </summary>
        public void DisconnectState()
        {
            try
            {
                string descErr = "";
                HangUp(ConnectionName, ref descErr);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }


        /// <summary>
        /// Only clears the flag. WaitConnect falls back to DISCONNECTED on its next pass and
        /// Connetti refuses to dial, while a CONNECTED link is left as it is.
        /// </summary>
        public void USB_unplug()
        {
            try
            {
                _usbPlugged = false;
                PrintLog("USB_unplug: _IsConnected=False");
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Only sets the flag. A Connecting retry loop, which runs while autorestart is on, can
        /// dial again on its next pass.
        /// </summary>
        public void USB_plug()
        {
            try
            {
                _usbPlugged = true;
                PrintLog("USB_plug");
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        #region "UpdateErrLabel"
        /// <summary>
        /// Logs "funcName: message. desc" and shows the same text on the error label, prefixed with
        /// a "dd-MM-yyyy HH:mm:ss.fff" timestamp.
        /// </summary>
        private void printError(Exception ex, string funcName, string desc)
        {
            try
            {
                DateTime doggi = DateAndTime.Now;
                string dtms = Strings.Format(doggi, "dd-MM-yyyy") + " " + Strings.Format(doggi, "HH:mm:ss.fff");
                PrintLog(funcName + ": " + ex.Message + ". " + desc);
                Safe.Control.Text(dtms + " Function: " + funcName + ": " + ex.Message + ". " + desc, _lblError);
            }
            catch (Exception ex2)
            {
            }
        }
        #endregion

        /// <summary>
        /// The state machine starts and stops this object's thread, and disposeConn closes its
        /// socket.
        /// </summary>
        public void SetConnM5(ClassConnM5 ConnM5)
        {
            try
            {
                _ConnM5 = ConnM5;
            }
            catch (Exception ex)
            {
                printError(ex, "SetConnM5", "");
            }
        }

        /// <summary>
        /// MemorizzaIndirizziIp passes the server IP to this client.
        /// </summary>
        public void SetClientM5(ClassClientM5 clientM5)
        {
            try
            {
                _clientM5 = clientM5;
            }
            catch (Exception ex)
            {
                printError(ex, "SetConnM5", "");
            }
        }

        /// <summary>
        /// Assigns through the _displayM5 property so that its events are hooked up.
        /// </summary>
        public void SetDisplayM5(LibM5Display.usrM5Display displayM5)
        {
            try
            {
                _displayM5 = displayM5;
            }
            catch (Exception ex)
            {
                printError(ex, "SetDisplayM5", "");
            }
        }

        // Phonebook path 
        //--------------------------------
        private string GetPhoneBookPathLibra(string nLinea)
        {
            try
            {
                // For nLinea "3" the result is M5_L3.pbk under PhoneBookPathLibra; null on
                // exception.
                string filename = "";
                filename = "M5_L" + nLinea + ".pbk";
                return My.MyProject.Computer.FileSystem.CombinePath(PhoneBookPathLibra, filename);
            }
            catch (Exception ex)
            {
                printError(ex, "GetPhoneBookPathLibra", "");
            }
            return null;
        }

        /// <summary>
        /// Path of the current user's phonebook as DotRas reports it; null on any error.
        /// </summary>
        public string CreaPathPhonebookSystem()
        {

            try
            {
                return DotRas.RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            }
            catch (Exception ex)
            {
            }


            return null;

        }

        /// <summary>
        /// Returns &lt;CommonApplicationData&gt;\M5\M5.pbk and creates the M5 folder if needed; the
        /// .pbk file itself is not created. Null on error.
        /// </summary>
        public string CreaPathPhonebook()
        {
            try
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                folder = My.MyProject.Computer.FileSystem.CombinePath(folder, "M5");
                if (!My.MyProject.Computer.FileSystem.DirectoryExists(folder))
                {
                    My.MyProject.Computer.FileSystem.CreateDirectory(folder);
                }
                folder = My.MyProject.Computer.FileSystem.CombinePath(folder, "M5.pbk");
                return folder;
            }
            catch (Exception ex)
            {
            }

            return null;

        }

        /// <summary>
        /// CurrentDirOrLocalPC prefers an M5.pbk next to the executable and otherwise returns the
        /// CommonApplicationData path, even if no file exists there. CustomPath returns the
        /// configured file. Any other value gives "", and an exception gives null.
        /// </summary>
        private string GetPhoneBookPath(EnumImpianto impianto)
        {
            try
            {
                switch (impianto)
                {
                    case EnumImpianto.Libra:
                        {
                            return GetPhoneBookPathLibra(NlineaLibra);
                        }
                    case EnumImpianto.RD_L12:
                    case EnumImpianto.RD_L34:
                    case EnumImpianto.RD_L5:
                        {
                            return "\\\\plantserver.example\\Impianti\\Configurazione\\Configurations\\Impostazioni Sistema\\M5_" + impianto.ToString() + ".pbk";
                        }
                    case EnumImpianto.CurrentDirOrLocalPC:
                        {
                            string pbSource = "";
                            string dirProgram = My.MyProject.Computer.FileSystem.CombinePath(My.MyProject.Application.Info.DirectoryPath, "M5.pbk");
                            string dirAppData = CreaPathPhonebook();
                            if (My.MyProject.Computer.FileSystem.FileExists(dirProgram))
                            {
                                pbSource = dirProgram;
                            }
                            else
                            {
                                pbSource = dirAppData;
                            }

                            return pbSource;
                        }
                    case EnumImpianto.CustomPath:
                        {
                            return _connType.PhoneBookFile;
                        }

                    default:
                        {
                            return "";
                        }


                }
            }
            catch (Exception ex)
            {
                printError(ex, "GetPhoneBookPath", "");
            }

            return null;
        }

        /// <summary>
        /// Picks the phonebook in a fixed priority: an exact machine name of the RD lines first,
        /// then any machine name starting with "LINEA0" (Libra), then the connection type. A
        /// TipoCon not listed below, or an exception, gives null.
        /// </summary>
        public string NomeRasPhoneByPcName()
        {
            try
            {
                string pcName = "";
                pcName = My.MyProject.Computer.Name;
                switch (pcName)
                {
                    case "RD-LINEA-12":
                        {
                            return GetPhoneBookPath(EnumImpianto.RD_L12);
                        }
                    case "RD-LINEA-34":
                        {
                            return GetPhoneBookPath(EnumImpianto.RD_L34);
                        }
                    case "RD-LINEA-5":
                        {
                            return GetPhoneBookPath(EnumImpianto.RD_L5);
                        }
                    default:
                        {
                            break;
                        }
                }


                if (pcName.StartsWith("LINEA0"))
                {
                    return GetPhoneBookPath(EnumImpianto.Libra);
                }


                // USB uses the local phonebook; Custom and Ip both use the configured
                // PhoneBookFile.
                switch (_connType.TipoCon)
                {

                    case ClassConnection.enumTipoConn.USB:
                        {
                            return GetPhoneBookPath(EnumImpianto.CurrentDirOrLocalPC);
                        }
                    case ClassConnection.enumTipoConn.Custom:
                        {
                            return GetPhoneBookPath(EnumImpianto.CustomPath);
                        }

                    case ClassConnection.enumTipoConn.Ip:
                        {
                            return GetPhoneBookPath(EnumImpianto.CustomPath);
                        }
                }

            }
            catch (Exception ex)
            {
                printError(ex, "NomeRasPhoneByPcName", "");
            }

            return null;

        }

        #region "Connect - Disconnect - restart"
        /// <summary>
        /// Reads the flag without a lock; the state machine polls it on every pass.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _RasIsConnected;
            }

        }

        /// <summary>
        /// Returns at once. _thWaitRestart requests Restart, and the state machine then hangs up
        /// and, with autorestart on, reconnects.
        /// </summary>
        public void StartWaitRestartRasThread(int timeoutMs)
        {
            try
            {
                PrintLog("Restart ...");
                ThreadPool.QueueUserWorkItem(new WaitCallback(_thWaitRestart), timeoutMs);
            }
            catch (Exception ex)
            {
                printError(ex, "Restart", "");
            }
        }

        /// <summary>
        /// Returns at once. The from text appears only in the log.
        /// </summary>
        public void StartDisconnectRas(int timeoutMs, string from)
        {
            try
            {
                PrintLog("Disconnect (" + from + ") ...");
                ThreadPool.QueueUserWorkItem(new WaitCallback(_waitDisconnectThread), timeoutMs);
            }
            catch (Exception ex)
            {
                printError(ex, "Disconnect", "");
            }
        }

        #endregion

        /// <summary>
        /// Stops the display and ClassConnM5 threads without touching the RAS state. Any exception,
        /// including one from a component that has not been set, is ignored.
        /// </summary>
        public void DisconnectUdpeCicloComm()
        {
            try
            {
                _displayM5.StopTh();
                _ConnM5.StopTh("ClassConnRas.disposeTh", false, 0);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Stops the display and ClassConnM5 threads before requesting Dispose, then polls every 50
        /// ms. It returns as soon as the link is reported down or IsClosed is true. Abort only
        /// writes a log line.
        /// </summary>
        public void disposeTh(object o)
        {

            try
            {
                PrintLog("disposeTh");
                dataDispose _dataDispose = (dataDispose)o;
                int timeoutms = _dataDispose.timeoutms;
                Stopwatch _swDispatch = new Stopwatch();
                _swDispatch.Reset();
                _swDispatch.Start();

                PrintLog("ClassConnRas.Dispose: wait " + timeoutms + " ms");
                _displayM5.StopTh();
                _ConnM5.StopTh("ClassConnRas.disposeTh", false, 0);

                CambiaStato(Stati.Dispose, "disposeTh", true);

                while (true)
                {
                    Thread.Sleep(50);
                    if (!IsConnected)
                    {
                        break;
                    }
                    // IsClosed logs on every call, so each 50 ms pass adds a log line.
                    if (IsClosed())
                    {
                        PrintLog("ClassConnRas.Dispose: ok ");
                        break;
                    }

                    if (_swDispatch.Elapsed.TotalMilliseconds >= timeoutms)
                    {
                        if (_RasIsConnected == false)
                        {
                            _swDispatch.Stop();
                            PrintLog("ClassConnRas.Dispose: timeout " + Strings.Format(_swDispatch.Elapsed.TotalMilliseconds, "0") + " ms");
                            this.Abort();
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                printError(ex, "Dispose", "");
            }
        }

        /// <summary>
        /// Only requests Restart and then watches: the hang-up and reconnect are done by the state
        /// machine (Restart, WaitDisconnect, DISCONNECTED, then Connecting after AutorestartConnSec
        /// when autorestart is on). It waits in 100 ms steps for the flag to drop or for the
        /// timeout; with timeoutMs &lt;= 0 it returns right after the state change.
        /// </summary>
        private void _thWaitRestart(object o)
        {
            int timeoutMs = Conversions.ToInteger(o);
            try
            {
                PrintLog("_thWaitRestart");
                Stopwatch _sw = new Stopwatch();
                _sw.Reset();
                _sw.Start();
                PrintLog("ClassConnRas._thWaitRestart: in " + timeoutMs + " ms");

                CambiaStato(Stati.Restart, "_thWaitRestart", true);

                if (timeoutMs > 0)
                {
                    while (true)
                    {


                        if (_sw.Elapsed.TotalMilliseconds >= timeoutMs)
                        {
                            PrintLog("ClassConnRas._thWaitRestart: timeout");
                            break;
                        }

                        if (!IsConnected)
                        {
                            PrintLog("ClassConnRas._thWaitRestart: _IsConnected=false");
                            break;
                        }
                        Thread.Sleep(100);

                    }

                }

            }
            catch (Exception ex)
            {
                printError(ex, "_waitRestartThread", timeoutMs.ToString());
            }
        }

        /// <summary>
        /// Thread-pool entry point that requests a disconnect and waits for it.
        /// </summary>
        public void _waitDisconnectThread(object o)
        {
            int timeoutMs = Conversions.ToInteger(o);
            PrintLog("_waitDisconnectThread: " + timeoutMs + " ms, Inizio ...");
            _waitDisconnectFunc(timeoutMs, true);
            PrintLog("_waitDisconnectThread: " + timeoutMs + " ms, Fine");
        }


        /// <summary>
        /// With disconnetti false it only waits and requests nothing. The timeout is tested before
        /// the flag, so timeoutMs 0 returns false even when the link is already down. With 1000 ms
        /// and a drop after 300 ms it returns true after roughly 300 to 400 ms.
        /// </summary>
        public bool _waitDisconnectFunc(int timeoutMs, bool disconnetti)
        {
            try
            {
                // Return True se la connesione è stata chiusa in meno di timeoutMs, altrimenti False
                ClassDebug dd = new ClassDebug(true);
                PrintLog("_waitDisconnectFunc: " + timeoutMs + " ms, Inizio ...");
                Stopwatch _sw = new Stopwatch();
                _sw.Reset();
                _sw.Start();
                PrintLog("ClassConnRas._waitDisconnectFunc: in " + timeoutMs + " ms");
                if (disconnetti)
                {
                    CambiaStato(Stati.Disconnect, "_waitDisconnectFunc", true);
                }


                while (true)
                {

                    if (_sw.Elapsed.TotalMilliseconds >= timeoutMs)
                    {
                        PrintLog("ClassConnRas._waitDisconnectFunc: timeout");
                        return false;
                    }

                    if (!IsConnected)
                    {
                        PrintLog("ClassConnRas._waitDisconnectFunc:  _IsConnected=false");
                        return true;
                    }


                    Thread.Sleep(100);
                }

            }
            catch (Exception ex)
            {
                printError(ex, "_waitDisconnectFunc", timeoutMs.ToString());
            }
            finally
            {
                PrintLog("_waitDisconnectFunc: " + timeoutMs + " ms, Fine");
            }

            return false;
        }

        /// <summary>
        /// State object for _waitDisposeThread.
        /// </summary>
        class datadisp
        {
            public int timeoutMs;
        }

        /// <summary>
        /// Unlike disposeTh, it waits in 50 ms steps specifically for Status CLOSED, which the
        /// state machine writes only after it has left its loop, or for the timeout.
        /// </summary>
        public void _waitDisposeThread(object o)
        // Wait disconnect connection
        {
            datadisp dd = (datadisp)o;
            try
            {
                PrintLog("_waitDisconnectThread: " + dd.timeoutMs + " ms");
                Stopwatch _sw = new Stopwatch();
                _sw.Reset();
                _sw.Start();
                PrintLog("ClassConnRas._waitDisposeThread: in " + dd.timeoutMs + " ms");
                _displayM5.StopTh();
                _ConnM5.StopTh("ClassConnRas._waitDisposeThread", false, 0);

                CambiaStato(Stati.Dispose, "_waitDisposeThread", true);


                while (true)
                {

                    if (_sw.Elapsed.TotalMilliseconds >= dd.timeoutMs)
                    {
                        _sw.Stop();
                        PrintLog("ClassConnRas._waitDisposeThread: timeout");
                        break;
                    }

                    if (Status == Stati.CLOSED)
                    {
                        _sw.Stop();
                        PrintLog("ClassConnRas._waitDisposeThread: CLOSED in " + Strings.Format(_sw.Elapsed.TotalMilliseconds, "0") + " ms");
                        break;
                    }
                    Thread.Sleep(50);

                }

            }
            catch (Exception ex)
            {
                printError(ex, "_waitDisposeThread", dd.timeoutMs.ToString());
            }
            finally
            {
            }
        }

        /// <summary>
        /// Queues the state-machine loop on the thread pool; the constructor calls it once.
        /// </summary>
        private void Start()
        // ---------------- inzio ---------------
        {
            try
            {
                PrintLog("Start ... ");
                ThreadPool.QueueUserWorkItem(new WaitCallback(StateMachineThread));

            }
            catch (Exception ex)
            {
                printError(ex, "Start", "");
            }


        }

        /// <summary>
        /// Writes a log line and nothing else.
        /// </summary>
        public void Abort()
        {
            try
            {
                PrintLog("Abort");

            }
            catch (Exception ex)
            {
                printError(ex, "Abort", "");
            }

        }

        /// <summary>
        /// True for CLOSED or DISPOSED. Every call logs the current Status in its finally block.
        /// </summary>
        public bool IsClosed()
        {
            try
            {
                if (Status == Stati.CLOSED | Status == Stati.DISPOSED)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "IsClosed", "");
            }
            finally
            {
                PrintLog("IsClosed: " + Status.ToString());
            }

            return false;

        }

        /// <summary>
        /// The getter takes the lock for every read. The setter logs first and then assigns under
        /// the lock.
        /// </summary>
        public ClassConnRas.Stati Status
        {
            get { lock (_lockObj) return _status; }
            set
            {
                if (logRas != null)
                {
                    this.PrintLog("Status: value= " + value.ToString());
                }
                lock (_lockObj)
                    _status = value;
            }
        }

        /// <summary>
        /// Any thread may call this, and no transition is checked: the value written last is the
        /// one the loop acts on. Monitor locks are reentrant, so taking _lockObj here and again in
        /// the Status setter does not deadlock.
        /// </summary>
        public void CambiaStato(Stati newState, string desc, bool dolog)
        {
            try
            {
                if (dolog)
                {
                    PrintLog("CambiaStato: newState= " + newState.ToString());
                }
                lock (_lockObj)
                {
                    Status = newState;
                }

            }
            catch (Exception ex)
            {
                printError(ex, "cambiaStato", "");
            }
        }

        /// <summary>
        /// Sleeps 150 ms when Small and 200 ms otherwise; these pauses set the pace of every
        /// state-machine pass.
        /// </summary>
        private void Wait(bool Small)
        {
            try
            {
                if (Small)
                {
                    Thread.Sleep(waitSmallms);
                }
                else
                {
                    Thread.Sleep(waitBigms);
                }
            }
            catch (Exception ex)
            {
                printError(ex, "Wait", "");
            }
        }

        /// <summary>
        /// Resets only the label; _ipAddr keeps the last address.
        /// </summary>
        private void PrintIpOff()
        {
            try
            {
                Safe.Control.Text("Device IP: ---.---.---.---", _lblDeviceIp);
            }
            catch (Exception ex)
            {
                printError(ex, "PrintIpOff", "");
            }
        }

        /// <summary>
        /// Logs the caption only when it differs from the previous one, so a state repeated every
        /// pass logs once, while the LED colour and caption are refreshed on every call.
        /// </summary>
        private void _printLedStatusRas(Color color, string caption)
        {
            try
            {
                if ((caption ?? "") != (_lastCaption ?? ""))
                {
                    PrintLog(caption);
                    _lastCaption = caption;
                }

                if (_ledStatusRas != null)
                {
                    _ledStatusRas.ColoreOn = color;
                    _ledStatusRas.Caption = caption;
                }


            }
            catch (Exception ex)
            {
                printError(ex, "_printLedStatusRas", "");
            }
        }

        /// <summary>
        /// Worker loop that owns the connection state. Each pass reads Status once per case and
        /// acts on it; other threads only move the state through CambiaStato, and this loop carries
        /// out the work. It runs until DISPOSED or an exception leaves the loop; the finally block
        /// then sets CLOSED and disposes the dialer, which is what IsClosed and _waitDisposeThread
        /// wait for.
        /// </summary>
        private void StateMachineThread(object o)
        // Thread loop
        {
            try
            {
                // laststs starts as IDLE, so the first pass logs a "new state" line only if Status
                // is already something other than IDLE.
                Stati laststs;
                PrintLog("stateMachineThread ...");
                RasConnectionState sts = RasConnectionState.Disconnected;
                string descErr = "";
                laststs = Stati.IDLE;
                PrintLog("stateMachineThread: started: " + Status.ToString());

                while (true)
                {

                    if (Status != laststs)
                    {
                        laststs = Status;
                        PrintLog(" ----------------- stateMachineThread new state: " + Status.ToString());
                    }

                    // Each case reads Status afresh, so a state written by another thread during
                    // the previous pass is acted on in this one.
                    switch (Status)
                    {

                        // Short pause, then straight to Connecting.
                        case Stati.Start:
                            {
                                descErr = "Starting ..";
                                _printLedStatusRas(Color.Yellow, descErr);
                                Wait(true);
                                CambiaStato(Stati.Connecting, "SM" + Status.ToString(), false);
                                break;
                            }
                        // Does nothing but poll every 200 ms until another thread writes a new
                        // state.
                        case Stati.IDLE:
                            {
                                descErr = "IDLE";
                                _printLedStatusRas(Color.Azure, descErr);
                                Wait(false);
                                break;
                            }
                        // Connetti dials synchronously on this thread. True means Dial returned
                        // without an exception; the link being up is waited for in WaitConnect.
                        case Stati.Connecting:
                            {
                                descErr = "Connecting ...";
                                _printLedStatusRas(Color.Yellow, descErr);

                                string connErr = null;
                                // connErr is passed as null, so Connetti writes no message into
                                // it.
                                if (Connetti(ConnectionName, ref connErr))
                                {
                                    CambiaStato(Stati.WaitConnect, "SM" + Status.ToString(), false);
                                }
                                else
                                {
                                    // With autorestart on, DISCONNECTED is overwritten by
                                    // Connecting at once, so a failing dial is retried about every
                                    // 150 ms, plus the 1 s pause Connetti adds after a generic
                                    // exception.
                                    CambiaStato(Stati.DISCONNECTED, "SM" + Status.ToString(), false);
                                    if (_autorestartConn)
                                    {
                                        CambiaStato(Stati.Connecting, "SM" + Status.ToString(), false);
                                    }
                                }
                                Wait(true);

                                break;
                            }

                        // The USB flag is checked before the link flag. There is no timeout here:
                        // while the USB is plugged, this state waits until a watcher event sets
                        // the flag.
                        case Stati.WaitConnect:
                            {
                                descErr = "Wait Connecting ...";
                                _printLedStatusRas(Color.Yellow, descErr);

                                if (_usbPlugged == false)
                                {
                                    CambiaStato(Stati.DISCONNECTED, "SM" + Status.ToString(), true);
                                }
                                else if (IsConnected)
                                {
                                    // Written before the display thread is started and before
                                    // Connected is raised, so handlers already see Status
                                    // CONNECTED.
                                    CambiaStato(Stati.CONNECTED, "SM" + Status.ToString(), true);
                                    if (_displayM5 != null)
                                    {
                                        _displayM5.StartTh("stateMachineThread");
                                    }

                                    if (ConnectedEvent != null)
                                    {
                                        ConnectedEvent();
                                    }
                                }
                                else
                                {
                                    Wait(true);
                                }
                                break;
                            }

                        // While the flag stays true, _ConnM5.StartTh is called on every 200 ms
                        // pass. When it drops, the display and ClassConnM5 threads are stopped,
                        // the TCP socket is closed and the IP label is reset before moving to
                        // Disconnect.
                        case Stati.CONNECTED:
                            {
                                descErr = "CONNECTED";
                                _printLedStatusRas(Color.Lime, descErr);

                                if (IsConnected == true)
                                {
                                    if (_ConnM5 != null)
                                    {
                                        _ConnM5.StartTh();
                                    }
                                    Wait(false);
                                }
                                else
                                {
                                    if (_displayM5 != null)
                                    {
                                        _displayM5.StopTh();
                                    }

                                    if (_ConnM5 != null)
                                    {
                                        _ConnM5.StopTh("ClassConnRas.stateMachineThread", true, 2000);
                                    }

                                    if (M5TcpSocket != null)
                                    {
                                        M5TcpSocket.CloseSocket("Ras state machine", "CONNECTED=False");
                                    }

                                    PrintIpOff();
                                    CambiaStato(Stati.Disconnect, "SM" + Status.ToString(), true);
                                }
                                break;
                            }

                        // Only updates the LED; the hang-up itself is requested in WaitDisconnect.
                        case Stati.Disconnect:
                            {
                                descErr = "Disconnecting ...";
                                _printLedStatusRas(Color.Yellow, descErr);
                                CambiaStato(Stati.WaitDisconnect, "SM" + Status.ToString(), true);

                                break;
                            }

                        case Stati.WaitDisconnect:
                            {
                                descErr = "Wait Disconnecting ...";
                                _printLedStatusRas(Color.Yellow, descErr);

                                // IsConnected is only cleared by the watcher events or by
                                // _disconnectThread after HangUp, so this state waits for one of
                                // them.
                                if (IsConnected == false)
                                {
                                    CambiaStato(Stati.DISCONNECTED, "SM" + Status.ToString(), true);
                                    // The state stays DISCONNECTED for AutorestartConnSec;
                                    // threadRestartAuto then asks for Connecting only if it is
                                    // still DISCONNECTED with autorestart still on.
                                    if (_autorestartConn)
                                    {
                                        ThreadPool.QueueUserWorkItem(new WaitCallback(threadRestartAuto), AutorestartConnSec);
                                    }
                                }
                                else
                                {
                                    // Runs on every pass while the link is up; after the first
                                    // call, _isHangingUp keeps further calls from queuing another
                                    // hang-up until the current one finishes.
                                    CallDisconnectConn(true, descErr);
                                    Wait(true);
                                }
                                break;
                            }

                        // Resting state. It is left only through threadRestartAuto or a
                        // CambiaStato from outside.
                        case Stati.DISCONNECTED:
                            {
                                PrintIpOff();
                                descErr = "Disconnected";
                                _printLedStatusRas(Color.Red, descErr);
                                Wait(false);

                                break;
                            }

                        // Queues the hang-up and goes straight to WaitDisconnect, which then
                        // handles it like a normal disconnect, including the automatic reconnect.
                        case Stati.Restart:
                            {
                                descErr = "Restart ...";
                                _printLedStatusRas(Color.Yellow, descErr);

                                CallDisconnectConn(true, descErr);
                                PrintIpOff();
                                CambiaStato(Stati.WaitDisconnect, "SM" + Status.ToString(), true);

                                break;
                            }

                        // Moves to Connecting once the flag has dropped; until then it polls every
                        // 150 ms.
                        case Stati.WaitRestart:
                            {
                                descErr = "Wait Restart ...";
                                _printLedStatusRas(Color.Yellow, descErr);

                                Application.DoEvents();
                                if (IsConnected == false)
                                {
                                    CambiaStato(Stati.Connecting, "SM" + Status.ToString(), true);
                                }
                                else
                                {

                                    Wait(true);
                                }
                                break;
                            }

                        // otherThread is false, so the hang-up and the clearing of the flag run on
                        // this thread before WaitDispose, unless a hang-up queued earlier is still
                        // in progress.
                        case Stati.Dispose:
                            {

                                descErr = "Dispose ...";
                                _printLedStatusRas(Color.Yellow, descErr);
                                Application.DoEvents();

                                CallDisconnectConn(false, descErr);

                                CambiaStato(Stati.WaitDispose, "SM" + Status.ToString(), true);


                                break;
                            }

                        // Once the flag is false, disposeConn runs and DISPOSED is written; the
                        // next pass returns from the loop, and the finally block calls disposeConn
                        // again.
                        case Stati.WaitDispose:
                            {
                                descErr = "Wait Dispose ...";
                                _printLedStatusRas(Color.Yellow, descErr);
                                // Written directly, not through _printLedStatusRas.
                                if (_ledStatusRas != null)
                                    _ledStatusRas.Caption = descErr;
                                Application.DoEvents();

                                if (IsConnected == false)
                                {
                                    disposeConn();
                                    CambiaStato(Stati.DISPOSED, "SM" + Status.ToString(), true);
                                    PrintIpOff();
                                    descErr = "Disposed";
                                    _printLedStatusRas(Color.Red, descErr);
                                    Application.DoEvents();
                                    PrintLog("stateMachineThread: DISPOSED");

                                    Wait(true);
                                }
                                else
                                {
                                    Wait(true);
                                }
                                break;
                            }

                        // DISPOSED ends the loop; the finally block then sets CLOSED.
                        case Stati.DISPOSED:
                            {
                                return;
                            }
                    }


                    // The status LED is switched on after every pass, whatever the state.
                    if (_ledStatusRas != null)
                    {
                        _ledStatusRas.Stato = true;
                    }

                    // A statistics refresh is queued after a pass only while no refresh is marked
                    // as running.
                    if (_isPrintingSt == false)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(printStatistics));
                    }

                }

            }
            catch (Exception ex)
            {
                // The message box blocks this pool thread until it is dismissed; only then does
                // the finally block write CLOSED.
                printError(ex, "stateMachineThread", this.ConnectionName);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "stateMachineThread", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, so IsClosed and _waitDisposeThread see CLOSED even
                // after an exception.
                Status = Stati.CLOSED;
                disposeConn();
                PrintLog("stateMachineThread: ended ");
            }


        }


        /// <summary>
        /// Collects the active RAS connections whose entry name matches the dialer's. For the first
        /// match it writes link statistics, connection status and the time the query took into
        /// txtLinkStat. With no match, or with dialer null, it shows "No connection!".
        /// </summary>
        private void printStatistics(object o)
        {
            try
            {
                _isPrintingSt = true;
                Stopwatch _sw = new Stopwatch();
                _sw.Reset();
                _sw.Start();

                StringBuilder sbuilder = new StringBuilder();
                List<RasConnection> lst = new List<RasConnection>();
                foreach (RasConnection c in RasConnection.GetActiveConnections())
                {
                    if (dialer != null)
                    {
                        if ((c.EntryName ?? "") == (dialer.EntryName ?? ""))
                        {
                            lst.Add(c);
                        }
                    }
                }

                if (lst.Count > 0)
                {

                    // Only the first matching connection is reported.
                    RasLinkStatistics stats = lst[0].GetLinkStatistics();

                    RasConnectionStatus th = lst[0].GetConnectionStatus();


                    sbuilder.Append(lst[0].EntryName + "\r\n");

                    sbuilder.Append("Alignment Error: " + stats.AlignmentError + "\r\n");


                    sbuilder.Append("Buffer OverrunError: " + stats.BufferOverrunError + "\r\n");

                    sbuilder.Append("Bytes Received: " + stats.BytesReceived + "\r\n");


                    sbuilder.Append("Bytes Transmitted: " + stats.BytesTransmitted + "\r\n");

                    sbuilder.Append("Compression RatioIn: " + stats.CompressionRatioIn + "\r\n");


                    sbuilder.Append("Compression RatioOut: " + stats.CompressionRatioOut + "\r\n");


                    sbuilder.Append("Connection Duration: " + stats.ConnectionDuration + "\r\n");


                    sbuilder.Append("Crc Error: " + stats.CrcError + "\r\n");


                    sbuilder.Append("Frames Received: " + stats.FramesReceived + "\r\n");

                    sbuilder.Append("Frames Transmitted: " + stats.FramesTransmitted + "\r\n");


                    sbuilder.Append("Framing Error: " + stats.FramingError + "\r\n");

                    sbuilder.Append("Hardware OverrunError: " + stats.HardwareOverrunError + "\r\n");


                    sbuilder.Append("Link Speed: " + stats.LinkSpeed + "\r\n");


                    sbuilder.Append("Timeout Error: " + stats.TimeoutError + "\r\n");


                    sbuilder.Append("-----------------------------" + "\r\n");


                    sbuilder.Append("Connection State: " + th.ConnectionState + "\r\n");

                    sbuilder.Append("Error Code: " + th.ErrorCode + "\r\n");


                    if (th.ErrorMessage != null)
                        sbuilder.Append("Error Message: " + th.ErrorMessage + "\r\n");

                    sbuilder.Append("Device Name: " + th.Device.Name + "\r\n");


                    sbuilder.Append("Device DeviceType: " + th.Device.DeviceType + "\r\n");


                    sbuilder.Append("PhoneNumber: " + th.PhoneNumber + "\r\n");

                    sbuilder.Append(Strings.Format(_sw.Elapsed.TotalMilliseconds, "0") + " ms\r\n");

                    Safe.Control.Text(sbuilder.ToString(), txtLinkStat);
                }
                else
                {
                    Safe.Control.Text("No connection!", txtLinkStat);
                }
            }
            catch (RasException ex)
            {
                printError(ex, "printStatistics", "");
            }

            catch (Exception ex)
            {
                printError(ex, "printStatistics", "");
            }
            finally
            {
                _isPrintingSt = false;
            }
        }


        /// <summary>
        /// Waits the given number of seconds, checking every 100 ms, then moves the state to
        /// Connecting if the link is still DISCONNECTED with autorestart on; a dispose or a
        /// disconnect asked for meanwhile stays. Example: with AutorestartConnSec = 2 it fires
        /// after about 2 to 2.1 s.
        /// </summary>
        private void threadRestartAuto(object o)
        {
            try
            {
                this.PrintLog("threadRestartAuto ...");
                Stopwatch _sw = new Stopwatch();
                // o is the boxed AutorestartConnSec value passed in by WaitDisconnect.
                double sec = Conversions.ToDouble(o);
                _sw.Reset();
                _sw.Start();
                while (true)
                {
                    if (_sw.Elapsed.TotalSeconds >= sec)
                    {
                        this.PrintLog("threadRestartAuto: Connect");
                        lock (_lockObj)
                            if (_autorestartConn && Status == Stati.DISCONNECTED)
                                CambiaStato(Stati.Connecting, "threadRestartAuto", false);
                        break;
                    }
                    Thread.Sleep(100);
                }

            }
            catch (Exception ex)
            {
                printError(ex, "threadRestartAuto", "");
            }
        }

        /// <summary>
        /// When true, PrintLog also writes every line to the console, whether or not LogRasEnabled
        /// is set.
        /// </summary>
        public bool LogRasToConsole = false;

        private void LogCons(string s)
        {
            try
            {
                if (LogRasToConsole)
                {
                    Console.WriteLine(s);
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Guards run in order: connection enabled, USB plugged, dialer not busy. Each one returns
        /// false with a reason in descErr when descErr is not null. Success means a synchronous
        /// Dial returned; the link itself is reported later by the watcher.
        /// </summary>
        public bool Connetti(string EntryName, ref string descErr)
        // Connetti RAS, Return = True: Ras Connected
        {
            // Set before any guard, and reset in finally on every path.
            _ISconnecting = true;
            try
            {
                LogCons("Connect ...");
                if (this._AbilitaConnessione == false)
                {
                    if (descErr is object)
                    {
                        descErr = "Me._AbilitaConnessione = False";
                    }
                    return false;
                }

                if (_usbPlugged == false)
                {
                    if (descErr is object)
                    {
                        descErr = "Me._usbPlugged = False";
                    }
                    return false;
                }

                // Rebuilds the dialer after the generic failure path has set it to null.
                if (_dialer == null)
                {
                    dialer = new RasDialer();
                    dialer.SynchronizingObject = formmain;
                }

                // The phonebook is resolved again on every dial, so a changed machine rule,
                // connection type or entry name takes effect at the next attempt.
                _dialer.PhoneBookPath = NomeRasPhoneByPcName();
                _dialer.EntryName = EntryName;
                LogCons("PhoneBookPath=" + _dialer.PhoneBookPath);
                LogCons("EntryName=" + EntryName);

                // Created once and kept across dials; the failure path below disposes it so that
                // it is rebuilt here.
                if (watcher is null)
                {
                    watcher = new RasConnectionWatcher();
                    watcher.SynchronizingObject = formmain;
                    watcher.BandwidthAdded += watcher_BandwidthAdded;
                    watcher.BandwidthRemoved += watcher_BandwidthRemoved;
                    watcher.Connected += watcher_Connected;
                    watcher.Disconnected += watcher_Disconnected;
                    watcher.Error += watcher_Error;
                }

                watcher.EnableRaisingEvents = true;
                _dialer.HangUpPollingInterval = 30;
                // Reconnection is left to the state machine rather than to RAS.
                _dialer.Options.DisableReconnect = true;
                // When a dial is already running, this returns false and the state machine treats
                // it like any other failed dial.
                if (!_dialer.IsBusy)
                {
                    PrintLog("Connetti " + EntryName + " ...");
                    // Blocks this thread until the dial finishes or throws.
                    handle = _dialer.Dial();
                    if (handle is object)
                    {
                        _listHandles.Add(handle);
                        IntPtr p = handle.DangerousGetHandle();
                        Safe.ListBox.AddListboxsafe(p.ToString(), listboxHandles);
                    }
                    // The IP lookup needs the handle just stored. The handle value is then written
                    // to RasHandle.ini.
                    MemorizzaIndirizziIp();
                    TrySaveFileHandle(handle);
                    Safe.Control.Text(dialer.EntryName + " : " + dialer.PhoneBookPath, _lblPhoneBook);
                    // The watcher is bound to this connection only when the handle is valid.
                    if (handle.IsInvalid == false)
                    {
                        watcher.Handle = handle;
                    }

                    if (descErr is object)
                    {
                        descErr = "";
                    }
                }
                else
                {
                    PrintLog("Connetti " + EntryName + " BUSY");
                    if (descErr is object)
                    {
                        descErr = "Me.dialer.IsBusy = True";
                    }
                    return false;
                }

                return true;
            }
            catch (RasDialException ex)
            {
                PrintLog("Connetti " + EntryName + " RasDialException " + ex.Message);
            }
            catch (RasException ex)
            {
                PrintLog("Connetti " + EntryName + " RasException " + ex.Message);
            }
            catch (InvalidHandleException ex)
            {
                PrintLog("Connetti " + EntryName + " InvalidHandleException " + ex.Message);
            }
            catch (Exception ex)
            {
                // Counts only generic exceptions and is reset only when it reaches 10, so the
                // tenth such failure since the last reset turns autorestart off.
                _ntentConnect += 1;
                if (_ntentConnect >= 10)
                {
                    this["In ClassConnRas.Connetti: ntentConnect=" + _ntentConnect.ToString()] = false;
                    _ntentConnect = 0;
                    // Connetti is called from the Connecting state, so after it returns false the
                    // loop overwrites this with DISCONNECTED; with autorestart now off, it stays
                    // there.
                    CambiaStato(Stati.Disconnect, "error connect", true);
                }

                if (_dialer is object)
                {
                    _dialer.Dispose();
                }

                // Setting null detaches the event handlers from the dialer that was just disposed.
                dialer = null;
                if (watcher is object)
                {
                    // The handle is detached before the watcher is disposed, and the next
                    // Connetti creates a new watcher.
                    watcher.Handle = null;
                }
                if (watcher is object)
                {
                    watcher.Dispose();
                    watcher = null;
                }

                // A Dial that throws does not assign handle, so this records the handle from the
                // last successful Dial.
                if (handle is object)
                {
                    _listHandles.Add(handle);
                    IntPtr p = handle.DangerousGetHandle();
                    Safe.ListBox.AddListboxsafe(p.ToString(), listboxHandles);
                }
                if (_ledStatusRas != null)
                    _ledStatusRas.ColoreOn = Color.Red;
                printError(ex, "Connetti ntent: " + _ntentConnect.ToString(), ConnectionName + ". \"" + NomeRasPhoneByPcName() + "\"");
                if (descErr is object)
                {
                    descErr = ex.Message;
                }

                // One-second pause before returning false; with autorestart on, the loop retries
                // after another 150 ms.
                Thread.Sleep(1000);

            }
            finally
            {
                _ISconnecting = false;
            }

            return false;
        }

        /// <summary>
        /// Opens the dialer's current phonebook, shows four properties of the named entry in a
        /// blocking message box and returns the same text; null if the entry is not found or on
        /// error.
        /// </summary>
        private string GetEntryProperties(string entryName)
        {
            try
            {
                using (RasPhoneBook p = new RasPhoneBook())
                {
                    p.Open(dialer.PhoneBookPath);
                    foreach (RasEntry e in p.Entries)
                    {
                        if ((e.Name ?? "") == (entryName ?? ""))
                        {

                            string s = "TcpWindowSize: " + e.TcpWindowSize + Constants.vbCrLf + "IdleDisconnectSeconds: " + e.IdleDisconnectSeconds + Constants.vbCrLf + "HangUpExtraPercent: " + e.HangUpExtraPercent + Constants.vbCrLf + "IPAddress: " + e.IPAddress.ToString();
                            MessageBox.Show(dialer.PhoneBookPath + Constants.vbCrLf + Constants.vbCrLf + s, entryName);
                            return s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return null;

        }

        /// <summary>
        /// Finds the active connection for the stored handle, reads its IP projection and passes
        /// the server address to the display, the client and the IP label. Nothing happens when no
        /// active connection matches.
        /// </summary>
        private void MemorizzaIndirizziIp()
        {
            try
            {
                RasConnection h = RasConnection.GetActiveConnectionByHandle(handle);
                if (h is object)
                {
                    RasIPInfo ip = (RasIPInfo)h.GetProjectionInfo(RasProjectionType.IP);

                    _ipAddr = ip.ServerIPAddress.ToString();
                    if (_displayM5 != null)
                    {
                        _displayM5.MemorizzaM5IP(ip.ServerIPAddress.ToString());
                    }
                    if (_clientM5 != null)
                    {
                        _clientM5.MemorizzaM5IP(ip.ServerIPAddress.ToString());
                    }
                    Safe.Control.Text("Device IP: " + ip.ServerIPAddress.ToString(), _lblDeviceIp);
                    PrintLog("Memorizza IP " + ip.ServerIPAddress.ToString());
                }
            }
            catch (Exception ex)
            {
                printError(ex, "MemorizzaIndirizziIp", ConnectionName + ". \"" + NomeRasPhoneByPcName() + "\"");
            }
        }

        /// <summary>
        /// Overwrites RasHandle.ini in the folder returned by ClassPATH.CreaDirAppdataRenrorix with
        /// "handle=&lt;value&gt;" and a "yyyy/MM/dd HH:mm:ss" stamp, creating the folder if needed.
        /// </summary>
        private void TrySaveFileHandle(RasHandle h)
        {
            try
            {
                string folder = ClassPATH.CreaDirAppdataRenrorix();
                string fileName = My.MyProject.Computer.FileSystem.CombinePath(folder, "RasHandle.ini");
                string handleStr = "";
                handleStr += "handle=" + h.DangerousGetHandle() + "\r\n";
                DateTime doggi = DateAndTime.Now;
                handleStr += Strings.Format(doggi.Year, "0000") + "/" + Strings.Format(doggi.Month, "00") + "/" + Strings.Format(doggi.Day, "00") + " " + Strings.Format(doggi.Hour, "00") + ":" + Strings.Format(doggi.Minute, "00") + ":" + Strings.Format(doggi.Second, "00");
                if (My.MyProject.Computer.FileSystem.DirectoryExists(folder) == false)
                {
                    My.MyProject.Computer.FileSystem.CreateDirectory(folder);
                }
                My.MyProject.Computer.FileSystem.WriteAllText(fileName, handleStr, false);
            }
            catch (Exception ex)
            {
                printError(ex, "TrySaveFileHandle", "");
            }
        }

        /// <summary>
        /// Deletes RasHandle.ini; HangUp calls it for every connection it hangs up.
        /// </summary>
        private void TryDeleteFileHandle(RasHandle h)
        {
            try
            {
                string folder = ClassPATH.CreaDirAppdataRenrorix();
                string fileName = My.MyProject.Computer.FileSystem.CombinePath(folder, "RasHandle.ini");
                My.MyProject.Computer.FileSystem.DeleteFile(fileName);
            }
            catch (Exception ex)
            {
                printError(ex, "TryDeleteFileHandle", "");
            }
        }

        /// <summary>
        /// Closes the ClassConnM5 socket and disposes the dialer; the _dialer reference itself is
        /// kept.
        /// </summary>
        public void disposeConn()
        {
            try
            {
                this.PrintLog("disposeConn");
                if (_ConnM5 is object)
                {
                    _ConnM5.CloseSocket();
                }

                if (_dialer is object)
                {
                    _dialer.Dispose();
                }
            }
            catch (Exception ex)
            {
                printError(ex, "disposeConn", ConnectionName);
            }
        }

        /// <summary>
        /// Stops the display and ClassConnM5 threads on every call, then starts at most one hang-up
        /// at a time. WaitDisconnect and Restart pass true, so the loop keeps polling; Dispose
        /// passes false, so the hang-up finishes before WaitDispose.
        /// </summary>
        public void CallDisconnectConn(bool otherThread, string desc)
        {
            try
            {
                string descErr = "";
                if (_displayM5 != null)
                {
                    _displayM5.StopTh();
                }
                if (_ConnM5 != null)
                {
                    _ConnM5.StopTh("ClassConnRas.CallDisconnectConn", true, 2000);
                }

                // _isHangingUp is set here before the hang-up is queued, so a call on the next pass
                // does not queue a second one.
                if (_isHangingUp == false)
                {
                    PrintLog("ClassConnRas.CallDisconnectConn: Me._isHangingUp = False");
                    _isHangingUp = true;
                    if (otherThread == true)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(_disconnectThread), desc);
                    }
                    else
                    {
                        _disconnectThread(desc);
                    }
                }
                else
                {
                    PrintLog("ClassConnRas.CallDisconnectConn: Me._isHangingUp = True");
                }
            }
            catch (Exception ex)
            {
                printError(ex, "CallDisconnectConn", ConnectionName);
            }
        }

        private bool _isHangingUp = false;

        /// <summary>
        /// Clears the connected flag after HangUp whatever HangUp returns, since HangUp catches its
        /// own exceptions. Clearing _isHangingUp in finally lets a later CallDisconnectConn start a
        /// new hang-up.
        /// </summary>
        private void _disconnectThread(object o)
        {
            try
            {
                string s = (string)o;
                PrintLog("_disconnectThread ... (" + s + ")");
                _isHangingUp = true;
                string rasDisSts = "";
                HangUp(ConnectionName, ref rasDisSts);
                _setRasIsConnected(false, "_disconnectThread");
            }
            catch (Exception ex)
            {
                printError(ex, "_disconnectThread", ConnectionName);
            }
            finally
            {
                _isHangingUp = false;
            }
        }

        /// <summary>
        /// Incremented each time _setRasIsConnected clears the flag.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Every write to _RasIsConnected goes through here; desc is only a label for the caller.
        /// </summary>
        private void _setRasIsConnected(bool val, string desc)
        {
            try
            {
                if (val == false)
                {
                    index += 1;
                }
                _RasIsConnected = val;
            }
            catch (Exception ex)
            {
                printError(ex, "_setRasIsConnected", "");
            }
        }

        /// <summary>
        /// The phonebook is opened before the list box is cleared, so a phonebook that cannot be
        /// opened leaves the list as it was.
        /// </summary>
        public void GetEntryNames(ListBox lst)
        {
            try
            {
                using (RasPhoneBook p = new RasPhoneBook())
                {
                    int n = 0;
                    p.Open(NomeRasPhoneByPcName());
                    Safe.ListBox.Clear(lst);
                    foreach (RasEntry e in p.Entries)
                    {
                        Safe.ListBox.AddListboxsafe(e.Name, lst);
                        n += 1;
                    }

                    PrintLog("GetEntryNames:  " + n);
                }
            }
            catch (Exception ex)
            {
                printError(ex, "GetEntryNames", ConnectionName);
            }
        }

        /// <summary>
        /// Shows the LCP server terminate reason of the active connection on the event LED.
        /// </summary>
        private void getInfo()
        {
            try
            {
                RasConnection h = RasConnection.GetActiveConnectionByHandle(handle);
                if (h is object)
                {
                    RasLcpInfo lcpInfo = (RasLcpInfo)h.GetProjectionInfo(RasProjectionType.Lcp);

                    if (lcpInfo is object)
                    {
                        _ledEventRas.Caption = lcpInfo.ServerTerminateReason.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                printError(ex, "getInfo", "");
            }
        }

        /// <summary>
        /// An empty or null EntryName matches every active RAS connection. Each match cancels any
        /// pending asynchronous dial and is hung up, with the time written to dtms as e.g. "120
        /// ms". The stored handle is closed and disposed even when nothing matched, and dtms then
        /// keeps its previous value. Returns false only on exception.
        /// </summary>
        public bool HangUp(string EntryName, ref string dtms)
        {

            try
            {
                bool found = false;
                PrintLog("HangUp ...");
                foreach (RasConnection c in RasConnection.GetActiveConnections())
                {
                    found = false;
                    if ((EntryName ?? "") == "")
                    {
                        found = true;
                    }
                    else if ((EntryName ?? "") == (c.EntryName ?? ""))
                    {
                        found = true;
                    }

                    if (found)
                    {
                        dialer?.DialAsyncCancel();
                        RasConnectionState rasDisSts = c.GetConnectionStatus().ConnectionState;
                        PrintLog("HangUp: status=" + rasDisSts.ToString());
                        Stopwatch _sw = new Stopwatch();
                        _sw.Reset();
                        _sw.Start();
                        c.HangUp(16, true);
                        _sw.Stop();
                        dtms = Strings.Format(_sw.Elapsed.TotalMilliseconds, "0") + " ms";
                        PrintLog("HangUp: in " + dtms);
                        TryDeleteFileHandle(handle);
                    }
                }

                if (handle is object)
                {
                    handle.Close();
                }
                if (handle is object)
                {
                    handle.Dispose();
                }
                return true;
            }
            catch (Exception ex)
            {
                printError(ex, "HangUp", EntryName);
            }
            finally
            {
                PrintLog("HangUp: end ");
            }

            return false;

        }

        /// <summary>
        /// Closes and releases every stored handle, ignoring per-handle errors, then empties both
        /// the list and its list box.
        /// </summary>
        public void ReleaseHandles()
        {
            try
            {
                string s = "";
                for (Int32 i = 0, loopTo = _listHandles.Count - 1; i <= loopTo; i++)
                {
                    if (_listHandles[i] is object)
                    {
                        s = s + (i + 1).ToString() + ": " + _listHandles[i].DangerousGetHandle().ToString() + "\r\n";
                        try
                        {
                            _listHandles[i].Close();
                            _listHandles[i].DangerousRelease();
                        }
                        catch (Exception ex)
                        {
                        }

                        _listHandles[i] = null;
                    }
                }

                _listHandles.Clear();
                Safe.ListBox.Clear(listboxHandles);
            }
            catch (Exception ex)
            {
                printError(ex, "ReleaseHandles", "");
            }
        }

        /// <summary>
        /// Shows the hang-up time in a blocking message box.
        /// </summary>
        private void thMsgStHangUp(object o)
        {
            try
            {
                string s = Conversions.ToString(o);
                MessageBox.Show("HangUp in " + s);
            }
            catch (Exception ex)
            {
                printError(ex, "thMsgStHangUp", "");
            }
        }

        #region "SetEntry"
        /// <summary>
        /// Only replaces the entry name; it takes effect at the next dial or hang-up.
        /// </summary>
        public void SetEntry(string entry)
        {
            try
            {
                PrintLog("SetEntry:  " + entry);
                ConnectionName = entry;
            }
            catch (Exception ex)
            {
                printError(ex, "SetEntry", "");
            }
        }
        #endregion

        /// <summary>
        /// Runs on a pool thread to put a status text on _lblSts.
        /// </summary>
        private void thSignalConnect(object o)
        {
            try
            {
                string s = Conversions.ToString(o);
                Safe.Control.Text(s, _lblSts);
            }
            catch (Exception ex)
            {
                printError(ex, "thSignalConnect", "");
            }
        }

        /// <summary>
        /// A link added to the connection is treated as connected.
        /// </summary>
        private void watcher_BandwidthAdded(object sender, EventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " \\\\\\\\  watcher.BandwidthAdded: Me._IsConnected = True");
                Safe.Control.Text("BandwidthAdded", _lblSts);
                _setRasIsConnected(true, "watcher_BandwidthAdded");
                if (ledpp != null)
                {
                    ledpp.Stato = true;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "watcher_BandwidthAdded", "");
            }
        }

        /// <summary>
        /// Clearing the flag makes a CONNECTED state move to Disconnect on its next pass.
        /// </summary>
        private void watcher_BandwidthRemoved(object sender, EventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " \\\\\\\\  watcher.BandwidthRemoved: Me._IsConnected = False");
                Safe.Control.Text("BandwidthRemoved", _lblSts);
                _setRasIsConnected(false, "watcher_BandwidthRemoved");
                if (ledpp != null)
                {
                    ledpp.Stato = false;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "BandwidthRemoved", "");
            }
        }

        /// <summary>
        /// The label update is handed to a pool thread. Setting the flag is what lets WaitConnect
        /// move to CONNECTED.
        /// </summary>
        private void watcher_Connected(object sender, RasConnectionEventArgs e)
        {
            try
            {

                PrintLog(ConnectionName + " \\\\\\\\  watcher.Connected: Me._IsConnected = True");
                ThreadPool.QueueUserWorkItem(new WaitCallback(thSignalConnect), e.Connection.EntryName + ": Connected");
                _setRasIsConnected(true, "watcher_Connected");
                if (ledpp != null)
                {
                    ledpp.Stato = true;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "watcher_Connected", "");
            }
        }

        /// <summary>
        /// Raised after the watcher reports a disconnect and the flag has been cleared.
        /// </summary>
        public event DisconnectedEventHandler Disconnected
        {
            add { DisconnectedEvent += value; }
            remove { DisconnectedEvent -= value; }
        }

        /// <summary>
        /// Raised on the watcher's synchronizing form thread: the flag is cleared first, then
        /// Disconnected subscribers are called.
        /// </summary>
        private void watcher_Disconnected(object sender, RasConnectionEventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " \\\\\\\\  watcher.Disconnected: Me._IsConnected = False");
                Safe.Control.Text(e.Connection.EntryName + ": Disconnected", _lblSts);
                _setRasIsConnected(false, "watcher_Disconnected");
                if (ledpp != null)
                {
                    ledpp.Stato = false;
                }
                if (DisconnectedEvent != null)
                {
                    DisconnectedEvent();
                }
            }
            catch (Exception ex)
            {
                printError(ex, "watcher_Disconnected", "");
            }
        }

        /// <summary>
        /// Clears the flag like a disconnect but raises no event.
        /// </summary>
        private void watcher_Disposed(object sender, EventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " \\\\\\\\  watcher.Disposed: Me._IsConnected = False");
                Safe.Control.Text("Disposed", _lblSts);
                _setRasIsConnected(false, "watcher_Disposed");
                if (ledpp != null)
                {
                    ledpp.Stato = false;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "watcher_Disposed", "");
            }
        }

        /// <summary>
        /// Updates the label and the indicator only; the connected flag is not changed.
        /// </summary>
        private void watcher_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " \\\\\\\\  watcher.Disposed");
                Safe.Control.Text("Error", _lblSts);
                if (ledpp != null)
                {
                    ledpp.Stato = false;
                }
            }
            catch (Exception ex)
            {
                printError(ex, "watcher_Error", e.GetException().Message);
            }
        }

        /// <summary>
        /// Toggling Stato makes each dialer event visible as a blink on the event LED.
        /// </summary>
        private void dialer_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " +++-> dialer.DialCompleted");
                if (_ledEventRas != null)
                {
                    _ledEventRas.Stato = !_ledEventRas.Stato;
                    _ledEventRas.Caption = "DialCompleted";
                }
            }
            catch (Exception ex)
            {
                printError(ex, "dialer_DialCompleted", "");
            }
        }

        private void dialer_Disposed(object sender, EventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " +++-> dialer.Disposed");
                if (_ledEventRas != null)
                {
                    _ledEventRas.Stato = !_ledEventRas.Stato;
                    _ledEventRas.Caption = "Disposed";
                }
            }
            catch (Exception ex)
            {
                printError(ex, "dialer_Disposed", "");
            }
        }

        private void dialer_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " +++-> dialer.Error: " + e.GetException().Message);
                if (_ledEventRas is object)
                {
                    _ledEventRas.Stato = !_ledEventRas.Stato;
                    _ledEventRas.Caption = "Error: " + e.GetException().Message;
                    PrintLog("ClassConnRas: Error: " + e.GetException().Message);
                }
            }
            catch (Exception ex)
            {
                printError(ex, "dialer_Error", "");
            }
        }

        /// <summary>
        /// Logs the new dial state, its error message and whether the handle is closed or invalid.
        /// </summary>
        private void dialer_StateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                PrintLog(ConnectionName + " +++-> dialer.StateChanged: " + e.State.ToString() + " -> " + e.ErrorMessage + " (h.closed:" + e.Handle.IsClosed + " h.invalid:" + e.Handle.IsInvalid + ")");
                if (_ledEventRas != null)
                {
                    _ledEventRas.Stato = !_ledEventRas.Stato;
                    _ledEventRas.Caption = "StateChanged: " + e.State.ToString();
                }
            }
            catch (Exception ex)
            {
                printError(ex, "dialer_StateChanged", "");
            }
        }


        //functions from LibM5Display.usrM5Display
        #region " usrM5Display"

        private void _displayM5_LogRas(string desc)
        {
            // Forwards the display's log lines into this connection's RAS log.
            try
            {
                PrintLog(desc);
            }
            catch (Exception ex)
            {
                printError(ex, "_displayM5_DisplayLogRas", "");
            }
        }

        /// <summary>
        /// The display's choice sets autorestart, and then a disconnect is requested with a 1000 ms
        /// wait. With true the link goes Disconnect, WaitDisconnect, DISCONNECTED and is redialled
        /// after about 2 s; with false it stays DISCONNECTED. The log reads, for example,
        /// "AutorestartConn = True (TimeoutUdpDisplay: 3.500 sec)".
        /// </summary>
        private void _displayM5_TimeoutUdpDisplay(double elapsedSec, bool ReconnectPPPseTimeoutUdp)
        {
            try
            {
                this["TimeoutUdpDisplay: " + Strings.Format(elapsedSec, "0.000") + " sec"] = ReconnectPPPseTimeoutUdp;
                StartDisconnectRas(1000, "TimeoutUdpDisplay");
                if ((Flist is object))
                {
                    Flist.ClearTabs();
                }
            }
            catch (Exception ex)
            {
                printError(ex, "_displayM5_TimeoutUdpDisplay", "");
            }
        }           
        #endregion


        /// <summary>
        /// Handler the constructor attaches to the class's own Disconnected event; its body is
        /// empty.
        /// </summary>
        private void ClassConnRas_Disconnected()
        {
        }
    }
}
