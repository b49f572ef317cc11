/*
 * Talks to a device over TCP at a stored IPv4 address. SendReceive uses one long-lived command
 * socket on port 23: a pool thread, thReceive, puts each received chunk into bufftcp, and
 * SendReceive polls bufftcp for one reply per carriage return in the bytes it sent. CmdRENRORIX
 * opens a short-lived socket of its own and reads synchronously until the reply ends with the
 * \r\n\r\nMCPI> prompt, and DownloadFile drains a stream on port 10021. The command socket is
 * closed when the receive thread ends, when RasDut raises Disconnected, or by a direct CloseSocket
 * call, and the next SendReceive opens a new one. Most methods catch their own exceptions and log
 * them through the static log rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LibM5
{
    /// <summary>
    /// One instance serves one device address. The instance itself is the lock for SendReceive and
    /// for the RasDut setter, so at most one command exchange runs at a time on an instance.
    /// </summary>
    public class ClassClientM5
    {
        /// <summary>
        /// Read on every connect. A new value from MemorizzaM5IP is used only when a new socket is
        /// opened.
        /// </summary>
        private string _M5AddressIP = "10.11.12.13";

        private const int M5MCPIPort = 23;
        private const int DownLoadPort = 10021;
        /// <summary>
        /// Size of the buffer for each Receive call. A reply longer than this arrives as several
        /// chunks.
        /// </summary>
        private const int bytesRxmax = 1500;

        /// <summary>
        /// Long-lived command socket. SendReceive writes to it, thReceive reads from it, and
        /// CloseSocket closes it and sets it to null.
        /// </summary>
        private Socket TcpSocket = null;
        /// <summary>
        /// While true, CreaSocketEConnetti reuses TcpSocket instead of connecting. CloseSocket or a
        /// failed connect sets it back to false.
        /// </summary>
        private bool _IsSocketConnected = false;
        private Socket DownloadSocket = null;

        private ClassConnRas _RasDut;

        public SPB.SmoothProgressBar pbarCmd;
        private Label lblNumBytesRx;
        /// <summary>
        /// Static, so every instance and the static helpers share whichever logger the most recent
        /// constructor stored.
        /// </summary>
        internal static ClassLog log;

        /// <summary>
        /// thReceive replaces this with a new buffer each time it starts, so chunks from an earlier
        /// connection are not carried into the next one.
        /// </summary>
        private ClassBuffTcp bufftcp = new ClassBuffTcp();
        /// <summary>
        /// Chunk counter shown on the label. SendReceive resets it and the receive thread
        /// increments it.
        /// </summary>
        private int npack = 0;

        /// <summary>
        /// Used only by CloseSocket, so two closing paths cannot close and null TcpSocket at the
        /// same time.
        /// </summary>
        private object lockobj = new object();

        public static bool MesDebug = false;

        public virtual ClassConnRas RasDut
        {
            get
            {
                return _RasDut;
            }
            // A synchronized instance accessor locks on this, the same object SendReceive locks
            // with Monitor.Enter. Replacing RasDut therefore waits until a running exchange ends.
            [MethodImpl(MethodImplOptions.Synchronized)]

            set
            {
                // The handler is removed from the old object before the new one is subscribed.
                // Setting the same object twice therefore still leaves it with a single
                // subscription.
                if (_RasDut != null)
                {
                    _RasDut.Disconnected -= RasDut_Disconnected;
                }

                _RasDut = value;
                if (_RasDut != null)
                {
                    _RasDut.Disconnected += RasDut_Disconnected;
                }
            }
        }

        /// <summary>
        /// Logs an exception together with the name of the method that called MsgErr. If building
        /// or printing that text throws, it shows the original exception in a message box instead.
        /// </summary>
        private void MsgErr(Exception ex)
        {
            try
            {
                var st = new StackTrace();
                int sfi = 1;
                // Frame 0 is MsgErr itself, so frame 1 is the method whose catch block called it.
                StackFrame sf = st.GetFrame(sfi);
                String fun = sf.GetMethod().Name;

                DateTime d = DateAndTime.Now;
                string ds = Strings.Format(d, "dd-MM-yyyy") + " " + Strings.Format(d, "HH:mm:ss.fff");

                string desc = "function: " + fun + ": class: " + this.GetType().Name + "\r\n\r\nerror:" + ex.Message + "\r\n\r\n" + ex.StackTrace;
                if (log != null)
                {
                    log.Print("class: " + this.GetType().Name + ", function: " + fun + " : " + ex.Message + ". " + ex.StackTrace);
                }
            }
            catch (Exception ex1)
            {
                TopMostMessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Static counterpart of MsgErr for the static helpers. The caller passes a fixed
        /// description because there is no instance whose type name could be logged.
        /// </summary>
        private static void MsgErrSh(Exception ex, string desc)
        {
            try
            {
                var st = new StackTrace();
                int sfi = 1;
                StackFrame sf = st.GetFrame(sfi);
                String fun = sf.GetMethod().Name;

                DateTime d = DateAndTime.Now;
                string ds = Strings.Format(d, "dd-MM-yyyy") + " " + Strings.Format(d, "HH:mm:ss.fff");

                if (log != null)
                {
                    log.Print(desc + " : " + ex.Message + ". " + ex.StackTrace);
                }
            }
            catch (Exception ex1)
            {
                TopMostMessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only stores the string. It is not parsed until the next connect, so a malformed address
        /// shows up then as a FormatException in errStr.
        /// </summary>
        public void MemorizzaM5IP(string Ip)
        {
            try
            {
                _M5AddressIP = Ip;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        public string getIpAddr
        {
            get { return _M5AddressIP; }
        }

        /// <summary>
        /// Opens the command socket on port 23 and starts the receive thread, unless the flag says
        /// a socket is already open. On failure it returns false with the exception text in errStr.
        /// In every case dt receives the elapsed connect time, for example "12 ms", or "0 ms" on
        /// the reuse path because the stopwatch never ran.
        /// </summary>
        private bool CreaSocketEConnetti(ref string errStr, ref string dt)
        {
            bool result = false;

            Stopwatch sw = new Stopwatch();

            try
            {
                if (_IsSocketConnected)
                {
                    result = true;
                    return result;
                }

                //creo la connessione al server.
                IPAddress serverAddress = IPAddress.Parse(_M5AddressIP);
                IPEndPoint serverIp = new IPEndPoint(serverAddress, M5MCPIPort);

                if (log != null)
                {
                    log.Print("CreaSocketEConnetti: " + _M5AddressIP + ":" + M5MCPIPort.ToString());
                }
 
                TcpSocket = new Socket(serverIp.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                // Only sends are bounded. Connect and Receive on this socket use the platform
                // defaults and block.
                TcpSocket.SendTimeout = 10000;
                TcpSocket.Blocking = true;
                sw.Reset();
                sw.Start();
                TcpSocket.Connect(serverIp);
                sw.Stop();

                // The flag is set before the receive thread is queued, so a thread that ends at
                // once clears it. The thread reads into bufftcp for as long as the socket lives,
                // and it closes the socket itself when it ends.
                _IsSocketConnected = true;

                ThreadPool.QueueUserWorkItem(thReceive);

                result = true;
            }
            catch (Exception ex)
            {
                // Cleared so the next call tries to connect again instead of reusing a socket that
                // never connected.
                _IsSocketConnected = false;
                errStr = ex.Message;
                MsgErr(ex);
            }
            finally
            {
                // Runs on every path, including the early return for an open socket.
                dt = Strings.Format(sw.Elapsed.TotalMilliseconds, "0") + " ms";
            }
            return result;
        }

        /// <summary>
        /// Carries the chunk number and byte count from the receive thread to thprint as one pool
        /// work item.
        /// </summary>
        public class classdataprint
        {
            public int nx = 0;
            public int nbr = 0;
        }

        /// <summary>
        /// Writes text such as "[n°:3]: 512 b" into the byte-count label.
        /// </summary>
        private void thprint(object o)
        {
            try
            {
                classdataprint cl = (classdataprint)o;

                Safe.Control.Text("[n°:" + cl.nx.ToString() + "]: " + cl.nbr.ToString() + " b", lblNumBytesRx);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        private void thprintText(object o)
        {
            try
            {
                string cl = (string)o;

                Safe.Control.Text(cl, lblNumBytesRx);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Queues the label update on the thread pool, so the receive loop does not wait for the UI
        /// text to be set.
        /// </summary>
        private void printNbytesRx(int nx, int nbr)
        {
            try
            {
                classdataprint cl = new classdataprint();
                cl.nx = nx;
                cl.nbr = nbr;


                ThreadPool.QueueUserWorkItem(thprint, cl);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        private void printTextRx(string text)
        {
            try
            {
                ThreadPool.QueueUserWorkItem(thprintText, text);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Receive loop for the command socket. It runs until the peer closes, RasDut reports it is
        /// disconnected, or Receive throws. Whatever ends it, the finally block calls CloseSocket
        /// with the reason in info, which clears the flag so the next SendReceive reconnects.
        /// </summary>
        private void thReceive(object o)
        {
	        String info = "";
	
	        try
            {
        		bufftcp = new ClassBuffTcp();
        		int byteRicevuti;
        		if (log != null)
                {
        			log.Print("Thread receive socket Tcp: Start ");
                }

        		while(true)
                {
        			// When the socket reports it is not connected, the loop waits 100 ms and
        			// checks again instead of calling Receive.
        			if (TcpSocket.Connected)
                    {
						byte[] buffer = new byte[bytesRxmax];

        				// Blocks until data arrives. Nothing else in this class reads from
        				// TcpSocket, so every byte goes through this call into bufftcp.
        				byteRicevuti = TcpSocket.Receive(buffer);

                        if (byteRicevuti > 0)
                        {
                        	npack = npack + 1;
                            //stampa nbytes rx
                        	printNbytesRx(npack, byteRicevuti);
                            // Cuts the 1500-byte buffer down to the bytes actually read. For
                            // example, 37 bytes received gives a 37-byte array, so bufftcp never
                            // sees the unused zero bytes at the end.
                            buffer = (byte[])Utils.CopyArray(buffer, new byte[byteRicevuti]);

                        	bufftcp.AddRx(buffer);
                        }
                        else
                        {
            				// Receive returning 0 means the peer closed its side. The loop ends
            				// and the socket is closed.
            				printTextRx("Sockect closed");

                            info = "Sockect closed: received bytes=0";
                            break;
                        }
        				// A short pause between reads. Data that arrives meanwhile is returned by
        				// the next Receive.
        				Thread.Sleep(16);
                    }
                    else
                    {
        				Thread.Sleep(100);
					}
	
            		//se Ras viene disconnesso, anche questo si chiude
            		if (RasDut != null)
                    {
                        // Checked after each pass, so a RAS drop ends the loop once the current
                        // Receive returns or the 100 ms wait ends.
                        if (!RasDut.IsConnected)
                        {
            				info = "Socket Tcp closed by RAS";
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
        		// A socket error logs its code both as a name and as a number. The message then
        		// goes to CloseSocket as the cause.
        		if (ex is SocketException)
                {
					SocketException sok = (SocketException)ex;
        			info = sok.Message + ". SocketErrorCode:" + sok.SocketErrorCode.ToString() + " " + ((int)sok.SocketErrorCode).ToString();
                    MsgErr(sok);
                }
                else
                {
            		info = ex.Message;
                    MsgErr(ex);
                }
            }
            finally
            {
        		if (log != null)
                {
        			log.Print("Thread receive socket Tcp: End ");
				}

        		// Always runs, so the flag is cleared and the socket released however the loop
        		// ended.
        		CloseSocket("Thread receive socket", info);
			}
        }

        /// <summary>
        /// Closes and nulls the command socket under lockobj and reports its timing through RasDut.
        /// It can be reached from the receive thread and from the RAS event. The flag
        /// is cleared first, so a later CreaSocketEConnetti opens a new socket even if shutdown
        /// throws.
        /// </summary>
        public bool CloseSocket(string From, string cause)
        {
	        bool result = false;
        	Stopwatch sw;
            try
            {
                Safe.Control.Text("End socket Tcp", lblNumBytesRx);
                if (RasDut != null)
                {
                    RasDut.PrintLog("Closing socket Tcp from \"" + From + "\" , cause: " + cause + " ...");
                }

                sw = new Stopwatch();
                sw.Reset();
                sw.Start();
                lock (lockobj)
                {
                    _IsSocketConnected = false;
                    if (TcpSocket != null)
                    {
                        // Closed and released even when shutting down throws.
                        try
                        {
                            // Send and receive are shut down in that order before Disconnect. The
                            // inner finally still closes and nulls the socket if any of these
                            // throws.
                            TcpSocket.Shutdown(SocketShutdown.Send);
                            TcpSocket.Shutdown(SocketShutdown.Receive);
                            TcpSocket.Disconnect(true);
                        }
                        finally
                        {
                            TcpSocket.Close();
                            TcpSocket = null;
                        }
                    }

                }
                sw.Stop();
                if (RasDut != null)
                {
                    RasDut.PrintLog("Closed socket Tcp with no error in " + Strings.Format(sw.Elapsed.TotalMilliseconds, "0") + " ms");
                }

                // Reached only if nothing above threw. An exception from shutdown is logged in the
                // catch and makes the result false, but the socket has still been closed and set
                // to null.
                result = true;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
                try
                {
                    if (RasDut != null)
                    {
                        RasDut.PrintLog("Error in close socket Tcp: " + ex.Message);
                    }
                }
                catch (Exception ex1)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Connects to port 10021 with a 1000 ms connect limit, reads text until the server ends
        /// the stream, then shuts the socket down and closes it. Each Read reuses the same
        /// 1024-char buffer, so the text is consumed without being returned. Any failure is logged,
        /// and on that path this method does not close the socket.
        /// </summary>
        public void DownloadFile()
        {
            try
            {
                IPAddress serverAddress = IPAddress.Parse(_M5AddressIP);
                IPEndPoint serverIp = new IPEndPoint(serverAddress, DownLoadPort);

                DownloadSocket = new Socket(serverIp.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                
                TimeOutSocket timOut = new TimeOutSocket();
                timOut.SocketConnect(ref DownloadSocket, serverIp, 1000);


                NetworkStream ns = new NetworkStream(DownloadSocket);
                StreamReader sr = new StreamReader(ns);

                char[] buffer = new char[1024];

                // EndOfStream turns true only after the server closes its side, so the loop runs
                // as long as the server keeps the connection open.
                while (!sr.EndOfStream)
                {
                    sr.Read(buffer, 0, buffer.Length);
                }

                DownloadSocket.Shutdown(SocketShutdown.Send);
                DownloadSocket.Shutdown(SocketShutdown.Receive);
                DownloadSocket.Disconnect(true);
                DownloadSocket.Close();

            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }

        /// <summary>
        /// Breaks a ';'-separated command list into lines joined by "\r", keeping each line under
        /// 1023 characters. A single part that is longer stays whole on a line of its own. For
        /// example, parts of 600, 500 and 10 characters give "A;" (601), then, because 600+1+500 ≥
        /// 1023, a new line "B;", then "C" is added to it, so the result is "A\rB;C". A null cmd is
        /// logged and null is returned.
        /// </summary>
        public static string Max1024(string cmd)
        {
            string result = default;

            try
            {
                // A string of up to 1023 characters, including an empty one, is returned unchanged
                // without splitting.
                if (cmd.Length <= 1024 - 1)
                {
                    result = cmd;
                    return result;
                }

                int numbch = 0;
                String[] cms = cmd.Split(';');

                if (cms != null)
                {
                    if (cms.Length > 0)
                    {
                        string newcmd = "";
                        var loopTo = cms.Length - 1;
                        for (int k = 0; k <= loopTo; k++)
                        {
                            // numbch is the length of the current line with this part added, plus
                            // one for a trailing ';'. So numbch-1 is the length of the line as it
                            // would be joined.
                            numbch += cms[k].Length + 1;
                            // A first part that is too long on its own starts no new line.
                            if ((numbch - 1) >= 1024 - 1 && newcmd != "")
                            {
                                numbch = cms[k].Length + 1;
                                newcmd = newcmd.TrimEnd(';') + "\r" + cms[k] + ";";
                            }
                            else
                            {
                                newcmd += cms[k] + ";";
                            }
                        }

                        // Drops only the ';' added after the last part, so the output has no
                        // trailing separator.
                        newcmd = newcmd.TrimEnd(';');
                        result = newcmd;
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                MsgErrSh(ex, "ClassClientM5.Max1024");
            }
            return result;
        }

        /// <summary>
        /// Maps each character to one byte through its VB Asc code. A character whose code falls
        /// outside 0–255 makes the checked cast throw, the error is logged, and null is returned. A
        /// null s also gives null.
        /// </summary>
        public static byte[] StringToByte(string s)
        {
            List<byte> MyBytes;

            byte[] result = default;

            try
            {
                MyBytes = new List<byte>();
                var loopTo = s.Length - 1;
                for (int Index = 0; Index <= loopTo; Index++)
                    MyBytes.Add(checked((byte)Strings.Asc(s[Index])));

                result = MyBytes.ToArray();
            }
            catch (Exception ex)
            {
                MsgErrSh(ex, "ClassClientM5.StringToByte");
            }
            return result;
        }

        /// <summary>
        /// Sends one or more commands on the shared socket and collects the replies that thReceive
        /// puts into bufftcp. It expects one reply for each "\r" in the bytes sent. It returns true
        /// only when all of them arrive before timeoutms, which is counted from the moment of
        /// sending. Replies are appended to risposta, so any value passed in stays at the front.
        /// dtms is set only on success.
        /// </summary>
        public bool SendReceive(string cmd, int timeoutms, ref string risposta, ref string dtms)
        {
	        bool result = false;

            int numCmd = 0;

	        try
            {
        		string info = "";

                // Locks the instance so concurrent callers run their exchanges one after another.
                // The finally block releases the lock on every path.
                Monitor.Enter(this);
                // Restarts the chunk count on the label for this exchange.
                npack = 0;
				Stopwatch sw = new Stopwatch();
				byte[] buffTx = new byte[2];
				string errStr = "";

                sw.Reset();
                sw.Start();
        		//creo la connessione al server.
        		if (!CreaSocketEConnetti(ref errStr, ref info))
                {
                	// On a failed connect the caller gets the exception text in place of a reply.
                	risposta = errStr;
                	result = false;
                    return result;
                }

        		// The appended "\r" ends the last command. Together with any "\r" separators from
        		// Max1024, it sets how many replies are awaited.
        		buffTx = StringToByte(cmd + "\r");

        		// A reply that came after an earlier exchange timed out is dropped, so it is not
        		// taken as the answer to this command.
        		string stale = "";
        		if (bufftcp != null)
        			while (bufftcp.GetRx(ref stale)) { }

        		//invio il dato
        		TcpSocket.Send(buffTx);
        		// For example "A\rB" sent as "A\rB\r" contains two carriage returns, so two
        		// replies are expected and the progress bar is used.
        		numCmd = ContaNumCr(ref buffTx);
        		int CmdAttivo = 0;
        		Stopwatch sw1 = new Stopwatch();
        		sw1.Reset();
        		sw1.Start();
        		string buffRx1 = "";
        		if (numCmd > 1)
                {
                	pbarCmd.Value = 0;
        			
        			Safe.Control.Visible(true, pbarCmd);
                }
        		while (true)
                {
        			if (numCmd > 1)
                    {
        				// Percent of replies received so far. For example, 1 of 4 gives 25, and
        				// the bar is updated once per poll.
        				pbarCmd.Value = (int)Math.Round(100.0 * CmdAttivo / numCmd);
                    }
        			//se nel buffer è presente un comando disponibile leggilo, oppure
        			//aspetta l'arrivo.
        			//non è però detto che questo sia uno solo: potrebbe provenire
        			//da più comandi
        			if (bufftcp.GetRx(ref buffRx1))
                    {
        				// Every successful GetRx counts as one reply. How bufftcp splits the
        				// incoming stream therefore decides when the exchange ends.
        				CmdAttivo++;
        				risposta = risposta + buffRx1;
        				//se non abbiamo terminato attendi il prossimo
        				if (CmdAttivo < numCmd)
                        {
						}
                        else
                        {
        					dtms = Strings.Format(sw1.Elapsed.TotalMilliseconds, "0") + " ms";
        					// For a single command the last character of the reply is removed.
        					// With several commands the replies are concatenated unchanged.
        					if (numCmd == 1)
							{
								if (risposta.Length >= 1)
								{
									risposta = risposta.Substring(0, (risposta.Length - 1));
								}
							}
        					result = true;
        					return result;
						}
                    }
                    else
                    {
						//aspetta un po' prima di verificare se è arrivato il prossimo
						Thread.Sleep(30);
						
                    }
					//controllo di timeout: se supero timeoutms
        			//blocco il tutto
        			if (sw1.Elapsed.TotalMilliseconds >= timeoutms)
                    {
						// The timeout is checked after each poll, which includes a 30 ms sleep
						// when nothing arrived. The real wait can therefore exceed timeoutms by up
						// to one poll. Replies already appended stay in risposta.
						if (log != null)
                        {
							log.Print("SendReceive: timeout " + Strings.Format(sw1.Elapsed.TotalMilliseconds, "0.000") + " sec");
        				}
                        result = false;
						return result;
                    }

        			//se Ras viene disconnesso, anche questo si chiude
        			if (RasDut != null)
                    {
						// The socket itself is not closed here. RasDut's Disconnected event and
						// the receive thread handle that.
						if (!RasDut.IsConnected)
                        {
							if (log != null)
                            {
								log.Print("SendReceive: RAS disconnected " + Strings.Format(sw1.Elapsed.TotalMilliseconds, "0.000") + " sec");
							}
                            result = false;
							return result;
						}
					}
                }
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
            finally
            {
                // Hides the bar only in the case where it was shown, then releases the instance
                // lock taken at the start.
                if (numCmd > 1)
                {
					Safe.Control.Visible(false, pbarCmd);
				}
                Monitor.Exit(this);

            }

	        return result;
        }

        /// <summary>
        /// True when the last nine bytes are CR LF CR LF followed by "MCPI&gt;". A shorter array
        /// gives false.
        /// </summary>
        private bool IsFinePacchetti(ref byte[] buffRx)
        {
	        bool result = false;

            try
            {
        		if (buffRx.Length >= 9 &&
        			buffRx[buffRx.Length - 9] == 13 &&
        			buffRx[buffRx.Length - 8] == 10 &&
        			buffRx[buffRx.Length - 7] == 13 &&
        			buffRx[buffRx.Length - 6] == 10 &&
        			buffRx[buffRx.Length - 5] == 77 &&		//M
        			buffRx[buffRx.Length - 4] == 67 &&		//C
        			buffRx[buffRx.Length - 3] == 80 &&		//P
        			buffRx[buffRx.Length - 2] == 73 &&		//I
        			buffRx[buffRx.Length - 1] == 62)
                {		//>
        			result = true;
                    return result;
                }
                result = false;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
	        return result;
        }

        /// <summary>
        /// Counts non-overlapping "\r\n\r\nMCPI&gt;" sequences from offset onward. The time taken
        /// goes into dtms. For "ok\r\n\r\nMCPI&gt;" and offset 0, the match at index 2 gives 1. The
        /// index then jumps past the match, so its bytes are not searched again.
        /// </summary>
        private int ContaFinePacchetti(ref byte[] buffRx, int offset, ref string dtms)
        {
	        int result = 0;

            int numTrovate;
	        int i;
        	Stopwatch sw;

        	try
            {
                numTrovate = 0;
                i = 0;
                sw = new Stopwatch();
                sw.Reset();
                sw.Start();

        		i = offset;
        		while(i <= buffRx.Length - 1)
                {
        			//\r\n\r\nMCPI>
        			if (buffRx[i] == 13 &&
        				i <= buffRx.Length - 1 - 8 &&
        				buffRx[i + 1] == 10 &&
        				buffRx[i + 2] == 13 &&
        				buffRx[i + 3] == 10 &&
        				buffRx[i + 4] == 77 &&	//M
						buffRx[i + 5] == 67 &&	//C
						buffRx[i + 6] == 80 &&	//P
						buffRx[i + 7] == 73 &&	//I
						buffRx[i + 8] == 62)	//>
                    {
							numTrovate++;
							i = i + 8;
					}
                    i++;
				}
        		sw.Stop();
        		dtms = Strings.Format(sw.Elapsed.TotalMilliseconds, "0.000") + " ms";
        		result = numTrovate;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
		    return result;
        }

        /// <summary>
        /// Rewrites buffRx without any "\r\nMCPI&gt;" sequence and returns how many were removed.
        /// For example, "a\r\nMCPI&gt;b" becomes "ab" with a count of 1. In "\r\n\r\nMCPI&gt;" only
        /// the second CR starts a match, so "\r\n" remains.
        /// </summary>
        private int TogliRenrorixIntermedi(ref byte[] buffRx, ref string dtms)
        {
	        int result = default;

            int numTrovate;
            int i;
            List<byte> outbuff;
        	Stopwatch sw;

            try
            {
				numTrovate = 0;
				i = 0;
			    outbuff = new List<byte>();
            	sw = new Stopwatch();
            	sw.Reset();
            	sw.Start();
            	
            	i = 0;
            	while(i <= buffRx.Length - 1)
                {
            		if (buffRx[i] == 13)
                    {
				        //\r\nMCPI>
				        if (i <= buffRx.Length - 1 - 6 && buffRx[i + 1] == 10 && buffRx[i + 2] == 77 && buffRx[i + 3] == 67 && buffRx[i + 4] == 80 && buffRx[i + 5] == 73 && buffRx[i + 6] == 62)
                        {
        		        	// Skips the six bytes after the CR, so none of the seven matched bytes
        		        	// is copied to the output.
        		        	numTrovate++;
        		        	i = i + 6;
                        }
                        else
                        {
                            outbuff.Add(buffRx[i]);
                        }
                    }
                    else
                    {
						outbuff.Add(buffRx[i]);
                    }
                    i++;
                }

            	// Replaces the caller's array through the ref parameter. The returned value is the
            	// count, not the new length.
            	buffRx = outbuff.ToArray();

            	sw.Stop();
            	dtms = Strings.Format(sw.Elapsed.TotalMilliseconds, "0.000") + " ms";
            	result = numTrovate;
            }
            catch (Exception ex)
            {
            	MsgErr(ex);
            }
            return result;
        }

        /// <summary>
        /// Counts CR (13) bytes. SendReceive uses the count as the number of replies to wait for.
        /// </summary>
        private int ContaNumCr(ref byte[] buff)
        {
	        int result = default;

            int numCr;
            int i;

            try
            {
				numCr = 0;
	
				for (i = 0; i <= buff.Length - 1; i++)
                {
					if (buff[i] == 13)
						numCr++;
				}

				result = numCr;
            }
            catch (Exception ex)
            {
            	MsgErr(ex);
            }
        	return result;
        }

        /// <summary>
        /// Exchange on a dedicated socket. The first chunk received must end with the prompt,
        /// otherwise the result is "Server error!". The command is then sent again, and chunks are
        /// added to totbuff until it ends with the prompt. risposta gets the text after the first
        /// chunk, with the last nine characters removed and rendered by hex_view. rx gets the
        /// first-chunk timing, the whole raw exchange and a byte count.
        /// </summary>
        private bool _sendrx(Socket CmdSocket, ref Stopwatch _swConnect, byte[] buffTx, int timeoutms, ref string rx, ref string risposta)
        {
	        bool result = false;

            try
            {
        		int bytesTotalRx = 0;

            	string buffStrRx = "";
            	byte[] buffRx = new byte[bytesRxmax];


            	int byteRicevuti = 0;
            	int countbytes = 0;

            	byte[] totbuff = new byte[0];
            	risposta = "";
            	rx = "";
				
            	// A device that stops sending ends each Receive after timeoutms with an error.
            	CmdSocket.ReceiveTimeout = timeoutms;

            	//invio il dato
            	CmdSocket.Send(buffTx);

            	//leggo il primo pacchetto e se ha terminatore di packetto termino
            	byteRicevuti = CmdSocket.Receive(buffRx);

                // Zero bytes means the peer closed before sending anything, which is treated the
                // same as a wrong first chunk.
                if (byteRicevuti > 0)
                {
                    buffRx = (byte[])Utils.CopyArray(buffRx, new byte[byteRicevuti]);

                    buffStrRx += "dt=" + Strings.Format(_swConnect.Elapsed.TotalMilliseconds, "0") + " ms\r\n";

                    if (!(PacchettiEnd(buffRx)))
                    {
                        risposta = "Server error!";
                        result = false;
                        return result;
                    }
                }
                else
                {
                    risposta = "Server error!";
                    result = false;
                    return result;
            	}

            	//se il pacchetto ricevuto ha il prompt MCPI, rinvia il richiedimento
            	totbuff = (byte[])Utils.CopyArray(totbuff, new byte[byteRicevuti]);
            	// totbuff starts with the first chunk, so the end test below runs on the whole
            	// accumulated stream.
            	Array.Copy(buffRx, totbuff, byteRicevuti);

            	// The same command bytes go out a second time, now that the prompt has been seen.
            	CmdSocket.Send(buffTx);

            	while(true)
                {
            		//clear buffer
            		buffRx = new byte[bytesRxmax];
            		// Throws once ReceiveTimeout passes with no data. The catch then logs it and
            		// returns false, with risposta holding whatever text arrived so far.
            		countbytes = CmdSocket.Receive(buffRx);
		        
            		bytesTotalRx = bytesTotalRx + countbytes;
		        
            		buffRx = (byte[])Utils.CopyArray(buffRx, new byte[countbytes]);
            		// risposta collects only the bytes from this loop. The first chunk appears in
            		// rx alone.
            		risposta = risposta + Encoding.ASCII.GetString(buffRx);

            		byteRicevuti = totbuff.Length;
            		totbuff = (byte[])Utils.CopyArray(totbuff, new byte[byteRicevuti + countbytes]);
            		Array.Copy(buffRx, 0, totbuff, byteRicevuti, countbytes);


            		// If Receive returned 0, totbuff is unchanged and still ends with the first
            		// chunk's prompt, so the loop ends here.
            		if (PacchettiEnd(totbuff))
                    {
                        break;
                    }

            		// The timeout is checked only after each Receive returns. It counts from when
            		// CmdRENRORIX started its stopwatch, so connect time is included.
            		if (_swConnect.Elapsed.TotalMilliseconds >= timeoutms)
                    {
            			risposta = "Timeout " + timeoutms.ToString() + " ms";
            			result = false;
                        return result;
                    }
                }


          		//togli la seq di end nuova riga dalla stringa delle risposte
        		if (risposta.Length >= 9)
                {
        			// Drops the nine-character "\r\n\r\nMCPI>" prompt that closed the reply.
        			risposta = risposta.Substring(0, (risposta.Length - 9));
                }

        		risposta = hex_view(risposta, true);

				// bytesTotalRx counts only the loop's bytes, so it is smaller than totbuff by the
				// size of the first chunk.
				buffStrRx += Encoding.ASCII.GetString(totbuff) + "\r\n" + bytesTotalRx.ToString() + " bytes, dt=" + Strings.Format(_swConnect.Elapsed.TotalMilliseconds, "0") + " ms";
        		rx = buffStrRx;
                result = true;
            }
            catch (Exception ex)
            {
		        MsgErr(ex);
	        }

            return result;
        }


        /// <summary>
        /// One-shot exchange on a fresh socket of its own with a 1000 ms connect limit, beside the
        /// command socket and its receive thread. The socket is closed afterwards. The result is
        /// true whenever no exception occurs, whatever _sendrx reported.
        /// </summary>
        public bool CmdRENRORIX(string cmd, int timeoutms, ref string rx, ref string risposta)
        {
	        bool result = default;
            Socket CmdSocket = null;

            try
            {

                ASCIIEncoding encoding = new ASCIIEncoding();
        		// ASCIIEncoding turns any non-ASCII character into '?', unlike StringToByte, which
        		// throws on codes above 255.
        		byte[] buffTx = encoding.GetBytes(cmd + "\r");

                Stopwatch sw = new Stopwatch();
                sw.Reset();
                // Started before the connect, and _sendrx compares this same stopwatch to
                // timeoutms, so connect time uses part of the timeout.
                sw.Start();

        		//creo socket del server.
        		IPAddress serverAddress = IPAddress.Parse(_M5AddressIP);
        		IPEndPoint serverIp = new IPEndPoint(serverAddress, M5MCPIPort);
        		CmdSocket = new Socket(serverIp.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

        		//crea connessione
        		TimeOutSocket timOut = new TimeOutSocket();
                timOut.SocketConnect(ref CmdSocket, serverIp, 1000);

				// The bool from _sendrx is discarded. Callers learn whether the exchange succeeded
				// only from the texts in rx and risposta.
				_sendrx(CmdSocket, ref sw, buffTx, timeoutms, ref rx, ref risposta);

                result = true;
            }
            catch (Exception ex)
            {
		        MsgErr(ex);
	        }
	        finally
            {
        		//esegui la chiusura della la cennessione del socket
        		try
                {
        			// The socket is closed on every path, including when connect or _sendrx threw.
        			if (CmdSocket != null)
						CmdSocket.Close();
        			CmdSocket = null;
        		}
                catch (Exception ex)
                {
        			MsgErr(ex);
        		}
        	}
        	return result;
        }

        /// <summary>
        /// Same test as IsFinePacchetti, that the buffer ends with "\r\n\r\nMCPI&gt;". _sendrx uses
        /// this one.
        /// </summary>
        private bool PacchettiEnd(byte[] buffRx)
        {
	        bool result = false;
            try
            {
        		if (buffRx.Length >= 9)
                {
        			if (buffRx[buffRx.Length - 9] == 13 &&
        				buffRx[buffRx.Length - 8] == 10 &&
        				buffRx[buffRx.Length - 7] == 13 &&
        				buffRx[buffRx.Length - 6] == 10 &&
        				buffRx[buffRx.Length - 5] == 77 &&		//M
        				buffRx[buffRx.Length - 4] == 67 &&		//C
        				buffRx[buffRx.Length - 3] == 80 &&		//P
        				buffRx[buffRx.Length - 2] == 73 &&		//I
        				buffRx[buffRx.Length - 1] == 62)
                    {		//>
        				result = true;
						return result;
            		}else{
						result = false;
						return result;
            		}
            	}
				result = false;
            }
            catch (Exception ex)
            {
		        MsgErr(ex);
	        }
	        return result;
        }
        
        /// <summary>
        /// Renders text for display. Characters with code 0–31 or 255 and above appear as two-digit
        /// hex in brackets, and the others appear as themselves. A line break is added after each
        /// LF. For example, "A\r\n" gives "A[0D][0A]" followed by a new line. Passing false
        /// brackets every character. Null or empty input gives "[vuoto]", and an exception gives
        /// "".
        /// </summary>
        public static string hex_view(string buffer, bool ViewPrintableASCII = true)
        {
	        string result = "";

            int iloop;
	        int c;
	        string hh;
	
	        try
            {

        		if (buffer != null)
                {
        			if (buffer.Length > 0)
                    {
        				for (iloop = 0; iloop <= buffer.Length - 1; iloop++)
                        {
        					// Asc of a string returns the code of its first character, so each
        					// pass reads the character at iloop.
        					c = Strings.Asc(buffer.Substring(iloop));
        					hh = Conversion.Hex(c);
        					if (hh.Length == 1) {
        						hh = "0" + hh;
							}

        					if (ViewPrintableASCII)
                            {
        						// The non-short-circuit | evaluates both comparisons, which is
        						// harmless here since both are plain comparisons.
        						if ((c <= 31) | (c >= 255))
                                {
        							result = result + "[" + hh + "]";
        						}else{
        							result = result + Strings.Chr(c);
								}
							}
                            else
                            {
        						result = result + "[" + hh + "]";
						    }
        					// Added after the bracketed or plain character, so the original line
        					// structure survives in the output.
        					if (c == 10) {
        						result = result + "\r\n";
        					}
        				}
        				return result;
        			}
        		}
        		result = "[vuoto]";
	        }
            catch (Exception ex)
            {
		        result = "";
        	}

        	return result;
        }

        /// <summary>
        /// Byte version of hex_view. Values range 0–255, so only bytes 0–31 and 255 are bracketed
        /// when ViewPrintableASCII is true. Unlike the string version, an exception here is logged
        /// before "" is returned.
        /// </summary>
        public static string hex_view(byte[] buffer, bool ViewPrintableASCII = true)
        {
	        string result = "";

            int iloop;
	        int c;
	        string hh;
	
	        try
            {

        		if (buffer != null)
                {
        			if (buffer.Length > 0)
                    {
        				for (iloop = 0; iloop <= buffer.Length - 1; iloop++)
                        {
        					c = buffer[iloop];
        					hh = Conversion.Hex(c);
        					if (hh.Length == 1) {
        						hh = "0" + hh;
							}
        					if (ViewPrintableASCII)
                            {
        						if ((c <= 31) | (c >= 255))
                                {
        							result = result + "[" + hh + "]";
        						}else{
        							result = result + Strings.Chr(c);
								}
							}
                            else
                            {
        						result = result + "[" + hh + "]";
						    }
        					if (c == 10) {
        						result = result + "\r\n";
        					}
        				}
        				return result;
        			}
        		}
        		result = "[vuoto]";
	        }
            catch (Exception ex)
            {
		        MsgErrSh(ex, "ClassClientM5.hex_view");
		        result = "";
	        }

	        return result;
        }

        /// <summary>
        /// Stores the UI targets used for progress and byte counts. No socket is opened until the
        /// first SendReceive.
        /// </summary>
        public ClassClientM5(SPB.SmoothProgressBar pbarCmd, Label lblNumBytesRx, ClassLog logx)
        {
            // Overwrites the shared static logger, which affects every existing instance as well.
            log = logx;
            this.pbarCmd = pbarCmd;
            this.lblNumBytesRx = lblNumBytesRx;

        }

        /// <summary>
        /// Closes the command socket as soon as RAS reports a drop, instead of waiting for the
        /// receive thread to notice it on its next pass.
        /// </summary>
        private void RasDut_Disconnected()
        {
            try
            {
                CloseSocket("Ras disconnected event", "ClassClientM5 received RasDut.Disconnected event");
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
        }
}

}
