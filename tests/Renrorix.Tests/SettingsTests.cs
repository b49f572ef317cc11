/*
 * Checks that the settings object stores values in ini files under the folder from GetRootFolder,
 * and that a second, fresh instance reads them back. The four files are deleted first, so the run
 * starts with no stored settings. Values are saved through one instance and loaded through
 * another. A key that was never saved is shown to make Load return false and leave its ref
 * argument unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using LibM5;
using Xunit;

namespace Renrorix.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreWrittenToAndReadFromTheirIniFiles()
        {
            string root = ClassImpostazioniRenrorix.GetRootFolder();
            // Deleting the files first is what makes the first Flist load below meet a missing
            // file; File.Delete does nothing when a file is absent.
            foreach (string f in new[] { "AspectRenrorix.ini", "DownloadFiles.ini", "UploadFiles.ini", "Flist.ini" })
                File.Delete(Path.Combine(root, f));
            ClassImpostazioniRenrorix imp = new ClassImpostazioniRenrorix();

            int n = 0;
            // Against a missing file, Load returns false yet sets n to 10, and the Load right
            // after it returns true.
            Assert.False(imp.ImpFlist.Load(ref n));
            Assert.Equal(10, n);
            Assert.True(imp.ImpFlist.Load(ref n));

            Assert.True(imp.Aspect.SaveFormSize(new Size(800, 600)));
            Assert.True(imp.Aspect.SaveFunctionList(ClassFlist.enumTipo.DividedByMenu));
            Assert.True(imp.DownloadFile.SaveDate(new DateTime(2026, 1, 2), new DateTime(2026, 3, 4)));
            Assert.True(imp.DownloadFile.SavePathSave("/tmp/m5data"));
            // The upload path is saved through a new classUploadFile rather than through imp, and
            // is read back below through another new one.
            new ClassImpostazioniRenrorix.classUploadFile().Save("/tmp/up/FILE.BIN");

            ClassImpostazioniRenrorix again = new ClassImpostazioniRenrorix();
            Size size = Size.Empty;
            Assert.True(again.Aspect.LoadFormSize(ref size));
            Assert.Equal(new Size(800, 600), size);
            ClassFlist.enumTipo tipo = ClassFlist.enumTipo.SortedByMenu;
            Assert.True(again.Aspect.LoadFunctionList(ref tipo));
            Assert.Equal(ClassFlist.enumTipo.DividedByMenu, tipo);
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            Assert.True(again.DownloadFile.LoadDate(ref from, ref to));
            Assert.Equal((new DateTime(2026, 1, 2), new DateTime(2026, 3, 4)), (from, to));
            string path = "";
            Assert.True(again.DownloadFile.LoadPathSave(ref path));
            Assert.Equal("/tmp/m5data", path);
            string up = "";
            Assert.True(new ClassImpostazioniRenrorix.classUploadFile().Load(ref up));
            Assert.Equal("/tmp/up/FILE.BIN", up);
            Assert.Contains("[FormSize]", File.ReadAllText(Path.Combine(root, "AspectRenrorix.ini")));
            Point loc = new Point(5, 5);
            // The form location was never saved, so Load returns false and loc keeps its (5, 5).
            Assert.False(again.Aspect.LoadFormLocation(ref loc));
            Assert.Equal(new Point(5, 5), loc);
        }
    }
}
