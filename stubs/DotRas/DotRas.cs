// Stand-in for DotRas, the .NET wrapper of the Windows RAS dial-up API (rasapi32), which does not
// exist here. It keeps the members the Renrorix code uses and does the work on this machine:
// - the phonebook is the real .pbk file ([Entry] sections with Port= / Device= lines);
// - Dial() looks the entry up and "dials" the device by opening a link socket to its command port
//   (TCP 23) at the server address, which is this stand-in's setting: the environment variable
//   DOTRAS_SERVER_IP, 127.0.0.1 when unset (the PPP server address a real link would negotiate);
// - an active RasConnection lives while that socket is open: when the device ends the link (it
//   closes the socket, as after LTERM) or HangUp is called, watchers raise Disconnected.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace DotRas
{
    public enum RasConnectionState { OpenPort, PortOpened, ConnectDevice, DeviceConnected, Authenticate, Authenticated, Connected, Disconnected }
    public enum RasProjectionType { IP, Lcp }
    public enum RasPhoneBookType { User, AllUsers }
    public enum RasDeviceType { Modem, Serial }

    public class RasException : Exception
    {
        public RasException(string message) : base(message) { }
    }

    public class RasDialException : RasException
    {
        public RasDialException(string message) : base(message) { }
    }

    public class InvalidHandleException : Exception
    {
        public InvalidHandleException(string message) : base(message) { }
    }

    public class RasHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private static int _next = 0x1000;

        internal RasHandle() : base(true)
        {
            SetHandle(new IntPtr(Interlocked.Increment(ref _next)));
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }
    }

    public abstract class RasComponent : Component
    {
        public ISynchronizeInvoke SynchronizingObject { get; set; }
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Raises on the synchronizing object's thread when there is one, else on a pool thread.
        /// </summary>
        internal void Raise(Action a)
        {
            ISynchronizeInvoke s = SynchronizingObject;
            WaitCallback call = o => { try { a(); } catch (Exception ex) { Error?.Invoke(this, new ErrorEventArgs(ex)); } };
            if (s != null && s.InvokeRequired)
            {
                try { s.BeginInvoke(new Action(() => call(null)), null); return; }
                catch (Exception) { }
            }
            ThreadPool.QueueUserWorkItem(call);
        }
    }

    public class RasDialOptions
    {
        public bool DisableReconnect { get; set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public RasHandle Handle { get; internal set; }
        public RasConnectionState State { get; internal set; }
        public string ErrorMessage { get; internal set; }
    }

    public class DialCompletedEventArgs : AsyncCompletedEventArgs
    {
        public DialCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class RasConnectionEventArgs : EventArgs
    {
        public RasConnectionEventArgs(RasConnection connection) { Connection = connection; }
        public RasConnection Connection { get; private set; }
    }

    public class RasDevice
    {
        public string Name { get; internal set; }
        public RasDeviceType DeviceType { get; internal set; }
    }

    public class RasEntry
    {
        public string Name { get; set; }
        public string Port { get; set; }
        public int TcpWindowSize { get; set; }
        public int IdleDisconnectSeconds { get; set; }
        public int HangUpExtraPercent { get; set; }
        public IPAddress IPAddress { get; set; } = IPAddress.Any;
    }

    public class RasPhoneBook : RasComponent
    {
        private readonly List<RasEntry> _entries = new List<RasEntry>();

        public IEnumerable<RasEntry> Entries { get { return _entries; } }

        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            Environment.SpecialFolder f = phoneBookType == RasPhoneBookType.User ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData;
            return Path.Combine(Environment.GetFolderPath(f), "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
        }

        /// <summary>
        /// Reads the entries of a .pbk file, creating an empty one when it is missing.
        /// </summary>
        public void Open(string phoneBookPath)
        {
            if (string.IsNullOrEmpty(phoneBookPath))
                throw new ArgumentException("phoneBookPath");
            if (!File.Exists(phoneBookPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(phoneBookPath)));
                File.WriteAllText(phoneBookPath, "");
            }
            _entries.Clear();
            RasEntry e = null;
            foreach (string raw in File.ReadAllLines(phoneBookPath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    e = new RasEntry { Name = line.Substring(1, line.Length - 2) };
                    _entries.Add(e);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (e == null || eq < 0) continue;
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (key.Equals("Port", StringComparison.OrdinalIgnoreCase) && e.Port == null)
                    e.Port = value;
                else if (key.Equals("IpAddress", StringComparison.OrdinalIgnoreCase) && IPAddress.TryParse(value, out IPAddress ip))
                    e.IPAddress = ip;
                else if (key.Equals("IdleDisconnectSeconds", StringComparison.OrdinalIgnoreCase) && int.TryParse(value, out int idle))
                    e.IdleDisconnectSeconds = idle;
            }
        }
    }

    public class RasIPInfo
    {
        public IPAddress ServerIPAddress { get; internal set; }
    }

    public class RasLcpInfo
    {
        public int ServerTerminateReason { get; internal set; }
    }

    public class RasLinkStatistics
    {
        public long BytesTransmitted { get; internal set; }
        public long BytesReceived { get; internal set; }
        public long FramesTransmitted { get; internal set; }
        public long FramesReceived { get; internal set; }
        public long CrcError { get; internal set; }
        public long TimeoutError { get; internal set; }
        public long AlignmentError { get; internal set; }
        public long HardwareOverrunError { get; internal set; }
        public long FramingError { get; internal set; }
        public long BufferOverrunError { get; internal set; }
        public long CompressionRatioIn { get; internal set; }
        public long CompressionRatioOut { get; internal set; }
        public long LinkSpeed { get; internal set; }
        public TimeSpan ConnectionDuration { get; internal set; }
    }

    public class RasConnectionStatus
    {
        public RasConnectionState ConnectionState { get; internal set; }
        public int ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public RasDevice Device { get; internal set; }
        public string PhoneNumber { get; internal set; }
    }

    public class RasConnection : MarshalByRefObject
    {
        private static readonly List<RasConnection> _active = new List<RasConnection>();
        private TcpClient _link;
        private DateTime _connectedAt;
        private long _bytesReceived;
        private int _terminateReason;

        public string EntryName { get; private set; }
        public RasHandle Handle { get; private set; }
        internal string Port;
        internal IPAddress Server;

        /// <summary>
        /// The device's address on the link: DOTRAS_SERVER_IP, else 127.0.0.1.
        /// </summary>
        public static IPAddress ServerAddress
        {
            get { return IPAddress.Parse(Environment.GetEnvironmentVariable("DOTRAS_SERVER_IP") ?? "127.0.0.1"); }
        }

        public const int DevicePort = 23;

        internal static RasConnection Open(string entryName, string port)
        {
            RasConnection c = new RasConnection { EntryName = entryName, Port = port, Server = ServerAddress };
            TcpClient link = new TcpClient();
            try
            {
                if (!link.ConnectAsync(c.Server, DevicePort).Wait(5000))
                    throw new SocketException((int)SocketError.TimedOut);
            }
            catch (Exception ex)
            {
                link.Close();
                throw new RasDialException("The remote computer did not respond (" + c.Server + ":" + DevicePort + "): " + (ex.InnerException ?? ex).Message);
            }
            c._link = link;
            c._connectedAt = DateTime.Now;
            c.Handle = new RasHandle();
            lock (_active) _active.Add(c);
            new Thread(c.WatchLink) { IsBackground = true, Name = "RasLink " + entryName }.Start();
            RasConnectionWatcher.RaiseAll(c, true);
            return c;
        }

        // The link lives as long as the device keeps its socket open.
        private void WatchLink()
        {
            byte[] b = new byte[256];
            try
            {
                Stream s = _link.GetStream();
                int n;
                while ((n = s.Read(b, 0, b.Length)) > 0)
                    Interlocked.Add(ref _bytesReceived, n);
                _terminateReason = 1;
            }
            catch (Exception) { }
            Drop();
        }

        private void Drop()
        {
            bool removed;
            lock (_active) removed = _active.Remove(this);
            try { _link.Close(); } catch (Exception) { }
            if (removed)
                RasConnectionWatcher.RaiseAll(this, false);
        }

        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            lock (_active) return new ReadOnlyCollection<RasConnection>(new List<RasConnection>(_active));
        }

        public static RasConnection GetActiveConnectionByHandle(RasHandle handle)
        {
            lock (_active) return _active.Find(c => handle != null && c.Handle.DangerousGetHandle() == handle.DangerousGetHandle());
        }

        public object GetProjectionInfo(RasProjectionType projectionType)
        {
            if (projectionType == RasProjectionType.IP)
                return new RasIPInfo { ServerIPAddress = Server };
            return new RasLcpInfo { ServerTerminateReason = _terminateReason };
        }

        public RasLinkStatistics GetLinkStatistics()
        {
            // Only BytesReceived and ConnectionDuration are measured here. LinkSpeed is fixed at
            // 115200 and every other counter stays 0, unlike DotRas, which fills them all from the
            // RAS link statistics.
            return new RasLinkStatistics { BytesReceived = Interlocked.Read(ref _bytesReceived), LinkSpeed = 115200, ConnectionDuration = DateTime.Now - _connectedAt };
        }

        public RasConnectionStatus GetConnectionStatus()
        {
            bool up;
            lock (_active) up = _active.Contains(this);
            return new RasConnectionStatus
            {
                ConnectionState = up ? RasConnectionState.Connected : RasConnectionState.Disconnected,
                Device = new RasDevice { Name = "Communications cable (" + Port + ")", DeviceType = RasDeviceType.Modem },
                PhoneNumber = ""
            };
        }

        /// <summary>
        /// Both pollingInterval and closeAllReferences are ignored in this stub, which only closes
        /// the link socket. DotRas uses them while hanging up the RAS connection.
        /// </summary>
        public void HangUp(int pollingInterval, bool closeAllReferences)
        {
            Drop();
        }
    }

    public class RasDialer : RasComponent
    {
        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<DialCompletedEventArgs> DialCompleted;

        public string PhoneBookPath { get; set; }
        public string EntryName { get; set; }
        public int HangUpPollingInterval { get; set; }
        /// <summary>
        /// DisableReconnect is never read by Dial in this stub, unlike DotRas, which passes it on
        /// as a dial option.
        /// </summary>
        public RasDialOptions Options { get; set; } = new RasDialOptions();
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Dials the entry synchronously and returns the connection's handle.
        /// </summary>
        public RasHandle Dial()
        {
            if (string.IsNullOrEmpty(PhoneBookPath) || string.IsNullOrEmpty(EntryName))
                throw new InvalidOperationException("The phonebook path and the entry name must be set.");
            RasPhoneBook pbk = new RasPhoneBook();
            pbk.Open(PhoneBookPath);
            RasEntry entry = null;
            foreach (RasEntry e in pbk.Entries)
                if (string.Equals(e.Name, EntryName, StringComparison.OrdinalIgnoreCase))
                    entry = e;
            if (entry == null)
                throw new RasDialException("The phone-book entry \"" + EntryName + "\" does not exist.");
            IsBusy = true;
            try
            {
                RasConnection c = RasConnection.Open(entry.Name, entry.Port);
                // Only the Connected state is reported here, once, after the socket opens. DotRas
                // reports each state of the dial as it passes through it, such as OpenPort and
                // ConnectDevice.
                StateChangedEventArgs args = new StateChangedEventArgs { Handle = c.Handle, State = RasConnectionState.Connected };
                Raise(() => StateChanged?.Invoke(this, args));
                return c.Handle;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The body is empty, so nothing is cancelled, unlike DotRas, where this cancels a pending
        /// asynchronous dial. Dial here is synchronous, so no dial is ever pending.
        /// </summary>
        public void DialAsyncCancel()
        {
        }
    }

    public class RasConnectionWatcher : RasComponent
    {
        private static readonly List<RasConnectionWatcher> _watchers = new List<RasConnectionWatcher>();

        public event EventHandler<RasConnectionEventArgs> Connected;
        public event EventHandler<RasConnectionEventArgs> Disconnected;
        /// <summary>
        /// BandwidthAdded and BandwidthRemoved are never raised in this stub. DotRas raises them
        /// when a multilink connection gains or loses a link.
        /// </summary>
        public event EventHandler<EventArgs> BandwidthAdded;
        public event EventHandler<EventArgs> BandwidthRemoved;

        public RasHandle Handle { get; set; }

        public bool EnableRaisingEvents
        {
            get { lock (_watchers) return _watchers.Contains(this); }
            set
            {
                lock (_watchers)
                {
                    _watchers.Remove(this);
                    if (value) _watchers.Add(this);
                }
            }
        }

        /// <summary>
        /// Tells every enabled watcher of all connections (no Handle) or of this one.
        /// </summary>
        internal static void RaiseAll(RasConnection c, bool connected)
        {
            List<RasConnectionWatcher> ws;
            lock (_watchers) ws = new List<RasConnectionWatcher>(_watchers);
            foreach (RasConnectionWatcher w in ws)
            {
                RasHandle h = w.Handle;
                if (!connected && h != null && h.DangerousGetHandle() != c.Handle.DangerousGetHandle())
                    continue;
                RasConnectionEventArgs args = new RasConnectionEventArgs(c);
                if (connected)
                    w.Raise(() => w.Connected?.Invoke(w, args));
                else
                    w.Raise(() => w.Disconnected?.Invoke(w, args));
            }
        }

        protected override void Dispose(bool disposing)
        {
            EnableRaisingEvents = false;
            base.Dispose(disposing);
        }
    }
}
