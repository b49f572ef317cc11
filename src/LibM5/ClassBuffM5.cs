/*
 * Collects device replies into an in-memory list and writes them as CSV files into dated folders
 * on network shares. StartNewBuff clears the list and queues cicloBuff on the thread pool. That
 * loop first sets the buffer mode, then, while the connection is up, repeatedly sends one fixed
 * query through _clientM5 and appends each reply as a row. It runs until StopBuff or
 * StopBuffAnWait raises _exitBuff. SaveBuff, which runs on the caller's thread, and
 * SaveBuffStartThread, which uses a pool thread, write a header from CreaHeader and then every
 * stored row into a folder made by CreaCartella. listCamp is shared by the polling and saving
 * threads and is cleared, filled and copied under its own lock, while _running keeps a second loop
 * from starting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;

namespace LibM5
{
    public class ClassBuffM5
    {
        /// <summary>
        /// Root share for the RD plant; CreaCartella builds every output folder below it or below
        /// PathLibra, depending on EnumImp.
        /// </summary>
        private const string PathRD = "\\\\fileserver.example\\ImpiantiRD\\";
        private const string PathLibra = "\\\\fileserver.example\\Libra\\";

        /// <summary>
        /// Fixed first folder level under either share; year and month folders come after it.
        /// </summary>
        private const string Cartella = "BufferM5_reports";

        private ClassConnRas _connRas;
        private ClassClientM5 _clientM5;
        private LibCtrl.ClassLedCircle _ledConn;
        /// <summary>
        /// Stop request set by StopBuff or StopBuffAnWait on the caller's thread and read by
        /// cicloBuff once per loop pass after each poll.
        /// </summary>
        private bool _exitBuff;
        /// <summary>
        /// True from StartNewBuff until the finally block of cicloBuff; StartNewBuff returns early
        /// while it is set, and StopBuffAnWait polls it.
        /// </summary>
        private bool _running;

        private int _npersialsec;

        private const int nmaxbuff = 100000;
        /// <summary>
        /// One CSV row per stored reply, shared between the polling thread (Add), StartNewBuff
        /// (Clear) and both save paths (copy), which all lock on the list itself.
        /// </summary>
        private List<string> listCamp;

        /// <summary>
        /// Time of the last StartNewBuff, or construction time if no run has started;
        /// threadSaveBuff builds the file name from it, so saves of the same run share one name.
        /// </summary>
        private DateTime dateStart;
        /// <summary>
        /// Measures the whole run: reset and started by StartNewBuff, stopped when cicloBuff sees
        /// _exitBuff, and read for the led captions.
        /// </summary>
        private Stopwatch _swBuff;

        /// <summary>
        /// Buffer mode chosen at start: true sends MBRMD=1 through setTipoBuff, false sends
        /// MBRMD=0, and CreaHeader picks the matching header suffix.
        /// </summary>
        private bool FaseAb;

        private const int numSeq = 3; //SEQNB=1, ..., SEQNB=numSeq

        public enum EnumImp
        {
            Libra,
            RD
        }

        /// <summary>
        /// Shorthand for the folder without a subfolder, as used by threadSaveBuff.
        /// </summary>
        public string CreaCartella(EnumImp impianto)
        {
            return CreaCartella(impianto, "");
        }

        /// <summary>
        /// Returns &lt;share&gt;BufferM5_reports\&lt;year&gt;\&lt;month&gt;\[sottocartella\],
        /// always with a trailing backslash, and creates the directory chain if it is missing. On
        /// any exception it shows a message box and returns null, so callers must check for null
        /// before combining paths. For example, RD with sottocartella "T1" gives PathRD +
        /// "BufferM5_reports\&lt;year&gt;\&lt;month&gt;\T1\".
        /// </summary>
        public string CreaCartella(EnumImp impianto, string sottocartella)
        {
            string nomecartella          = "";
            string risultato             = null;
            try
            {
                //creo la cartella del mese attuale
                if (impianto == EnumImp.Libra) nomecartella         = PathLibra + Cartella + "\\" + Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.DateAndTime.Now, "yyyy") + "\\" + Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.DateAndTime.Now, "MM") + "\\";

                if (impianto == EnumImp.RD) nomecartella         = PathRD    + Cartella + "\\" + Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.DateAndTime.Now, "yyyy") + "\\" + Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.DateAndTime.Now, "MM") + "\\";

                // Null and empty both mean no subfolder, so the result ends at the month level.
                if (!string.IsNullOrEmpty(sottocartella))
                {
                    nomecartella        += sottocartella + "\\";
                }

                // Creating only when absent avoids a needless call; CreateDirectory also builds
                // any missing parents such as a new year folder.
                if (!My.MyProject.Computer.FileSystem.DirectoryExists(nomecartella))
                {
                    My.MyProject.Computer.FileSystem.CreateDirectory(nomecartella);
                }

                risultato = nomecartella;
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show("Errore creazione cartella:\r\n" + nomecartella + "\r\n" + ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            return risultato;

        }

        /// <summary>
        /// Stores the buttons before the running check, so cicloBuff toggles the most recently
        /// passed pair. A call made while a run is active changes nothing else. Exceptions are
        /// swallowed, which leaves _running false if queueing fails before it is set.
        /// </summary>
        public void StartNewBuff(System.Windows.Forms.Button btnStart, System.Windows.Forms.Button btnStop, bool FaseAb)
        {
            this.btnStart   = btnStart;
            this.btnStop    = btnStop;
            try
            {
                if (_running)
                    return;

                _exitBuff       = false;
                // Reset before Start so the caption timer and the final "Stop." time count only
                // this run.
                _swBuff.Reset();
                _swBuff.Start();
                // Fixes the timestamp that threadSaveBuff later puts in the file name.
                dateStart       = Microsoft.VisualBasic.DateAndTime.Now;

                // Samples from the previous run are discarded here; save before starting again if
                // they are needed.
                lock (listCamp)
                    listCamp.Clear();
                // cicloBuff sends this value to the device through setTipoBuff, and CreaHeader
                // reads it when a save writes the header.
                this.FaseAb     = FaseAb;
                if (log != null) log.Print("ClassBuffM5.StartNewBuff: FaseAb:" + FaseAb.ToString());

                // Set before the loop is queued, so a second call at once does not start another.
                _running        = true;
                System.Threading.ThreadPool.QueueUserWorkItem(cicloBuff);
            }
            catch (Exception )
            {

            }

        }
        /// <summary>
        /// Only raises the flag and returns at once. The loop notices it after its current poll
        /// finishes, which can take up to the 1000 ms reply timeout plus a 5 ms pause.
        /// </summary>
        public void StopBuff()
        {
            try
            {
                if (log != null) log.Print("ClassBuffM5.StopBuff");
                _exitBuff       = true;
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Raises the stop flag, then checks _running every 50 ms until the loop has cleared it or
        /// timeoutMs has passed. It returns nothing either way, so callers cannot tell a clean stop
        /// from a timeout. With timeoutMs 500 there are about ten checks; with 0 or less it returns
        /// on the first check.
        /// </summary>
        public void StopBuffAnWait(int timeoutMs)
        {
            _exitBuff = true;

            Stopwatch sw    = new Stopwatch();
            sw.Reset();
            sw.Start();

            while(_running)
            {
                if (sw.Elapsed.TotalMilliseconds >= timeoutMs)
                    break;
                System.Threading.Thread.Sleep(50);
            }


        }

        /// <summary>
        /// Writes the header and all rows into a subfolder named after NomefileReport without its
        /// extension, in a file named Vsp + "_" + the report's file name. For example,
        /// NomefileReport "C:\r\T1.csv" and Vsp "V2" give ...\&lt;month&gt;\T1\V2_T1.csv. It
        /// returns that full path, or "Error:" plus the message and the path on failure. An
        /// existing file is overwritten, and ctrSave shows progress and the outcome.
        /// </summary>
        public string SaveBuff(EnumImp impianto, string NomefileReport, string Vsp, System.Windows.Forms.Control ctrSave) 
        {
            string risp = "";

            try
            {
                string nomecartella = CreaCartella(impianto, System.IO.Path.GetFileNameWithoutExtension(NomefileReport));
                string headerfile   = "";

                risp = My.MyProject.Computer.FileSystem.CombinePath(nomecartella, Vsp + "_" + System.IO.Path.GetFileName(NomefileReport));
                if (log != null) log.Print("ClassBuffM5.SaveBuff: " + risp);

                Safe.Control.Text("saving ...", ctrSave);
                using (System.IO.StreamWriter SW = new System.IO.StreamWriter(risp, false))
                {
                    // The header is built from the current FaseAb and numSeq, so its columns match
                    // the command that CreaCmdTx sends during polling.
                    SW.WriteLine(CreaHeader(ref headerfile));
                    // The polling thread may still be adding samples; the lock keeps the rows whole.
                    lock (listCamp)
                        for (int c = 0; c <= listCamp.Count - 1; c++)
                        {
                            SW.WriteLine(listCamp[c]);
                        }
                }

                Safe.Control.Text(Vsp + "_" + System.IO.Path.GetFileName(NomefileReport), ctrSave);
                return risp;
            }
            catch (Exception ex)
            {
                if (log != null) log.Print("ClassBuffM5.SaveBuffFromTest: " + risp);

                Safe.Control.Text("Error", ctrSave);
                return "Error:" + ex.Message + ". " + risp;

            }

        }

        /// <summary>
        /// Fills header and also returns it, so callers can use either. For example, with FaseAb
        /// false and numSeq 3 the result is "n Tx;dt
        /// [ms];FRVTU?;SEQNB=1;MBUFF?;SEQNB=2;MBUFF?;SEQNB=3;MBUFF?;FRVBX?;MBRMD=0:'1'". On an
        /// exception it returns "" and leaves header as it was.
        /// </summary>
        private string CreaHeader(ref string header)
        {
            try
            {
                if (FaseAb) 
                    header = "n Tx;dt [ms];" + CreaCmdTx(numSeq) + ";MBRMD=1:'2'";
                else
                    header = "n Tx;dt [ms];" + CreaCmdTx(numSeq) + ";MBRMD=0:'1'";

                if (log != null) log.Print("ClassBuffM5.threadSaveBuff: header: \"" + header + "\"");
                return header;
            }
            catch (Exception)
            {
                return "";
            }
         
        }

        /// <summary>
        /// Copies the arguments into a classInfoSave and queues threadSaveBuff, then returns at
        /// once. Completion and errors show only on lblsave, btnSave and the log.
        /// </summary>
        public void SaveBuffStartThread(EnumImp impianto, string SN, string conv, System.Windows.Forms.Control lblsave, System.Windows.Forms.Button btnSave)
        {
            try
            {
                classInfoSave thparam   = new classInfoSave();
                thparam.impianto        = impianto;
                thparam.SN              = SN;
                thparam.conv            = conv;
                thparam.lblsave         = lblsave;
                thparam.btnSave         = btnSave; 
                System.Threading.ThreadPool.QueueUserWorkItem(threadSaveBuff, thparam);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Carries save arguments to the pool thread as one object, because QueueUserWorkItem
        /// passes a single state value.
        /// </summary>
        public class classInfoSave
        {
            public EnumImp impianto;
            public string SN;
            public string conv;
            public System.Windows.Forms.Control lblsave;
            public System.Windows.Forms.Button btnSave;
            /// <summary>
            /// SN and conv start empty, so a caller that sets neither gets a file name starting
            /// with "__".
            /// </summary>
            public classInfoSave()
            {
                SN      = "";
                conv    = "";
            }
        }
       

        /// <summary>
        /// Runs on a pool thread. It disables btnSave while writing and, in finally, re-enables it
        /// and restores the text "Save" whether the write succeeded, failed or found no folder.
        /// </summary>
        private void threadSaveBuff(Object oInfoSave)
        {
            classInfoSave thparam   = default(classInfoSave);
            try
            {
                string salvataggioTxt   = "";
                string headerfile       = "";

                thparam                 = (classInfoSave)oInfoSave;
                Safe.Control.Enabled(false, thparam.btnSave);
                Safe.Control.Text("Saving ...", thparam.btnSave);

                // File name: <folder>SN_conv_dd-MM-yyyy_HH.mm.ss_Buffer.csv, taken from dateStart.
                // A second save of the same run overwrites the first. Without the folder, which
                // CreaCartella has reported, nothing is saved.
                string cartella         = CreaCartella(thparam.impianto);
                // CreaCartella has already shown its own message box in this case, so only the
                // label is set before leaving.
                if (cartella == null)
                {
                    Safe.Control.Text("Error", thparam.lblsave);
                    return;
                }
                // With SN "A1", conv "C" and dateStart at 14:05:09 the name ends
                // "A1_C_<dd-MM-yyyy>_14.05.09_Buffer.csv"; dots replace colons because colons are
                // not allowed in Windows file names.
                salvataggioTxt          = cartella + thparam.SN + "_" + thparam.conv + "_" + Microsoft.VisualBasic.Strings.Format(dateStart, "dd-MM-yyyy") + "_" + Microsoft.VisualBasic.Strings.Format(dateStart, "HH.mm.ss") + "_Buffer.csv";
                if (log != null) log.Print("ClassBuffM5.threadSaveBuff: file: " + salvataggioTxt);

                using (System.IO.StreamWriter SW = new System.IO.StreamWriter(salvataggioTxt, false))
                {
                 
                    SW.WriteLine(CreaHeader(ref headerfile));

                    // The lock holds for the whole copy, so the polling thread waits to add its
                    // next row until every row is written.
                    lock (listCamp)
                        for (int c = 0; c <= listCamp.Count - 1; c++)
                            SW.WriteLine(listCamp[c]);

                }



                // Shows only the file name, not the full share path, as the save confirmation.
                Safe.Control.Text(My.MyProject.Computer.FileSystem.GetName(salvataggioTxt), thparam.lblsave);

            }
            catch (Exception ex)
            {
                if (log != null) log.Print("ClassBuffM5.threadSaveBuff: error " + ex.Message);
                // The label text "Error" is replaced at once by the exception message on the next
                // line.
                Safe.Control.Text("Error", thparam.lblsave);
                Safe.Control.Text(ex.Message, thparam.lblsave);
                System.Windows.Forms.MessageBox.Show(ex.Message, "SaveBuff", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            finally
            {
                Safe.Control.Enabled(true, thparam.btnSave);
                Safe.Control.Text("Save", thparam.btnSave);
            }
        }


        /// <summary>
        /// Sends the mode query "MBRMD?" and leaves the device's reply in risposta. It returns
        /// SendReceive's success flag, or false on an exception.
        /// </summary>
        private bool GetTipoBuff(int timeoutms, ref string risposta)
        {
  

            try
            {
                string cmd      = "MBRMD?";
                string rx       = "";
                risposta        = "";

                if (_clientM5.SendReceive(cmd, timeoutms, ref risposta, ref rx))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Sends MBRMD=1 when tipoFaseab is true and MBRMD=0 when it is false, and logs the reply
        /// either way. cicloBuff ignores the result, so a failed mode switch shows only in the log
        /// while polling still starts. An exception also shows a message box and returns false.
        /// </summary>
        private bool setTipoBuff(int timeoutms, ref bool tipoFaseab)
        {


            try
            {
                string cmd      = "";
                string comando  = "";
                string rx       = "";

                if (tipoFaseab) 
                    cmd = "MBRMD=1";
                else
                    cmd = "MBRMD=0";

                // Here the third argument (rx) receives the reply text and the fourth (comando)
                // the other value, the reverse of the names used in tx.
                if (_clientM5.SendReceive(cmd, timeoutms, ref rx, ref comando))
                {
                    if (log != null) log.Print("ClassBuffM5.setTipoBuff: tipoFaseab:" + tipoFaseab.ToString() + " " + cmd + " ok:" + rx + " " + comando);
                    return true;
                }
                else
                {
                    if (log != null) log.Print("ClassBuffM5.setTipoBuff: tipoFaseab:" + tipoFaseab.ToString() + " " + cmd + " fail: " + rx + " " + comando);
                    return false;
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "setTipoBuff", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }


            return false;
        }

      

        /// <summary>
        /// Worker loop run on a thread-pool thread. StartNewBuff sets _running before queueing it,
        /// so no second loop starts, and the finally block always clears _running, resets the led and
        /// buttons, and shows the total run time from _swBuff, even after an exception.
        /// </summary>
        private void cicloBuff(Object o)
        {
            try
            {
                if (log != null) log.Print("ClassBuffM5.cicloBuff: started");
                   
                // StartNewBuff has set _running already, before it queued this loop.

                Safe.Control.Enabled(false, btnStart);
                Safe.Control.Enabled(true, btnStop); 

                // Local to each run, so the first successful reply after every StartNewBuff is
                // dropped from the samples.
                bool primoCmdDaScartare     = true;

                // Reply timeout for each SendReceive. It also bounds how long a stop request can
                // wait for the poll in progress.
                int timeoutms               = 1000;

                Stopwatch _sw               = new Stopwatch();
                string risposta            = "";

                if (_ledConn != null)
                    _ledConn.Stato          = true;

                // The mode is set once per run, before the first poll, using the FaseAb that
                // StartNewBuff stored.
                setTipoBuff(timeoutms, ref FaseAb);

                _sw.Reset();
                _sw.Start();
                while (true)
                {
                    // While the connection is down, no command is sent and the loop only checks
                    // the stop flag and sleeps 5 ms, so the run keeps going without storing rows.
                    if (_connRas.IsConnected)
                    {
                        tx(_ledConn, timeoutms, ref risposta, false, ref _sw, ref primoCmdDaScartare);
                    }

                        
                    // Checked after the poll, so a stop request still lets the poll in progress
                    // finish and possibly store one more row.
                    if (_exitBuff)
                    {
                        _swBuff.Stop(); //stop sw applicazione
                        break;
                    }

                    // _sw restarts before the 5 ms sleep, so the ms figure that tx shows covers
                    // the sleep plus the next send and receive.
                    _sw.Reset();
                    _sw.Start();
                    System.Threading.Thread.Sleep(5); 
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // If an exception ended the loop, _swBuff was not stopped, and the time shown is
                // the elapsed time up to this point.
                if (_ledConn != null)
                    _ledConn.Caption        = "Stop. " + Microsoft.VisualBasic.Strings.Format(_swBuff.Elapsed.TotalSeconds, "0.0") + " sec";

                if (_ledConn != null)
                    _ledConn.Stato          = false;

                // Cleared only after the led is updated, so StopBuffAnWait returns after the final
                // caption has been set.
                _running                    = false;
                if (log != null) log.Print("ClassBuffM5.cicloBuff: exit");

                Safe.Control.Enabled(true, btnStart);
                Safe.Control.Enabled(false, btnStop);
            }

        }

        private string StampaRx(ref string rx)
        {
            return null;
        }


        
        /// <summary>
        /// Builds the query sent on every poll: one FRVTU? at the start, then a SEQNB=n;MBUFF? pair
        /// for each n from 1 to numSeq, then FRVBX?. With numSeq 3 it gives
        /// "FRVTU?;SEQNB=1;MBUFF?;SEQNB=2;MBUFF?;SEQNB=3;MBUFF?;FRVBX?". TrimEnd removes the
        /// trailing ';' of the last pair so that ";FRVBX?" does not create an empty field.
        /// </summary>
        private string CreaCmdTx(int numSeq)
        {
            try
            {
                string cmd  = "";

                //ricerco FS e horn
                cmd         = "FRVTU?;";

                for (int c = 1; c <= numSeq; c++)
                {
                    cmd     = cmd + "SEQNB=" + c.ToString() + ";MBUFF?;";
                }
                cmd         = cmd.TrimEnd(';');
                cmd         = cmd + ";FRVBX?";
                return cmd;

            }
            catch (Exception)
            {

            }
            return "";


        }



        /// <summary>
        /// Sends one poll. On success it turns the led lime with the run time, the reply's rx
        /// value, the poll time and the row count, and stores a row unless this is the first reply
        /// of the run. On failure it turns the led red, shows the reply text and stores nothing.
        /// Exceptions show a message box and do not stop the loop.
        /// </summary>
        private void tx(LibCtrl.ClassLedCircle led, int timeoutms, ref string risposta, bool msg, ref Stopwatch _sw, ref bool primoCmdDaScartare)
        {
         
            string cmd          = "";
            string rx           = "";

            try
            {

                cmd                     = CreaCmdTx(numSeq);
                // SendReceive appends to the text it is given, so each poll starts empty.
                risposta               = "";
                // risposta receives the reply text and rx a second value; both go into the stored
                // row and rx also appears in the caption.
                if (_clientM5.SendReceive(cmd, timeoutms, ref risposta, ref rx))
                {

                    //ok

                    if (led != null) led.ColoreOn               = Color.Lime;
                    // listCamp.Count is read here without the lock; it is used only for display.
                    if (led != null) led.Caption                = Microsoft.VisualBasic.Strings.Format(_swBuff.Elapsed.TotalSeconds, "0.0") + " sec [" + rx + "] " + Microsoft.VisualBasic.Strings.Format(_sw.Elapsed.TotalMilliseconds, "0") + " ms [" + listCamp.Count.ToString() + "]";

                    //aggiungo la risposta alla collezione dei campioni (listcamp)
                    if (primoCmdDaScartare)
                        primoCmdDaScartare          = false;
                    else
                        lock (listCamp)
                            listCamp.Add(numSeq.ToString() + ";" + rx + ";" + risposta);

                }
                else
                {
                    //errore
                    if (led != null) led.Stato      = true;
                    if (led != null) led.ColoreOn   = Color.Red;
                    if (led != null) led.Caption    = risposta;
                }

                // cicloBuff always passes false, so during polling no message box is shown per
                // reply.
                if (msg)
                    System.Windows.Forms.MessageBox.Show(cmd + " " + risposta);


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + Microsoft.VisualBasic.Constants.vbCrLf + ex.StackTrace, "ClassConnM5.tx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

            }
            finally
            {
            }

        }

        #region old not used
        private void txold(LibCtrl.ClassLedCircle led, int timeoutms, ref string risposta, bool msg, ref Stopwatch _sw)
        {
            string cmd  = "";
            string rx   = "";

            List<string> foglietti  = new List<string>();

            int nsequenze           = 0;
            int nrx                 = 0;

            List<string> listSeq    = new List<string>();
            string buffX            = "";
            int lenBuff             = 0;
            int ptr                 = 0;
            string s                = "";
            try
            {

                for (int seq = 1; seq <= 2; seq++)
                {
                    cmd             = cmd + "SEQNB=" + seq.ToString() + ";MBUFF?;";
                }
                cmd                 = cmd.TrimEnd(';');

                string[] elencoCmd  = cmd.Split(';');
                nsequenze           = elencoCmd.Length;
                for (int c = 0; c <= System.Convert.ToInt32(System.Convert.ToInt32(System.Math.Round(nsequenze / 2d)) - 1); c++)
                {
                    if (elencoCmd[c].StartsWith("SEQNB="))
                        listSeq.Add(elencoCmd[c].Substring("SEQNB=".Length));
                }


               
                if (_clientM5.SendReceive(cmd, timeoutms, ref risposta, ref rx))
                {

                    string[] elencoRx           = risposta.Split(';');
                    nrx                         = elencoRx.Length;

                    if (!((elencoRx == null) | nrx != nsequenze))
                    {
                        //ok
                        foglietti.Clear();

                        {
                            for (int cs = 0; cs <= System.Convert.ToInt32(System.Convert.ToInt32(elencoRx.Length - 2)); cs = cs + 2) //ogni comando seq ha un buffer
                            {
                                foglietti.AddRange(elencoRx[cs + 1].Split(','));

                                // *****   HEADER  *****
                                buffX = foglietti[0].ToString() + "->" + int.Parse(foglietti[0], System.Globalization.NumberStyles.HexNumber);
                                lenBuff = int.Parse(foglietti[0], System.Globalization.NumberStyles.HexNumber);

                                // *****   TABELLE   *****
                                int numTabelle              = 0;
                                string valori               = "";
                                int ptrTab                  = -1;

                                if (lenBuff != 0)
                                    numTabelle              = System.Convert.ToInt32(System.Math.Round(foglietti.Count / (double)(lenBuff * 2 + 1)));

                                if (numTabelle == 0)
                                {
                                    System.Windows.Forms.MessageBox.Show(risposta + "\r\n" + buffX + "\r\n" + elencoRx[cs + 1] + "\r\nmbuff_k.Count=" + foglietti.Count + ", lenBuff * 2 + 1 = " + (lenBuff * 2 + 1) + "\r\n" + System.Convert.ToInt32(System.Math.Round(foglietti.Count / (double)(lenBuff * 2 + 1))));
                                }

                                for (int tab = 0; tab <= numTabelle - 1; tab++) //calcolo delle tabelle ricevute
                                {
                                    valori                      = "";

                                    for (int i = 0; i <= lenBuff * 2 + 1 - 1; i++)
                                    {

                                        ptrTab                  = tab * (lenBuff * 2 + 1) + i;
                                        if (i == 0)
                                        {
                                            valori              = valori + foglietti[ptrTab] + ",";
                                        }
                                        else if (i < lenBuff)
                                        {
                                            valori              = valori + foglietti[ptrTab] + ",";
                                        }
                                        else
                                        {
                                            valori              = valori + foglietti[ptrTab] + ",";
                                        }


                                    }
                                    valori                      = valori.TrimEnd(',');

                                    string[]   ar ={ elencoRx[cs], ",", rx, ",", lenBuff.ToString(), ",", numTabelle.ToString(), ",", (tab + 1).ToString(), ",", valori };
                                    s                           = string.Concat(ar);

                                    lock (listCamp)
                                        if (listCamp.Count >= nmaxbuff)
                                            listCamp.RemoveAt(0);
                                    ptr = ptr + lenBuff * 2;

                                }

                            }



                            if (led != null) led.ColoreOn = Color.Lime;
                            if (led != null) led.Caption = elencoRx.Length.ToString() + " [" + rx + "] " + Microsoft.VisualBasic.Strings.Format(_sw.Elapsed.TotalMilliseconds, "0") + " ms [" + listCamp.Count.ToString() + "]";


                        }
                    }

                }
                else
                {
                    //errore
                    if (led != null) led.Stato      = true;
                    if (led != null) led.ColoreOn   = Color.Red;
                    if (led != null) led.Caption    = risposta;
                }

                if (msg)
                    System.Windows.Forms.MessageBox.Show(cmd + " " + risposta);


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + Microsoft.VisualBasic.Constants.vbCrLf + ex.StackTrace, "ClassConnM5.tx", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
            }

        }

        #endregion


        /// <summary>
        /// Gives every field its starting state. dateStart is set to now so that a save before any
        /// run still gets a file name. log may be null, and every Print call in the class checks
        /// for that. btnStart and btnStop stay null until StartNewBuff supplies them.
        /// </summary>
        public ClassBuffM5(LibCtrl.ClassLedCircle ledConn, ClassClientM5 clientM5, ClassConnRas connRas, ClassLog log)
        {
            _exitBuff               = false;
            _running                = false;
            _npersialsec            = 0;

            // Created once and never replaced, so all the lock statements always lock on the same
            // object.
            listCamp                = new List<string>();
            _swBuff                 = new Stopwatch();

            FaseAb                  = false;

            _ledConn                = ledConn;
            _clientM5               = clientM5;
            _connRas                = connRas;

            dateStart               = Microsoft.VisualBasic.DateAndTime.Now;

            this.log                = log;
        }

        /// <summary>
        /// Optional logger; each use is guarded by a null check, so the class works without one.
        /// </summary>
        private ClassLog log;
        /// <summary>
        /// Set by StartNewBuff. cicloBuff disables btnStart and enables btnStop while running, and
        /// reverses both in its finally block.
        /// </summary>
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
    }

}
