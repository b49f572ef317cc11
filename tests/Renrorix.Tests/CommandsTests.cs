using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LibCtrl;
using LibM5;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class CommandsTests : IDisposable
    {
        private readonly Connected link = new Connected();
        private readonly TabControl tabs = new TabControl();
        private readonly Label lblNumCmd = new Label();
        private readonly ClassFlist flist;

        public CommandsTests()
        {
            link.Form.Controls.Add(tabs);
            ClassFlist.classDataRefreshFlist d = new ClassFlist.classDataRefreshFlist();
            d.TabControlFlist = tabs;
            d.btnRefreshFlist = new Button();
            d.lblDtmsFlist = new Label();
            d.ledCmdAsync = new ClassLedCircle();
            d.M5Dut = link.Conv.M5Dut;
            d.Imagelist1 = new ImageList();
            d.lblReading = new Label();
            d.menustrip = new MenuStrip();
            d.nFramesMin = 2;
            d.lblNumCmd = lblNumCmd;
            d.txtCmdRenrorix = new TextBox();
            flist = new ClassFlist(d);
            ClassAcode.Pwd = "";
            // With no cached list, the first refresh in each test has to fetch the list from the
            // device (FLIST), which RefreshReads... relies on.
            string cache = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "Flist");
            if (Directory.Exists(cache))
                Directory.Delete(cache, true);
        }

        public void Dispose()
        {
            ClassAcode.Pwd = "";
            link.Dispose();
        }

        private void Run(WaitCallback job)
        {
            bool done = false;
            // The handler is attached before the job starts and removed afterwards, so a later Run
            // cannot be signalled by an earlier one.
            ClassFlist.ReadFinishEventHandler h = () => done = true;
            flist.ReadFinish += h;
            ThreadPool.QueueUserWorkItem(job, false);
            Assert.True(Ui.WaitUntil(() => done, 30000));
            flist.ReadFinish -= h;
        }

        private TreeNode Node(string mnemonic)
        {
            // Commands sit one level below the menu nodes, so the search looks at the children of
            // each top-level node; First throws, and the test fails, if no node carries that
            // mnemonic.
            return tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<TreeView>())
                .SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(m => m.Nodes.Cast<TreeNode>())
                .First(n => (n.Tag as ClassFlist.classCmdInfo)?.codememon == mnemonic);
        }

        private TreeNode Expand(string mnemonic, string query)
        {
            TreeNode n = Node(mnemonic);
            n.Expand();
            TreeNode child = null;
            // A child counts as answered only once it is coloured dark green (a reply) or red (an
            // error), so the wait covers the round trip to the device.
            Assert.True(Ui.WaitUntil(() => (child = n.Nodes.Cast<TreeNode>().FirstOrDefault(c => (c.Tag as string) == query)) != null && (child.ForeColor == Color.DarkGreen || child.ForeColor == Color.Red)));
            return child;
        }

        [Fact]
        public void RefreshReadsCachesAndDrawsTheCommandListThenUsesTheCache()
        {
            // The first refresh writes a cache file named after the model and firmware, sends
            // "MODSV;SRNUM?" and the full list command FLIST, never FLISC.
            Run(flist.thRefreshFlist);
            string cache = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "Flist", "Flist_M5RNX_2.14.txt");
            Assert.True(Ui.WaitUntil(() => File.Exists(cache) && File.ReadAllText(cache).Contains("KFACT,02")));
            Assert.Equal(link.Device.Commands.Order.Count + " cmds", lblNumCmd.Text);
            Assert.Equal("Calibration factor", Node("KFACT").Text);
            Assert.Contains("MODSV;SRNUM?", link.Device.Commands.Lines);
            Assert.Contains("FLIST", link.Device.Commands.Lines);
            Assert.DoesNotContain("FLISC", link.Device.Commands.Lines);

            // With the cache present and the already-read flag reset, the next refresh sends FLISC
            // instead of FLIST.
            link.Device.Commands.Lines.Clear();
            flist.ResetAlreadyReaden();
            Run(flist.thRefreshFlist);
            Assert.Contains("FLISC", link.Device.Commands.Lines);
            Assert.DoesNotContain("FLIST", link.Device.Commands.Lines);

            // Loading with the tabs cleared rebuilds the tree from the cache alone, so the device
            // receives no command at all.
            link.Device.Commands.Lines.Clear();
            tabs.TabPages.Clear();
            Run(flist.thLoadFlist);
            Assert.Empty(link.Device.Commands.Lines);
            Assert.Equal("Calibration factor", Node("KFACT").Text);
        }

        [Fact]
        public void ExpandingACommandQueriesItAndColoursByAccessLevelAndAcode()
        {
            Run(flist.thRefreshFlist);
            TreeNode tag = Expand("TAGNM", "TAGNM?");
            Assert.Equal("TAGNM? : M5-TEST", tag.Text);
            Assert.Equal(Color.DarkGreen, tag.ForeColor);
            // A command with a single mode gets its query too.
            Assert.Equal("FWVER? : 2.14", Expand("FWVER", "FWVER?").Text);

            // Without a password, the levelled KFACT gets the device's access-level error and
            // turns red.
            TreeNode k = Expand("KFACT", "KFACT?");
            Assert.Contains("ACCESS LEVEL NOT VALID", k.Text);
            Assert.Equal(Color.Red, k.ForeColor);

            // After the password is set, collapsing and expanding asks again; the device must now
            // receive the ACODE-prefixed query and the node shows only the value, without the
            // ACODE reply.
            ClassAcode.Pwd = "2222";
            Node("KFACT").Collapse();
            Node("KFACT").Expand();
            // The last node text is passed as the message, so a failure shows what the node held.
            Assert.True(Ui.WaitUntil(() => k.Text == "KFACT? : 1.000" && k.ForeColor == Color.DarkGreen), k.Text);
            Assert.Contains("ACODE=2222;KFACT?", link.Device.Commands.Lines);
        }

        [Fact]
        public void SearchDialogFindsByMnemonicAndByDescription()
        {
            Run(flist.thRefreshFlist);
            using (DiagSearchFlist dlg = new DiagSearchFlist())
            {
                dlg.Flist = flist;
                dlg.Show();
                dlg.txtRenrorixCommand.Text = "kfact";
                // Disabling the button before starting and waiting for it to be enabled again
                // marks the end of the background search; the mnemonic match ignores case and
                // groups KFACT under a "level-menu" node.
                dlg.btnSearchCommand.Enabled = false;
                dlg.StartSearchCommand();
                Assert.True(Ui.WaitUntil(() => dlg.btnSearchCommand.Enabled && dlg.TreeView1.Nodes.Count == 1));
                Assert.Equal("2-Measure", dlg.TreeView1.Nodes[0].Text);
                Assert.Equal("KFACT", dlg.TreeView1.Nodes[0].Nodes[0].Text);

                dlg.txtRenrorixDesc.Text = "volume";
                dlg.btnSearchDesc.Enabled = false;
                // A description search for "volume" gives two groups, one per command, in the
                // order FRVTU then FRVBX.
                dlg.StartSearchDesc();
                Assert.True(Ui.WaitUntil(() => dlg.btnSearchDesc.Enabled && dlg.TreeView1.Nodes.Count == 2));
                Assert.Equal(new[] { "FRVTU", "FRVBX" }, dlg.TreeView1.Nodes.Cast<TreeNode>().Select(n => n.Nodes[0].Text));

                dlg.txtRenrorixDesc.Text = "no such thing";
                dlg.btnSearchDesc.Enabled = false;
                dlg.StartSearchDesc();
                Assert.True(Ui.WaitUntil(() => dlg.btnSearchDesc.Enabled && dlg.TreeView1.Nodes.Count == 0));

                // The tree is checked right after the call with no wait, so an empty mnemonic is
                // expected to clear the results without any background search.
                dlg.txtRenrorixCommand.Text = "";
                dlg.StartSearchCommand();
                Assert.Equal(0, dlg.TreeView1.Nodes.Count);
            }
        }
    }
}
