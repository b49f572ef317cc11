/*
 * Owns and wires together the connection objects for one device: the TCP client, RasDut, the
 * command channel ConnM5 and the buffer M5buff. A CreateObjects overload must run first. It builds
 * these objects in dependency order and links them both ways, after which the send, restart and
 * disconnect methods delegate to them. Errors are caught inside each method and passed through
 * MsgErr to the ClassLog created by the constructor.
 */
using System;
using LibM5Display;
using LibCtrl;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics;
using LibConnectionType;

namespace LibM5
{
    public class ClassM5Dut
    {
        ClassClientM5 M5TcpSocket;           // oggetto per gestire la porta tcpip verso M5
        public ClassConnRas RasDut;          // oggetto per gestire connessione e sconnessione del device
        public ClassConnM5 ConnM5;           // oggetto per comunicazione sulla porta m5
        public usrM5Display DisplayM5;       // oggetto per gestire la stampa dei messaggi di M5
        public ClassBuffM5 M5buff;
        public ClassConnection ConnType;

        internal ClassLog log;
        /// <summary>
        /// Takes frame 1 of a fresh stack trace, which is the method that called MsgErr, to name
        /// the failing function in the log line. If building that text fails, the outer catch shows
        /// the exception in a top-most message box instead. A failure inside log.Print itself is
        /// swallowed.
        /// </summary>
        void MsgErr(Exception ex)
        {
            try
            {
                StackTrace ss = new StackTrace();
                int ix = 1;
                StackFrame sf = ss.GetFrame(ix);
                string fun = sf.GetMethod().Name;
                var dt = DateAndTime.Now;
                string message =Strings.Format(dt, "dd-MM-yyyy") + " " + Strings.Format(dt, "HH:mm:ss.fff");

                string emsg = "function: " + fun + ": class: " + GetType().Name + "\r\n\r\nerror:" + ex.Message + "\r\n\r\n" + ex.StackTrace;
                try
                {
                    if ((log != null))
                    {
                        log.Print("class: " + GetType().Name + ", function: " + fun + " : " + ex.Message + ". " + ex.StackTrace);
                    }
                }
                catch (Exception ex1)
                {
                }
            }

            catch (Exception ex2)
            {
                TopMostMessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void InizializzaChiaveAES()
        {
            try
            {
            }

            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Order matters here. The client comes first because ClassConnRas takes it, and
        /// ClassConnM5 needs both the client and RasDut. RasDut receives ConnM5, the display and
        /// the client through the Set calls only once they exist. A null DisplayM5 throws while its
        /// log settings are read: the error goes to MsgErr, false is returned, and any objects
        /// already built stay assigned.
        /// </summary>
        public bool CreateObjects(string ConnectionName, ClassLedCircle LedStatusRas, Label lblSts, LibCtrl.ClassLedCircle ledConnM5, ListBox listboxConnections, Control lblPhoneBook, Control lblError, LibCtrl.ClassLedCircle ledEventRas, usrM5Display DisplayM5, string NlineaLibra, ClassLedCircle ledBuff,  TextBox txtLogRas, ClassUpDownLoad upDownFile, Label lblDeviceIp, SPB.SmoothProgressBar pbarCmd, Label lblNumBytesRx, TextBox txtLinkStat, ClassConnection connType, Form FormMain)
        {
            try
            {
                log.Print("ClassM5Dut.CreateObjects");
                M5TcpSocket = new ClassClientM5(pbarCmd, lblNumBytesRx, log);
                ConnType = connType;
                RasDut = new ClassConnRas(ConnectionName, LedStatusRas, lblPhoneBook, lblError, listboxConnections, lblSts, ledEventRas, log, NlineaLibra, txtLogRas, lblDeviceIp, txtLinkStat, connType, DisplayM5.RasLogEnabled, DisplayM5.RasLogPath, FormMain, M5TcpSocket);
                // Back-link, so the client can reach the connection object that was created with
                // it.
                M5TcpSocket.RasDut = RasDut;
                ConnM5 = new ClassConnM5(ledConnM5, M5TcpSocket, RasDut, log);
                this.DisplayM5 = DisplayM5;
                RasDut.SetConnM5(ConnM5);
                RasDut.SetDisplayM5(this.DisplayM5);
                RasDut.SetClientM5(M5TcpSocket);
                M5buff = new ClassBuffM5(ledBuff, M5TcpSocket, RasDut, log);
                return true;
            }

            catch (Exception ex)
            {
                MsgErr(ex);
            }

            return false;
        }

        /// <summary>
        /// Same wiring as the overload above, except that the status LED and label come from the
        /// usrM5 control and no upload or download object is taken.
        /// </summary>
        public bool CreateObjects(string ConnectionName, usrM5 UsrM51, ClassLedCircle ledConnM5, ListBox listboxConnections, Control lblPhoneBook, Control lblError, LibCtrl.ClassLedCircle ledEventRas, usrM5Display DisplayM5, string NlineaLibra, ClassLedCircle ledBuff,  TextBox txtLogRas, Label lblDeviceIp, SPB.SmoothProgressBar pbarCmd, Label lblNumBytesRx, TextBox txtLinkStat, bool startStateMachine, ClassConnection connType, Form FormMain)
        {
            try
            {
                log.Print("ClassM5Dut.CreateObjects");
                M5TcpSocket = new ClassClientM5(pbarCmd, lblNumBytesRx, log);
                ConnType = connType;
                RasDut = new ClassConnRas(ConnectionName, UsrM51.LedStatusRas, lblPhoneBook, lblError, listboxConnections, UsrM51.lblSts, ledEventRas, log, NlineaLibra, txtLogRas, lblDeviceIp, txtLinkStat, connType, DisplayM5.RasLogEnabled, DisplayM5.RasLogPath, FormMain, M5TcpSocket);
                M5TcpSocket.RasDut = RasDut;
                ConnM5 = new ClassConnM5(ledConnM5, M5TcpSocket, RasDut, log);
                this.DisplayM5 = DisplayM5;
                RasDut.SetConnM5(ConnM5);
                RasDut.SetDisplayM5(this.DisplayM5);
                RasDut.SetClientM5(M5TcpSocket);
                M5buff = new ClassBuffM5(ledBuff, M5TcpSocket, RasDut, log);
                return true;
            }

            catch (Exception ex)
            {
                MsgErr(ex);
            }


            return default;
        }

        // *** METODO MESSO PER TEST
        // ***
        // ***
        // vorrei testare gli accessi USB senza il display dell'apparato
        public bool CreateObjects(string ConnectionName, System.Windows.Forms.Form FormMain)
        {
            try
            {
                // The connection type is forced to USB, and every UI control passed on below is
                // null.
                var connType = new ClassConnection();
                connType.TipoCon = ClassConnection.enumTipoConn.USB;
                if ((log != null))
                {
                    log.Print("ClassM5Dut.CreateObjects");
                }

                M5TcpSocket = new ClassClientM5(null, null, log);
                ConnType = connType;
                RasDut = new ClassConnRas(ConnectionName, null, null, null, null, null, null, log, "", null, null, null, connType, false, "", FormMain, M5TcpSocket);
                M5TcpSocket.RasDut = RasDut;
                ConnM5 = new ClassConnM5(null, M5TcpSocket, RasDut, log);
                RasDut.SetConnM5(ConnM5);
                // Passes whatever DisplayM5 already holds, because this overload takes no display;
                // it is null unless the field was assigned earlier.
                RasDut.SetDisplayM5(this.DisplayM5);
                RasDut.SetClientM5(M5TcpSocket);
                M5buff = new ClassBuffM5(null, M5TcpSocket, RasDut, log);
                return true;
            }

            catch (Exception ex)
            {
                // Unlike the other overloads, this one sends errors straight to a message box and
                // not through MsgErr.
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return default;
        }

        // *** END

        public bool SendAsyncWait(string cmd, ref string rx, ClassLedCircle led, ref string dtms)
        {
            try
            {
                bool ret = default;
                // Logs the command before sending, then logs the reply with its dtms value; ConnM5
                // fills rx and dtms through the ref arguments.
                if ((log != null))
                {
                    log.Print("ClassM5Dut.SendAsyncWait: -> " + cmd + " .. ");
                }

                // ConnM5 must already be created by CreateObjects, otherwise the call throws and
                // false is returned.
                ret = ConnM5.SendAsyncWait(cmd, ref rx, led, ref dtms);
                if ((log != null))
                {
                    log.Print("ClassM5Dut.SendAsyncWait: <- " + rx + " [" + dtms + "]");
                }

                return ret;
            }

            catch (Exception ex)
            {
                // The failure is logged here and again by MsgErr, so it appears twice in the log.
                log.Print("ClassM5Dut.SendAsyncWait: " + ex.Message);
                MsgErr(ex);
            }

            return default;
        }

        /// <summary>
        /// Quiet variant: it writes no log lines on success, and it returns false instead of
        /// failing when CreateObjects has not run yet.
        /// </summary>
        public bool SendAsyncWaitNoLog(string cmd, ref string rx, ClassLedCircle led, ref string dtms)
        {
            try
            {
                if ((ConnM5 != null))
                {
                    return ConnM5.SendAsyncWait(cmd, ref rx, led, ref dtms);
                }

                return false;
            }

            catch (Exception ex)
            {
                log.Print("ClassM5Dut.SendAsyncWaitNoLog: " + ex.Message);
                MsgErr(ex);
            }

            return default;
        }

        public bool SendAsync(string cmd, ClassLedCircle led)
        {
            try
            {
                // Returns ConnM5's result unchanged. Before CreateObjects, the null ConnM5 throws
                // and false is returned after MsgErr.
                return ConnM5.SendAsync(cmd, led);
            }

            catch (Exception ex)
            {
                log.Print("ClassM5Dut.SendAsync: " + ex.Message);
                MsgErr(ex);
            }

            return default;
        }

        public bool StartWaitRestartRas(int timeoutMs)
        {
            try
            {
                // Buffering is stopped before RasDut starts its wait. A true result means only
                // that both calls returned without throwing, not that the restart finished. Before
                // CreateObjects, M5buff is null and the method returns false.
                this.M5buff.StopBuff();
                RasDut.StartWaitRestartRasThread(timeoutMs);
                return true;
            }

            catch (Exception ex)
            {
                MsgErr(ex);
            }

            return default;
        }

        public bool StartDisconnectRas(int timeoutMs, string from)
        {
            try
            {
                // Same pattern as StartWaitRestartRas: buffering stops, then the disconnect starts
                // with timeoutMs and the from tag. A true result means only that both calls
                // returned.
                this.M5buff.StopBuff();
                this.RasDut.StartDisconnectRas(timeoutMs, from);
                return true;
            }

            catch (Exception ex)
            {
                MsgErr(ex);
            }

            return default;
        }

        public ClassM5Dut(ClassLog.printLogDel func)
        {
            // log is set here, so the log.Print calls above have an object to use. A null func
            // only makes every Print do nothing.
            log = new ClassLog(func);
        }
    }
}
