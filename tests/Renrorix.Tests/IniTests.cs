/*
 * Writes values through IniFile and reads them back, both through the same object and through a
 * new one on the same path. Section and key names match regardless of case. Missing sections or
 * keys read as empty. A 300-character value reads back as its first 254 characters.
 */
using System.IO;
using LibM5Display.Ini;
using Xunit;

namespace Renrorix.Tests
{
    public class IniTests
    {
        [Fact]
        public void ValueWrittenIsReadBackFromTheFileAndMissingKeysGiveEmpty()
        {
            string path = Path.Combine(Path.GetTempPath(), "renrorix_ini_test.ini");
            File.Delete(path);
            IniFile ini = new IniFile(path);
            ini.IniWriteValue("Paths", "SavePath", "/tmp/m5data");
            ini.IniWriteValue("Date", "From", "2026/01/02");
            // The same section and key in other letter case overwrite the first value instead of
            // adding a new one.
            ini.IniWriteValue("paths", "SAVEPATH", "/tmp/other");

            Assert.Equal("/tmp/other", new IniFile(path).IniReadValue("PATHS", "savepath"));
            Assert.Equal("2026/01/02", ini.IniReadValue("Date", "From"));
            Assert.Equal("", ini.IniReadValue("Date", "To"));
            Assert.Equal("", ini.IniReadValue("Nothing", "From"));
            Assert.Contains("[Date]", File.ReadAllText(path));
            Assert.Equal(new string('x', 254), WriteRead(ini, new string('x', 300)));
            File.Delete(path);
        }

        private static string WriteRead(IniFile ini, string value)
        {
            ini.IniWriteValue("Long", "v", value);
            return ini.IniReadValue("Long", "v");
        }
    }
}
