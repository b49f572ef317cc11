/*
 * Forwards log text to a caller-supplied printLogDel callback, set at construction or later
 * through InitPrintLog. Until a callback is set Print does nothing, and Print swallows any
 * exception the callback throws, so logging never propagates an error to the caller.
 */
using System;

namespace LibM5
{
    public class ClassLog
    {
        public delegate void printLogDel(string s);
        printLogDel printLog;
        public void InitPrintLog(printLogDel func)
        {
            try
            {
                printLog = func;
            }
            catch (Exception ex)
            {
            }
        }

        public void Print(string s)
        {
            try
            {
                if ((printLog != null))
                {
                    printLog(s);
                }
            }

            catch (Exception ex)
            {
            }
        }

        public ClassLog() : base()
        {
        }

        public ClassLog(printLogDel func)
        {
            try
            {
                printLog = func;
            }

            catch (Exception ex)
            {
            }
        }
    }
}
