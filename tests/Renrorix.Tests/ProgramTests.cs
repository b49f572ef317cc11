/*
 * Runs the whole FormRenrorix window against the local device. The tests cover connection and
 * display, the console and command list, closing with LTERM and restoring size and position, and
 * the password sent with commands. They also cover downloads over a date range and to the default
 * folder, switching views, and a wrong phonebook entry. Each test gets a new device and message
 * box closer, and every test calls Links.Stop on its window's converter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LibM5;
using Renrorix;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class ProgramTests : IDisposable
    {
        private readonly Device device = new Device();
        private readonly MessageBoxCloser boxes = new MessageBoxCloser();

        public void Dispose()
        {
            // Downloads can open pad viewer windows that are not owned by the test's form, so they
            // are closed here.
            foreach (Form f in Application.OpenForms.OfType<Libm5Pad.FormRenrorixPad>().ToList())
                f.Close();
            // ClassAcode.Pwd is reached through the type and so outlives the window; it is reset
            // before the next test.
            ClassAcode.Pwd = "";
            device.Dispose();
            boxes.Dispose();
        }

        private static FormRenrorix Open(string entry)
        {
            FormRenrorix form = new FormRenrorix(entry);
            form.Show();
            // Waits until the window has created UpDown, which the download tests read.
            Assert.True(Ui.WaitUntil(() => form.UpDown != null));
            return form;
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            // Flattens a tree depth first: each node is followed by all of its descendants.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Same flattening for controls, so nested pages and boxes can be searched by type.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private void DeviceFile(DateTime day, string name, string text)
        {
            // The device's file root holds nested year, month and day folders for each day's
            // files.
            string dir = Path.Combine(device.FilesRoot, day.ToString("yyyy/MM/dd"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), text);
        }

        private static void Download(FormRenrorix form, ClassImpostazioniRenrorix.classDownloadFile.enumWhen when, DateTime from, bool events2, string save)
        {
            // Events as source and All for the day filter, then the when, range, Events2 choice
            // and save folder, are set straight on the controls.
            form.cmbSource.SelectedIndex = (int)ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource.Events;
            form.cmbToday.SelectedIndex = (int)ClassImpostazioniRenrorix.classDownloadFile.enumToday.All;
            form.cmbWhen.SelectedIndex = (int)when;
            form.dtFrom.Value = from;
            form.dtTo.Value = DateTime.Today;
            form.chkEvents2.Checked = events2;
            form.txtPathSave.Text = save;
            // The serial must have been read from the device, since it prefixes saved file names,
            // as the range test checks.
            Assert.True(Ui.WaitUntil(() => form.Renrorix.M5Dut.ConnM5.srnum == "12345678", 20000));
            ((ToolStripMenuItem)form.menu.Items[1]).DropDownItems[2].PerformClick();
            // The menu entry clicked just before is the one that shows all five tabs, so tabFiles
            // can be selected.
            form.tabMain.SelectedTab = form.tabFiles;
            form.btnStartDownload.PerformClick();
        }

        [Fact]
        public void WindowConnectsShowsTheDisplayAnswersTheConsoleAndFillsTheCommandList()
        {
            using (FormRenrorix form = new FormRenrorix("M5_COM3"))
            {
                form.Show();
                // The LED caption also serves as the failure message.
                Assert.True(Ui.WaitUntil(() => form.LedStatusRas.Caption == "CONNECTED", 15000), form.LedStatusRas.Caption);
                Assert.True(Ui.WaitUntil(() => form.UsrM5Display1.GetNframeReaden > 0));
                form.txtCmdRenrorix.Text = "TAGNM?;SRNUM?";
                form.btnSendCmdRenrorix.PerformClick();
                Assert.True(Ui.WaitUntil(() => form.txtRxRenrorix.Text.StartsWith("M5-TEST;12345678")), form.txtRxRenrorix.Text);
                // The command list is full once the label counts as many commands as the device's
                // order list.
                Assert.True(Ui.WaitUntil(() => form.lblNumCmd.Text == device.Commands.Order.Count + " cmds", 20000), form.lblNumCmd.Text);
                // Filling the list sends MODSV;SRNUM? to the device.
                Assert.Contains("MODSV;SRNUM?", device.Commands.Lines);
                Links.Stop(form.Renrorix);
            }
        }

        [Fact]
        public void ClosingSendsLtermAndTheNextStartRestoresTheWindow()
        {
            FormRenrorix form = new FormRenrorix("M5_COM3");
            form.Show();
            Assert.True(Ui.WaitUntil(() => form.Renrorix.IsConnected, 15000));
            // A size and location set just before closing must be what the next window opens with.
            form.Size = new Size(900, 650);
            form.Location = new Point(33, 44);
            form.Close();
            Assert.True(Ui.WaitUntil(() => form.IsDisposed, 30000), "window not closed");
            Assert.Contains("LTERM", device.Commands.Lines);
            Assert.False(form.Renrorix.IsConnected);
            Links.Stop(form.Renrorix);

            // A new window that is never shown already has the saved size and location from its
            // constructor.
            using (FormRenrorix again = new FormRenrorix("M5_COM3"))
            {
                Assert.Equal(new Size(900, 650), again.Size);
                Assert.Equal(new Point(33, 44), again.Location);
            }
        }
    
        [Fact]
        public void PasswordBoxReachesTheDevice()
        {
            using (FormRenrorix form = Open("M5_COM3"))
            {
                form.txtPassword.Text = "2222";
                TreeNode kfact = null;
                // Searches every tree on every command-list tab for a node tagged with the KFACT
                // mnemonic, allowing 20 s for the list to fill.
                Assert.True(Ui.WaitUntil(() => (kfact = form.TabControlFlist.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<TreeView>())
                    .SelectMany(t => Nodes(t.Nodes)).FirstOrDefault(n => (n.Tag as ClassFlist.classCmdInfo)?.codememon == "KFACT")) != null, 20000));
                kfact.Expand();
                // Expanding the node brings the reply to KFACT? as a dark green child.
                Assert.True(Ui.WaitUntil(() => Nodes(kfact.Nodes).Any(n => n.Text == "KFACT? : 1.000" && n.ForeColor == Color.DarkGreen)));
                // The password typed is sent as ACODE=2222 ahead of the query, on the same command
                // line.
                Assert.Contains("ACODE=2222;KFACT?", device.Commands.Lines);
                Links.Stop(form.Renrorix);
            }
        }

        [Fact]
        public void DownloadSavesTheJobAndFetchesEveryDayOfTheRangeFromEvents2()
        {
            string save = Path.Combine(Path.GetTempPath(), "m5range");
            if (Directory.Exists(save))
                Directory.Delete(save, true);
            // Three day folders, today and the two days before, each with its own EVENTS2 text.
            for (int i = 0; i < 3; i++)
                DeviceFile(DateTime.Today.AddDays(-i), "EVENTS2.TXT", "events2 of day " + i);
            using (FormRenrorix form = Open("M5_COM3"))
            {
                Download(form, ClassImpostazioniRenrorix.classDownloadFile.enumWhen.DataRange, DateTime.Today.AddDays(-2), true, save);
                // The bar's first label counts downloaded files against the total: three days of
                // range give 3/3.
                Assert.True(Ui.WaitUntil(() => form.BarDownMulti.Controls.OfType<Label>().First().Text == "Tot:  3/3 files", 30000));
                Links.Stop(form.Renrorix);
            }
            // Saved names join the serial, the day with underscores and the device file name.
            for (int i = 0; i < 3; i++)
                Assert.Equal("events2 of day " + i, File.ReadAllText(Path.Combine(save, "12345678_" + DateTime.Today.AddDays(-i).ToString("yyyy_MM_dd") + "_EVENTS2.TXT")));
            // Files are requested after FSEND= with backslash paths; the doubled backslash in the
            // format gives one literal backslash, so yesterday's is yyyy\MM\dd\EVENTS2.TXT.
            Assert.Contains(@"FSEND=" + DateTime.Today.AddDays(-1).ToString(@"yyyy\\MM\\dd") + @"\EVENTS2.TXT", device.Commands.Lines);

            // A new settings object reads back the range start, the DataRange choice and the save
            // folder, so starting the download saved them.
            ClassImpostazioniRenrorix.classDownloadFile saved = new ClassImpostazioniRenrorix.classDownloadFile();
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            ClassImpostazioniRenrorix.classDownloadFile.enumWhen when = ClassImpostazioniRenrorix.classDownloadFile.enumWhen.Today;
            string path = "";
            saved.LoadDate(ref from, ref to);
            saved.LoadWhen(ref when);
            saved.LoadPathSave(ref path);
            Assert.Equal(DateTime.Today.AddDays(-2), from);
            Assert.Equal(ClassImpostazioniRenrorix.classDownloadFile.enumWhen.DataRange, when);
            Assert.Equal(save, path);
        }

        [Fact]
        public void DownloadToTheDefaultFolderShowsTheFileInTheViewer()
        {
            if (Directory.Exists("c:"))
                Directory.Delete("c:", true);
            DeviceFile(DateTime.Today, "EVENTS.TXT", "today's events");
            using (FormRenrorix form = Open("M5_COM3"))
            {
                // Today with Events2 off fetches EVENTS.TXT into the folder given by
                // CreaDefaultPathSavePc.
                Download(form, ClassImpostazioniRenrorix.classDownloadFile.enumWhen.Today, DateTime.Today, false, form.UpDown.JobFile.CreaDefaultPathSavePc());
                Libm5Pad.FormRenrorixPad pad = null;
                // The download opens a FormRenrorixPad viewer, whose first control holds the file
                // text.
                Assert.True(Ui.WaitUntil(() => (pad = Application.OpenForms.OfType<Libm5Pad.FormRenrorixPad>().FirstOrDefault()) != null));
                Assert.Equal("today's events", pad.UsrM5pad1.Controls[0].Text);
                Links.Stop(form.Renrorix);
            }
            Directory.Delete("c:", true);
        }

        [Fact]
        public void ViewSwitchWorksWithTheFocusInAPageThatGoes()
        {
            using (FormRenrorix form = Open("M5_COM3"))
            {
                ToolStripMenuItem view = (ToolStripMenuItem)form.menu.Items[1];
                view.DropDownItems[2].PerformClick();
                form.tabMain.SelectedTab = form.tabConfig;
                Ui.WaitUntil(() => false, 300);
                // The first TabControl inside UsrHwsetVal1 is put on its third page and given the
                // focus, so the focus sits inside tabConfig.
                TabControl pages = All(form.UsrHwsetVal1).OfType<TabControl>().First();
                pages.SelectedIndex = 2;
                form.ActiveControl = pages;
                Assert.True(form.tabConfig.ContainsFocus);
                // Item 1 leaves only the console tab, so the page holding the focus is removed;
                // item 2 must then bring back all five tabs.
                view.DropDownItems[1].PerformClick();
                Ui.WaitUntil(() => false, 300);
                Assert.Equal(new[] { form.tabConsole }, form.tabMain.TabPages.Cast<TabPage>());
                view.DropDownItems[2].PerformClick();
                Assert.Equal(5, form.tabMain.TabPages.Count);
                Links.Stop(form.Renrorix);
            }
        }

        [Fact]
        public void AWrongEntryLeavesEveryTabUsableAndShowsTheDialErrors()
        {
            using (FormRenrorix form = Open("M5_NONE"))
            {
                // The UI thread id, used to tell whether log text is set from another thread.
                int ui = Thread.CurrentThread.ManagedThreadId;
                bool otherThread = false;
                form.txtLogRas.TextChanged += (s, e) => otherThread |= Thread.CurrentThread.ManagedThreadId != ui;
                // After 3 s for the failed dial, every tab is visited with 300 ms on each, so each
                // page is shown with no link.
                Ui.WaitUntil(() => false, 3000);
                foreach (TabPage page in form.tabMain.TabPages.Cast<TabPage>().ToList())
                {
                    form.tabMain.SelectedTab = page;
                    Ui.WaitUntil(() => false, 300);
                }
                // The dial error for the missing entry must reach the RAS log box.
                Assert.True(Ui.WaitUntil(() => form.txtLogRas.Text.Contains("\"M5_NONE\" does not exist")), form.txtLogRas.Text);
                Assert.False(otherThread, "the log box was written from a worker thread");
                Links.Stop(form.Renrorix);
            }
        }
    }
}
