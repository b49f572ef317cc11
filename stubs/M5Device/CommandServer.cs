// Part of the M5 device stand-in (see Program.cs): the command port, TCP 23. On connect it sends a
// prompt; each CR-terminated line of ';'-joined commands gets one reply, the answers joined by ';'
// and followed by "\r\n\r\nMCPI>". "NAME?" reads, "NAME=value" sets, "NAME=?" tells the range,
// errors come as "n,code:text" with n the command's place in the line. A command whose access mask
// needs a level is refused until ACODE=<password> on the same line grants it. LTERM ends the link:
// the device closes every connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace M5Device
{
    public class CommandServer
    {
        public const string Prompt = "\r\n\r\nMCPI>";
        public const string ERR_MNEMONIC = "101:MCPI MNEMONIC CODE NOT VALID";
        public const string ERR_PARAMETER = "102:MCPI PARAMETER ERROR";
        public const string ERR_ACCESS = "103:MCPI ACCESS LEVEL NOT VALID";
        public const string ERR_PASSWORD = "104:MCPI PASSWORD NOT VALID";

        public class Command
        {
            public string FlistLine, Mnemonic, Modes, Range;
            public int Level;
            public string Value;
        }

        private readonly object _lock = new object();
        private readonly List<TcpClient> _sessions = new List<TcpClient>();
        public readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> Order = new List<string>();
        private readonly Dictionary<string, int> _passwords = new Dictionary<string, int>();
        private TcpListener _listener;
        /// <summary>
        /// Every command line received, in order.
        /// </summary>
        public readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Extra handlers (file transfer, buffer) get the mnemonic, the text after it and the
        /// command's place in the line; a non-null answer ends the lookup.
        /// </summary>
        public readonly List<Func<string, string, int, string>> Extra = new List<Func<string, string, int, string>>();

        public CommandServer(string commandsFile)
        {
            foreach (string raw in File.ReadAllLines(commandsFile))
            {
                if (raw.StartsWith("#ACODE "))
                {
                    string[] p = raw.Split(' ');
                    _passwords[p[2]] = int.Parse(p[1]);
                    continue;
                }
                if (raw.Trim() == "" || raw.StartsWith("#")) continue;
                string[] t = raw.Split('\t');
                string[] f = t[0].Split(',');
                Command c = new Command { FlistLine = t[0], Mnemonic = f[1].Replace("[", "").Replace("]", ""), Modes = f[4].ToUpper(), Level = LevelOf(f[2]), Value = t.Length > 1 ? t[1] : "", Range = t.Length > 2 ? t[2] : "" };
                Commands[c.Mnemonic] = c;
                Order.Add(c.Mnemonic);
            }
        }

        // The lowest set bit of the access mask, plus one; 0 for an open command.
        private static int LevelOf(string maskHex)
        {
            int m = Convert.ToInt32(maskHex, 16);
            for (int j = 0; j < 16; j++)
                if ((m & (1 << j)) != 0) return j + 1;
            return 0;
        }

        public void Start(IPAddress address, int port)
        {
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "commands" }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
            EndLink();
        }

        /// <summary>
        /// Closes every connection, as the device does when it ends the PPP link.
        /// </summary>
        public void EndLink()
        {
            lock (_lock)
            {
                foreach (TcpClient c in _sessions) c.Close();
                _sessions.Clear();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (_lock) _sessions.Add(c);
                new Thread(() => Session(c)) { IsBackground = true, Name = "session" }.Start();
            }
        }

        private void Session(TcpClient client)
        {
            try
            {
                NetworkStream s = client.GetStream();
                Write(s, "M5 Renrorix" + Prompt);
                StringBuilder line = new StringBuilder();
                byte[] b = new byte[4096];
                int n;
                while ((n = s.Read(b, 0, b.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        char ch = (char)b[i];
                        if (ch == '\n') continue;
                        if (ch != '\r') { line.Append(ch); continue; }
                        lock (_lock) Lines.Add(line.ToString());
                        bool end;
                        string reply = Execute(line.ToString(), out end);
                        line.Clear();
                        Write(s, reply + Prompt);
                        if (end) { EndLink(); return; }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                lock (_lock) _sessions.Remove(client);
                client.Close();
            }
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = text.Select(ch => (byte)ch).ToArray();
            s.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Answers one line; the access level granted by ACODE lasts for that line.
        /// </summary>
        public string Execute(string line, out bool endLink)
        {
            endLink = false;
            int level = 0;
            List<string> answers = new List<string>();
            string[] cmds = SplitLine(line);
            for (int i = 0; i < cmds.Length; i++)
            {
                string cmd = cmds[i].Trim();
                int place = i + 1;
                string a;
                if (cmd.StartsWith("LTERM", StringComparison.OrdinalIgnoreCase))
                {
                    endLink = true;
                    a = place + ",0:OK";
                }
                else
                    a = One(cmd, place, ref level);
                answers.Add(a);
            }
            return string.Join(";", answers);
        }

        // Splits on ';' outside a quoted comment.
        private static string[] SplitLine(string line)
        {
            List<string> l = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '\'') quoted = !quoted;
                if (ch == ';' && !quoted) { l.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            l.Add(sb.ToString());
            return l.ToArray();
        }

        private string One(string cmd, int place, ref int level)
        {
            string mnemo = new string(cmd.TakeWhile(char.IsLetterOrDigit).ToArray()).ToUpper();
            string rest = cmd.Substring(mnemo.Length);
            int colon = rest.IndexOf(":'");
            if (colon >= 0) rest = rest.Substring(0, colon);
            if (mnemo == "ACODE" && rest.StartsWith("="))
            {
                int l;
                if (!_passwords.TryGetValue(rest.Substring(1).Trim(), out l)) return place + "," + ERR_PASSWORD;
                level = l;
                return place + ",0:OK";
            }
            Command c;
            lock (_lock)
            {
                if (!Commands.TryGetValue(mnemo, out c)) return place + "," + ERR_MNEMONIC;
                if (c.Level > level) return place + "," + ERR_ACCESS;
                foreach (Func<string, string, int, string> extra in Extra)
                {
                    string x = extra(mnemo, rest, place);
                    if (x != null) return x;
                }
                switch (mnemo)
                {
                    case "FLIST": return string.Join("\r\n", Order.Select(m => Commands[m].FlistLine));
                    case "FLISC": return string.Join(",", Order);
                }
                if (rest == "??") return c.FlistLine;
                if (rest == "" && c.Modes.Contains("EXEC")) return c.Value;
                if (rest == "?" && c.Modes.Contains("READ")) return c.Value;
                if (rest == "=?" && c.Modes.Contains("RANGE")) return c.Range;
                if (rest.StartsWith("=") && rest != "=?" && c.Modes.Contains("WRITE"))
                {
                    c.Value = rest.Substring(1);
                    return place + ",0:OK";
                }
                return place + "," + ERR_PARAMETER;
            }
        }
    }
}
