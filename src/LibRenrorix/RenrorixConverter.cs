/*
 * Wraps a device link object (ClassM5Dut and its RasDut connection) for a Windows Forms host. The
 * constructor stores the UI controls that the link reports into, and Start creates the device
 * object and queues _thStart to build the link, move it to its Start state and relay its Connected
 * event. Commands go through SendRenrorixCmd on the caller's thread, or through
 * ButtonSendCmdRenrorix on a pool thread, and only while RasDut reports a connection. Shutdown
 * begins in FormClosing, which cancels the first close and runs exitRenrorixTh to disconnect,
 * dispose and release the link before closing the form again. The phonebook helpers choose an
 * entry by matching its COM port against the active FTDI ports, and most methods show or swallow
 * exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using LibCtrl;
using LibM5;
using LibRasBook;
using LibM5DriverInstall;
using LibM5.USB;
using LibM5Display;
using LibConnectionType;

namespace LibRenrorix
{
    public class RenrorixConverter
    {
        /// <summary>
        /// A parameterless signature, because subscribers are only told that the link connected and
        /// get no data with it.
        /// </summary>
        public delegate void ConnectedEventHandler();
        /// <summary>
        /// Raised through RasConnected, which reads this field at raise time, so handlers added at
        /// any point before the link connects are called.
        /// </summary>
        public event ConnectedEventHandler Connected;
        /// <summary>
        /// Null until Start runs, and its RasDut and ConnM5 stay null until CreateObjects succeeds,
        /// which is why most members test both before using them.
        /// </summary>
        public ClassM5Dut M5Dut;
        /// <summary>
        /// Empty until SetEntryName stores a name, so a Start without a name passes "" to
        /// CreateObjects.
        /// </summary>
        private string entryName = "";
        /// <summary>
        /// Lets StartExitRenrorix queue a single exit thread; exitRenrorixTh clears it in its
        /// finally block.
        /// </summary>
        private bool _isRenrorixExiting = false;
        /// <summary>
        /// Once set it is never cleared, so every later FormClosing lets the close go through.
        /// </summary>
        private bool _isRenrorixQuitStarted = false;
        /// <summary>
        /// These controls are handed unchanged to CreateObjects in _thStart; with the parameterless
        /// constructor they all stay null.
        /// </summary>
        private ClassLedCircle LedStatusRas;
        private Label lblRasStat;
        private ListBox listboxConnRas;
        private Control txtPhoneBook;
        private Label lblErrorRas;
        private TextBox txtLogRas;
        private Label lblDeviceIp;
        private Label lblNumBytesRx;
        private Form formMain;
        /// <summary>
        /// Copied to RasDut only in _thStart, so changing it after the link objects exist has no
        /// effect on them.
        /// </summary>
        public bool LogRasToConsole = false;
        /// <summary>
        /// The device's display, started when the link connects; set it before Start. Without one
        /// the link runs an unseen display of its own.
        /// </summary>
        public usrM5Display DisplayM5;


        #region Events
        /// <summary>
        /// Reads the live state of the link on each call, so the value can change between two
        /// reads.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    return M5Dut.RasDut.IsConnected;
                }

                return false;
            }
        }

        public string IpAddress
        {
            get
            {
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    return M5Dut.RasDut.IpAddress;
                }

                return "";
            }
        }

        /// <summary>
        /// The stored name is used by _thStart and by restarts. If SetEntry throws, the stored name
        /// stays unchanged.
        /// </summary>
        public void SetEntryName(string entryName)
        {
            try
            {
                // With no link yet, the name is only stored here and reaches the link later
                // through _thStart.
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    M5Dut.RasDut.SetEntry(entryName);
                }

                this.entryName = entryName;
            }
            catch (Exception)
            {
            }
        }

        public void Start()
        {
            try
            {
                // M5Dut is created before the worker is queued. RasDut stays unset until
                // CreateObjects runs, and meanwhile IsConnected returns false and IpAddress
                // returns "".
                M5Dut = new ClassM5Dut(null);
                ThreadPool.QueueUserWorkItem(_thStart);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The first close request is always cancelled and hands off to the exit thread. That
        /// thread sets _isRenrorixQuitStarted before closing the form again, so the second request
        /// passes. With no formMain, closing is not intercepted.
        /// </summary>
        public void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (formMain == null) return;

            if (!_isRenrorixQuitStarted)
            {
                e.Cancel = true;
                StartExitRenrorix();
            }
        }

        public void FormClosed(object sender, FormClosedEventArgs e)
        {
            // Without the link objects, when creating them failed, there is no link to drop.
            if (M5Dut != null && M5Dut.ConnM5 != null)
            {
                // Stops the ConnM5 thread with a 2000 limit, sets RasDut's indexer to false under
                // an empty key, and then waits with a 4000 limit for the disconnect, all on the
                // thread that raises FormClosed.
                M5Dut.ConnM5.StopTh("", true, 2000);
                M5Dut.RasDut[""] = false;
                M5Dut.RasDut._waitDisconnectFunc(4000, false);
            }
        }

        public void StartExitRenrorix()
        {
            try
            {
                // Close requests that arrive while an exit is already running queue nothing more.
                if (!_isRenrorixExiting)
                {
                    _isRenrorixExiting = true;
                    ThreadPool.QueueUserWorkItem(exitRenrorixTh);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "StartExitRenrorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does the shutdown off the UI thread, in this order: turn the link off, end the
        /// connection, wait with a 10000 limit, dispose with an 8000 limit, then release the
        /// handles and the dialer.
        /// </summary>
        private void exitRenrorixTh(object o)
        {
            try
            {
                // The window goes away at once, while the steps below may take several seconds.
                Safe.Form.Hide(formMain);
                ClassDebug debugs_FormClosing = new ClassDebug(true);
                M5Dut.RasDut["exitRenrorixTh"] = false;
                // The indexer is set to false before QuitRenrorixConn, and the wait that follows
                // gives the disconnect time to complete.
                QuitRenrorixConn();
                M5Dut.RasDut._waitDisconnectFunc(10000, false);

                // dataDispose gives disposeTh the form and its timeout in one argument.
                ClassConnRas.dataDispose data = new ClassConnRas.dataDispose();
                data.form = formMain;
                data.timeoutms = 8000;
                M5Dut.RasDut.disposeTh(data);

                debugs_FormClosing.Stop("FormClosing");

                // Handles and the dialer are released only after disposeTh has returned.
                M5Dut.RasDut.ReleaseHandles();
                if (M5Dut.RasDut.dialer != null)
                {
                    M5Dut.RasDut.dialer.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "FormRenrorix.exitRenrorixTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The hidden window closes after a failure too. The flag must be set before
                // Close, or FormClosing cancels the close again and starts another exit.
                _isRenrorixQuitStarted = true;
                Safe.Form.Close(formMain);
                _isRenrorixExiting = false;
            }
        }

        /// <summary>
        /// Drops the UDP cycle link, sends LTERM and waits for its reply; if SendAsyncWait reports
        /// failure, the socket is closed directly. Errors are swallowed so that exitRenrorixTh goes
        /// on to wait and dispose.
        /// </summary>
        private void QuitRenrorixConn()
        {
            try
            {
                // The reply and the purged text are not used here; they exist only because
                // SendAsyncWait takes them by ref.
                string purge = "", Rx = "";
                if (M5Dut.ConnM5 != null)
                {
                    M5Dut.RasDut.DisconnectUdpeCicloComm();
                }

                if (M5Dut.ConnM5.SendAsyncWait("LTERM", ref Rx, null, ref purge) == false)
                {
                    if (M5Dut.ConnM5 != null)
                    {
                        M5Dut.ConnM5.CloseSocket();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Returns "" after a non-blocking warning when the phonebook has no entries, when no port
        /// is active, when no entry matches, or after an error. Example: entries on COM3 and COM5
        /// with active ports [COM5] return the COM5 entry.
        /// </summary>
        public string GetEntrybyActiveConnection()
        {
            string g = "";

            try
            {
                ClassRasBook _classRasbook = new ClassRasBook();
                List<ClassRasBook.classEntry> _nomeEntry = _classRasbook.GetEntryList();

                if (_nomeEntry.Count == 0)
                {
                    TopMostMessageBox.ShowNoBlock("Not found any entry in " + ClassRasBook.CreaPathPhonebook() + "\r\n" + "\r\n" + "Please, install M5 driver.", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return "";
                }

                List<string> _listComActive = GetListComActive();
                if (_listComActive.Count > 0)
                {
                    string comPort = _listComActive[0];
                    g = GetFirstEntryActiveByComActive(_nomeEntry, _listComActive, ref comPort);
                    _listComActive[0] = comPort;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "FormRenrorix.GetValidEntryName", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return g;
        }

        /// <summary>
        /// Uses FTDI_ComPorts first; only when that list is empty does it ask ClassMdmInstall for
        /// FTDI 6015 ports and keep the names of the plugged ones. After an exception it shows a
        /// message box and returns whatever it gathered so far, which may be empty.
        /// </summary>
        private List<string> GetListComActive()
        {
            List<string> _listComActive = new List<string>();
            try
            {
                _listComActive = FTDI_ComPorts.GetComPortList();

                if (_listComActive.Count == 0)
                {
                    ClassMdmInstall _Install = new ClassMdmInstall(null);
                    List<ClassMdmInstall.classPortPlugged> _plugged = _Install.GetFTDI6015Plugged();

                    for (int i = 0; i <= _plugged.Count - 1; i++)
                    {
                        if (_plugged[i].Plugged)
                        {
                            _listComActive.Add(_plugged[i].Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "GetListComActive", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return _listComActive;
        }

        /// <summary>
        /// The outer loop runs over the active ports, so port order sets the priority, not
        /// phonebook order. Both sides are upper-cased before the ordinal compare. Example: active
        /// ["com4", "COM3"] and entries [COM3→A, Com4→B] return B with COMport "Com4".
        /// </summary>
        public string GetFirstEntryActiveByComActive(List<ClassRasBook.classEntry> l, List<string> _listComActive, ref string COMport)
        {
            string g = "";
            try
            {
                for (int i = 0; i <= _listComActive.Count - 1; i++)
                {
                    for (int j = 0; j <= l.Count - 1; j++)
                    {
                        if (string.CompareOrdinal(l[j].ComPort.ToUpper(), _listComActive[i].ToUpper()) == 0)
                        {
                            COMport = l[j].ComPort;
                            return l[j].EntryName;
                        }
                    }
                }

                // With no match the ref port is cleared; after an exception it keeps the value the
                // caller passed in.
                COMport = "";
                return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "GetFirstEntryActiveByComActive", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return g;
        }

        /// <summary>
        /// Pool-thread body for DisconnectRas; it passes 6000 and its own name to
        /// StartDisconnectRas.
        /// </summary>
        private void _DisconnectRas(object o)
        {
            try
            {
                M5Dut.StartDisconnectRas(6000, "_DisconnectRas");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "DisconnectRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// All control fields stay null and are passed to CreateObjects as null.
        /// </summary>
        public RenrorixConverter()
        {
        }

        public RenrorixConverter(ClassLedCircle LedStatusRas, Label lblRasStat, ListBox listboxConnRas, Control txtPhoneBook, Label lblErrorRas, TextBox txtLogRas, Label lblDeviceIp, Label lblNumBytesRx, Form formMain)
        {
            this.LedStatusRas = LedStatusRas;
            this.lblRasStat = lblRasStat;
            this.listboxConnRas = listboxConnRas;
            this.txtPhoneBook = txtPhoneBook;
            this.lblErrorRas = lblErrorRas;
            this.txtLogRas = txtLogRas;
            this.lblDeviceIp = lblDeviceIp;
            this.lblNumBytesRx = lblNumBytesRx;
            this.formMain = formMain;
        }

        /// <summary>
        /// Builds the link objects from the stored entry name and controls, a new ClassConnection,
        /// and null for the slots this class has no control for. Only when CreateObjects returns
        /// true does it copy the console flag, enable connecting, switch to the Start state and
        /// subscribe to Connected.
        /// </summary>
        private void _thStart(object o)
        {
            try
            {
                if (M5Dut.CreateObjects(entryName, LedStatusRas, lblRasStat, null, listboxConnRas, txtPhoneBook, lblErrorRas, null, DisplayM5 ?? new usrM5Display(), "", null, txtLogRas, null, lblDeviceIp, null, lblNumBytesRx, null, new ClassConnection(), formMain))
                {
                    M5Dut.RasDut.LogRasToConsole = this.LogRasToConsole;

                    M5Dut.RasDut.AbilitaConnessione = true;
                    M5Dut.RasDut.CambiaStato(ClassConnRas.Stati.Start, "_thStart", true);

                    M5Dut.RasDut.Connected += RasConnected;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "_thStart", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The event is copied to a local, so a handler removed on another thread between the check
        /// and the call cannot leave a null to invoke.
        /// </summary>
        private void RasConnected()
        {
            ConnectedEventHandler handler = Connected;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// The send runs on a pool thread. The worker re-enables btnSendCmdRenrorix in every outcome.
        /// </summary>
        public void ButtonSendCmdRenrorix(string cmdRenrorix, Button btnSendCmdRenrorix, Control txtRxRenrorix)
        {
            try
            {
                classDataBtn data = new classDataBtn();
                data.cmdRenrorix = cmdRenrorix;
                data.btnSendCmdRenrorix = btnSendCmdRenrorix;
                data.txtRxRenrorix = txtRxRenrorix;
                ThreadPool.QueueUserWorkItem(_thSendRenrorixCmd, data);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blocks the caller until SendAsyncWait returns, and Rx receives the reply. It needs Start
        /// to have created RasDut; otherwise the access throws and the exception is shown in the
        /// error box. Every failure path returns false.
        /// </summary>
        public bool SendRenrorixCmd(string RenrorixCmd, ref string Rx)
        {
            try
            {
                string purge = "";
                if (M5Dut.RasDut.IsConnected)
                {
                    return M5Dut.SendAsyncWait(RenrorixCmd, ref Rx, null, ref purge);
                }
                else
                {
                    TopMostMessageBox.Show("Can't send commands", "Converter disconnected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                TopMostMessageBox.Show(ex.Message, "SendRenrorixCmd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Carries the command, the button and the output control together, because
        /// QueueUserWorkItem passes only one state object.
        /// </summary>
        private class classDataBtn
        {
            public string cmdRenrorix;
            public Button btnSendCmdRenrorix;
            public Control txtRxRenrorix;
            public classDataBtn()
            {
                cmdRenrorix = "";
            }
        }

        /// <summary>
        /// Clears the output, then on a connected link writes "reply purge" on success or "Error!
        /// reply" on failure. When disconnected it shows a warning and leaves the output empty.
        /// </summary>
        private void _thSendRenrorixCmd(object o)
        {
            classDataBtn data = null;

            try
            {
                if (o != null)
                {
                    data = (classDataBtn)o;
                }
                string purge = "";
                string Rx = "";
                Safe.Control.Text("", data.txtRxRenrorix);
                if (M5Dut.RasDut.IsConnected)
                {
                    if (M5Dut.SendAsyncWait(data.cmdRenrorix, ref Rx, null, ref purge))
                    {
                        Safe.Control.Text(Rx + " " + purge, data.txtRxRenrorix);
                        return;
                    }
                    else
                    {
                        Safe.Control.Text("Error! " + Rx, data.txtRxRenrorix);
                        return;
                    }
                }
                else
                {
                    TopMostMessageBox.Show("Can't send commands", "Converter disconnected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                Safe.Control.Text("Error! " + ex.Message, data.txtRxRenrorix);
            }
            finally
            {
                Safe.Control.Enabled(true, data.btnSendCmdRenrorix);
            }
        }

        /// <summary>
        /// Sets RasDut's indexer to true under an empty key on the calling thread before queuing.
        /// The work item is queued even without a link, and thRestartRas then does nothing.
        /// </summary>
        public void ButtonRestartRas()
        {
            try
            {
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    M5Dut.RasDut[""] = true;
                }
                ThreadPool.QueueUserWorkItem(thRestartRas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "btnRestartRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies the stored entryName before the restart, so a name stored by SetEntryName takes
        /// effect here, and then calls StartWaitRestartRas with 0.
        /// </summary>
        private void thRestartRas(object o)
        {
            try
            {
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    M5Dut.RasDut.SetEntry(entryName);
                    M5Dut.StartWaitRestartRas(0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "RenrorixConverter.RestartRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The indexer is set to false on the calling thread, with this method's name as key,
        /// before the disconnect is queued. Unlike ButtonRestartRas, nothing is queued when there
        /// is no link.
        /// </summary>
        public void DisconnectRas()
        {
            try
            {
                if (M5Dut != null && M5Dut.RasDut != null)
                {
                    M5Dut.RasDut["RenrorixConverter.DisconnectRas"] = false;
                    ThreadPool.QueueUserWorkItem(_DisconnectRas);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "RenrorixConverter.DisconnectRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
