using LibM5.My;
using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LibM5
{
    public class TimeOutSocket
    {
        //Timing Process Timeout  
        private bool IsConnectionSuccessful;
        private Exception socketexception;
        private ManualResetEvent TimeoutObject;

        //Class Constructor  
        public TimeOutSocket()
        {
            IsConnectionSuccessful = false;
            TimeoutObject = new ManualResetEvent(false);
        }

        /// <summary>
        /// Blocks the caller for at most timeoutMSec while the connect runs on the callback; a
        /// reset event left set by an earlier call is cleared first so it cannot end this wait
        /// early.
        /// </summary>
        public Socket SocketConnect(ref Socket socketTcp, IPEndPoint remoteEndPoint, int timeoutMSec)
        {
            //Reset the timeout for connect  
            if (TimeoutObject != null)
            {
                TimeoutObject.Reset();
            }

            socketexception = null;

            //Start Connect  
            socketTcp.BeginConnect(remoteEndPoint, new AsyncCallback(CallBackMethodSocket), socketTcp);

            //Check for timeout  
            if (TimeoutObject.WaitOne(timeoutMSec, false))
            {
                if (IsConnectionSuccessful)
                {
                    // The connected socket is the one passed in as socketTcp.
                    return socketTcp;
                }
                // A failure reported by the callback is thrown as it came, e.g. connection refused.
                throw socketexception as SocketException ?? new SocketException();
            }
            // On timeout the pending connect is not cancelled, so its callback can still run later
            // and set the shared event.
            throw new TimeoutException("Timeout connection Exception: " + timeoutMSec.ToString() + " ms");
        }

        //Async method when Connect is Called.  
        private void CallBackMethodSocket(IAsyncResult asyncresult)
        {
            try
            {
                // Cleared before EndConnect so a throw leaves the flag false.
                IsConnectionSuccessful = false;

                var CallBackClient = asyncresult.AsyncState as Socket;

                if (CallBackClient != null)
                {
                    CallBackClient.EndConnect(asyncresult);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                IsConnectionSuccessful = false;
                socketexception = ex;
            }
            finally
            {
                // Always signalled, success or failure, so SocketConnect wakes as soon as the
                // attempt ends instead of waiting out the full timeout.
                _ = TimeoutObject.Set();
            }
        }
    }
}
