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
                Application.DoEvents();
                if (condition()) return true;
                Thread.Sleep(20);
            }
            return condition();
        }
    }
}
