/*
 * Times sections of code with one reusable stopwatch and appends each measured duration, with its
 * description, as a line to TimeClose.txt in the folder returned by
 * ClassPATH.CreaDirAppdataRenrorix. Start resets and starts the timer. Stop reads the timer, hands
 * the record to a thread-pool worker and restarts the timer, so consecutive Stop calls time
 * back-to-back intervals. Workers share one lock. A log file created on an earlier day is deleted
 * before writing. Every exception is swallowed.
 */
using LibM5.My;
using LibPaths;
using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LibM5
{
    public class ClassDebug
    {
        /// <summary>
        /// Record passed from Stop to the background writer; dtms holds the elapsed time already
        /// formatted as whole milliseconds.
        /// </summary>
        public class classdatadebug
        {
            public string desc;
            public string dtms;

            public classdatadebug()
            {
                desc = "";
                dtms = "";
            }
        }
        private Stopwatch _sw;
        private object lockObj;

        public void Start()
        {
            try
            {
                _sw.Reset();
                _sw.Start();
            }
            catch (Exception ex)
            {
            }
        }

        public void Stop(string desc)
        {
            try
            {
                _sw.Stop();
                classdatadebug classdatadebug = new classdatadebug();
                classdatadebug.desc = desc;
                TimeSpan elapsed = _sw.Elapsed;
                // Strings.Format with "0" rounds to whole milliseconds, so 1234.6 ms is stored as
                // "1235".
                classdatadebug.dtms = Strings.Format(elapsed.TotalMilliseconds, "0");
                ThreadPool.QueueUserWorkItem(_saveTh, classdatadebug);
                // Restarting here means the next Stop measures from this point, not from the last
                // explicit Start.
                Start();
            }
            catch (Exception ex)
            {
            }
        }

        private void _saveTh(object o)
        {
            try
            {
                // Stop can queue several writers before earlier ones finish, so the lock keeps
                // their delete-and-append steps from interleaving on the same file.
                lock (lockObj)
                {
                    classdatadebug classdatadebug = (classdatadebug)o;
                    string fileTimeClose = MyProject.Computer.FileSystem.CombinePath(ClassPATH.CreaDirAppdataRenrorix(), "TimeClose.txt");
                    if (MyProject.Computer.FileSystem.FileExists(fileTimeClose))
                    {
                        FileInfo fileInfo = new FileInfo(fileTimeClose);
                        // Day, month and year are compared separately, so a file created on any
                        // earlier calendar day counts as stale, even one from the same day of
                        // another month.
                        if (fileInfo.CreationTime.Day != DateAndTime.Now.Day || fileInfo.CreationTime.Month != DateAndTime.Now.Month || fileInfo.CreationTime.Year != DateAndTime.Now.Year)
                        {
                            try
                            {
                                MyProject.Computer.FileSystem.DeleteFile(fileTimeClose);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    string dataOra = Strings.Format(DateAndTime.Now, "dd-MM-yyyy") + " " + Strings.Format(DateAndTime.Now, "HH:mm:ss");
                    // Each entry is "dd-MM-yyyy HH:mm:ss", a tab, the milliseconds followed by "
                    // ms.", a tab, then the description, ending in CRLF.
                    MyProject.Computer.FileSystem.WriteAllText(fileTimeClose, dataOra + "\t" + classdatadebug.dtms + " ms.\t" + classdatadebug.desc + "\r\n", append: true);
                }
            }
            catch (Exception ex3)
            {
            }
        }

        /// <summary>
        /// With Autostart false, the first Start call begins timing; until then the stopwatch stays
        /// stopped at zero.
        /// </summary>
        public ClassDebug(bool Autostart)
        {
            lockObj = new object();
            _sw = new Stopwatch();
            if (Autostart)
            {
                Start();
            }
        }
    }
}
