/*
 * Tests of LibCtrl and LibM5 helpers that run without a device: splitting and searching command
 * text, colours and transfer ends by reply code, access-code handling, number parsing, job file
 * naming, and loading a command list file into a tree. Several tests change static state
 * (ClassAcode.Pwd, ClassFlist.lastFlist, ClassFiltroFlist.Tipo.L2, the Flist folder) and put it
 * back in finally blocks, so a failing assert still leaves the next test the state it expects.
 */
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
    /// <summary>
    /// Sharing the "device" collection with CommandsTests makes xUnit run the two classes one after
    /// the other rather than in parallel, which keeps their changes to the same static state from
    /// overlapping.
    /// </summary>
    [Collection("device")]
    public class CommandRulesTests
    {
        [Fact]
        public void SplitKeepsCommandValueAndCommentAndTheFirstEqualsOnly()
        {
            // Quoted text is not split, so the ';' inside 'a;b' stays in the second entry; only
            // the first '=' separates command from value (A and "B=C"); text after ':' becomes the
            // comment.
            var l = ClassSplitRenrorix.Split("A=B=C;TAGNM=X:'a;b';MODSV");
            Assert.Equal(3, l.Count);
            Assert.Equal(("A", "B=C"), (l[0].Cmd, l[0].Value));
            Assert.Equal(("TAGNM", "X", "'a;b'"), (l[1].Cmd, l[1].Value, l[1].Comment));
            Assert.Equal("MODSV", l[2].Cmd);
            // A trailing ';' still yields an empty last element: "A;B;" gives A, B and "".
            Assert.Equal(new[] { "A", "B", "" }, ClassSplitRenrorix.SplitCmd("A;B;"));
        }

        [Fact]
        public void CflstSplitsLinesAndSearchCmdFindsTheValue()
        {
            // The literal "[0D][0A]" markers and the blank line are dropped, leaving two lines.
            var lines = ClassRENRORIX.CFLST("Freq=12=3[0D][0A]\r\n\r\nUnit=m3/h\r\n");
            Assert.Equal(new[] { "Freq=12=3", "Unit=m3/h" }, lines);
            // The lookup ignores case ("freq" finds "Freq") and returns only the text up to the
            // next '=', so "Freq=12=3" gives "12"; an absent command gives null.
            Assert.Equal("12", ClassRENRORIX.SearchCmd("freq", lines));
            Assert.Null(ClassRENRORIX.SearchCmd("none", lines));
        }

        [Fact]
        public void ErrorCodesGiveColourBandsAndTransferEnds()
        {
            // One code from each band the test expects: 5 and 226 green, 103 red, 206 dark red,
            // 300 black.
            Assert.Equal(Color.Green, ClassRenrorixError.ColorError(5));
            Assert.Equal(Color.Red, ClassRenrorixError.ColorError(103));
            Assert.Equal(Color.DarkRed, ClassRenrorixError.ColorError(206));
            Assert.Equal(Color.Green, ClassRenrorixError.ColorError(226));
            Assert.Equal(Color.Black, ClassRenrorixError.ColorError(300));
            // The code is read after the "place," prefix, so "1,103:..." colours like code 103;
            // text with no code, such as "M5-TEST", is blue.
            Assert.Equal(Color.Red, ClassRenrorixError.TextColorError("1,103:MCPI ACCESS LEVEL NOT VALID"));
            Assert.Equal(Color.Blue, ClassRenrorixError.TextColorError("M5-TEST"));
            bool done = false;
            Assert.True(ClassRenrorixError.IsFT_finish("2,226:FT TRANSFER COMPLETE", ref done));
            Assert.True(done);
            done = false;
            Assert.True(ClassRenrorixError.IsFT_finish("1,206:FT TRANSFER ABORTED", ref done));
            Assert.False(done);
            Assert.False(ClassRenrorixError.IsFT_finish("1,150:FT DOWNLOADING", ref done));
        }

        [Fact]
        public void AcodeIsPrependedOnlyForLevelledCommandsAndItsOkIsStripped()
        {
            // A two-command list, KFACT at level "2" and TAGNM at "All", is swapped in for the
            // static ClassFlist.lastFlist that the expectations below depend on; the previous list
            // is restored in finally.
            ClassFlist f = new ClassFlist(new ClassFlist.classDataRefreshFlist());
            f.sortList.Add(new ClassFlist.DataRENRORIX { CodiceMnemonicoSenzaPar = "KFACT", LivelloAccessoStr = "2" });
            f.sortList.Add(new ClassFlist.DataRENRORIX { CodiceMnemonicoSenzaPar = "TAGNM", LivelloAccessoStr = "All" });
            ClassFlist previous = ClassFlist.lastFlist;
            ClassFlist.lastFlist = f;
            try
            {
                ClassAcode.Pwd = "2222";
                // With password 2222, a batch holding a levelled command gets "ACODE=2222;" in
                // front; a batch of only "All" commands is left as is, as is one that already
                // starts with ACODE; password "0" adds nothing.
                Assert.Equal("ACODE=2222;TAGNM?;KFACT?", ClassAcode.AccodaPwdIfNoL0("TAGNM?;KFACT?"));
                Assert.Equal("TAGNM?", ClassAcode.AccodaPwdIfNoL0("TAGNM?"));
                Assert.Equal("ACODE=1;KFACT?", ClassAcode.AccodaPwdIfNoL0("ACODE=1;KFACT?"));
                ClassAcode.Pwd = "0";
                Assert.Equal("KFACT?", ClassAcode.AccodaPwdIfNoL0("KFACT?"));
                // When the sent text starts with ACODE, the first reply (the ACODE answer
                // "1,0:OK") is removed, leaving "2,0:OK"; without ACODE both replies are kept.
                Assert.Equal("2,0:OK", ClassAcode.TogliRxOkAcode("ACODE=2222;KFACT=2", "1,0:OK;2,0:OK"));
                Assert.Equal("1,0:OK;2,0:OK", ClassAcode.TogliRxOkAcode("KFACT=2", "1,0:OK;2,0:OK"));
            }
            finally
            {
                // Resetting to "" matches the empty password the CommandsTests constructor sets,
                // so later tests start without an access code.
                ClassAcode.Pwd = "";
                ClassFlist.lastFlist = previous;
            }
        }

        [Fact]
        public void NumbersParseWithEitherDecimalSeparatorAndDiagfBuildsItsCommand()
        {
            // Comma and dot both work as the decimal separator; text that is not a number gives
            // NaN.
            Assert.Equal(1.25, ClassConvertToDuble.ToDouble("1,25"));
            Assert.Equal(1.25, ClassConvertToDuble.ToDouble("1.25"));
            Assert.True(double.IsNaN(ClassConvertToDuble.ToDouble("x")));
            Assert.Equal("DIAGF=16", ClassDiagf.CreateCommand(ClassDiagf.enumDiagf.FORCE_OUT1_ON));
            Assert.Equal("DIAGF=0", ClassDiagf.CreateCommand(ClassDiagf.enumDiagf.NORMAL_WORKING));
        }

        [Fact]
        public void JobFileNamesCommandsAndDestinations()
        {
            // Events, Today and Last give the RL form "RLEVT"; the second argument true switches
            // to the EV2 file, and AppendFile is true because Last fetches only the new part of
            // the file.
            ClassJobFile job = new ClassJobFile();
            job.TipoSource = ClassJobFile.enumSource.Events;
            job.TipoDays = ClassJobFile.enumTipoDays.Today;
            job.TipoToday = ClassJobFile.enumTipoToday.Last;
            Assert.Equal("RLEVT", job.CreaCmdNomeFileDownload(0, false));
            Assert.Equal("RLEV2", job.CreaCmdNomeFileDownload(0, true));
            Assert.True(job.AppendFile());
            // Switching to All gives the RA form and AppendFile false, since the whole file comes
            // again.
            job.TipoSource = ClassJobFile.enumSource.SensorVerify;
            job.TipoToday = ClassJobFile.enumTipoToday.All;
            Assert.Equal("RASVD", job.CreaCmdNomeFileDownload(0, false));
            Assert.False(job.AppendFile());
            DateTime d = new DateTime(2026, 5, 7);
            // The source name follows the yyyy\MM\dd\ layout plus the file name, the same layout
            // FileServer.TodayFile builds; the destination joins the folder exactly as given,
            // mixed separators included, with serial, date parts and file name joined by
            // underscores.
            Assert.Equal(@"2026\05\07\STESTLOG.CSV", job.CreaNomeFileSource("", "1", d, false));
            Assert.Equal(@"/save\SN1_2026_05_07_STESTLOG.CSV", job.CreaPathNomeFileDest("", @"/save\", "SN1", d, false));
            // A custom path turns the command into FSEND= followed by CustomConvPath unchanged.
            job.TipoSource = ClassJobFile.enumSource.CustomPath;
            job.CustomConvPath = @"LOG\X.TXT";
            Assert.Equal(@"FSEND=LOG\X.TXT", job.CreaCmdNomeFileDownload(0, false));
        }

        [Fact]
        public void FlistLinesAreParsedAndTheLevelFilterHidesCommands()
        {
            // The Flist folder under the root folder is wiped and filled with one list file, so
            // the load reads only these three lines.
            string dir = Path.Combine(ClassImpostazioniRenrorix.GetRootFolder(), "Flist");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // The third line has far fewer fields than the other two; the test expects only the
            // two full lines to be counted, so "2 cmds".
            File.WriteAllText(Path.Combine(dir, "Flist_TEST.txt"),
                "1,TAGNM,0,00,[READ|WRITE],1,[System],Tag,Tag name,Free text\r\n" +
                "2,KFACT,02,00,[READ|WRITE|RANGE],2,[Measure],K factor,Calibration factor,Factor\r\n" +
                "3,SHORT,0,00,[READ]\r\n");
            Form form = new Form();
            TabControl tabs = new TabControl();
            form.Controls.Add(tabs);
            form.Show();
            Label count = new Label();
            ClassFlist f = new ClassFlist(new ClassFlist.classDataRefreshFlist { TabControlFlist = tabs, lblNumCmd = count, Imagelist1 = new ImageList() });
            f.SetTipo(ClassFlist.enumTipo.Alphabetical);
            // Turning off the level-2 filter hides KFACT (level "02") from the tree while TAGNM
            // (level 0) stays; L2 is set back to true in finally.
            ClassFiltroFlist.Tipo.L2 = false;
            try
            {
                bool done = false;
                f.ReadFinish += () => done = true;
                // thLoadFlist runs on a pool thread and raises ReadFinish at the end; the handler
                // attached just before sets done, which the test waits for.
                ThreadPool.QueueUserWorkItem(f.thLoadFlist);
                Assert.True(Ui.WaitUntil(() => done));
                Assert.Equal("2 cmds", count.Text);
                ClassFlist.DataRENRORIX k = f.SearchRenrorixCommand("KFACT");
                // The hex level "02" also appears as the string "2" and the number 2, and the
                // bracketed "[Measure]" field becomes the menu name without brackets.
                Assert.Equal(("02", "2", 2, "Measure"), (k.LivelloAccessoHex, k.LivelloAccessoStr, k.LivelloAccessoInt, k.nomeMenu));
                // Collects the texts of the top-level nodes of every TreeView on every tab page.
                string[] shown = tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<TreeView>()).SelectMany(t => t.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToArray();
                Assert.Contains(shown, s => s.Contains("Tag name"));
                Assert.DoesNotContain(shown, s => s.Contains("Calibration"));
            }
            finally
            {
                ClassFiltroFlist.Tipo.L2 = true;
                form.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
