/*
 * Helpers for tests that drive WinForms code on the test thread. WaitUntil polls a condition while
 * pumping this thread's messages. MessageBoxCloser scans open forms from a background thread,
 * closes message boxes and queues their captions, so a test neither blocks on a box nor loses
 * track of it. Saw joins the two by polling that caption queue through WaitUntil.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Renrorix.Tests
{
    internal static class Ui
    {
        /// <summary>
        /// Pumps this thread's messages until the condition holds or the time runs out.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeoutMs)
            {
                // DoEvents lets queued work such as BeginInvoke callbacks run on this thread;
                // without it, a condition that depends on that work could never turn true.
                Application.DoEvents();
                if (condition()) return true;
                Thread.Sleep(20);
            }
            // A last check after the deadline, so a condition that turned true during the final
            // sleep still counts.
            return condition();
        }
    }
}

namespace Renrorix.Tests
{
    /// <summary>
    /// Closes the message boxes that the code under test shows, as a user clicking OK would, and
    /// keeps their captions.
    /// </summary>
    internal sealed class MessageBoxCloser : System.IDisposable
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Captions = new System.Collections.Concurrent.ConcurrentQueue<string>();
        private volatile bool stop;
        private readonly Thread thread;

        public MessageBoxCloser()
        {
            thread = new Thread(() =>
            {
                while (!stop)
                {
                    try
                    {
                        // Scans a snapshot of OpenForms, because forms can open or close during
                        // the loop; any exception is swallowed and the scan runs again after 100
                        // ms.
                        foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                        {
                            // The message box is recognised by its type name. Close is posted
                            // through BeginInvoke so it runs on the thread that owns the box.
                            if (f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Visible)
                            {
                                Captions.Enqueue(f.Text);
                                f.BeginInvoke(new MethodInvoker(f.Close));
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    Thread.Sleep(100);
                }
            });
            // As a background thread, it does not keep the process alive if Dispose is never
            // called.
            thread.IsBackground = true;
            thread.Start();
        }

        public bool Saw(string caption, int timeoutMs = 5000)
        {
            // Matches substrings. The queue is never drained, so a caption seen once still matches
            // in later calls.
            return Ui.WaitUntil(() => System.Linq.Enumerable.Any(Captions, c => c.Contains(caption)), timeoutMs);
        }

        public void Dispose()
        {
            // The volatile flag is read by the loop, and Join returns once the loop's current
            // sleep ends.
            stop = true;
            thread.Join();
        }
    }
}
