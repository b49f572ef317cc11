/*
 * Looks up entries of a ClassFlist by command text or by description and shows the matches as
 * nodes in TreeView1. On load, the command box's autocomplete is filled from the Flist's sorted
 * list. Pressing Return in a text box, or clicking its Search button, queues a thread-pool worker
 * with the trimmed text. Workers take lockobj, disable the calling button, clear the tree, add one
 * node group per result, and re-enable the button in finally. Flist must be assigned before the
 * form loads: Load reads Flist.sortList, and when Flist is null the error falls into an empty
 * catch, so no autocomplete is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace LibM5
{
    public partial class DiagSearchFlist : Form
    {
        /// <summary>
        /// MySource is created before InitializeComponent and before Load can run, because
        /// AggiornaAutocomplete clears and fills it on Load.
        /// </summary>
        public DiagSearchFlist()
        {
            Load += new EventHandler(DiagSearchFlist_Load);
            KeyUp += new KeyEventHandler(DiagSearchFlist_KeyUp);
            VisibleChanged += new EventHandler(DiagSearchFlist_VisibleChanged);
            lockobj = new object();
            MySource = new AutoCompleteStringCollection();
            InitializeComponent();
        }

        /// <summary>
        /// Set by the caller before showing the form. Both workers check it for null and then only
        /// clear the tree, adding nothing.
        /// </summary>
        public ClassFlist Flist;
        /// <summary>
        /// Shared by both workers, so only one search touches the tree at a time. A second request
        /// waits for the first to finish instead of interleaving its nodes with the first one's.
        /// </summary>
        private object lockobj;

        private void OK_Button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// KeyPreview is set, so the form sees Return while a text box has focus. The search that
        /// runs depends on which box is focused, and errors are swallowed.
        /// </summary>
        private void DiagSearchFlist_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (txtRenrorixCommand.Focused)
                    {
                        StartSearchCommand();
                    }

                    if (txtRenrorixDesc.Focused)
                    {
                        StartSearchDesc();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Docking to Fill lets the tree grow with the form. Images 1 and 2 of ImageList1 become
        /// the icons beside the command and description boxes.
        /// </summary>
        private void DiagSearchFlist_Load(object sender, EventArgs e)
        {
            try
            {
                TableLayoutPanel1.Dock = DockStyle.Fill;
                TableLayoutPanel2.Dock = DockStyle.Fill;
                GroupBox2.Dock = DockStyle.Fill;
                TreeView1.Dock = DockStyle.Fill;
                PictureBox1.Image = ImageList1.Images[1];
                PictureBox2.Image = ImageList1.Images[2];
                AggiornaAutocomplete(ClassFlist.DataRENRORIX.GetList(Flist.sortList));
            }
            catch (Exception ex)
            {
            }
        }

        private void btnSearchCommand_Click(object sender, EventArgs e)
        {
            StartSearchCommand();
        }

        private void Button1_Click_1(object sender, EventArgs e)
        {
            StartSearchDesc();
        }

        /// <summary>
        /// Carries the button to disable and the search text into a worker, because WaitCallback
        /// passes only one object.
        /// </summary>
        public class classdatath
        {
            public Button btn;
            public string strSearch;

            public classdatath()
            {
                strSearch = "";
            }
        }

        /// <summary>
        /// Text that is empty or only whitespace queues nothing; CompareString returns 0 only for
        /// an empty string. For example, "  ab " queues a search for "ab".
        /// </summary>
        public void StartSearchCommand()
        {
            try
            {
                if (Operators.CompareString(txtRenrorixCommand.Text.Trim(), "", false) != 0)
                {
                    var d = new classdatath();
                    d.btn = btnSearchCommand;
                    d.strSearch = txtRenrorixCommand.Text.Trim();
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(thSearchCommand), d);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void StartSearchDesc()
        {
            try
            {
                if (Operators.CompareString(txtRenrorixDesc.Text.Trim(), "", false) != 0)
                {
                    var d = new classdatath();
                    d.btn = btnSearchDesc;
                    d.strSearch = txtRenrorixDesc.Text.Trim();
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(thSearchDesc), d);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on a pool thread. SearchRenrorixCommand returns one entry; a null entry prints a
        /// single "Not Flound!" node. The finally block resumes layout and re-enables the button
        /// even after an error, which is shown in a message box.
        /// </summary>
        private void thSearchCommand(object o)
        {
            classdatath d = (classdatath)o;
            try
            {
                lock (lockobj)
                {
                    Safe.Control.Enabled(false, d.btn);
                    Safe.TreeView.SuspendLayout(TreeView1);
                    Safe.TreeView.NodesClear(TreeView1);
                    if (Flist is object)
                    {
                        ClassFlist.DataRENRORIX dat = Flist.SearchRenrorixCommand(d.strSearch);
                        printSafeTree(dat);
                        Safe.TreeView.ExpandAll(TreeView1);
                    }
                }
            }
            catch (Exception e)
            {
                Interaction.MsgBox(e.Message, MsgBoxStyle.Critical, "thSearchCommand");
            }

            finally
            {
                Safe.TreeView.ResumeLayout(TreeView1);
                Safe.Control.Enabled(true, d.btn);
            }
        }

        /// <summary>
        /// Same sequence as thSearchCommand, but SearchRenrorixDesc returns a list and each element
        /// is printed in order.
        /// </summary>
        private void thSearchDesc(object o)
        {
            classdatath d = (classdatath)o;
            try
            {
                lock (lockobj)
                {
                    Safe.Control.Enabled(false, d.btn);
                    Safe.TreeView.SuspendLayout(TreeView1);
                    Safe.TreeView.NodesClear(TreeView1);
                    if (Flist is object)
                    {
                        var list = Flist.SearchRenrorixDesc(d.strSearch);
                        int f = 0;
                        // For an empty list t is -1, so the loop does not run and the tree stays
                        // empty, with no "Not Flound!" node.
                        int t = checked(list.Count - 1);
                        for (int i = f; i <= t; i++)
                            printSafeTree(list[i]);
                        Safe.TreeView.ExpandAll(TreeView1);
                    }
                }
            }
            catch (Exception e)
            {
                Interaction.MsgBox(e.Message, MsgBoxStyle.Critical, "thSearchCommand");
            }

            finally
            {
                Safe.TreeView.ResumeLayout(TreeView1);
                Safe.Control.Enabled(true, d.btn);
            }
        }

        /// <summary>
        /// Builds a root node "numeroMenu-nomeMenu" with image 10. Under it goes the command node
        /// with image 1, colored DeepSkyBlue. That node gets four detail children: display name,
        /// description with help, access level and operative modes, using images 3, 2, 12 and 8.
        /// nsub is only the out slot for each added child and is overwritten each time.
        /// </summary>
        private void printSafeTree(ClassFlist.DataRENRORIX d)
        {
            try
            {
                if (d is object)
                {
                    var nMenu = new Safe.TreeView.ClassTreeData();
                    Safe.TreeView.TreeAddImg(d.numeroMenu + "-" + d.nomeMenu, TreeView1, 10, ref nMenu);
                    var n = new Safe.TreeView.ClassTreeData();
                    Safe.TreeView.NodesAddImg(d.CodiceMnemonicoSenzaPar, nMenu.Nodo, 1, ref n);
                    Safe.TreeView.NodeForeColor(n.Nodo, Color.DeepSkyBlue);
                    var nsub = new Safe.TreeView.ClassTreeData();
                    Safe.TreeView.NodesAddImg("Display name: " + d.nomeFunzioneDisplay, n.Nodo, 3, ref nsub);
                    Safe.TreeView.NodesAddImg(d.descrizioneCodiceMnemonico + " : " + d.Help, n.Nodo, 2, ref nsub);
                    Safe.TreeView.NodesAddImg("Access level: " + d.LivelloAccessoInt, n.Nodo, 12, ref nsub);
                    Safe.TreeView.NodesAddImg("Operative mode: " + d.modiOperativiSupportati, n.Nodo, 8, ref nsub);
                }
                else
                {
                    var n = new Safe.TreeView.ClassTreeData();
                    Safe.TreeView.TreeNodesAdd("Not Flound!", "", TreeView1, ref n);
                }
            }
            catch (Exception e)
            {
                Interaction.MsgBox(e.Message, MsgBoxStyle.Critical, "printSafeTree");
            }
        }

        private delegate void AggiornaAutocompleteDel(List<string> lst);

        private global::System.Windows.Forms.AutoCompleteStringCollection MySource;

        /// <summary>
        /// Callable from any thread. When InvokeRequired is true, the method re-invokes itself on
        /// the text box's UI thread with the same list. Clearing before AddRange makes each call
        /// replace the suggestions rather than append to them.
        /// </summary>
        public void AggiornaAutocomplete(List<string> lst)
        {
            try
            {
                if (txtRenrorixCommand.InvokeRequired)
                {
                    txtRenrorixCommand.Invoke(new AggiornaAutocompleteDel(AggiornaAutocomplete), new object[] { lst });
                }
                else
                {
                    MySource.Clear();
                    MySource.AddRange(lst.ToArray());
                    txtRenrorixCommand.AutoCompleteCustomSource = MySource;
                    txtRenrorixCommand.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    txtRenrorixCommand.AutoCompleteSource = AutoCompleteSource.CustomSource;
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "AggiornaAutocomplete");
            }
        }

        /// <summary>
        /// Focus goes to the command box whenever the form becomes visible, so typing followed by
        /// Return starts a command search at once.
        /// </summary>
        private void DiagSearchFlist_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible)
                {
                    txtRenrorixCommand.Focus();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
