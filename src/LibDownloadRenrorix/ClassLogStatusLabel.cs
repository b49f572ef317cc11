/*
 * Collects log lines from any thread into a time-ordered queue, then shows them from one
 * background thread on a multi-line label, while also keeping a full history, an optional per-day
 * line file and an optional callback. print and print_ hand each line to the thread pool, whose
 * workers insert it by call time into _listaPrint under _lockListaPrintObj. The loop started by
 * the constructor takes the head of that queue and passes it to printTH or printTH_, which fill
 * _listAll and the label list _list under lockObj. CreaFileData names a data file, and
 * SaveFileDataFs later appends the history to it and empties the history. EseguiLog turns off the
 * display, file and save steps but does not stop the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace LibDownloadRenrorix
{
    /// <summary>
    /// Each instance owns one consumer thread, started in the constructor; its loop has no exit
    /// other than an exception.
    /// </summary>
    public class ClassLogStatusLabel
    {
        // Dichiarazione del delegate
        public delegate void DelegatoPrint(string text);

        // Dichiarazione del campo delegate
        public DelegatoPrint FunzionePrintDelegata;

        /// <summary>
        /// When true, each history entry and each line-file entry carries three memory figures in
        /// MB: system committed bytes, managed heaps of this process and process working set. The
        /// label and the callback never get them.
        /// </summary>
        public bool PrintAvailablePhysicalMemory = true;
        /// <summary>
        /// When true, _cicloThPrint puts '{shown count/queued count} ' before the text.
        /// </summary>
        private bool printBuffLinescount = false;

        /// <summary>
        /// Target of the visible lines; when null, no label list is kept, but the history, the line
        /// file and the callback still work.
        /// </summary>
        private ClassLabelMulti _label;
        /// <summary>
        /// Number of lines the label keeps; printTH drops the oldest once a new line goes past it.
        /// </summary>
        private int _maxListCount = 10;
        /// <summary>
        /// Lines shown on the label, oldest first, without memory figures.
        /// </summary>
        private List<string> _list;
        /// <summary>
        /// Full history since the last save or clearMem; the saves write it out and then empty it.
        /// </summary>
        private List<string> _listAll;
        /// <summary>
        /// Data file chosen by CreaFileData; the saves append to it, so a save before CreaFileData
        /// has an empty name.
        /// </summary>
        private string _NomeFileData = "";

        /// <summary>
        /// Per-line file logging is on by default, but nothing is written until LogOgniRigaInitFile
        /// sets a path.
        /// </summary>
        private bool _logOgniRigaOnOff = true;
        private string _logOgniRigaPath = "";

        /// <summary>
        /// Master switch read by the print and save methods; lines dequeued while it is false are
        /// dropped, not kept for later.
        /// </summary>
        private bool _EseguiLog = true;

        private ulong _lastMem = 0;
        private ulong _nowMem = 0;

        /// <summary>
        /// One queued line: its text, whether it extends the previous label line, the moment print
        /// or print_ was called (dataAddLog, used for ordering) and the moment a pool worker queued
        /// it (dataInsertToList, shown as the line's time).
        /// </summary>
        public class classprintObj
        {
            public string toprint;
            public bool IsPrintAccodaAllaRiga;
            public DateTime dataAddLog;
            public DateTime dataInsertToList;

            public classprintObj()
            {
                toprint = "";
                IsPrintAccodaAllaRiga = false;
            }
        }

        /// <summary>
        /// Pending lines sorted by dataAddLog, guarded by _lockListaPrintObj; pool workers fill it
        /// and _cicloThPrint empties it from the head.
        /// </summary>
        private List<classprintObj> _listaPrint = new List<classprintObj>();
        private object _lockListaPrintObj = new object();
        /// <summary>
        /// Count of normal (non-appending) lines taken by the consumer loop; only that thread
        /// changes it.
        /// </summary>
        private int linecount = 0;

        // Create an instance of PerformanceCounter
        private PerformanceCounter pcCommittedBytes = new PerformanceCounter("Memory", "Committed Bytes", true);
        /// <summary>
        /// Read-only counters for this process, found by its process name; they are static, so all
        /// instances share them.
        /// </summary>
        private static PerformanceCounter pcBytesInAllHeaps = new PerformanceCounter(".NET CLR Memory", "# bytes in all heaps", Process.GetCurrentProcess().ProcessName, true);
        private static PerformanceCounter pcWorkingSet = new PerformanceCounter("Process", "Working Set", Process.GetCurrentProcess().ProcessName, true);
        /// <summary>
        /// Guards _list and _listAll of this instance.
        /// </summary>
        public object lockObj;

        /// <summary>
        /// Returns committed bytes, a machine-wide figure, in MB with one decimal; e.g. 1572864000
        /// / 1024 / 1024 = 1500.0. On any error it returns null, which string concatenation turns
        /// into nothing.
        /// </summary>
        public string MemoriaAllocataTotaleMB()
        {
            string functionReturnValue = default;
            try
            {
                functionReturnValue = Microsoft.VisualBasic.Strings.Format(pcCommittedBytes.RawValue / 1024.0 / 1024.0, "0.0");
            }
            catch (Exception ex)
            {
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Same conversion for the managed heap size of this process, also returning null on error.
        /// </summary>
        public static string BytesInAllHeapsMB()
        {
            string functionReturnValue = default;
            try
            {
                functionReturnValue = Microsoft.VisualBasic.Strings.Format(pcBytesInAllHeaps.RawValue / 1024.0 / 1024.0, "0.0");
            }
            catch (Exception ex)
            {
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Unlike the two methods above, this has no try, so a counter failure reaches the caller;
        /// in printTH that ends in MsgErr, and that line is not logged anywhere.
        /// </summary>
        public static string WorkingSetMB()
        {
            return Microsoft.VisualBasic.Strings.Format(pcWorkingSet.RawValue / 1024.0 / 1024.0, "0.0");
        }

        /// <summary>
        /// Shows the error in a modal box titled with the runtime class name. Frame 1 of a fresh
        /// stack trace is the method that called MsgErr, i.e. where the exception was caught. The
        /// box blocks the calling thread until it is closed, including the consumer thread and pool
        /// workers.
        /// </summary>
        private void MsgErr(Exception ex)
        {
            try
            {
                var trace = new StackTrace();
                int i = 1;
                var frame = trace.GetFrame(i);
                string m = frame.GetMethod().Name;
                string a = "function: " + m + "\r\n\r\n" + "error:" + ex.Message + "\r\n\r\n" + ex.StackTrace;
                MessageBox.Show(a, "class: " + GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exx)
            {
                // Reached if the frame lookup fails; it falls back to the original exception's
                // text alone.
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MsgErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Body of the consumer thread. Each pass takes at most one item from the head of the
        /// queue, and sleeps 100 ms when there is none.
        /// </summary>
        private void _cicloThPrint()
        {
            try
            {
                string testo;
                bool IsInsertOverride = false;
                DateTime dataRef = default;
                while (true)
                {
                    int n;
                    lock (_lockListaPrintObj)
                    {
                        // n is read before the removal, so it counts the item being taken; e.g.
                        // with 3 queued and linecount reaching 42, the prefix is {42/3}.
                        n = _listaPrint.Count;
                        if (n > 0)
                        {
                            testo = _listaPrint[0].toprint;
                            IsInsertOverride = _listaPrint[0].IsPrintAccodaAllaRiga;
                            // The shown time is the moment a pool worker queued the line, not the
                            // moment print was called.
                            dataRef = _listaPrint[0].dataInsertToList;
                            _listaPrint.RemoveAt(0);
                        }
                        else
                        {
                            testo = "";
                        }
                    }

                    // An item whose text is empty is removed but treated like an empty queue:
                    // nothing is shown and the loop sleeps.
                    if (testo != "")
                    {
                        if (IsInsertOverride)
                        {
                            // print_ items go to printTH_, which gets no timestamp and does not
                            // count toward linecount.
                            printTH_(testo);
                        }
                        else
                        {
                            linecount += 1;
                            if (printBuffLinescount == true)
                                printTH(GetTimeStr(dataRef), "{" + linecount.ToString() + "/" + n.ToString() + "} " + testo);
                            else
                                printTH(GetTimeStr(dataRef), testo);
                        }
                        // After a shown line the loop goes straight to the next item without
                        // sleeping.
                        Application.DoEvents();
                    }
                    else
                    {
                        // nulla da fare
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception escaping the loop ends the thread after the error box, so lines
                // queued later are no longer shown.
                MsgErr(ex);
            }
        }

        public bool EseguiLog
        {
            get
            {
                return _EseguiLog;
            }

            set
            {
                _EseguiLog = value;
            }
        }

        /// <summary>
        /// Joins the last n label lines, each prefixed with its 1-based position in two digits and
        /// followed by the separator. E.g. with 5 lines and n = 3 it returns the lines tagged [03],
        /// [04] and [05]. An n larger than the count gives all lines, and an n of zero or less
        /// gives an empty string.
        /// </summary>
        public string GetLastLines(int n, string sepearator)
        {
            string _str = "";
            string functionReturnValue = default;
            try
            {
                lock (lockObj)
                {
                    int cn = _list.Count;
                    int x;
                    if (n <= cn)
                    {
                        x = cn - n;
                    }
                    else
                    {
                        x = 0;
                    }
                    int t1 = x;
                    int i;
                    var loopTo = cn - 1;
                    for (i = t1; i <= loopTo; i++)
                        _str += "[" + Microsoft.VisualBasic.Strings.Format(i + 1, "00") + "]" + _list[i] + sepearator;
                }

                functionReturnValue = _str;
            }
            catch (Exception ex)
            {
                MsgErr(ex);
            }
            // On error the box is shown and null is returned.
            return functionReturnValue;
        }

        // logOgniRigaOnOff = true: salva in append al file logOgniRigaPath ogni riga inserita
        // logOgniRigaOnOff = false: non salva
        // logOgniRigaPath: percorso e nomefile dove salva ogni riga in append (se logOgniRigaOnOff = true)
        // eseguibackup = se true (e logOgniRigaOnOff = true allora) efettua il backup del vecchio logOgniRigaPath file
        // con l'estenzione aggiunta della data completa e infine cerca il file con il nome e percorso assegnato
        // (se non c'è la crea) e ci scrive '(and clear it)'
        // torna subito prima di gestire il file se 'LogOgniRigaOnOff' &lt;&gt; 'true'
        public bool LogOgniRigaInitFile(bool logOgniRigaOnOff, string logOgniRigaPath, bool eseguibackup, ref Exception ex)
        {
            // Stores the switch and the path even when the switch is off, so later writes see
            // them. Returns true with ex set to null, or false with ex holding the failure after
            // MsgErr.
            string nomenew;
            var functionReturnValue = default(bool);
            try
            {
                _logOgniRigaOnOff = logOgniRigaOnOff;
                _logOgniRigaPath = logOgniRigaPath;
                if (_logOgniRigaOnOff)
                {
                    // The backup and the emptying both act on today's dated name, not on the bare
                    // path passed in.
                    string nomefileOggi = NomeFileLogOggi();
                    if (eseguibackup)
                    {
                        nomenew = "";
                        try
                        {
                            // A failed rename only shows a warning; the file is still emptied
                            // below, so its old lines are then gone.
                            if (My.MyProject.Computer.FileSystem.FileExists(nomefileOggi))
                            {
                                // impone un nome al file come backup
                                DateTime dataoggi = Microsoft.VisualBasic.DateAndTime.Now;
                                // The backup suffix has a four-digit year and the time down to
                                // seconds, e.g. 14:07:09 ends the suffix with _14.07.09].
                                string datastr = "[" + Microsoft.VisualBasic.Strings.Format(dataoggi, "dd") + "-" + Microsoft.VisualBasic.Strings.Format(dataoggi, "MM") + "-" + Microsoft.VisualBasic.Strings.Format(dataoggi, "yyyy") + "_" + Microsoft.VisualBasic.Strings.Format(dataoggi, "HH") + "." + Microsoft.VisualBasic.Strings.Format(dataoggi, "mm") + "." + Microsoft.VisualBasic.Strings.Format(dataoggi, "ss") + "]";

                                // prende il nome del file come predefinito senza estensione
                                var v = My.MyProject.Computer.FileSystem.GetFileInfo(nomefileOggi);
                                // Strips the extension from the bare file name, because RenameFile
                                // takes only a new name and keeps the folder; e.g.
                                // run[dd-MM-yy].txt becomes
                                // run[dd-MM-yy][dd-MM-yyyy_HH.mm.ss].txt.
                                nomenew = v.Name.Substring(0, v.Name.Length - v.Extension.Length);
                                nomenew = nomenew + datastr + v.Extension;
                                My.MyProject.Computer.FileSystem.RenameFile(nomefileOggi, nomenew);
                            }
                        }
                        catch (Exception exx)
                        {
                            MessageBox.Show(exx.Message, "LogOgniRigaInitFile", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    // Empties today's file, the dated name _writeLogOgniRiga writes to.
                    My.MyProject.Computer.FileSystem.WriteAllText(nomefileOggi, "", false);      // "clean"
                }
                ex = null;
                functionReturnValue = true;
            }
            catch (Exception exx)
            {
                ex = exx;
                MsgErr(ex);
                functionReturnValue = false;
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Puts the day before the extension, e.g. c:\logs\run.txt becomes
        /// c:\logs\run[dd-MM-yy].txt, so each day writes its own file.
        /// </summary>
        private string NomeFileLogOggi()
        {
            return My.MyProject.Computer.FileSystem.CombinePath(My.MyProject.Computer.FileSystem.GetParentPath(_logOgniRigaPath), System.IO.Path.GetFileNameWithoutExtension(_logOgniRigaPath) + GetDateStrFile() + System.IO.Path.GetExtension(_logOgniRigaPath));
        }

        /// <summary>
        /// Called by printTH and printTH_. The name is rebuilt for every line, so after midnight
        /// lines go into the next day's file, which LogOgniRigaInitFile has not emptied.
        /// </summary>
        private void _writeLogOgniRiga(string r)
        {
            try
            {
                string nomefile = "";

                // A line is written only when logging is on and a path is set; an unset path has
                // no file name.
                if (_logOgniRigaOnOff && !string.IsNullOrEmpty(_logOgniRigaPath))
                {
                    nomefile = NomeFileLogOggi();
                    // Opens, appends to and closes the file for each line; a missing file is
                    // created.
                    My.MyProject.Computer.FileSystem.WriteAllText(nomefile, r, true);
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Read by printTH on the consumer thread. Lowering it does not shorten a longer list,
        /// since each new line adds one line and drops at most one.
        /// </summary>
        public int MaxListCount
        {
            get
            {
                return _maxListCount;
            }

            set
            {
                _maxListCount = value;
            }
        }

        /// <summary>
        /// Names a new data file stamped with the given time, optionally clearing the history
        /// first.
        /// </summary>
        public void CreaFileData(string intest, bool clear, int nlinea, DateTime dataOra)
        {
            _CreaFileData(intest, clear, nlinea, dataOra);
        }

        /// <summary>
        /// Same, stamped with the current time.
        /// </summary>
        public void CreaFileData(string intest, bool clear, int nlinea)
        {
            _CreaFileData(intest, clear, nlinea, Microsoft.VisualBasic.DateAndTime.Now);
        }

        /// <summary>
        /// Builds the name inside a fixed debug folder, which is created if it is missing.
        /// </summary>
        private void _CreaFileData(string intest, bool clear, int nlinea, DateTime dataOra)

        // intest è solo il nome del file senza data e senza estensione.
        {
            string nomefile = "";
            try
            {
                string path = "";
                path = @"c:\temp\Renrorix\debug\";
                if (!My.MyProject.Computer.FileSystem.DirectoryExists(path))
                    My.MyProject.Computer.FileSystem.CreateDirectory(path);
                if (clear)
                    clearMem();
                // E.g. intest "run" at 14:07:09 gives run, dd-MM-yy, 14.07.09.txt; colons become
                // dots because Windows file names cannot contain them.
                nomefile = path + intest + ", " + Microsoft.VisualBasic.Strings.Format(dataOra, "dd-MM-yy") + ", " + Microsoft.VisualBasic.Strings.Format(dataOra, "HH:mm:ss").Replace(':', '.') + ".txt";
                _NomeFileData = nomefile;
                // Creates or empties the file so later saves append to a fresh one. The name is
                // stored before this write, so even if the write fails, saves still point at it.
                My.MyProject.Computer.FileSystem.WriteAllText(nomefile, "", false);
            }
            catch (Exception exx)
            {
                // Errors here show a box and return normally; the caller gets no failure signal.
                MessageBox.Show("Nomefile: " + nomefile + "\r\n" + exx.Message + "\r\n" + exx.StackTrace, "ClassLogStatusLabel: CreaFileData");
            }
        }

        /// <summary>
        /// Synchronous save without the queue wait of _SaveFileDataFs. The count line it prints
        /// goes through the queue, so it may reach the history only after this copy and be saved
        /// the next time.
        /// </summary>
        private void saveFileData()
        {
            if (_EseguiLog == false)
                return;
            try
            {
                var v = new System.Text.StringBuilder();
                print("n° righe log=" + _listAll.Count.ToString());
                int i;
                // The copy and the clear share the lock, so no line added in between is lost.
                lock (lockObj)
                {
                    var loopTo = _listAll.Count - 1;
                    for (i = 0; i <= loopTo; i++)
                        v.AppendLine(_listAll[i]);
                    // Clearing after the copy keeps the next save from appending the same lines
                    // again.
                    clearMem();
                }
                // The file write happens outside the lock, so other threads can keep adding lines
                // while it runs.
                My.MyProject.Computer.FileSystem.WriteAllText(_NomeFileData, v.ToString(), true);
                v = null;
            }
            catch (Exception exx)
            {
                MessageBox.Show("Nomefile: " + _NomeFileData + "\r\n" + exx.Message + "\r\n" + exx.StackTrace, "ClassLogStatusLabel: SaveFileData");
            }
        }

        /// <summary>
        /// With UseOtherThread the save runs on a background thread and this returns at once;
        /// otherwise the caller waits, up to 5 s plus the write. Exceptions while starting the
        /// thread are ignored.
        /// </summary>
        public void SaveFileDataFs(bool UseOtherThread)
        {
            try
            {
                if (UseOtherThread)
                {
                    var tr = new System.Threading.Thread(_SaveFileDataFs);
                    tr.IsBackground = true;
                    tr.Start();
                }
                else
                {
                    _SaveFileDataFs(null);
                }
            }
            catch (Exception exx)
            {
            }
        }

        private void _SaveFileDataFs(object o)
        {
            if (_EseguiLog == false)
                return;
            try
            {
                // attende (max 5 sec.) che tutto il print sia
                // stato registrato in _listAll se non ci sono nuove insert 
                var t = new Stopwatch();
                t.Reset();
                t.Start();

                // fa il print prima di entare in lock x registrare nella _listALL tutto.
                int n = _listaPrint.Count;
                if (n >= 3)
                    print("log wait insert buffer: n=" + n.ToString());
                // These lines also go through the pool, so the wait below may count them, or they
                // may arrive after the copy and go into the next save.
                print("n° righe log=" + _listAll.Count.ToString());

                // Polls every 50 ms for at most 5 s while two or more lines are pending. It stops
                // at fewer than two, so one queued line can still miss this save and go into the
                // next one.
                while (_listaPrint.Count >= 2)
                {
                    var lt = t.Elapsed;
                    if (lt.TotalMilliseconds >= 5000d)
                        break;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                // Append mode creates the file if it is missing; FileShare.ReadWrite lets others
                // keep the file open for reading or writing while this writes.
                using (System.IO.FileStream fs = new System.IO.FileStream(_NomeFileData, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                {
                    using (System.IO.StreamWriter sfi = new System.IO.StreamWriter(fs))
                    {
                        int i;
                        // The lines written and the clear share the lock, so no line added in
                        // between is lost.
                        lock (lockObj)
                        {
                            var loopTo = _listAll.Count - 1;
                            for (i = 0; i <= loopTo; i++)
                                sfi.WriteLine(_listAll[i]);
                            clearMem();
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show("Nomefile: " + _NomeFileData + "\r\n" + exx.Message + "\r\n" + exx.StackTrace, "ClassLogStatusLabel: SaveFileData");
            }
        }

        /// <summary>
        /// The lists and lockObj are created before the thread starts, because the loop and printTH
        /// use them at once. A null label is accepted: lines then go only to the history, the line
        /// file and the callback.
        /// </summary>
        public ClassLogStatusLabel(ClassLabelMulti label)
        {
            try
            {
                _label = label;
                _list = new List<string>();
                _listAll = new List<string>();

                lockObj = new object();

                {
                    // start thread di scrittura buffer
                    var tr = new System.Threading.Thread(_cicloThPrint);
                    tr.IsBackground = true;
                    // As a background thread it never keeps the process alive, and it runs below
                    // the priority of normal threads.
                    tr.Priority = System.Threading.ThreadPriority.BelowNormal;
                    tr.Start();
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// These wrappers lock lockObj on each call; callers that already hold lockObj can still
        /// call them, because Monitor locks are reentrant.
        /// </summary>
        private void RemoveAt(int i)
        {
            lock (lockObj)
            {
                _list.RemoveAt(i);
            }
        }

        private void Add(string s)
        {
            lock (lockObj)
            {
                _list.Add(s);
            }
        }

        private void AddAll(string s)
        {
            lock (lockObj)
            {
                _listAll.Add(s);
            }
        }

        /// <summary>
        /// Builds '[dd/MM/yy HH:mm:ss.fff] ' with a trailing space, e.g. a time of 14:07:09.123
        /// ends in 14:07:09.123] ; returns an empty string on failure.
        /// </summary>
        public string GetTimeStr(DateTime d)
        {
            string functionReturnValue = default;
            try
            {
                functionReturnValue = "[" + Microsoft.VisualBasic.Strings.Format(d, "dd") + "/" + Microsoft.VisualBasic.Strings.Format(d, "MM") + "/" + Microsoft.VisualBasic.Strings.Format(d, "yy") + " " + Microsoft.VisualBasic.Strings.Format(d, "HH") + ":" + Microsoft.VisualBasic.Strings.Format(d, "mm") + ":" + Microsoft.VisualBasic.Strings.Format(d, "ss.fff") + "] ";
            }
            catch (Exception ex)
            {
                MsgErr(ex);
                functionReturnValue = "";
            }
            return functionReturnValue;

        }

        /// <summary>
        /// Stamp for the current moment, which printTH_ uses for the line file and the callback.
        /// </summary>
        public string GetTimeStr()

        {
            string functionReturnValue = default;
            try
            {
                functionReturnValue = GetTimeStr(Microsoft.VisualBasic.DateAndTime.Now);
            }
            catch (Exception ex)
            {
                MsgErr(ex);
                functionReturnValue = "";
            }
            return functionReturnValue;

        }

        /// <summary>
        /// Day tag for the per-line file name, '[dd-MM-yy]', with a two-digit year, unlike the
        /// four-digit year of the backup suffix.
        /// </summary>
        public string GetDateStrFile()

        {
            string functionReturnValue = default;
            try
            {
                DateTime d = Microsoft.VisualBasic.DateAndTime.Now;
                functionReturnValue = "[" + Microsoft.VisualBasic.Strings.Format(d, "dd") + "-" + Microsoft.VisualBasic.Strings.Format(d, "MM") + "-" + Microsoft.VisualBasic.Strings.Format(d, "yy") + "]";
            }
            catch (Exception ex)
            {
                MsgErr(ex);
                functionReturnValue = "";
            }
            return functionReturnValue;

        }

        // ora se ora = true: stampa ora
        // se ora = false: non stampa ora
        public void print(string text, bool ora)
        {
            try
            {
                if (ora == true)
                    text = "[" + Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.DateAndTime.Now, "HH:mm:ss.fff") + "] " + text;
                print(text);
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        // questo metodo non usare nei thread durante l eventi di download perchè potrebbe
        // rallentare pericolosamente il thread degli eventi di dowload.
        public void print(string text)
        {
            try
            {
                classprintObj Obj;
                Obj = new classprintObj();
                Obj.toprint = text;
                Obj.IsPrintAccodaAllaRiga = false;
                Obj.dataAddLog = Microsoft.VisualBasic.DateAndTime.Now;
                // The caller's thread only builds the item and queues it to the pool. Each line is
                // a separate work item, so workers may insert lines out of call order;
                // _addordinatoNoLock restores the order by dataAddLog.
                System.Threading.ThreadPool.QueueUserWorkItem(addprint, Obj);
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        // aggiunge il testo alla riga precedente questo metodo è lanciato nel
        // thread addprint perchè potrebbe essere chiamato nel thread downloadth
        // mentre scarica dati e rallentare i tempi di scaricamento.
        // stampa il dato nell'ora e data corretta al momento in cui è stato
        // accodato ma non subito perchè è fatto a cascata dal thread addprint.
        public void print_(string text)
        {
            try
            {
                classprintObj Obj;
                Obj = new classprintObj();
                Obj.toprint = text;
                Obj.IsPrintAccodaAllaRiga = true;
                Obj.dataAddLog = Microsoft.VisualBasic.DateAndTime.Now;
                // Appending items are ordered with the others by call time, so the text joins
                // whichever line precedes it in the queue, not necessarily the last line from the
                // same caller.
                System.Threading.ThreadPool.QueueUserWorkItem(addprint_, Obj);
            }
            catch (Exception exx)
            {
                MsgErr(exx);

            }
        }

        // questo metodo deve accodare le date come valori ordinati
        private void _addordinatoNoLock(classprintObj p)
        {
            try
            {
                if (_listaPrint.Count == 0)
                {

                    _listaPrint.Add(p);
                }
                else if (DateTime.Compare(p.dataAddLog, _listaPrint[_listaPrint.Count - 1].dataAddLog) >= 0)
                {

                    _listaPrint.Add(p);
                }
                else
                {
                    int i;
                    var loopTo = _listaPrint.Count - 1;
                    for (i = 0; i <= loopTo; i++)
                    {
                        if (DateTime.Compare(p.dataAddLog, _listaPrint[i].dataAddLog) < 0)
                        {
                            _listaPrint.Insert(i, p);
                            break;
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        private void addprint(object texto)
        {
            try
            {
                classprintObj p = (classprintObj)texto;
                lock (_lockListaPrintObj)
                {
                    // Stamped under the lock, so insert times grow in the order in which items
                    // enter the queue.
                    p.dataInsertToList = Microsoft.VisualBasic.DateAndTime.Now;
                    _addordinatoNoLock(p);
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Same as addprint; print_ has already set the appending flag.
        /// </summary>
        private void addprint_(object texto)
        {
            try
            {
                classprintObj p = (classprintObj)texto;
                lock (_lockListaPrintObj)
                {
                    p.dataInsertToList = Microsoft.VisualBasic.DateAndTime.Now;
                    _addordinatoNoLock(p);
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Runs on the consumer thread for each normal line. The line goes first to the history,
        /// then to the label list, then to the line file and finally to the callback.
        /// </summary>
        private void printTH(string timeStr, string text)
        {
            if (_EseguiLog == false)
                return;
            string s = "";
            try
            {
                // The history is kept with or without a label, for the saves.
                if (_listAll != null)
                {
                    // The memory counters are read here, when the line is shown, not when it was
                    // queued.
                    if (PrintAvailablePhysicalMemory == true)
                        AddAll(timeStr + "(" + MemoriaAllocataTotaleMB() + "; " + BytesInAllHeapsMB() + "; " + WorkingSetMB() + " MB) " + text);
                    else
                        AddAll(timeStr + text);
                }
                if (_label != null)
                {
                    if (_list != null)
                    {
                        Add(timeStr + text);
                        // With the default of 10, the 11th line pushes out the first.
                        if (_list.Count > _maxListCount)
                        {
                            RemoveAt(0);
                        }
                        // The label text is rebuilt from all kept lines each time, each one ending
                        // in CRLF.
                        s = "";
                        int i;
                        var loopTo = _list.Count - 1;
                        for (i = 0; i <= loopTo; i++)
                        {
                            s += _list[i] + "\r\n";
                        }
                        _label.Text = s;
                    }
                    Application.DoEvents();
                }
                // The counters are read again here, so the file may show slightly different
                // figures from the history for the same line.
                if (PrintAvailablePhysicalMemory)
                    _writeLogOgniRiga(timeStr + "(" + MemoriaAllocataTotaleMB() + "; " + BytesInAllHeapsMB() + "; " + WorkingSetMB() + " MB) " + text + "\r\n");
                else
                    _writeLogOgniRiga(timeStr + text + "\r\n");

                // The callback gets the timestamped line without memory figures.
                if (FunzionePrintDelegata != null)
                    FunzionePrintDelegata.BeginInvoke(timeStr + text, null, null);
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Replaces the last label line with text, or adds it if there is none. It runs on the
        /// caller's thread and bypasses the queue, the timestamp, the history, the file and the
        /// callback; without a label it does nothing.
        /// </summary>
        public void printLastLine(string text)
        {
            if (_EseguiLog == false)
                return;
            string s = "";
            try
            {
                if (_label != null)
                {
                    if (_list != null)
                    {
                        // The count and the change share the lock with the consumer thread.
                        lock (lockObj)
                        {
                            if (_list.Count == 0)
                            {
                                Add(text);
                            }
                            else
                            {
                                RemoveAt(_list.Count - 1);
                                Add(text);
                            }
                        }
                        // The joined text is built after the lock is released.
                        s = "";
                        int i;
                        var loopTo = _list.Count - 1;
                        for (i = 0; i <= loopTo; i++)
                        {
                            s += _list[i] + "\r\n";
                        }
                        _label.Text = s;
                    }
                    Application.DoEvents();
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Appends text to the last label line without a timestamp, or starts a new line if there
        /// is none. The history gets nothing, while the line file and the callback receive the
        /// fragment as a line of its own, stamped with the current time.
        /// </summary>
        public void printTH_(string text)
        {
            if (_EseguiLog == false)
                return;
            string s = "";
            try
            {
                if (_label != null)
                {
                    if (_list != null)
                    {
                        // The count and the change share the lock with printLastLine.
                        lock (lockObj)
                        {
                            if (_list.Count == 0)
                            {
                                Add(text);
                            }
                            else
                            {
                                // E.g. last line 'Download 10%' plus text ' done' becomes
                                // 'Download 10% done'; the number of lines does not change.
                                s = _list[_list.Count - 1] + text;
                                RemoveAt(_list.Count - 1);
                                Add(s);
                            }
                        }
                        s = "";
                        int i;
                        var loopTo = _list.Count - 1;
                        for (i = 0; i <= loopTo; i++)
                        {
                            s += _list[i] + "\r\n";
                        }
                        if (_label != null)
                            _label.Text = s;
                    }
                    Application.DoEvents();
                }
                // Written even when there is no label.
                _writeLogOgniRiga(GetTimeStr() + text + "\r\n");

                if (FunzionePrintDelegata != null)
                    FunzionePrintDelegata.BeginInvoke(GetTimeStr() + text, null, null);
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Empties only the label and its list; the history and the files are untouched.
        /// </summary>
        public void clearVideo()
        {
            try
            {
                if (_label != null)
                {
                    if (_list != null)
                    {
                        lock (lockObj)
                        {
                            _list.Clear();
                        }
                    }
                    _label.Text = "";
                    Application.DoEvents();
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }

        /// <summary>
        /// Empties only the history. The saves call it while already holding lockObj, which the
        /// reentrant lock allows.
        /// </summary>
        public void clearMem()
        {
            try
            {
                if (_listAll != null)
                {
                    lock (lockObj)
                    {
                        _listAll.Clear();
                    }
                }
            }
            catch (Exception exx)
            {
                MsgErr(exx);
            }
        }
    }
}
