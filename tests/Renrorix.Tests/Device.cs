using System;
using System.IO;
using System.Net;
using LibRasBook;
using M5Device;

namespace Renrorix.Tests
{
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

        public Device(string phonebook = "[M5_COM3]\r\nMEDIA=serial\r\nPort=COM3\r\n\r\n[M5_COM7]\r\nMEDIA=serial\r\nPort=COM7\r\n")
        {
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
            Files.Start(IPAddress.Loopback);
            Commands.Extra.Add(Files.Command);
            Commands.Extra.Add(new BufferSamples().Command);
            Commands.Start(IPAddress.Loopback, 23);
            Display.Start(IPAddress.Loopback);
        }

        public void Dispose()
        {
            Commands.Stop();
            Display.Stop();
            Files.Stop();
            if (pbkBackup != null)
                File.Copy(pbkBackup, pbk, true);
            else
                File.Delete(pbk);
        }
    }
}
