using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibCtrl;
using LibDownloadRenrorix;
using LibPaths;
using Microsoft.CSharp;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// www is the served root, and server is its sw_update/Renrorix subfolder, which holds an
        /// FTDI folder for the driver manifest.
        /// </summary>
        private readonly string www = Path.Combine(Path.GetTempPath(), "renrorix_www");
        private readonly string server;
        private readonly string download = ClassPATH.GetPathDownload();
        private Process http;

        public UpdateTests()
        {
            if (Directory.Exists(www)) Directory.Delete(www, true);
            server = Path.Combine(www, "sw_update", "Renrorix");
            Directory.CreateDirectory(Path.Combine(server, "FTDI"));
            // The download folder is emptied so that any file found there afterwards came from the
            // update.
            if (Directory.Exists(download)) Directory.Delete(download, true);
            Directory.CreateDirectory(download);
        }

        public void Dispose()
        {
            StopServer();
            Directory.Delete(www, true);
        }

        // The update host: a static HTTP server on 127.0.0.1:80 over the folder.
        private void StartServer()
        {
            http = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 80 --directory " + www) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Readiness is tested by opening a TCP connection to port 80, retried for up to 10 s.
            Assert.True(Ui.WaitUntil(() => { try { using (new System.Net.Sockets.TcpClient("127.0.0.1", 80)) return true; } catch { return false; } }, 10000));
        }

        private void StopServer()
        {
            // Kills the server and waits for it to exit, so port 80 is free for the next test;
            // does nothing when no server was started or it has already exited.
            if (http != null && !http.HasExited) { http.Kill(); http.WaitForExit(); }
        }

        /// <summary>
        /// A small assembly whose product version is version.
        /// </summary>
        internal static void Assembly(string path, string version, string body = "")
        {
            // Compiles a library at path with its assembly, file and informational versions all
            // set to version. FileVersionInfo.ProductVersion reads the informational one. body
            // adds members, so two builds with the same version still differ in bytes.
            CompilerParameters p = new CompilerParameters { OutputAssembly = path, GenerateExecutable = false };
            CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(p,
                "[assembly: System.Reflection.AssemblyVersion(\"" + version + "\")][assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")]" +
                "[assembly: System.Reflection.AssemblyInformationalVersion(\"" + version + "\")] public class C { " + body + " }");
            Assert.False(r.Errors.HasErrors);
        }

        [Fact]
        public void ManifestsListTheFolderButNotThemselvesAndLoadBack()
        {
            Assembly(Path.Combine(server, "App.dll"), "2.0.0.1");
            File.WriteAllText(Path.Combine(server, "notes.txt"), "hello");
            Assert.True(ClassManifest.CreaManifestRenrorixFtdi(server, ClassManifest.enumTipo.Renrorix, null));
            Assert.True(ClassManifest.CreaManifestRenrorixFtdi(server, ClassManifest.enumTipo.Ftdi, null));
            // The Ftdi manifest is built twice to show that a second run lists neither
            // ManifestFtdi.ini nor ManifestRenrorix.ini, only App.dll and notes.txt.
            Assert.True(ClassManifest.CreaManifestRenrorixFtdi(server, ClassManifest.enumTipo.Ftdi, null));
            string[] lines = File.ReadAllLines(Path.Combine(server, "ManifestFtdi.ini"));
            Assert.Equal(new[] { "App.dll", "notes.txt" }, lines.Select(l => l.Split(';')[0]).OrderBy(n => n));
            string app = lines.First(l => l.StartsWith("App.dll;"));
            DateTime utc = File.GetLastWriteTimeUtc(Path.Combine(server, "App.dll"));
            // Each line holds the name, the UTC last-write time as dd/MM/yyyy_HH:mm:ss, the size
            // followed by " bytes", then a space and the product version.
            Assert.Equal("App.dll;" + utc.ToString("dd/MM/yyyy_HH:mm:ss") + ";" + new FileInfo(Path.Combine(server, "App.dll")).Length + " bytes; 2.0.0.1", app);

            List<ClassManifest.classDataManifest> list = new List<ClassManifest.classDataManifest>();
            // Loading sets pathDest to the folder passed in and pathSource to the configured
            // Renrorix HTTP path, and sizeByte is 5, the length of "hello".
            Assert.True(ClassManifest.LoadManifestRenrorix("/dest", Path.Combine(server, "ManifestRenrorix.ini"), ref list));
            ClassManifest.classDataManifest notes = list.Single(d => d.nomefileSource == "notes.txt");
            Assert.Equal(5, notes.sizeByte);
            Assert.Equal("/dest", notes.pathDest);
            Assert.Equal(ClassHTTP.ConnParams.HttpPath_Renrorix, notes.pathSource);
        }

        [Fact]
        public void UpdateDownloadsEveryListedFileAndReportsWhenTheServerIsDown()
        {
            Assembly(Path.Combine(server, "App.dll"), "2.0.0.1");
            File.WriteAllText(Path.Combine(server, "notes.txt"), string.Join("\n", Enumerable.Range(0, 3000)));
            File.WriteAllText(Path.Combine(server, "UpdateRenrorix.exe"), "updater");
            File.WriteAllText(Path.Combine(server, "FTDI", "ftdibus.inf"), "driver");
            ClassManifest.CreaManifestRenrorixFtdi(server, ClassManifest.enumTipo.Renrorix, null);
            // The FTDI manifest is built over the FTDI subfolder, so it lists only the driver
            // file.
            ClassManifest.CreaManifestRenrorixFtdi(Path.Combine(server, "FTDI"), ClassManifest.enumTipo.Ftdi, null);
            StartServer();

            ClassUpdate update = new ClassUpdate(download);
            int total = -1, done = -1;
            // The handler receives the count of listed files and the count actually downloaded
            // once the list has been processed.
            update.DownLoadFilesListFinish += (n, d) => { total = n; done = d; };
            using (DialogUpdate dlg = new DialogUpdate(update))
            {
                dlg.Show();
                Assert.True(Ui.WaitUntil(() => total >= 0, 20000));
                // Reports 4 of 4. The files compared afterwards include the Renrorix manifest, and
                // the driver lands in an FTDI subfolder of the download folder.
                Assert.Equal((4, 4), (total, done));
                Assert.True(Ui.WaitUntil(() => dlg.btnCancel.Text == "Close"));
                Assert.Equal("Update downloaded: 4 files.", dlg.lblResult.Text);
                Assert.Equal("100.0 %", dlg.lblPerc.Text);
            }
            foreach (string f in new[] { "App.dll", "notes.txt", "UpdateRenrorix.exe", "ManifestRenrorix.ini" })
                Assert.Equal(File.ReadAllBytes(Path.Combine(server, f)), File.ReadAllBytes(Path.Combine(download, f)));
            Assert.Equal("driver", File.ReadAllText(Path.Combine(download, "FTDI", "ftdibus.inf")));

            // A second run with the server stopped and the driver file removed: a message box
            // whose caption contains DownloadManifest appears and is closed by MessageBoxCloser,
            // and fewer files are reported done than listed.
            StopServer();
            File.Delete(Path.Combine(download, "FTDI", "ftdibus.inf"));
            total = done = -1;
            using (MessageBoxCloser boxes = new MessageBoxCloser())
            {
                update.StartDownLoadFilesInManifestList(true, true, null, null, null, null, null, null);
                Assert.True(Ui.WaitUntil(() => total >= 0, 60000));
                Assert.True(boxes.Saw("DownloadManifest"));
            }
            Assert.True(done < total, done + "/" + total);
        }

        [Fact]
        public void ApplyCopiesMissingAndOlderFilesOnly()
        {
            // The install folder is the last Renrorix path; names lists every file the test may
            // create there, and the finally block deletes them.
            string install = ClassPATH.GetLastPathRenrorix();
            string[] names = { "UpdTestA.dll", "UpdTestB.dll", "UpdTestC.dll", "UpdTestD.txt", "UpdTestE.dll", "UpdateRenrorix.exe" };
            try
            {
                Assembly(Path.Combine(download, "UpdTestA.dll"), "2.0.0.0");
                Assembly(Path.Combine(download, "UpdTestB.dll"), "2.0.0.0");
                Assembly(Path.Combine(download, "UpdTestC.dll"), "2.0.0.0");
                Assembly(Path.Combine(download, "UpdTestE.dll"), "2.0.0.0");
                File.WriteAllText(Path.Combine(download, "UpdTestD.txt"), "new");
                File.WriteAllText(Path.Combine(download, "UpdateRenrorix.exe"), "updater");
                Assert.True(ClassManifest.CreaManifestRenrorixFtdi(download, ClassManifest.enumTipo.Renrorix, null));
                File.WriteAllText(Path.Combine(download, "ManifestFtdi.ini"), "ftdibus.inf;01/01/2026_00:00:00;6 bytes; \r\n");
                Assembly(Path.Combine(install, "UpdTestA.dll"), "1.0.0.0");
                Assembly(Path.Combine(install, "UpdTestB.dll"), "2.0.0.0", "public int installed;");
                Assembly(Path.Combine(install, "UpdTestC.dll"), "3.0.0.0");
                File.WriteAllText(Path.Combine(install, "UpdTestE.dll"), "no version resource");
                byte[] b = File.ReadAllBytes(Path.Combine(install, "UpdTestB.dll"));
                byte[] c = File.ReadAllBytes(Path.Combine(install, "UpdTestC.dll"));

                ClassAggiornTelraren apply = new ClassAggiornTelraren();
                TextBox log = new TextBox();
                string version = "";
                Assert.True(apply.IsAlmenoUnFileDaAggiornare(log, ref version));
                // Only A (older), D (missing) and E (no version in the installed copy) are
                // selected; B, C and the updater are left out.
                Assert.Equal(new[] { "UpdTestA.dll", "UpdTestD.txt", "UpdTestE.dll" }, apply.ListaFileSourceManifestRenrorix.Select(f => f.nomefile).OrderBy(n => n));
                Assert.True(apply.CopyFilesFromListManifest(log, new SPB.SmoothProgressBar(), new Label()));

                Assert.Equal("2.0.0.0", FileVersionInfo.GetVersionInfo(Path.Combine(install, "UpdTestA.dll")).ProductVersion);
                // B and C keep their installed bytes, and neither the updater nor the FTDI file is
                // copied into the install folder.
                Assert.Equal(b, File.ReadAllBytes(Path.Combine(install, "UpdTestB.dll")));
                Assert.Equal(c, File.ReadAllBytes(Path.Combine(install, "UpdTestC.dll")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(install, "UpdTestD.txt")));
                Assert.False(File.Exists(Path.Combine(install, "UpdateRenrorix.exe")));
                Assert.False(File.Exists(Path.Combine(install, "ftdibus.inf")));
            }
            finally
            {
                foreach (string n in names)
                    File.Delete(Path.Combine(install, n));
            }
        }

        [Fact]
        public void VersionsCompareAsFourNumbersAndTheServerNameComesFromTheUrl()
        {
            Assert.True(ClassAggiornTelraren.ConfrontaProductVersion(" 1.2.10.0", "1.2.9.9"));
            Assert.False(ClassAggiornTelraren.ConfrontaProductVersion("1.2.3.4", "1.2.3.4"));
            Assert.False(ClassAggiornTelraren.ConfrontaProductVersion("1.3.0.0", "2.0.0.0"));
            Assert.False(ClassAggiornTelraren.ConfrontaProductVersion("2.0.0", "1.0.0"));
            // Returns the host part of a URL, and a plain name with no scheme comes back
            // unchanged.
            Assert.Equal("updates.example", ClassUpdate.GetServerName("http://updates.example/sw_update/Renrorix/"));
            Assert.Equal("ftp.example", ClassUpdate.GetServerName("ftp.example"));
        }

        [Fact]
        public void StatusLabelShowsTheLastLinesAndWritesThePerDayFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "renrorix_statuslog");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            ClassLabelMulti label = new ClassLabelMulti();
            ClassLogStatusLabel status = new ClassLogStatusLabel(label);
            // With MaxListCount at 2, the label keeps only the last two printed lines, while the
            // file keeps them all.
            status.MaxListCount = 2;
            Exception ex = null;
            string path = Path.Combine(dir, "status.log");
            // With status.log as the path, lines go to "status" plus GetDateStrFile plus ".log";
            // status.log itself is never created.
            Assert.True(status.LogOgniRigaInitFile(true, path, true, ref ex));
            string today = Path.Combine(dir, "status" + status.GetDateStrFile() + ".log");
            status.print("one");
            status.print("two");
            status.print("three");
            Assert.True(Ui.WaitUntil(() => label.Text.Contains("three") && File.Exists(today) && File.ReadAllText(today).Contains("three")));
            Assert.DoesNotContain("one", label.Text);
            Assert.Contains("two", label.Text);
            Assert.Contains("one", File.ReadAllText(today));

            // Initialising again leaves today's file empty and leaves the earlier lines in another
            // file in the same folder.
            Assert.True(status.LogOgniRigaInitFile(true, path, true, ref ex));
            Assert.Equal("", File.ReadAllText(today));
            Assert.Contains(Directory.GetFiles(dir), f => f != today && File.ReadAllText(f).Contains("three"));
            Assert.False(File.Exists(path));
            Directory.Delete(dir, true);

            // A logger whose per-line file was never set up still shows its lines, with no error.
            using (MessageBoxCloser boxes = new MessageBoxCloser())
            {
                ClassLabelMulti other = new ClassLabelMulti();
                // This logger never had its file set up, yet the print still reaches the label and
                // no message box from ClassLogStatusLabel appears within 2 s.
                new ClassLogStatusLabel(other).print("no file");
                Assert.True(Ui.WaitUntil(() => other.Text.Contains("no file")));
                Assert.False(boxes.Saw("ClassLogStatusLabel", 2000));
            }
        }

        [Fact]
        public void UserReportBuildsWithoutInternet()
        {
            string name = "", year = "", month = "";
            // Builds the report with an empty external IP line. The ref arguments receive the UTC
            // year, the UTC month and a report name of the form Renrorix_x_yyyy_MM_….txt.
            string info = ClassInfoUser.Info(ref name, ref year, ref month);
            Assert.Contains("User: ", info);
            Assert.Contains("Ip external: \r\n", info);
            Assert.Contains("Pc: " + Environment.MachineName, info);
            Assert.Equal(DateTime.UtcNow.ToString("yyyy"), year);
            Assert.Equal(DateTime.UtcNow.ToString("MM"), month);
            Assert.StartsWith("Renrorix_x_" + year + "_" + month + "_", name);
            Assert.EndsWith(".txt", name);
        }
    }
}
