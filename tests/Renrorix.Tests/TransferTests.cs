/*
 * Drives downloads, an upload and buffer polling through ClassUpDownLoad and ClassBuffM5 against
 * the device that Connected supplies. Files placed under the device's FilesRoot are what a
 * download fetches, and Commands.Lines records the command strings the device received. Each test
 * gets an emptied save folder and loose WinForms controls for the transfer code to update.
 * Transfers finish later, so Download and the checks poll with Ui.WaitUntil, which also pumps
 * messages. Dispose closes any pad windows a download opened, then disposes the link. The "device"
 * collection keeps these tests from running alongside UpdateTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibCtrl;
using LibM5;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class TransferTests : IDisposable
    {
        /// <summary>
        /// link provides the form that ClassUpDownLoad and the multi-file bar are attached to, and
        /// it is disposed in Dispose.
        /// </summary>
        private readonly Connected link = new Connected();
        private readonly ClassUpDownLoad updown;
        private readonly string save = Path.Combine(Path.GetTempPath(), "m5data_test");
        private readonly SPB.SmoothProgressBar bar = new SPB.SmoothProgressBar();
        private readonly Label lblBar = new Label(), lblFtsta = new Label(), lblBytes = new Label();
        private readonly ClassLedCircle led = new ClassLedCircle();
        /// <summary>
        /// btnStop doubles as the end-of-transfer signal: the tests enable it before starting and
        /// wait for the code under test to disable it.
        /// </summary>
        private readonly Button btnDown = new Button(), btnUp = new Button(), btnStop = new Button(), btnSelect = new Button();
        private readonly usrBarDownMulti multi = new usrBarDownMulti();

        public TransferTests()
        {
            updown = new ClassUpDownLoad(link.Conv.M5Dut, link.Form);
            // Deleting and recreating the folder means any file found in it afterwards was written
            // during this test.
            if (Directory.Exists(save))
                Directory.Delete(save, true);
            Directory.CreateDirectory(save);
            updown.JobFile.PathSavePc = save;
            link.Form.Controls.Add(multi);
        }

        public void Dispose()
        {
            // ToList copies the matching forms first, because closing a form while enumerating
            // OpenForms would change the collection being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is Libm5Pad.FormRenrorixPad).ToList())
                f.Close();
            link.Dispose();
        }

        private byte[] DeviceFile(string devicePath, int size)
        {
            // Text lines of 40 characters: 39 letters and a line feed.
            byte[] data = Enumerable.Range(0, size).Select(i => i % 40 == 39 ? (byte)'\n' : (byte)('A' + i % 40 % 26)).ToArray();
            // Backslashes become slashes so the device path maps to folders under FilesRoot. For
            // example, bytes 0 to 38 are 'A' to 'Z' followed by 'A' to 'M', byte 39 is '\n', and
            // the pattern then repeats.
            string path = Path.Combine(link.Device.FilesRoot, devicePath.Replace('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return data;
        }

        private void Download()
        {
            btnStop.Enabled = true;
            // The "12345678" string ends up at the start of each saved file name, as the
            // destination checks below show.
            updown.StartDownloadFiles(bar, lblBar, led, btnDown, btnUp, btnStop, btnSelect, lblFtsta, "12345678", multi, false, lblBytes);
            // Allows up to 30 s for the code under test to disable btnStop.
            Assert.True(Ui.WaitUntil(() => !btnStop.Enabled, 30000), "download did not end");
        }

        [Fact]
        public void DownloadOfTodaysEventsSavesTheDeviceBytesAndOpensTheText()
        {
            DateTime today = DateTime.Now;
            // Today's file sits in a yyyy/MM/dd folder on the device; locally it is saved as
            // 12345678_yyyy_MM_dd_EVENTS.TXT.
            byte[] data = DeviceFile(today.ToString("yyyy/MM/dd") + "/EVENTS.TXT", 5000);
            updown.JobFile.TipoSource = ClassJobFile.enumSource.Events;
            updown.JobFile.TipoDays = ClassJobFile.enumTipoDays.Today;
            updown.JobFile.TipoToday = ClassJobFile.enumTipoToday.All;
            updown.JobFile.dateTo = today;
            Download();
            string dest = Path.Combine(save, "12345678_" + today.ToString("yyyy_MM_dd") + "_EVENTS.TXT");
            Assert.Equal(data, File.ReadAllBytes(dest));
            Assert.Contains("RAEVT", link.Device.Commands.Lines);
            Libm5Pad.FormRenrorixPad pad = null;
            Assert.True(Ui.WaitUntil(() => (pad = Application.OpenForms.OfType<Libm5Pad.FormRenrorixPad>().FirstOrDefault()) != null));
            // The downloaded text is opened in a pad window, and its first control shows the text
            // starting with the pattern's first letters.
            Assert.StartsWith("ABCDEFG", pad.UsrM5pad1.Controls[0].Text);
        }

        [Fact]
        public void DownloadOfSeveralFilesByDateAndAMissingOne()
        {
            ClassJobFile job = updown.JobFile;
            job.TipoSource = ClassJobFile.enumSource.Datalogger;
            job.TipoDays = ClassJobFile.enumTipoDays.Range;
            DateTime[] days = { new DateTime(2026, 3, 1), new DateTime(2026, 3, 2), new DateTime(2026, 3, 3) };
            byte[] first = DeviceFile("2026/03/01/DATA_LOG.CSV", 1200);
            byte[] second = DeviceFile("2026/03/02/DATA_LOG.CSV", 300);
            // Builds three parallel lists with one entry per day, and index i ties each source
            // name, destination path and command together.
            for (int i = 0; i < days.Length; i++)
            {
                job.listFilesSource.Add(job.CreaNomeFileSource("", "", days[i], false));
                job.listFilesDest.Add(job.CreaPathNomeFileDest("", save, ClassJobFile.SrnumStr, days[i], false));
                job.listCmdRenrorix.Add(job.CreaCmdNomeFileDownload(i, false));
            }
            // The command names the device file with backslashes, here the second day's file.
            Assert.Equal(@"FSEND=2026\03\02\DATA_LOG.CSV", job.listCmdRenrorix[1]);
            Download();
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(save, "12345678_2026_03_01_DATA_LOG.CSV")));
            Assert.Equal(second, File.ReadAllBytes(Path.Combine(save, "12345678_2026_03_02_DATA_LOG.CSV")));
            // No file exists for the third day, so nothing is saved for it, the status label
            // reports FT FILE OPEN ERR and the multi bar counts 2 of 3.
            Assert.False(File.Exists(Path.Combine(save, "12345678_2026_03_03_DATA_LOG.CSV")));
            Assert.Contains("FT FILE OPEN ERR", lblFtsta.Text);
            Assert.Equal("Tot:  2/3 files", multi.Controls.OfType<Label>().First().Text);
        }

        [Fact]
        public void UploadSendsTheFileAndRefusesANameThatIsNot83()
        {
            string file = Path.Combine(save, "UPTEST.BIN");
            // 7000 bytes that cycle through 0 to 255.
            byte[] data = Enumerable.Range(0, 7000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, data);
            btnStop.Enabled = true;
            // A true return only means the upload started, so the stored copy is polled until its
            // bytes match.
            Assert.True(updown.StartUpLoadFile(file, bar, lblBar, led, btnUp, btnDown, btnStop, btnSelect, false, lblBytes));
            string stored = Path.Combine(link.Device.FilesRoot, "UPTEST.BIN");
            Assert.True(Ui.WaitUntil(() => File.Exists(stored) && File.ReadAllBytes(stored).SequenceEqual(data)));
            Assert.Contains("FRCVE=UPTEST.BIN", link.Device.Commands.Lines);

            string longName = Path.Combine(save, "LONGNAME123.BIN");
            File.WriteAllBytes(longName, data);
            // An 11-character base name fails the 8.3 check: the call returns false, the LED
            // caption shows the error and nothing reaches the device.
            Assert.False(updown.StartUpLoadFile(longName, bar, lblBar, led, btnUp, btnDown, btnStop, btnSelect, false, lblBytes));
            Assert.Equal("File name length error!", led.Caption);
            Assert.False(File.Exists(Path.Combine(link.Device.FilesRoot, "LONGNAME123.BIN")));
        }

        [Fact]
        public void BufferPollsTheDeviceAndSavesTheSamplesAsCsv()
        {
            ClassBuffM5 buff = link.Conv.M5Dut.M5buff;
            Button start = new Button(), stop = new Button();
            buff.StartNewBuff(start, stop, false);
            // Waits until the device has received the poll command string at least four times.
            Assert.True(Ui.WaitUntil(() => link.Device.Commands.Lines.Count(l => l.StartsWith("FRVTU?;SEQNB=1;MBUFF?")) >= 4));
            buff.StopBuffAnWait(5000);
            Assert.Contains("MBRMD=0", link.Device.Commands.Lines);
            // The returned string is checked for "Error" before being used as the CSV path.
            string csv = buff.SaveBuff(ClassBuffM5.EnumImp.Libra, "report.txt", "VSP1", new Label());
            Assert.DoesNotContain("Error", csv);
            string[] rows = File.ReadAllLines(csv);
            // The CSV's folder is deleted right after reading, before the asserts, so a failing
            // assert leaves no output behind.
            Directory.Delete(Path.GetDirectoryName(csv.Replace('\\', '/')), true);
            // The header holds the sample counter, the time step in ms, and then the polled
            // command string.
            Assert.Equal("n Tx;dt [ms];FRVTU?;SEQNB=1;MBUFF?;SEQNB=2;MBUFF?;SEQNB=3;MBUFF?;FRVBX?;MBRMD=0:'1'", rows[0]);
            Assert.True(rows.Length >= 3);
            string[] fields = rows[1].Split(';');
            Assert.Equal("3", fields[0]);
            Assert.Equal("2,0:OK", fields[3]);
            Assert.StartsWith("04,", fields[4]);
            // The fifth field differs between the first two rows, so the rows are not copies of
            // one sample.
            Assert.NotEqual(rows[1].Split(';')[4], rows[2].Split(';')[4]);
        }
    }
}
