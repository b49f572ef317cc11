/*
 * Selects one of two CPUs through the RTS line of a serial port. ChangeCpu opens the port named at
 * construction, retrying through WaitOpen, sets RTS low for CPU1 or high for CPU2, then closes the
 * port again. The same SerialPort instance is reused on every call, and failures are shown in
 * message boxes rather than thrown.
 */
using System;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace LibM5
{
    public class ClassM5Cpu
    {
        private string _ComPort;
        public enum enumCpu
        {
            CPU1 = 0,
            CPU2 = 1
        }

        SerialPort sp;

        /// <summary>
        /// Returns true only after RTS was set and the port closed. It returns false on an open
        /// timeout, or on an exception after showing it. PortName can only be set while the port is
        /// closed, which holds here because every path closes it.
        /// </summary>
        public bool ChangeCpu(enumCpu tipo)
        {
            try
            {
                sp.PortName = _ComPort;
                if (WaitOpen())
                {
                    switch (tipo)
                    {
                        case enumCpu.CPU1 : 
                            sp.RtsEnable = false;
                            break;

                        case enumCpu.CPU2 : 
                            sp.RtsEnable = true;
                            break;
                    }

                    sp.Close();
                    return true;
                }
            }

            catch (Exception ex)
            {
                // A port left open by a failed RTS change would refuse the next call.
                if (sp.IsOpen)
                    sp.Close();
                System.Windows.Forms.MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ChangeCpu", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return default;
        }

        /// <summary>
        /// Any failure to open, such as a busy or missing port, is returned as false so that
        /// WaitOpen can retry.
        /// </summary>
        private bool OpenCom()
        {
            try
            {
                sp.Open();
                return true;
            }

            catch (Exception ex)
            {
            }

            return default;
        }

        // attende che porta com sia aperta
        private bool WaitOpen()
        {
            bool ret = default;
            try
            {
                // Retries every 100 ms for up to 5000 ms, which is about 50 attempts, and blocks
                // the calling thread meanwhile. On timeout a non-blocking top-most box names the
                // port and the method returns false.
                Stopwatch timeout = new Stopwatch();
                timeout.Reset();
                timeout.Start();

                while (true)
                {
                    if (OpenCom())
                    {
                        return true;
                    }

                    var ts = timeout.Elapsed;
                    if (ts.TotalMilliseconds >= 5000)
                    {
                        TopMostMessageBox.ShowNoBlock("Timeout Open serial port on " + _ComPort, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    Thread.Sleep(100);
                }
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public ClassM5Cpu(string ComPort)
        {
            sp = new SerialPort();
            _ComPort = ComPort;
        }
    }
}
