/*
 * Keeps a link to an M5 device busy over a RAS connection and shows its state on an LED control.
 * StartTh queues cicloComm on the thread pool, which polls the device with one fixed command and
 * shows the parsed reply on _ledConn until StopTh sets _exit. SendAsync and SendAsyncWait run
 * one-off commands on pool threads through sendAsyncTh and tx, passing their data in a dataAsync
 * object. The shared flags _exit and _running coordinate the poll loop with StopTh. Failures are
 * written to the log or, if logging itself throws, shown in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Threading;

namespace LibM5
{
	public class ClassConnM5
	{
		private LibCtrl.ClassLedCircle _ledConn;
		private ClassClientM5 _clientM5;
		private ClassConnRas _connRas;
		/// <summary>
		/// Set by StopTh and read by cicloComm only at the end of each pass, so a stop takes effect
		/// after the current poll.
		/// </summary>
		private bool _exit;
		private ClassLog log;

		/// <summary>
		/// True from StartTh until cicloComm's finally block, so StopTh can wait on it and a second
		/// StartTh is refused.
		/// </summary>
		private bool _running;

        private void MsgErr(Exception ex)
        {
		    try
		    {
                StackTrace st = new StackTrace();
                int FRAME_TO_USE = 1;
                // Frame 1 is the method that called MsgErr, so the log names the failing method
                // rather than MsgErr.
                var frame = st.GetFrame(FRAME_TO_USE);
                string funcName = frame.GetMethod().Name;

                var dtms = DateAndTime.Now;
                string dtmsS = Strings.Format(dtms, "dd-MM-yyyy") + " " + Strings.Format(dtms, "HH:mm:ss.fff");

                string s = "function: " + funcName + ": class: " + this.GetType().Name + "\r\n\r\nerror:" + ex.Message + "\r\n\r\n" + ex.StackTrace;

                log.Print("MsgErr: class: " + this.GetType().Name + ", function: " + funcName + " : " + ex.Message + ". " + ex.StackTrace);
            }
            catch (Exception ex2)
            {
                // Reached when log.Print throws, including when log is null.
                TopMostMessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void PrintLog(string s, string func)
        {
            try
            {
                if (log != null) log.Print("ClassConnM5." + func + ": " + s);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        public string RENRORIX_CicloCmd = "MODSV;ALARM?;SRNUM?";
        public string modsv = "";
        public string alarm = "";
        public string srnum = "";
        public const int timeoutMsSendAsyncWaitFLIST = 5000;
        public const int timeoutMsSendAsyncWait = 1000;
        public bool ENABLECicloComm = false;

        /// <summary>
        /// Returns false when ENABLECicloComm is off or a loop is already running, and true only
        /// when a new loop was queued.
        /// </summary>
        public bool StartTh()
        {
            try
            {
                if (!ENABLECicloComm)
                {
                    return false;
                }
                if (_running)
                {
                    return false;
                }
                _exit = false;
                PrintLog("", "StartTh");
                // Set before the loop is queued, so a second call at once does not start another.
                _running = true;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(cicloComm), null);
                return true;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
            return false;
        }

        public void StopTh(string desc, bool wait, int timeoutms)
        {
            try
            {
                PrintLog("wait=" + wait + ", timeout=" + timeoutms + " ms. " + desc, "StopTh");
                _exit = true;

                // Without wait the call returns at once, and the loop ends on its own at its next
                // _exit check. With wait, _running is polled every 50 ms until it clears or
                // timeoutms passes.
                if (wait)
                {
                    Stopwatch t = new Stopwatch();
                    t.Reset();
                    t.Start();
                    while (true)
                    {
                        if (t.Elapsed.TotalMilliseconds >= timeoutms)
                        {
                            PrintLog("Timeout StopTh", "StopTh");
                            break;
                        }
                        if (!_running)
                        {
                            PrintLog("_running=false", "StopTh");
                            break;
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

		public bool SendAsync(string cmd, LibCtrl.ClassLedCircle led)
		{
			try
			{
				dataAsync d = new dataAsync();

				d.cmd = cmd;
				d.led = led;
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(sendAsyncTh), d);
			}
			catch (Exception ex)
			{
				MsgErr(ex);

			}
			return false;
		}
		/// <summary>
		/// dtms is copied from d right after queuing, so it holds the empty string set by the
		/// dataAsync constructor.
		/// </summary>
		public bool SendAsync(string cmd, LibCtrl.ClassLedCircle led, ref string dtms)
		{
			try
			{
				dataAsync d = new dataAsync();

				d.cmd = cmd;
				d.led = led;
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(sendAsyncTh), d);
				dtms = d.dtms;
			}
			catch (Exception ex)
			{
				MsgErr(ex);

			}
			return false;
		}

		/// <summary>
		/// Blocks the caller until the worker signals e. It returns true only if tx succeeded, and
		/// rx then holds the reply.
		/// </summary>
		public bool SendAsyncWait(string cmd, ref string rx, LibCtrl.ClassLedCircle led, ref string dtms)
		{
            Stopwatch t = new Stopwatch();
		    try
		    {
                if (!_connRas.IsConnected)
                {
                    // The finally block still runs on this early return, and with the stopwatch
                    // never started it writes "0 ms" into dtms.
                    if (log != null) log.Print("SendAsyncWait: RAS not connectet");
                    return false;
                }
                t.Reset();
                t.Start();

                dataAsync d = new dataAsync();
				bool r = false;

				d.cmd = cmd;
				d.led = led;
                // The match ignores case and can fall anywhere in the command, so "a flist x" also
                // gets the 5000 ms timeout instead of 1000 ms.
                if ((cmd.Trim().ToUpper().IndexOf("FLIST") >= 0))
                {
                    d.timeOutMs = timeoutMsSendAsyncWaitFLIST;
                } 
                else
                {
                    d.timeOutMs = timeoutMsSendAsyncWait;
                }

				AutoResetEvent e = new AutoResetEvent(false);
				d.e = e;
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(sendAsyncTh), d);
				if (e.WaitOne())
				{
					r = true;
				}
				else
				{
					r = false;
				}
				rx = d.rx;
				return (r && d.esitoTx);
			}
			catch (Exception ex)
			{
				t.Stop();
                MsgErr(ex);
			}
			finally
            {
                t.Stop();
                // The elapsed time is rounded to whole milliseconds, so 1234.6 ms becomes "1235
                // ms".
                if (dtms != null)
				    dtms = Strings.Format(t.Elapsed.TotalMilliseconds, "0") + " ms";
			}
			return false;
		}

		private void sendAsyncTh(object o)
		{
			try
			{
				dataAsync d = (dataAsync)o;
				string rx = "";

				string err = "";

				rx = "";
				// The event is set only after rx and esitoTx are written, so the waiting
				// SendAsyncWait reads a finished result. When tx fails, d.rx keeps its previous
				// value.
				if (_connRas.IsConnected)
				{
					if (tx(d.cmd, d.led, d.timeOutMs, ref rx))
					{
						d.rx = rx;
						d.esitoTx = true;
					}
                    else
                    {
                        d.esitoTx = false;
                    }
				}
				else
				{
					d.rx = "";
					d.esitoTx = false;
				}
				if (d.e != null)
				{
					d.e.Set();
				}
			}
			catch (Exception ex)
			{
				MsgErr(ex);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Sends through _clientM5.SendReceive and shows the result on led if one is given: lime
		/// for success, red for failure.
		/// </summary>
		private bool tx(string cmd, LibCtrl.ClassLedCircle led, int timeoutms, ref string risposta)
		{
			string dtms = "";
			try
			{
                if (_clientM5.SendReceive(cmd, timeoutms, ref risposta, ref dtms))
				{
					if (led != null)
					{
						led.Stato = true;
						led.ColoreOn = Color.Lime;
						int n = -1;
						// The caption keeps at most 40 characters of the reply's first line. For
						// example, "OK\r\nmore" gives "OK ... [dtms]", and a 50-character reply
						// with no line break gives its first 40 characters plus " ... [dtms]".
						n = risposta.IndexOf("\r\n");
						if (n >= 0) 
						{
							if (n > 40) n = 40;
						    led.Caption = risposta.Substring(0, n) + " ... [" + dtms + "]";
						}
						else 
						{
							if (risposta.Length >= 40)
							    led.Caption = risposta.Substring(0, 40) + " ... [" + dtms + "]";
							else
							    led.Caption = risposta + " [" + dtms + "]";
						}
					}
					return true;
				}
				else
				{
					if (led != null)
					{
						led.Stato = true;
						led.ColoreOn = Color.Red;
						// On failure the caption shows whatever SendReceive left in risposta,
						// which is presumably its error text.
						led.Caption = risposta;
					}
					return false;
				}
			}
			catch (Exception ex)
			{
                MsgErr(ex);
			}
			finally
			{
			}
			return false;
		}

		/// <summary>
		/// Each pass turns the LED off, sends RENRORIX_CicloCmd with a 1000 ms timeout and parses
		/// the reply. It then sleeps 2000 ms only after a successful send, so failed or
		/// disconnected passes repeat without that pause.
		/// </summary>
		public void cicloComm(object o)
		{
			try
			{
				// StartTh has set _running already, before it queued this loop.

				int timeout = timeoutMsSendAsyncWait;
                string risposta = "";

				PrintLog("Inizio thread", "cicloComm");

				bool ponew = false;

                int cont = 0;
				while (true)
				{
                    risposta = "";

                    cont++;
                    _ledConn.Stato = false;

                    if (_connRas.IsConnected)
                    {
                        if (tx(RENRORIX_CicloCmd, null, timeout, ref risposta))
                        {
                            ponew = true;

                            if ((risposta != null) && (risposta.IndexOf(';') >= 0))
                            {
                                // For example, the reply "X;0;123" sets modsv to "X", alarm to "0"
                                // and srnum to "123", and the caption becomes "X, SN: 123".
                                string[] p = risposta.Split(';');
                                if (p != null)
                                {
                                    // Split(';') gives at least two items here because a ';' was
                                    // found; a reply like "A;B" has no serial number.
                                    this.modsv = p[0].Trim();
                                    this.alarm = p[1];
                                    this.srnum = p.Length > 2 ? p[2] : "";

                                    // When the serial field holds this access-level text, the
                                    // caption shows only modsv.
                                    if (srnum.ToUpper().IndexOf("MCPI ACCESS LEVEL NOT VALID") >= 0)
                                    {
                                        _ledConn.Caption = modsv;
                                    }
                                    else
                                    {
                                        _ledConn.Caption = modsv + ", SN: " + srnum;
                                    }
                                    // LedNot toggles the LED 50 ms after it was turned off at the
                                    // top of the pass, so each successful poll makes it blink.
                                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(LedNot), null);
                                }
                            }

                            Thread.Sleep(2000);
                        }
                        else
                        {
                            _ledConn.Stato = true;
                            _ledConn.ColoreOn = Color.Red;
                        }
                    }
                    else 
                    {
                        _ledConn.Stato = false;
                        _ledConn.Caption = "";
                    }
					if (_exit)
					{
						PrintLog("_exit=True", "cicloComm");
						break;
					}
				}
			}
			catch (Exception ex)
			{
				PrintLog("error: " + ex.Message, "cicloComm");
				MsgErr(ex);

			}
			finally
			{
				PrintLog("Fine thread", "cicloComm");
				_ledConn.Stato = false;
				_ledConn.ColoreOn = Color.Lime;
				_ledConn.Caption = "---";
				// Cleared last, after the LED is reset, so StopTh's wait returns only once the
				// loop has fully finished.
				_running = false;
			}
		}

		/// <summary>
		/// Runs on a pool thread and ignores any exception, so a failed blink never reaches MsgErr.
		/// </summary>
		private void LedNot(object o)
		{
			try
			{
				System.Threading.Thread.Sleep(50);
				_ledConn.Stato = ! _ledConn.Stato;
				_ledConn.ColoreOn = Color.Lime;
			}
			catch (Exception ex)
			{
			}
		}


        /// <summary>
		/// Chiusura del socket.
		/// </summary>
		public void CloseSocket()
		{
			// _exit is not touched here, so a running cicloComm loop keeps polling after the
			// socket closes.
			try
			{
				PrintLog("CloseSocket", "Close");
				_clientM5.CloseSocket("ClassConnM5", "ClassConnM5 CloseSocket");
                if (_ledConn != null)
                {
                    _ledConn.Stato = false;
                    _ledConn.ColoreOn = Color.Lime;
                    _ledConn.Caption = "---";
                }
			}
			catch (Exception ex)
			{
				MsgErr(ex);
			}
		}


		public ClassConnM5(LibCtrl.ClassLedCircle ledConn, ClassClientM5 clientM5, ClassConnRas connRas, ClassLog log)
		{
            _exit = false;
            _running = false;


            _ledConn = ledConn;
			_clientM5 = clientM5;
            _connRas = connRas;
            this.log = log;
		}

		/// <summary>
		/// Carries one request and its result between the caller and sendAsyncTh.
		/// </summary>
		public class dataAsync
		{
            public string cmd;
            public string rx;
            public string dtms;
            public LibCtrl.ClassLedCircle led;
            /// <summary>
            /// Null for SendAsync, so sendAsyncTh signals nothing on that path.
            /// </summary>
            public AutoResetEvent e;
            /// <summary>
            /// SendAsyncWait overwrites this value, while SendAsync keeps the 9000 ms default.
            /// </summary>
            public int timeOutMs = 9000;
            public bool esitoTx = false;
            public dataAsync()
            {
                cmd = "";
                rx = "";
                dtms = "";
            }
		}
	}
}
