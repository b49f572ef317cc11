/*
 * Keeps the command list that the M5Dut connection reports (its FLIST), caches it as one text file
 * per MODSV under a Flist folder, and draws it as tree views in one of three layouts. A refresh
 * through thRefreshFlist waits for display frames and reads MODSV. TryFLISC then compares the
 * cached file with the FLISC name list and chooses a full FLIST read, a read of only the missing
 * commands, or a redraw from the cache. thLoadFlist draws the newest cache file without contacting
 * the unit. Parsed entries live in sortList and the distinct menu names in menuStrList, which the
 * draw, search and access-filter methods all share. Expanding a command node queues AfterExpand on
 * the thread pool, which sends that command's read and range queries and adds a coloured child
 * line for each supported mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
    /// <summary>
    /// One instance serves the set of controls given through classDataRefreshFlist. Its tree events
    /// are re-raised through the class's own events, so a form subscribes here rather than to the
    /// trees, which are recreated on every draw.
    /// </summary>
    public class ClassFlist
    {
        /// <summary>
        /// Set by thRefreshFlist and thLoadFlist after a successful read or load, and left pointing
        /// at the last instance that succeeded; it is null until one does.
        /// </summary>
        public static ClassFlist lastFlist;

        /// <summary>
        /// Layout used by the next draw and by TreeViewx_AfterSelect. Alphabetical puts all
        /// commands in one tree. SortedByMenu puts them under one root node per menu in one tree.
        /// DividedByMenu gives each menu its own tab and tree.
        /// </summary>
        public enum enumTipo
        {
            Alphabetical,
            SortedByMenu,
            DividedByMenu
        }
        /// <summary>
        /// Outcome of TryFLISC, telling _readFlistRenrorixAndRedraw whether to read the whole
        /// FLIST, read only the missing commands, or draw the cached list as it stands.
        /// </summary>
        public enum enumFlisc
        {
            ReadFlistAndRedraw,
            RedrawList,
            NoRedrawList,
            ReadMancantiAndRedraw
        }
        /// <summary>
        /// Bundle of the controls and the connection the class works with. The same object is
        /// handed by reference through the read methods, which write LastFileFlist into it.
        /// </summary>
        public class classDataRefreshFlist
        {
            public TabControl TabControlFlist;
            public Button btnRefreshFlist;
            public Label lblDtmsFlist;
            public LibCtrl.ClassLedCircle ledCmdAsync;
            public ClassM5Dut M5Dut;
            public ImageList Imagelist1;
            public Label lblReading;
            public MenuStrip menustrip;
            /// <summary>
            /// Number of display frames WaitFrameDisplay waits for before a refresh talks to the
            /// unit; with the default of 1, a single frame is enough.
            /// </summary>
            public int nFramesMin = 1;
            /// <summary>
            /// Filled by _loadFlistRenrorix with the raw cache-file text, which is then passed by
            /// reference to the parser.
            /// </summary>
            public string LastFileFlist = "";
            public Label lblNumCmd;
            public TextBox txtCmdRenrorix;
        }

        /// <summary>
        /// One parsed line of the command list. The mnemonic is kept with its brackets in
        /// CodiceMnemonicoConPar, used for sorting and for the DividedByMenu node text. It is kept
        /// without them in CodiceMnemonicoSenzaPar, used for every lookup and for every comparison
        /// with FLISC names.
        /// </summary>
        public class DataRENRORIX : ICloneable
        {
            public string NumeroFunzione = "";
            public string CodiceMnemonicoConPar = "";
            public string CodiceMnemonicoSenzaPar = "";
            /// <summary>
            /// The raw hex mask from the list. LivelloAccessoStr and LivelloAccessoInt are derived
            /// from it by DescLivAcc and HexToIntLevel, and LivelloAccessoInt drives FiltroByLevel
            /// and the colouring of write and exec lines.
            /// </summary>
            public string LivelloAccessoHex = "";
            public string LivelloAccessoStr = "";
            public int LivelloAccessoInt = 0;
            public string Flags = "";
            /// <summary>
            /// Bracketed, '|'-separated mode list, such as "[READ|WRITE]", that classCmdInfo turns
            /// into its Is* flags.
            /// </summary>
            public string modiOperativiSupportati = "";
            public string numeroMenu = "";
            public string nomeMenu = "";
            public string nomeFunzioneDisplay = "";
            public string descrizioneCodiceMnemonico = "";
            public string Help = "";

            /// <summary>
            /// The level is the position of the lowest set bit among the low 16 bits, counted from
            /// 1. Example: "0C" is 12, binary 1100; bits 0 and 1 are clear and bit 2 is set, so the
            /// level is 3. "All", zero, a negative value such as "FFFFFFFF", a mask with only bits
            /// above 15 set, and text that is not hex all give 0.
            /// </summary>
            public static int HexToIntLevel(string LivelloAccessoHex)
            {
                try
                {
                    if (LivelloAccessoHex == "All")
                        return 0;
                    int d = Convert.ToInt32(LivelloAccessoHex, 16);
                    int l = 0;
                    if (d > 0)
                    {
                        for (int j = 0; j <= 15; j++)
                        {
                            // (int)Math.Round(Math.Pow(2, j)) is the single bit j, and the break
                            // at the first hit means higher bits never change the result.
                            if ((d & (int)Math.Round(Math.Pow(2, j))) > 0)
                            {
                                l = j + 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        l = 0;
                    }
                    return l;
                }
                catch (Exception ex)
                {
                }

                return 0;
            }

            
            /// <summary>
            /// Shallow copy. Every field is a string or an int, so assigning a field of the copy
            /// leaves the original entry as it was.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }

            /// <summary>
            /// Returns the bracket-free mnemonics in list order, duplicates included, for the name
            /// matching in CreaListaComdMancanti. A null list ends in the catch and gives null.
            /// </summary>
            public static List<string> GetList(List<DataRENRORIX> lst)
            {
                try
                {
                    List<string> cmds = new List<string>();
                    for (int i = 0; i <= lst.Count - 1; i++)
                        cmds.Add(lst[i].CodiceMnemonicoSenzaPar);
                    return cmds;
                }
                catch (Exception ex)
                {
                }
                return null;
            }
            /// <summary>
            /// Applies the same lowest-set-bit rule as HexToIntLevel but also stores the result in
            /// LivelloAccessoStr and LivelloAccessoInt. Because the loop stops at the first set
            /// bit, the string holds one number and the added comma is always trimmed, so "0C"
            /// gives "3". Zero or a negative mask gives "All" and level 0. Only bits above 15 give
            /// "" and leave LivelloAccessoInt unchanged. Text that is not hex shows an error box
            /// and returns null.
            /// </summary>
            public string DescLivAcc()
            {
                try
                {
                    int d = Convert.ToInt32(LivelloAccessoHex, 16);
                    string s = "";
                    if (d > 0)
                    {
                        for (int i = 0; i <= 15; i++)
                        {
                            if ((d & (int)Math.Round(Math.Pow(2, i))) > 0)
                            {
                                s += (i + 1).ToString() + ",";
                                this.LivelloAccessoInt = i + 1;
                                break;
                            }
                        }
                        s = s.TrimEnd(',');
                    }
                    else
                    {
                        s = "All";
                        this.LivelloAccessoInt = 0;
                    }
                    this.LivelloAccessoStr = s;
                    return s;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "DescLivAcc", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            /// <summary>
            /// Returns the level string of the first entry whose mnemonic equals the first five
            /// characters of cmd, ignoring case and outer spaces, so only five-character mnemonics
            /// can match. Example: "abcde=5" becomes "ABCDE" and matches an entry "ABCDE". No match
            /// gives "". A cmd shorter than five characters, or a null argument, ends in the catch
            /// and gives null.
            /// </summary>
            public static string GetCmdAccessLevel(string cmd, List<DataRENRORIX> l)
            {
                try
                {
                    for (int i = 0; i <= l.Count - 1; i++)
                    {
                        if (l[i].CodiceMnemonicoSenzaPar.ToUpper().Trim() == cmd.Trim().ToUpper().Substring(0, 5))
                        {
                            return l[i].LivelloAccessoStr;
                        }
                    }
                    return "";
                }
                catch (Exception ex)
                {
                }
                return null;
            }
        }
        /// <summary>
        /// Carries both the MODSV and the reply text to _startSaveFlist, since a thread-pool
        /// callback receives a single object.
        /// </summary>
        public class classFileFlist
        {
            public string modsv = "";
            public string risposta = "";
        }
        public class classFileInfo
        {
            public string nomefile = "";
            public DateTime lastWriteTime;
        }
        /// <summary>
        /// Stored in the Tag of every command node drawn by the three layouts; AfterExpand reads it
        /// to learn which queries to send and how to colour the lines it adds.
        /// </summary>
        public class classCmdInfo
        {
            /// <summary>
            /// Compared by name with the upper-cased parts of the mode list, so a part must spell a
            /// member name exactly, for example "READ" or "RANGE".
            /// </summary>
            public enum enumModeOperative
            {
                READ,
                HELP,
                EXEC,
                FILE,
                WRITE,
                RANGE
            }
            public string LivelloAccessoHex = "";
            public int LivelloAccessoInt = 0;
            public string modi = "";
            public string codememon = "";
            public bool IsRange = false;
            public bool IsRead = false;
            public bool IsWrite = false;
            public bool IsExec = false;
            /// <summary>
            /// "[read|write]" is upper-cased and stripped of its brackets, then split into READ and
            /// WRITE; a single mode such as "[READ]" gives READ.
            /// </summary>
            private bool IsModeOperative(string modes, enumModeOperative m)
            {
                try
                {
                    // Null, blank, no matching part, or an exception all give false.
                    if (modes != null)
                    {
                        if (modes.Trim() != "")
                        {
                            modes = modes.Trim().ToUpper();
                            modes = modes.TrimStart('[');
                            modes = modes.TrimEnd(']');
                            string[] l = modes.Split('|');
                            for (int i = 0; i <= l.Length - 1; i++)
                            {
                                if (l[i] == m.ToString().ToUpper())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                }
                return false;
            }
            /// <summary>
            /// codememon keeps the brackets of CodiceMnemonicoConPar; AfterExpand strips them
            /// before it builds any query. The four flags are set independently, so
            /// "[READ|WRITE|EXEC]" sets three of them and leaves IsRange false.
            /// </summary>
            public classCmdInfo(DataRENRORIX data)
            {
                this.LivelloAccessoHex = data.LivelloAccessoHex;
                this.LivelloAccessoInt = DataRENRORIX.HexToIntLevel(data.LivelloAccessoHex);
                this.modi = data.modiOperativiSupportati;
                this.codememon = data.CodiceMnemonicoConPar;
                IsRange = IsModeOperative(data.modiOperativiSupportati, ClassFlist.classCmdInfo.enumModeOperative.RANGE);
                IsRead = IsModeOperative(data.modiOperativiSupportati, ClassFlist.classCmdInfo.enumModeOperative.READ);
                IsWrite = IsModeOperative(data.modiOperativiSupportati, ClassFlist.classCmdInfo.enumModeOperative.WRITE);
                IsExec = IsModeOperative(data.modiOperativiSupportati, ClassFlist.classCmdInfo.enumModeOperative.EXEC);
            }
        }

        /// <summary>
        /// Seconds WaitFrameDisplay keeps polling for display frames before a refresh gives up and
        /// draws nothing.
        /// </summary>
        public const int TimeoutReadFrameUdpSec = 20;
        

        /// <summary>
        /// The chosen layout, read when thRefreshFlist or thLoadFlist draws and by
        /// TreeViewx_AfterSelect to know which node level holds commands.
        /// </summary>
        private enumTipo _tipo = enumTipo.SortedByMenu;
        /// <summary>
        /// Once true, thRefreshFlist only redraws sortList without contacting the unit;
        /// ResetAlreadyReaden clears it so the next refresh reads again.
        /// </summary>
        private bool _alreadyReaden = false;
        /// <summary>
        /// Distinct menu names in order of first appearance, rebuilt by RicalcolaMenu whenever
        /// sortList is rebuilt; it fixes the order of menu tabs and menu root nodes.
        /// </summary>
        private List<string> menuStrList = new List<string>();
        public classDataRefreshFlist DataRefreshFlist;
        /// <summary>
        /// Current command entries, shared by the search methods, the level filter and the draw
        /// methods. The read path replaces the whole list through ref parameters, except the
        /// missing-command path, which appends to it.
        /// </summary>
        public List<DataRENRORIX> sortList = new List<DataRENRORIX>();
        private bool IsRSARE = false;
        /// <summary>
        /// Serialises thLoadFlist calls on this instance; thRefreshFlist does not take this lock.
        /// </summary>
        private object lockobj = new object();

        /// <summary>
        /// drflst is kept as given, not copied, so the read methods write LastFileFlist into the
        /// caller's object.
        /// </summary>
        public ClassFlist(classDataRefreshFlist drflst)
        {
            this.DataRefreshFlist = drflst;
        }

        //Event Declaration
        public delegate void SetModsvEventHandler(string m);
        private SetModsvEventHandler SetModsvEvent;
        /// <summary>
        /// Raised by SetModsvSrnum with text such as "X1 SN:42". These accessors, like those of
        /// every event below, are Synchronized and lock on this instance, the same monitor the
        /// Create_* methods take, so subscribing waits while a tree is being built.
        /// </summary>
        public event SetModsvEventHandler SetModsv
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                SetModsvEvent = (SetModsvEventHandler)System.Delegate.Combine(SetModsvEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                SetModsvEvent = (SetModsvEventHandler)System.Delegate.Remove(SetModsvEvent, value);
            }
        }
        public delegate void ReadFinishEventHandler();
        private ReadFinishEventHandler ReadFinishEvent;
        /// <summary>
        /// Raised in the finally block of thRefreshFlist and thLoadFlist on success, failure or
        /// exception, before the controls are enabled again.
        /// </summary>
        public event ReadFinishEventHandler ReadFinish
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ReadFinishEvent = (ReadFinishEventHandler)System.Delegate.Combine(ReadFinishEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ReadFinishEvent = (ReadFinishEventHandler)System.Delegate.Remove(ReadFinishEvent, value);
            }
        }
        public delegate void GetValueDoubleClickEventHandler();
        private GetValueDoubleClickEventHandler GetValueDoubleClickEvent;
        public event GetValueDoubleClickEventHandler GetValueDoubleClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                GetValueDoubleClickEvent = (GetValueDoubleClickEventHandler)System.Delegate.Combine(GetValueDoubleClickEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                GetValueDoubleClickEvent = (GetValueDoubleClickEventHandler)System.Delegate.Remove(GetValueDoubleClickEvent, value);
            }
        }
        public delegate void MouseClickEventHandler();
        private MouseClickEventHandler MouseClickEvent;
        /// <summary>
        /// Raised by TreeViewx_MouseClick for a click on any tree this class creates; it carries no
        /// arguments, so a handler cannot tell which tree was clicked.
        /// </summary>
        public event MouseClickEventHandler MouseClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                MouseClickEvent = (MouseClickEventHandler)System.Delegate.Combine(MouseClickEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                MouseClickEvent = (MouseClickEventHandler)System.Delegate.Remove(MouseClickEvent, value);
            }
        }
        public delegate void NodeMouseDoubleClickEventHandler(object sender, TreeNodeMouseClickEventArgs e);
        private NodeMouseDoubleClickEventHandler NodeMouseDoubleClickEvent;
        /// <summary>
        /// Forwarded with the tree's own sender and arguments. e.Node.Tag is a classCmdInfo on
        /// command nodes, a query string such as "ABC?" on the lines AfterExpand adds, and null on
        /// the help and detail nodes.
        /// </summary>
        public event NodeMouseDoubleClickEventHandler NodeMouseDoubleClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                NodeMouseDoubleClickEvent = (NodeMouseDoubleClickEventHandler)System.Delegate.Combine(NodeMouseDoubleClickEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                NodeMouseDoubleClickEvent = (NodeMouseDoubleClickEventHandler)System.Delegate.Remove(NodeMouseDoubleClickEvent, value);
            }
        }
        public delegate void PreviewKeyDownEventHandler(object sender, PreviewKeyDownEventArgs e);
        private PreviewKeyDownEventHandler PreviewKeyDownEvent;
        /// <summary>
        /// Forwarded unchanged from whichever tree has the focus.
        /// </summary>
        public event PreviewKeyDownEventHandler PreviewKeyDown
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                PreviewKeyDownEvent = (PreviewKeyDownEventHandler)System.Delegate.Combine(PreviewKeyDownEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                PreviewKeyDownEvent = (PreviewKeyDownEventHandler)System.Delegate.Remove(PreviewKeyDownEvent, value);
            }
        }

        /// <summary>
        /// Matching ignores case and surrounding spaces. The result is a shallow clone, so changing
        /// its fields leaves sortList untouched. No match, or a null cmdRenrorix, returns null.
        /// </summary>
        public DataRENRORIX SearchRenrorixCommand(string cmdRenrorix)
        {
            try
            {
                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    // When mnemonics repeat, the first entry in sortList order is the one cloned.
                    if (this.sortList[i].CodiceMnemonicoSenzaPar.Trim().ToUpper() == cmdRenrorix.Trim().ToUpper())
                    {
                        return (ClassFlist.DataRENRORIX)this.sortList[i].Clone();
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Returns clones of every entry whose description or Help contains desc, ignoring case and
        /// outer spaces. An empty desc matches every entry, since IndexOf("") is 0. No match gives
        /// an empty list, and a null desc gives null through the catch.
        /// </summary>
        public List<DataRENRORIX> SearchRenrorixDesc(string desc)
        {
            try
            {
                List<DataRENRORIX> l = new List<DataRENRORIX>();
                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    if (sortList[i].descrizioneCodiceMnemonico.Trim().ToUpper().IndexOf(desc.Trim().ToUpper()) >= 0 || sortList[i].Help.Trim().ToUpper().IndexOf(desc.Trim().ToUpper()) >= 0)
                    {
                        l.Add((ClassFlist.DataRENRORIX)this.sortList[i].Clone());
                    }
                }
                return l;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        public void ResetAlreadyReaden()
        {
            try
            {
                // After this, the next thRefreshFlist goes back to the unit, and may find only
                // some missing commands or nothing new through TryFLISC.
                _alreadyReaden = false;
                return;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// treeMenu holds the tree of the Alphabetical or SortedByMenu layout and treeMenuList
        /// holds the DividedByMenu trees. Either may be null before that layout is first drawn, and
        /// both may still reference trees from an earlier layout.
        /// </summary>
        public void CollapseAll()
        {
            try
            {
                if (treeMenu != null)
                {
                    this.treeMenu.CollapseAll();
                }
                if (treeMenuList != null)
                {
                    for (int i = 0; i <= treeMenuList.Count - 1; i++)
                    {
                        this.treeMenuList[i].CollapseAll();
                    }
                }
                return;
            }
            catch (Exception ex)
            {
            }
        }

        public bool DTIMEexist()
        {
            try
            {
                for (int i = 0; i <= this.sortList.Count - 1; i++)
                {
                    // The match is exact on the upper-cased, bracket-free mnemonic with no
                    // trimming; an empty list gives false.
                    if (this.sortList[i].CodiceMnemonicoSenzaPar.ToUpper() == "DTIME")
                        return true;
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        /// <summary>
        /// Takes effect on the next draw. Trees already on screen keep their layout, but
        /// TreeViewx_AfterSelect uses the new value at once to pick the command level.
        /// </summary>
        public void SetTipo(enumTipo tipo)
        {
            this._tipo = tipo;
            return;
        }

        public enumTipo GetTipo()
        {
            return this._tipo;
        }

        private TreeView treeMenu;
        private List<TreeView> treeMenuList;

        /// <summary>
        /// Attached to AfterExpand of every tree. Command nodes sit at level 1 under a menu root in
        /// SortedByMenu and at level 0 in the other layouts, so only expanding a command starts a
        /// query, while expanding a menu root or a help node does nothing. The work goes to the
        /// thread pool, so the round trips to the unit do not hold the UI thread.
        /// </summary>
        private void TreeViewx_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                int level = 0;
                switch (this._tipo)
                {
                    case enumTipo.Alphabetical:
                        level = 0;
                        break;
                    case enumTipo.SortedByMenu:
                        level = 1;
                        break;
                    case enumTipo.DividedByMenu:
                        level = 0;
                        break;
                }
                if (e.Node.Level == level)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(this.thAfterExpand), e);
                }
                return;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Thread-pool entry point. It unboxes the event arguments and shows any exception that
        /// escapes AfterExpand in an error box with its stack trace.
        /// </summary>
        private void thAfterExpand(object o)
        {
            try
            {
                TreeViewEventArgs e = (TreeViewEventArgs)o;
                AfterExpand(e);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "thAfterExpand", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Colours a query line by its reply. A reply containing "ACCESS LEVEL NOT VALID", in any
        /// case, turns it red and returns false; any other reply turns it dark green and returns
        /// true. A null node gives false without colouring, and so does a null reply, through the
        /// catch.
        /// </summary>
        private bool ColoraRx(Safe.TreeView.ClassTreeData nx, string risposta)
        {
            try
            {
                if (nx != null)
                {
                    if (nx.Nodo != null)
                    {
                        if (risposta.ToUpper().IndexOf("ACCESS LEVEL NOT VALID") >= 0)
                        {
                            Safe.TreeView.NodeForeColor(nx.Nodo, Color.Red);
                            return false;
                        }
                        else
                        {
                            Safe.TreeView.NodeForeColor(nx.Nodo, Color.DarkGreen);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Colours a write or exec line. Level 0 commands are always dark green. For higher levels,
        /// the result of the READ or RANGE query decides: dark green when it passed and red when it
        /// was refused. Without either mode the line is dark blue. Example: level 2, modes
        /// "[READ|EXEC]", read refused: the exec line turns red.
        /// </summary>
        private void ColoraExeAndWrite(Safe.TreeView.ClassTreeData nx, bool ok, bool IsReadOrRange, int level)
        {
            try
            {
                if (nx != null)
                {
                    if (nx.Nodo != null)
                    {
                        if (level == 0)
                        {
                            Safe.TreeView.NodeForeColor(nx.Nodo, Color.DarkGreen);
                        }
                        else
                        {
                            // C'è la guardia di accesso
                            if (IsReadOrRange)
                            {
                                // C'è la guardia di accesso, verde o rosso dipende dalla guardia di accesso
                                if (ok)
                                {
                                    Safe.TreeView.NodeForeColor(nx.Nodo, Color.DarkGreen);
                                }
                                else
                                {
                                    Safe.TreeView.NodeForeColor(nx.Nodo, Color.Red);
                                }
                            }
                            else
                            {
                                // Non c'è la guardia di accesso
                                Safe.TreeView.NodeForeColor(nx.Nodo, Color.DarkBlue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private bool Read_RSARE(string risposta)
        {
            try
            {
                if (risposta.IndexOf(";") >= 0)
                {
                    string[] p = risposta.Split(';');
                    if (p != null)
                    {
                        if (p.Length > 0)
                        {
                            if (p[0].ToUpper().IndexOf("MCPI ACCESS LEVEL NOT VALID") >= 0)
                                return false;
                            string[] q = p[0].Split(':');
                            if (q != null)
                            {
                                if (q.Length > 0)
                                {
                                    if (q[0] == "1")
                                        return true;
                                    else
                                        return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        /// <summary>
        /// Runs the queries for one expanded command and adds one child line per mode. READ sends
        /// the command followed by "?" and RANGE sends it followed by "=?"; each reply is shown on
        /// its line and coloured by ColoraRx. WRITE and EXEC add a line without a query, coloured
        /// by ColoraExeAndWrite from the queries above, so READ and RANGE must run first. When both
        /// run, IsAccessLevelValid keeps the RANGE result.
        /// </summary>
        private void AfterExpand(TreeViewEventArgs e)
        {
            try
            {
                string rxAsync = "";
                string rx = "";
                string cmd = "";
                ClassFlist.classCmdInfo IsCmdInfo = null;
                string c = "";
                bool IsAccessLevelValid = true;
                bool IsReadOrRange = false;
                // Determina se quel nodo è dell'albero
                if (e.Node.Tag != null)
                {
                    // Only command nodes get here, through the level check in
                    // TreeViewx_AfterSelect, and the draw methods give every command node a
                    // classCmdInfo Tag.
                    IsCmdInfo = (ClassFlist.classCmdInfo)(e.Node.Tag);
                    // Example: codememon "[ABC]" gives cmd "ABC", and the lines added are tagged
                    // "ABC?", "ABC=?", "ABC=" and "ABC" according to the modes.
                    cmd = IsCmdInfo.codememon.Replace("[", "").Replace("]", "");

                    if (IsCmdInfo.IsRead)
                    {
                        IsReadOrRange = true;

                        // Aggiunge i nodi readed
                        c = ClassAcode.AccodaPwdIfNoL0(cmd);
                        this.DataRefreshFlist.M5Dut.SendAsyncWait(c + "?", ref rxAsync, DataRefreshFlist.ledCmdAsync, ref rx);
                        rxAsync = ClassAcode.TogliRxOkAcode(c, rxAsync);

                        Safe.TreeView.ClassTreeData nx = new Safe.TreeView.ClassTreeData();
                        // SearchTag gets both the tag and the fresh line text. A child is added
                        // and tagged only when SearchTag leaves nx.Nodo null, and its tag is what
                        // later SearchTag calls and NodeMouseDoubleClick handlers receive.
                        Safe.TreeView.SearchTag(cmd + "?", cmd + "? : " + rxAsync, e.Node, ref nx);
                        if (nx.Nodo == null)
                        {
                            Safe.TreeView.NodesAddImg(cmd + "? : " + rxAsync, e.Node, 1, ref nx);
                            nx.Nodo.Tag = cmd + "?";
                        }

                        // A refused read sets IsAccessLevelValid to false, which turns the WRITE
                        // and EXEC lines red for commands above level 0.
                        IsAccessLevelValid = ColoraRx(nx, rxAsync);
                    }
                    if (IsCmdInfo.IsRange)
                    {
                        IsReadOrRange = true;

                        // Aggiunge i nodi readed
                        c = ClassAcode.AccodaPwdIfNoL0(cmd);
                        // Same sequence as READ with "=?" appended. rxAsync is reused, so it now
                        // holds this reply in place of the read reply.
                        this.DataRefreshFlist.M5Dut.SendAsyncWait(c + "=?", ref rxAsync, DataRefreshFlist.ledCmdAsync, ref rx);
                        rxAsync = ClassAcode.TogliRxOkAcode(c, rxAsync);

                        Safe.TreeView.ClassTreeData nx = new Safe.TreeView.ClassTreeData();
                        Safe.TreeView.SearchTag(cmd + "=?", cmd + "=? : " + rxAsync, e.Node, ref nx);
                        if (nx.Nodo == null)
                        {
                            Safe.TreeView.NodesAddImg(cmd + "=? : " + rxAsync, e.Node, 1, ref nx);
                            nx.Nodo.Tag = cmd + "=?";
                        }

                        IsAccessLevelValid = ColoraRx(nx, rxAsync);
                    }
                    if (IsCmdInfo.IsWrite)
                    {
                        Safe.TreeView.ClassTreeData nx = new Safe.TreeView.ClassTreeData();
                        // A WRITE line has no reply, so its text and its tag are both cmd followed
                        // by "=".
                        Safe.TreeView.SearchTag(cmd + "=", cmd + "=", e.Node, ref nx);
                        if (nx.Nodo == null)
                        {
                            Safe.TreeView.NodesAddImg(cmd + "=", e.Node, 1, ref nx);
                            nx.Nodo.Tag = cmd + "=";
                        }

                        // The command's own level is passed, so level 0 commands stay green
                        // whatever the queries returned.
                        ColoraExeAndWrite(nx, IsAccessLevelValid, IsReadOrRange, IsCmdInfo.LivelloAccessoInt);
                    }
                    if (IsCmdInfo.IsExec)
                    {
                        Safe.TreeView.ClassTreeData nx = new Safe.TreeView.ClassTreeData();
                        // An EXEC line is the bare mnemonic, used as both its text and its tag.
                        Safe.TreeView.SearchTag(cmd, cmd, e.Node, ref nx);
                        if (nx.Nodo == null)
                        {
                            Safe.TreeView.NodesAddImg(cmd, e.Node, 1, ref nx);
                            nx.Nodo.Tag = cmd;
                        }

                        ColoraExeAndWrite(nx, IsAccessLevelValid, IsReadOrRange, IsCmdInfo.LivelloAccessoInt);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "AfterExpand", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //***************************
        //* READ AND SAVE THE FLIST *
        //***************************

        public void StatusDesc(string desc, bool OnOff)
        {
            try
            {
                return;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The file is written on a thread-pool thread, so the caller goes on parsing the reply
        /// while it is saved; any error there is swallowed.
        /// </summary>
        private void StartSaveFlist(string modsv, string risposta)
        {
            try
            {
                classFileFlist f = new classFileFlist();
                f.modsv = modsv;
                f.risposta = risposta;
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(_startSaveFlist), f);
                return;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Deletes Flist_&lt;sn&gt;.txt on a thread-pool thread. An empty sn makes NameFlist pick
        /// the most recently written file in the folder, so that file is deleted instead.
        /// </summary>
        public static void StartDeleteFile(string sn)
        {
            try
            {
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(_startDeleteFile), sn);
            }
            catch (Exception ex)
            {
            }
        }
        private static void _startDeleteFile(object o)
        {
            try
            {
                string sn = Conversions.ToString(o);
                string fileName = NameFlist(ClassImpostazioniRenrorix.GetRootFolder(), sn);
                My.MyProject.Computer.FileSystem.DeleteFile(fileName);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns the path of the file with the latest LastWriteTime, or "" for an empty folder or
        /// on error; any file in the folder counts, whatever its name. Dates and indices are sorted
        /// together, then the indices are reversed. Example: a, b and c written Monday, Wednesday
        /// and Tuesday give x [Mon, Tue, Wed] and y [0, 2, 1]; reversed, y is [1, 2, 0], so b is
        /// returned.
        /// </summary>
        private static string GetFileMax(string path)
        {
            try
            {
                List<string> sf = new List<string>();
                List<int> si = new List<int>();
                List<DateTime> sd = new List<DateTime>();
                int i = 0;
                foreach (string fi in My.MyProject.Computer.FileSystem.GetFiles(path))
                {
                    FileInfo f = new FileInfo(fi);
                    sf.Add(fi);
                    si.Add(i);
                    sd.Add(f.LastWriteTime);
                    i += 1;
                }
                if (sf.Count == 0)
                    return "";
                DateTime[] x = sd.ToArray();
                int[] y = si.ToArray();
                Array.Sort(x, y);
                Array.Reverse(y);
                return sf[y[0]];
            }
            catch (Exception ex)
            {
            }
            return "";
        }
        /// <summary>
        /// Creates the Flist folder under startPath when it is absent. A non-empty modsv gives
        /// Flist_&lt;modsv&gt;.txt in it whether or not that file exists; an empty modsv gives the
        /// newest file there, or "" when there is none. Example: modsv "X1" under root R gives
        /// R\Flist\Flist_X1.txt.
        /// </summary>
        private static string NameFlist(string startPath, string modsv)
        {
            try
            {
                string combpath = "";
                string pathflist = My.MyProject.Computer.FileSystem.CombinePath(startPath, "Flist");
                if (!My.MyProject.Computer.FileSystem.DirectoryExists(pathflist))
                    My.MyProject.Computer.FileSystem.CreateDirectory(pathflist);
                if (modsv == "")
                    combpath = GetFileMax(pathflist);
                else
                    // Cerca per SN
                    combpath = My.MyProject.Computer.FileSystem.CombinePath(pathflist, "Flist_" + modsv + ".txt");
                return combpath;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Deletes the cache file for modsv, or the newest one when modsv is empty. A missing file
        /// or any other error is swallowed, and false is returned either way.
        /// </summary>
        public bool DeleteLastFileFlist(string modsv)
        {
            try
            {
                string combpath = NameFlist(ClassImpostazioniRenrorix.GetRootFolder(), modsv);
                My.MyProject.Computer.FileSystem.DeleteFile(combpath);
            }
            catch (Exception ex)
            {
            }
            return default;
        }
        /// <summary>
        /// Overwrites the cache file for f.modsv with the raw FLIST reply, the same text
        /// _loadFlistRenrorix later parses.
        /// </summary>
        private static void _startSaveFlist(object o)
        {
            try
            {
                classFileFlist f = (classFileFlist)o;
                string combpath = NameFlist(ClassImpostazioniRenrorix.GetRootFolder(), f.modsv);
                My.MyProject.Computer.FileSystem.WriteAllText(combpath, f.risposta, false);
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Reads the cache file for modsv, or the newest one when modsv is empty, into
        /// drflst.LastFileFlist and parses it unsorted into sortList and menuStrList. A missing
        /// file returns false and leaves both lists as they were. A read error shows an error box
        /// and also returns false.
        /// </summary>
        private bool _loadFlistRenrorix(ref classDataRefreshFlist drflst, ref List<ClassFlist.DataRENRORIX> sortList, ref List<string> menuStrList, string modsv)
        {
            try
            {
                {
                    string combpath = NameFlist(ClassImpostazioniRenrorix.GetRootFolder(), modsv);
                    // leggo ultima versione FLIST
                    if (My.MyProject.Computer.FileSystem.FileExists(combpath) == false)
                        return false;
                    drflst.LastFileFlist = My.MyProject.Computer.FileSystem.ReadAllText(combpath);
                    _elaboraCflist(ref drflst.LastFileFlist, ref sortList, ref menuStrList, false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "_loadFlistRenrorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
            return false;
        }
        /// <summary>
        /// Splits a reply of the form "&lt;modsv&gt;;&lt;srnum&gt;", stores both parts trimmed on
        /// the connection, then raises SetModsv. Example: "X1 ; 42" stores "X1" and "42" and raises
        /// "X1 SN: 42", since the serial goes into the event untrimmed. A null reply or one without
        /// ';' changes nothing.
        /// </summary>
        private void SetModsvSrnum(string rx)
        {
            try
            {
                string m = "";
                string srnum = "";
                if (rx != null)
                {
                    if (rx.IndexOf(';') >= 0)
                    {
                        m = rx.Split(';')[0];
                        srnum = rx.Split(';')[1];
                        this.DataRefreshFlist.M5Dut.ConnM5.modsv = m.Trim();
                        this.DataRefreshFlist.M5Dut.ConnM5.srnum = srnum.Trim();

                        if (this.SetModsvEvent != null)
                            this.SetModsvEvent(m.Trim() + " SN:" + srnum);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Sends "MODSV;SRNUM?" up to three times, one second apart, and gives up at once when the
        /// connection reports it is not connected. modsv receives the reply up to its first space
        /// and names the cache file. Example: reply "X1 R2;42" gives modsv "X1", while
        /// SetModsvSrnum stores "X1 R2" and "42".
        /// </summary>
        private bool TryReadModsw(classDataRefreshFlist drflst, ref string modsv)
        {
            try
            {
                string rxModsv = "";
                string rx = "";
                int maxTimeoutSec = 3;
                for (int i = 1; i <= maxTimeoutSec; i++)
                {
                    PrintStatus("Reading MODSV");
                    if (drflst.M5Dut.SendAsyncWait("MODSV;SRNUM?", ref rxModsv, drflst.ledCmdAsync, ref rx))
                    {
                        modsv = rxModsv.Split(' ')[0];
                        SetModsvSrnum(rxModsv);
                        return true;
                    }
                    else
                    {
                        if (drflst.M5Dut.RasDut.IsConnected == false)
                            return false;
                        if (i != maxTimeoutSec)
                            System.Threading.Thread.Sleep(1000);
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "TryReadModsw", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Decides how much to read by comparing the cached list for modsv with the names FLISC
        /// returns. A missing or empty cache, or a failed FLISC, means a full read. More names on
        /// the unit: 1 to 30 unmatched names are read alone, and more than that means a full read.
        /// Fewer names: cached entries absent from the unit are dropped, and the rest is redrawn if
        /// it now matches. Equal counts: redraw if the names match.
        /// </summary>
        private enumFlisc TryFLISC(classDataRefreshFlist drflst, ref List<string> menuStrList, ref List<ClassFlist.DataRENRORIX> sortList, ref List<string> fliscLista, ref List<string> lcmdmancanti, string modsv)
        {
            try
            {
                // The caller's lists are replaced first, so after an early return they are empty
                // or freshly loaded rather than the earlier contents. Since thRefreshFlist passes
                // this.sortList by reference, the field itself is replaced here.
                fliscLista = new List<string>();
                sortList = new List<ClassFlist.DataRENRORIX>();
                menuStrList = new List<string>();
                PrintStatus("Loading file FLIST");
                // Lettura e parsing lista File FList salvato
                if (_loadFlistRenrorix(ref drflst, ref sortList, ref menuStrList, modsv) == false)
                    return enumFlisc.ReadFlistAndRedraw;
                if (sortList.Count == 0)
                    return enumFlisc.ReadFlistAndRedraw;
                PrintStatus("Reading FLISC ...");
                // Lettura FLISC
                if (ReadFLISC(drflst, ref fliscLista) == false)
                    return enumFlisc.ReadFlistAndRedraw;
                // Example: a cache of 100 entries and 103 FLISC names, 3 of them new, give 3
                // missing names and ReadMancantiAndRedraw; 40 new names would exceed 30 and force
                // a full read.
                if (fliscLista.Count > sortList.Count)
                {
                    lcmdmancanti = CreaListaComdMancanti(ref sortList, fliscLista);
                    if (lcmdmancanti.Count > 0 && lcmdmancanti.Count <= 30)
                        return enumFlisc.ReadMancantiAndRedraw;
                    else
                        return enumFlisc.ReadFlistAndRedraw;
                }
                else if (fliscLista.Count < sortList.Count)
                {
                    // toglie da sortlist i cmd non in fliscLista
                    ToglieComandiInpiù(ref sortList, fliscLista);
                    // se sono uguali allora solo click ridisegna
                    if (VerificoComandiListeCountUguali(ref sortList, fliscLista))
                    {
                        // ricalcola menucmds
                        menuStrList = RicalcolaMenu(sortList);
                        return enumFlisc.RedrawList;
                    }
                    else
                        return enumFlisc.ReadFlistAndRedraw;
                }
                else if (fliscLista.Count == sortList.Count)
                {
                    // Equal counts with different names, such as cache [A, B] against FLISC [A,
                    // C], fall through to a full read.
                    if (VerificoComandiListeCountUguali(ref sortList, fliscLista))
                    {
                        // ricalcola menucmds
                        menuStrList = RicalcolaMenu(sortList);
                        return enumFlisc.RedrawList;
                    }
                    else
                        return enumFlisc.ReadFlistAndRedraw;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "TryReadModsw", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return enumFlisc.ReadFlistAndRedraw;
        }

        /// <summary>
        /// Returns the FLISC names left over after each one has tried to consume a matching cached
        /// mnemonic, ignoring case. Because _cmdInList removes what it matches, duplicates count:
        /// cache [A, B] and FLISC [A, B, C, A] give [C, A]. The consumed names are a separate list
        /// built by GetList, so sortList is only read.
        /// </summary>
        private List<string> CreaListaComdMancanti(ref List<ClassFlist.DataRENRORIX> sortList_countMin, List<string> fliscLista_countMax)
        {
            Stopwatch sTotalComandi__ = new Stopwatch();
            try
            {
                List<string> sortList_countMin_comdsString = new List<string>();
                sTotalComandi__.Reset();
                sTotalComandi__.Start();
                sortList_countMin_comdsString.AddRange(ClassFlist.DataRENRORIX.GetList(sortList_countMin));
                List<string> compareCmdMan = new List<string>();

                for (int i = 0; i <= fliscLista_countMax.Count - 1; i++)
                {
                    if (_cmdInList(fliscLista_countMax[i], ref sortList_countMin_comdsString) == false)
                    {
                        compareCmdMan.Add(fliscLista_countMax[i]);
                    }
                }

                return compareCmdMan;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "VerificoComandi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                sTotalComandi__.Stop();
            }
            return null;
        }

        /// <summary>
        /// Keeps shallow clones of the cached entries whose mnemonic appears in the list, then
        /// replaces the caller's list with them. The removals of _cmdInList work on a copy of the
        /// names.
        /// </summary>
        private void ToglieComandiInpiù(ref List<ClassFlist.DataRENRORIX> sortList_countMax, List<string> fliscLista_countMin)
        {
            Stopwatch sTotalComandi__ = new Stopwatch();
            try
            {
                sTotalComandi__.Reset();
                sTotalComandi__.Start();
                List<ClassFlist.DataRENRORIX> compareCmdMan = new List<ClassFlist.DataRENRORIX>();
                List<string> fliscLista_copy = new List<string>(fliscLista_countMin);
                // Each cached entry consumes one matching name, so a second cached entry with the
                // same mnemonic is kept only when FLISC lists that name twice.
                for (int i = 0; i <= sortList_countMax.Count - 1; i++)
                {
                    if (_cmdInList(sortList_countMax[i].CodiceMnemonicoSenzaPar.ToUpper(), ref fliscLista_copy))
                    {
                        compareCmdMan.Add((DataRENRORIX)sortList_countMax[i].Clone());
                    }
                }
                sortList_countMax = compareCmdMan;
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "VerificoComandi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                sTotalComandi__.Stop();
            }
        }

        /// <summary>
        /// True only when the counts are equal and every cached mnemonic consumes a distinct FLISC
        /// name, ignoring case, so both hold the same names the same number of times in any order.
        /// Example: [A, B] against [b, a] is true; [A, A] against [A, B] is false, because the
        /// second A finds nothing left. sortList is only read.
        /// </summary>
        private bool VerificoComandiListeCountUguali(ref List<ClassFlist.DataRENRORIX> sortList, List<string> fliscLista)
        {
            Stopwatch sTotalComandi__ = new Stopwatch();
            try
            {
                List<string> fliscLista_copy = new List<string>();
                sTotalComandi__.Reset();
                sTotalComandi__.Start();
                fliscLista_copy.AddRange(fliscLista.ToArray());
                if (sortList.Count != fliscLista.Count)
                    return false;

                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    if (_cmdInList(sortList[i].CodiceMnemonicoSenzaPar, ref fliscLista_copy) == false)
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "VerificoComandi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                sTotalComandi__.Stop();
            }
            return false;
        }


        /// <summary>
        /// Removes the first entry equal to cmd, ignoring case, and returns true; every caller
        /// passes a copy of its names for this reason. No trimming is done, so " A" does not match
        /// "A". A null entry or null cmd ends in the catch and gives false.
        /// </summary>
        private bool _cmdInList(string cmd, ref List<string> l)
        {
            try
            {
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].ToUpper() == cmd.ToUpper())
                    {
                        l.RemoveAt(i);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Sends FLISC and splits the reply on commas into Flisc without trimming, so the names are
        /// compared with cached mnemonics exactly as received. Flisc is emptied first, so a false
        /// return leaves it empty. A reply saying the mnemonic is not valid, a failed send, or an
        /// exception gives false, which TryFLISC turns into a full read.
        /// </summary>
        private bool ReadFLISC(classDataRefreshFlist drflst, ref List<string> Flisc)
        {
            try
            {
                string rxAsync = "";
                string rx = "";
                // Comando FLISC
                if (Flisc == null)
                    Flisc = new List<string>();
                else
                    Flisc.Clear();
                if (drflst.M5Dut.SendAsyncWait("FLISC", ref rxAsync, drflst.ledCmdAsync, ref rx))
                {
                    // Comando non valido
                    if (rxAsync.IndexOf("MCPI MNEMONIC CODE NOT VALID") >= 0)
                        return false;
                    // Splitto Flisc array
                    string[] fls = rxAsync.Split(',');
                    // Split never returns null; an empty reply still gives a single empty name.
                    if (fls != null)
                        Flisc.AddRange(fls);
                    drflst.M5Dut.SendAsyncWait("MODSV", ref rxAsync, drflst.ledCmdAsync, ref rx);
                    return true;
                }
                else
                {
                    if (drflst.M5Dut.RasDut.IsConnected == false)
                        return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ReadFLISC", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Polls the display frame counter every 100 ms until it reaches drflst.nFramesMin,
        /// returning true, or until TimeoutReadFrameUdpSec seconds have passed, returning false.
        /// With the defaults, one frame within 20 seconds is enough. The finally block logs the
        /// count and the elapsed time on every exit.
        /// </summary>
        private bool WaitFrameDisplay(ref classDataRefreshFlist drflst)
        {
            int i = 0;
            string ss = "";
            Stopwatch s = new Stopwatch();
            try
            {
                // Attendi che sia display m5 pronto
                s.Reset();
                s.Start();
                while (true)
                {
                    i = drflst.M5Dut.DisplayM5.GetNframeReaden;
                    if (i >= drflst.nFramesMin)
                        return true;
                    if (s.Elapsed.TotalSeconds >= TimeoutReadFrameUdpSec)
                    {
                        return false;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                s.Stop();
                ss = Strings.Format(s.Elapsed.TotalMilliseconds, "0") + " ms";
                LogFlist("Flist: WaitFrameDisplay:" + i.ToString() + " in " + ss);
            }
            return false;
        }
        private void LogFlist(string s)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Brings sortList and menuStrList up to date from the unit; true means they are ready to
        /// draw. In order, it waits for display frames, reads MODSV (modsv stays "" if that fails),
        /// optionally deletes the cache file, then lets TryFLISC choose between a full FLIST read,
        /// a read of the missing commands, or the cached list as it stands.
        /// </summary>
        private bool _readFlistRenrorixAndRedraw(ref classDataRefreshFlist drflst, ref List<ClassFlist.DataRENRORIX> sortList, ref List<string> menuStrList, bool deleteFileBefore)
        {
            try
            {
                string rxAsync = "";
                string rx = "";
                Stopwatch sFLIST = new Stopwatch();
                string modsv = "";
                int numMaxTentativiLetturaFlist = 10;
                List<string> fliscLista = new List<string>();
                List<string> lcmdmancanti = new List<string>();
                PrintStatus("FLIST wait connect ...");
                if (WaitFrameDisplay(ref drflst) == false)
                    return false;
                sFLIST.Reset();
                sFLIST.Start();
                // Cancella l'intero file
                if (TryReadModsw(drflst, ref modsv) && deleteFileBefore)
                    DeleteLastFileFlist(modsv);

                // flist cambiato lettura cmd.
                switch (TryFLISC(drflst, ref menuStrList, ref sortList, ref fliscLista, ref lcmdmancanti, modsv))
                {
                    case enumFlisc.ReadFlistAndRedraw:
                        // Devo fare lettura FLIST
                        sFLIST.Reset();
                        sFLIST.Start();
                        // Up to ten FLIST attempts, one second apart. After the tenth failure a
                        // non-blocking warning is shown and false is returned, so nothing is
                        // drawn.
                        for (int x = 1; x <= numMaxTentativiLetturaFlist; x++)
                        {
                            PrintStatus("Reading ...");
                            if (drflst.M5Dut.SendAsyncWait("FLIST", ref rxAsync, drflst.ledCmdAsync, ref rx))
                            {
                                sFLIST.Stop();
                                // The raw reply is saved as the new cache file before it is
                                // parsed; without the device's MODSV there is no file of its own.
                                if (modsv != "")
                                    StartSaveFlist(modsv, rxAsync);
                                break;
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            if (x >= numMaxTentativiLetturaFlist)
                            {
                                TopMostMessageBox.ShowNoBlock("Error reading FLIST!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        // sFLIST was restarted for this case and stopped on success, so the label
                        // shows the time spent on the FLIST exchange alone.
                        Safe.Control.Text("FLIST : time elapsed: " + Strings.Format(sFLIST.Elapsed.TotalSeconds, "0.000") + " sec", drflst.lblDtmsFlist);
                        PrintStatus("Sorting ...");
                        // Parsed in reply order, since sort is false here; the Alphabetical layout
                        // sorts its own copy when drawing.
                        _elaboraCflist(ref rxAsync, ref sortList, ref menuStrList, false);
                        return true;
                    case enumFlisc.RedrawList:
                        // sortList è già pronta e ridisegna senza leggere flist
                        return true;
                    case enumFlisc.NoRedrawList:
                        return false;
                    // The new entries are appended after the cached ones, and the menus are
                    // rebuilt so a new menu name gets its own tab or root node. The cache file is
                    // left unchanged in this path.
                    case enumFlisc.ReadMancantiAndRedraw:
                        // Lettura grandi chunk di dati
                        string rx2 = "";
                        // Without the missing commands the list is incomplete, so it is not drawn.
                        if (!_leggeCmdMancanti(ref sortList, lcmdmancanti, ref rx2))
                            return false;
                        // rx2 holds one line per missing command and goes through the same
                        // ten-field parser as a full FLIST, so any line with fewer fields is
                        // dropped.
                        List<DataRENRORIX> l_cmdmanc = this.StringToListRenrorix(ref rx2);
                        for(int i = 0; i <= l_cmdmanc.Count-1; i++)
                        {
                            sortList.Add(l_cmdmanc[i]);
                        }
                        menuStrList = RicalcolaMenu(sortList);
                        return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "_readFlistRenrorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
            return false;
        }

        /// <summary>
        /// Builds a single request such as "A??;B??" with one "??" query per missing command. The
        /// ';'-separated replies become separate lines, in the format StringToListRenrorix expects.
        /// </summary>
        private bool _leggeCmdMancanti(ref List<DataRENRORIX> sortList, List<string> lcmdmancanti, ref string rx)
        {
            try
            {
                string rxAsync = "";
                string rxSync = "";
                string cmdLst = "";
                for(int x = 0; x <= lcmdmancanti.Count-1; x++)
                {
                    // Example: missing ["X", "Y"] give "X??;Y??;", and the trailing ';' is trimmed
                    // on the next line.
                    cmdLst += lcmdmancanti[x] + "??;";
                }
                cmdLst = cmdLst.TrimEnd(';');
                if (this.DataRefreshFlist.M5Dut.SendAsyncWait(cmdLst, ref rxAsync, this.DataRefreshFlist.ledCmdAsync, ref rxSync))
                {
                    // Every ';' in the reply becomes a line break, including any inside a field.
                    rx = rxAsync.Replace(";", "\r\n");
                    return true;
                }
                else
                {
                    TopMostMessageBox.ShowNoBlock(rxAsync);
                    return false;
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        /// <summary>
        /// Parses one command per line, with fields separated by commas. Lines with fewer than ten
        /// fields are skipped and fields past the tenth are ignored. Example:
        /// "12,[ABC],0C,0,[READ],3,[Setup],Name,Desc,Help" gives mnemonics "[ABC]" and "ABC", level
        /// "3" and 3, menu "Setup", description "Desc" and help "Help". An empty reply gives an
        /// empty list.
        /// </summary>
        private List<DataRENRORIX> StringToListRenrorix(ref string risposta)
        {
            var s = new Stopwatch();
            string stottime = "";
            try
            {
                s.Reset();
                s.Start();
                var lst = new List<DataRENRORIX>();
                string dti = "";
                int k = 0;
                if (risposta != "")
                {
                    var rd = new StringReader(risposta);
                    while (true)
                    {
                        dti = rd.ReadLine();
                        if (dti == null)
                            break;
                        else
                        {
                            string[] d = dti.Split(',');
                            if (d != null)
                            {
                                // INDEX[0],
                                // COMMAND[1],
                                // ACCESS[2],
                                // FLAGS[3], 
                                // OPERATING -MODES[4], 
                                // MENU - NUMBER[5], 
                                // MENU - NAME[6], 
                                // TREE - NAME[7], 
                                // MENU - ITEM - NAME[8]

                                if (d.Length >= 10)
                                {
                                    DataRENRORIX data = new DataRENRORIX();
                                    data.NumeroFunzione = d[0];
                                    data.CodiceMnemonicoConPar = d[1];
                                    data.CodiceMnemonicoSenzaPar = d[1].Replace("[", "").Replace("]", "");

                                    data.LivelloAccessoHex = d[2];
                                    // DescLivAcc already writes LivelloAccessoInt; the next line
                                    // sets it again from HexToIntLevel, which gives the same value
                                    // for valid hex and 0 where DescLivAcc fails.
                                    data.LivelloAccessoStr = data.DescLivAcc();
                                    data.LivelloAccessoInt = DataRENRORIX.HexToIntLevel(d[2]);

                                    data.Flags = d[3];
                                    data.modiOperativiSupportati = d[4];
                                    data.numeroMenu = d[5];

                                    data.nomeMenu = d[6].Replace("[", "").Replace("]", "");
                                    //#Display name
                                    data.nomeFunzioneDisplay = d[7];
                                    //# Codice mnemonic description
                                    data.descrizioneCodiceMnemonico = d[8];
                                    //# Help
                                    data.Help = d[9];
                                    lst.Add(data);
                                }
                                k += 1;
                            }
                        }
                    }
                }
                stottime = "read: " + lst.Count.ToString() + ", " + Strings.Format(s.Elapsed.TotalMilliseconds, "0") + " ms";
                s.Stop();
                return lst;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns a new list holding the same entry objects ordered by CodiceMnemonicoConPar,
        /// brackets included; the input list keeps its order. Array.Sort moves indexArray along
        /// with the keys. Example: keys [C], [A], [B] at indices 0, 1, 2 sort to [A], [B], [C] with
        /// indices 1, 2, 0.
        /// </summary>
        private List<DataRENRORIX> OrdinaListaRenrorix(List<DataRENRORIX> listp)
        {
            // Ordina Lista
            try
            {
                List<ClassFlist.DataRENRORIX> cloneList = new List<ClassFlist.DataRENRORIX>();
                string[] Ordina = new string[listp.Count];
                int[] indexArray = new int[listp.Count];

                for (int q = 0; q <= listp.Count - 1; q++)
                {
                    Ordina[q] = listp[q].CodiceMnemonicoConPar;
                    indexArray[q] = q;
                }

                Array.Sort(Ordina, indexArray);

                for (int q = 0; q <= listp.Count - 1; q++)
                {
                    cloneList.Add(listp[indexArray[q]]);
                }
                return cloneList;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        // Elabora Flist
        private void _elaboraCflist(ref string risposta, ref List<ClassFlist.DataRENRORIX> sortList, ref List<string> menuStrList, bool sort)
        {
            try
            {
                List<ClassFlist.DataRENRORIX> q = this.StringToListRenrorix(ref risposta);
                if(sort)
                    sortList = OrdinaListaRenrorix(q);
                else
                    sortList = q;
                if(menuStrList != null)
                    menuStrList = RicalcolaMenu(q);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "_elaboraCflist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Distinct menu names in order of first appearance, compared exactly, case included.
        /// Example: entries with menus Setup, Info, Setup, Test give [Setup, Info, Test]. This
        /// order sets the tabs in DividedByMenu and the root nodes in SortedByMenu.
        /// </summary>
        private List<string> RicalcolaMenu(List<DataRENRORIX> listp)
        {
            try
            {
                List<string> menuStrList = new List<string>();
                for (int i = 0; i <= listp.Count - 1; i++)
                {
                    if (menuStrList.IndexOf(listp[i].nomeMenu) < 0)
                    {
                        menuStrList.Add(listp[i].nomeMenu);
                    }
                }
                return menuStrList;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Removes every tab page along with its tree, blanks the command count and disables the
        /// command box; the finally blocks of thRefreshFlist and thLoadFlist enable the box again.
        /// </summary>
        public void ClearTabs()
        {
            try
            {
                Safe.TabControl.TabPagesClear(DataRefreshFlist.TabControlFlist);
                Safe.Control.Text("", DataRefreshFlist.lblNumCmd);
                Safe.Control.Enabled(false, DataRefreshFlist.txtCmdRenrorix);
                Safe.Control.Text("", DataRefreshFlist.txtCmdRenrorix);
            }
            catch (Exception ex)
            {
            }

        }
        private void PrintStatus(string s)
        {
            try
            {
                Safe.Control.Text(s, DataRefreshFlist.lblReading);
            }
            catch (Exception ex)
            {
            }
        }
        private void StatusVisible(string desc, bool onOff)
        {
            try
            {
                Safe.Control.Visible(onOff, DataRefreshFlist.lblReading);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Thread entry for a refresh; o is converted to the deleteFileBefore flag. The unit is
        /// contacted only while _alreadyReaden is false, and after that a call only redraws
        /// sortList with the current layout and filter. On a failed read the status label is hidden
        /// and the old tabs stay on screen, while the finally block still raises ReadFinish and
        /// re-enables the controls.
        /// </summary>
        public void thRefreshFlist(object o)
        {
            classDataRefreshFlist drflst = this.DataRefreshFlist;
            bool deleteFileBefore = Conversions.ToBoolean(o);
            try
            {
                Safe.Control.Enabled(false, drflst.btnRefreshFlist);
                Safe.Control.Enabled(false, drflst.menustrip);
                PrintStatus("FLIST ...");
                StatusVisible("thRefreshFlist", true);
                if (_alreadyReaden == false)
                {
                    if (_readFlistRenrorixAndRedraw(ref drflst, ref this.sortList, ref menuStrList, deleteFileBefore))
                    {
                        _alreadyReaden = true;
                        lastFlist = this;
                    }
                    else
                    {
                        StatusVisible("thRefreshFlist", false);
                        return;
                    }
                }
                PrintStatus("Redrawing FLIST ...");
                // Tabs are rebuilt from nothing on every draw; each Create_* method adds fresh
                // pages and trees.
                ClearTabs();
                // The count covers all commands, before FiltroByLevel hides any.
                int num_cmds = sortList.Count;
                Safe.Control.Text(num_cmds.ToString() + " cmds", DataRefreshFlist.lblNumCmd);
                switch (this._tipo)
                {
                    case enumTipo.Alphabetical:
                        Create_Alphabetical(menuStrList, drflst, FiltroByLevel(sortList));
                        break;

                    case enumTipo.SortedByMenu:
                        CreaTree_SortedByMenu(menuStrList, drflst, FiltroByLevel(sortList));
                        break;

                    case enumTipo.DividedByMenu:
                        Create_DividedByMenu(menuStrList, drflst, FiltroByLevel(sortList));
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "RefreshFlist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {

                if (ReadFinishEvent != null)
                {
                    ReadFinishEvent();
                }
               Safe.Control.Enabled(true, DataRefreshFlist.txtCmdRenrorix);
                Safe.Control.Enabled(true, drflst.btnRefreshFlist);
                Safe.Control.Enabled(true, drflst.menustrip);
            }
        }


        /// <summary>
        /// Draws the newest cache file without contacting the unit. When no file is found, sortList
        /// keeps its previous contents and those are drawn again. The lock stops two loads on this
        /// instance from interleaving their ClearTabs and drawing.
        /// </summary>
        public void thLoadFlist(object o)
        {
            classDataRefreshFlist drflst = this.DataRefreshFlist;
            try
            {
                lock (lockobj)
                {
                    Safe.Control.Enabled(false, drflst.btnRefreshFlist);
                    Safe.Control.Enabled(false, drflst.menustrip);
                    ClearTabs();
                    PrintStatus("Loading file FLIST");
                    if (_loadFlistRenrorix(ref drflst, ref sortList, ref menuStrList, ""))
                    {
                        _alreadyReaden = true;
                        lastFlist = this;
                    }
                    PrintStatus("Redrawing FLIST ...");
                    int num_cmds = sortList.Count;
                    Safe.Control.Text(num_cmds.ToString() + " cmds", DataRefreshFlist.lblNumCmd);
                    switch (this._tipo)
                    {
                        case enumTipo.Alphabetical:
                            Create_Alphabetical(menuStrList, drflst, FiltroByLevel(sortList));
                            break;

                        case enumTipo.SortedByMenu:
                            CreaTree_SortedByMenu(menuStrList, drflst, FiltroByLevel(sortList));
                            break;

                        case enumTipo.DividedByMenu:
                            Create_DividedByMenu(menuStrList, drflst, FiltroByLevel(sortList));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "thLoadFlist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {

                if (ReadFinishEvent != null)
                {
                    ReadFinishEvent();
                }
                Safe.Control.Enabled(true, DataRefreshFlist.txtCmdRenrorix);
                Safe.Control.Enabled(true, drflst.btnRefreshFlist);
                Safe.Control.Enabled(true, drflst.menustrip);
            }
        }

        /// <summary>
        /// With every level flag on, the same list object is returned; otherwise a new list holds
        /// the entries whose level flag is on. Levels above 6, which HexToIntLevel gives for bits 6
        /// to 15, appear only when all seven flags are on. Example: with only L0 and L2 on, entries
        /// at levels 0, 1, 2 and 7 give those at 0 and 2.
        /// </summary>
        private List<ClassFlist.DataRENRORIX> FiltroByLevel(List<ClassFlist.DataRENRORIX> sortList)
        {
            try
            {
                // All visibili
                if (ClassFiltroFlist.Tipo.L0 && ClassFiltroFlist.Tipo.L1
                    && ClassFiltroFlist.Tipo.L2 && ClassFiltroFlist.Tipo.L3
                    && ClassFiltroFlist.Tipo.L4 && ClassFiltroFlist.Tipo.L5
                    && ClassFiltroFlist.Tipo.L6)
                {
                    return sortList;
                }
                List<ClassFlist.DataRENRORIX> l = new List<ClassFlist.DataRENRORIX>();
                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    if (sortList[i].LivelloAccessoInt == 0) { if (ClassFiltroFlist.Tipo.L0) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 1) { if (ClassFiltroFlist.Tipo.L1) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 2) { if (ClassFiltroFlist.Tipo.L2) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 3) { if (ClassFiltroFlist.Tipo.L3) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 4) { if (ClassFiltroFlist.Tipo.L4) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 5) { if (ClassFiltroFlist.Tipo.L5) { l.Add(sortList[i]); } }
                    if (sortList[i].LivelloAccessoInt == 6) { if (ClassFiltroFlist.Tipo.L6) { l.Add(sortList[i]); } }
                }
                return l;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds the single "All commands" tab. Entries are sorted by bracketed mnemonic into a
        /// new list, but each node shows the description, so the visible text need not look
        /// alphabetical. The lock on this is the same monitor the event accessors use.
        /// </summary>
        private void Create_Alphabetical(List<string> menuStrList, classDataRefreshFlist drflst, List<DataRENRORIX> sortList)
        {
            try
            {
                lock (this)
                {
                    treeMenu = new TreeView();
                    Safe.TabControl.TabPagesAdd(drflst.TabControlFlist, "TabPageMenuAll", "All commands");
                    treeMenu.AfterExpand += TreeViewx_AfterSelect;
                    treeMenu.MouseClick += TreeViewx_MouseClick;
                    treeMenu.NodeMouseDoubleClick += TreeViewx_NodeMouseDoubleClick;
                    treeMenu.PreviewKeyDown += TreeViewx_PreviewKeyDown;
                    treeMenu.Name = "TreeMenu1";
                    treeMenu.Dock = DockStyle.Fill;
                    treeMenu.ImageList = drflst.Imagelist1;
                    treeMenu.ShowNodeToolTips = true;
                    treeMenu.TabStop = false;
                    Safe.TabControl.TabPagesControlsAdd(drflst.TabControlFlist, "TabPageMenuAll", treeMenu);
                    List<DataRENRORIX> sortListq = OrdinaListaRenrorix(sortList);
                    _create_Alphabetical(treeMenu, sortListq);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Create_Alphabetical", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                StatusVisible("Create_Alphabetical", false);
            }
        }
        private delegate void _create_AlphabeticalDel(System.Windows.Forms.TreeView treeMenuList, List<ClassFlist.DataRENRORIX> sortList);
        /// <summary>
        /// Calls itself again through Invoke when run off the tree's thread. Each command becomes a
        /// level-0 node tagged with its classCmdInfo, so expanding it triggers AfterExpand. Under
        /// it sit a help node (image 2) and four detail lines for display name, access level, modes
        /// and menu (image 3), added while layout and painting are suspended.
        /// </summary>
        private void _create_Alphabetical(System.Windows.Forms.TreeView treeMenuList, List<ClassFlist.DataRENRORIX> sortList)
        {
            if (treeMenuList.InvokeRequired)
            {
                treeMenuList.Invoke(new _create_AlphabeticalDel(_create_Alphabetical), treeMenuList, sortList);
            }
            else
            {
                // Clearing first makes a repeated call on the same tree start over instead of
                // doubling the nodes.
                treeMenuList.Nodes.Clear();
                treeMenuList.Scrollable = false;
                treeMenuList.SuspendLayout();
                treeMenuList.BeginUpdate();
                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    classCmdInfo uc = new classCmdInfo(sortList[i]);
                    TreeNode nserv = treeMenuList.Nodes.Add(sortList[i].descrizioneCodiceMnemonico);
                    nserv.Tag = uc;
                    nserv.ToolTipText = sortList[i].Help;
                    TreeNode nserv0 = nserv.Nodes.Add("", sortList[i].Help, 2, 2);
                    nserv0.Nodes.Add("", "Display name: " + sortList[i].nomeFunzioneDisplay, 3, 3);
                    nserv0.Nodes.Add("", "Access level: " + sortList[i].LivelloAccessoStr + " [0x" + sortList[i].LivelloAccessoHex + "]", 3, 3);
                    nserv0.Nodes.Add("", sortList[i].modiOperativiSupportati, 3, 3);
                    nserv0.Nodes.Add("", "Menu: " + sortList[i].nomeMenu, 3, 3);
                }
                treeMenuList.ResumeLayout();
                treeMenuList.EndUpdate();
                treeMenuList.Scrollable = true;
            }
        }

        private void TreeViewx_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.MouseClickEvent != null)
                this.MouseClickEvent();
        }
        private void TreeViewx_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (this.NodeMouseDoubleClickEvent != null)
                this.NodeMouseDoubleClickEvent(sender, e);
        }
        private void TreeViewx_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (this.PreviewKeyDownEvent != null)
                this.PreviewKeyDownEvent(sender, e);
        }

        /// <summary>
        /// Builds one tab per menu, named TabPageMenu1, TabPageMenu2 and so on in menuStrList
        /// order, each with its own tree, and replaces treeMenuList with the new trees. A menu with
        /// no entries left after the level filter still gets an empty tab.
        /// </summary>
        private void Create_DividedByMenu(List<string> menuStrList, classDataRefreshFlist drflst, List<DataRENRORIX> sortList)
        {
            try
            {
                lock (this)
                {
                    treeMenuList = new List<TreeView>();
                    for (int i = 0; i <= menuStrList.Count - 1; i++)
                    {
                        Safe.TabControl.TabPagesAdd(drflst.TabControlFlist, "TabPageMenu" + (i + 1), menuStrList[i]);
                        TreeView treeMenu2 = new TreeView();
                        treeMenu2.AfterExpand += TreeViewx_AfterSelect;
                        treeMenu2.MouseClick += TreeViewx_MouseClick;
                        treeMenu2.NodeMouseDoubleClick += TreeViewx_NodeMouseDoubleClick;
                        treeMenu2.PreviewKeyDown += TreeViewx_PreviewKeyDown;
                        treeMenu2.Name = "TreeMenu" + (i + 1);
                        treeMenu2.Dock = DockStyle.Fill;
                        treeMenu2.ImageList = drflst.Imagelist1;
                        treeMenu2.ShowNodeToolTips = true;
                        treeMenu2.TabStop = false;
                        Safe.TabControl.TabPagesControlsAdd(drflst.TabControlFlist, "TabPageMenu" + (i + 1), treeMenu2);
                        treeMenuList.Add(treeMenu2);
                    }
                    for (int i = 0; i <= menuStrList.Count - 1; i++)
                    {
                        Safe.TreeView.NodesClear(treeMenuList[i]);
                    }
                    for (int i = 0; i <= menuStrList.Count - 1; i++)
                    {
                        _create_DividedByMenu(menuStrList[i], drflst, sortList, treeMenuList[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Create_DividedByMenu", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                StatusVisible("Create_DividedByMenu", false);
            }
        }

        private delegate void _create_DividedByMenuDel(string menuStr, classDataRefreshFlist drflst, List<DataRENRORIX> sortList, TreeView treeMenu);
        /// <summary>
        /// Adds only the entries whose menu name equals menuStr, compared by string.Compare with
        /// case, and shows the bracket-free mnemonic as the node text. It does not clear the tree
        /// itself; Create_DividedByMenu clears each tree first. Unlike the other layouts, no Menu
        /// line is added under the help node.
        /// </summary>
        private void _create_DividedByMenu(string menuStr, classDataRefreshFlist drflst, List<DataRENRORIX> sortList, TreeView treeMenu)
        {
            if (treeMenu.InvokeRequired)
            {
                treeMenu.Invoke(new _create_DividedByMenuDel(_create_DividedByMenu), new object[] { menuStr, drflst, sortList, treeMenu });
            }
            else
            {
                treeMenu.Scrollable = false;
                treeMenu.SuspendLayout();
                treeMenu.BeginUpdate();
                for (int i = 0; i <= sortList.Count - 1; i++)
                {
                    if (string.Compare(sortList[i].nomeMenu, menuStr) == 0)
                    {
                        string codMemon2 = sortList[i].CodiceMnemonicoConPar.Replace("[", "").Replace("]", "");
                        classCmdInfo uc = new classCmdInfo(sortList[i]);
                        TreeNode nserv = treeMenu.Nodes.Add(codMemon2);
                        nserv.Tag = uc;
                        nserv.ToolTipText = sortList[i].Help;
                        TreeNode nserv0 = nserv.Nodes.Add("", sortList[i].Help, 2, 2);
                        nserv0.Nodes.Add("", "Display name: " + sortList[i].nomeFunzioneDisplay, 3, 3);
                        nserv0.Nodes.Add("", "Access level: " + sortList[i].LivelloAccessoStr + " [0x" + sortList[i].LivelloAccessoHex + "]", 3, 3);
                        nserv0.Nodes.Add("", sortList[i].modiOperativiSupportati, 3, 3);
                    }
                }
                // disegnali su gestore
                treeMenu.Scrollable = true;
                treeMenu.ResumeLayout();
                treeMenu.EndUpdate();
            }
        }

        /// <summary>
        /// Builds the single "Menu" tab, whose tree has one root per menu with the commands beneath
        /// it, which is why TreeViewx_AfterSelect treats level 1 as the command level in this
        /// layout.
        /// </summary>
        private void CreaTree_SortedByMenu(List<string> menuStrList, classDataRefreshFlist drflst, List<DataRENRORIX> sortList)
        {
            try
            {
                lock (this)
                {
                    treeMenu = new TreeView();
                    Safe.TabControl.TabPagesAdd(drflst.TabControlFlist, "TabPageMenu0", "Menu");
                    treeMenu.AfterExpand += TreeViewx_AfterSelect;
                    treeMenu.MouseClick += TreeViewx_MouseClick;
                    treeMenu.NodeMouseDoubleClick += TreeViewx_NodeMouseDoubleClick;
                    treeMenu.PreviewKeyDown += TreeViewx_PreviewKeyDown;
                    treeMenu.Name = "TreeMenu0";
                    treeMenu.Dock = DockStyle.Fill;
                    treeMenu.ImageList = drflst.Imagelist1;
                    treeMenu.ShowNodeToolTips = true;
                    treeMenu.TabStop = false;
                    Safe.TabControl.TabPagesControlsAdd(drflst.TabControlFlist, "TabPageMenu0", treeMenu);
                    // disegnali su gestore
                    _creaTree_SortedByMenu(menuStrList, drflst, sortList, treeMenu);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "CreaTree_SortedByMenu", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                StatusVisible("CreaTree_SortedByMenu", false);
            }
        }
        private delegate void _creaTree_SortedByMenuDel(List<string> menuStrList, classDataRefreshFlist drflst, List<DataRENRORIX> sortList, TreeView treeMenuList);
        /// <summary>
        /// Calls itself again through Invoke when run off the tree's thread. Menu roots use image
        /// 10 and command nodes image 0, with the same help and detail lines as the Alphabetical
        /// layout minus the menu line. For each menu the whole list is scanned, so drawing costs
        /// menus times entries comparisons.
        /// </summary>
        private void _creaTree_SortedByMenu(List<string> menuStrList, classDataRefreshFlist drflst, List<DataRENRORIX> sortList, TreeView treeMenuList)
        {
            if (treeMenuList.InvokeRequired)
            {
                treeMenuList.Invoke(new _creaTree_SortedByMenuDel(_creaTree_SortedByMenu), new object[] { menuStrList, drflst, sortList, treeMenuList });
            }
            else
            {
                treeMenuList.Nodes.Clear();
                treeMenuList.Scrollable = false;
                treeMenuList.SuspendLayout();
                treeMenuList.BeginUpdate();
                List<TreeNode> listnode = new List<TreeNode>();
                for (int i = 0; i <= menuStrList.Count - 1; i++)
                {
                    Safe.TreeView.ClassTreeData n0 = new Safe.TreeView.ClassTreeData();
                    TreeNode nx = treeMenuList.Nodes.Add("", menuStrList[i], 10, 10);
                    listnode.Add(nx);
                }
                for (int i = 0; i <= listnode.Count - 1; i++)
                {
                    for (int l = 0; l <= sortList.Count - 1; l++)
                    {
                        if (string.Compare(sortList[l].nomeMenu, menuStrList[i]) == 0)
                        {
                            TreeNode nserv = listnode[i].Nodes.Add("", sortList[l].descrizioneCodiceMnemonico, 0, 0);
                            classCmdInfo uc = new classCmdInfo(sortList[l]);
                            nserv.Tag = uc;
                            nserv.ToolTipText = sortList[l].Help;
                            TreeNode nserv0 = nserv.Nodes.Add("", sortList[l].Help, 2, 2);
                            nserv0.Nodes.Add("", "Display name: " + sortList[l].nomeFunzioneDisplay, 3, 3);
                            nserv0.Nodes.Add("", "Access level: " + sortList[l].LivelloAccessoStr + " [0x" + sortList[l].LivelloAccessoHex + "]", 3, 3);
                            nserv0.Nodes.Add("", sortList[l].modiOperativiSupportati, 3, 3);
                        }
                    }
                }
                // disegnali su gestore
                treeMenuList.Scrollable = true;
                treeMenuList.ResumeLayout();
                treeMenuList.EndUpdate();
            }
        }
    }
}
