using System;
using System.IO;
using System.Net;
using LibRasBook;
using M5Device;

namespace Renrorix.Tests
{
    internal static class Links
    {
        /// <summary>
        /// Takes a test's link down for good: autorestart off, hung up, no more dialling, and its
        /// watcher deaf to the links of later tests (a program has only one).
        /// </summary>
        public static void Stop(LibRenrorix.RenrorixConverter conv)
        {
            if (conv.M5Dut == null || conv.M5Dut.RasDut == null) return;
            conv.DisconnectRas();
            Ui.WaitUntil(() => !conv.IsConnected, 8000);
            conv.M5Dut.RasDut.AbilitaConnessione = false;
            conv.M5Dut.RasDut.watcher?.Dispose();
        }
    }

    /// <summary>
    /// The device stand-in on 127.0.0.1 and a phonebook whose entries name it.
    /// </summary>
    internal sealed class Device : IDisposable
    {
        public readonly CommandServer Commands;
        public readonly DisplayServer Display = new DisplayServer();
        public readonly FileServer Files;
        public readonly string FilesRoot = Path.Combine(Path.GetTempPath(), "m5device_files");
        private readonly string pbk = ClassRasBook.CreaPathPhonebook();
        private readonly string pbkBackup;

        public Device(string phonebook = "[M5_COM3]\r\nMEDIA=serial\r\nPort=COM3\r\n\r\n[M5_COM7]\r\nMEDIA=serial\r\nPort=COM7\r\n", bool serve = true)
        {
            // Every link a test starts keeps a few pool threads for good; a program has one link.
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            if (File.Exists(pbk))
            {
                pbkBackup = pbk + ".testbackup";
                File.Copy(pbk, pbkBackup, true);
            }
            File.WriteAllText(pbk, phonebook);
            Commands = new CommandServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "commands.txt"));
            if (Directory.Exists(FilesRoot))
                Directory.Delete(FilesRoot, true);
            Files = new FileServer(FilesRoot);
            Commands.Extra.Add(Files.Command);
            Commands.Extra.Add(new BufferSamples().Command);
            if (serve)
                Serve();
        }

        /// <summary>
        /// The device answers from now on.
        /// </summary>
        public void Serve()
        {
            Files.Start(IPAddress.Loopback);
            Commands.Start(IPAddress.Loopback, 23);
            Display.Start(IPAddress.Loopback);
        }

        public void Dispose()
        {
            Commands.Stop();
            Display.Stop();
            Files.Stop();
            if (pbkBackup != null)
            {
                File.Copy(pbkBackup, pbk, true);
                File.Delete(pbkBackup);
            }
            else
                File.Delete(pbk);
        }
    }
}
