/*
 * Checks display rules that need no device: colours saved to the colour ini file and read back,
 * the key mailbox holding only the latest key, and the error buffer's count cap.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LibM5Display;
using Xunit;

namespace Renrorix.Tests
{
    public class DisplayRulesTests
    {
        [Fact]
        public void ColourSettingsRoundTripAndMissingEntriesKeepCurrentColours()
        {
            string ini = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "RenrorixColors.ini");
            // With the file deleted, the first load finds no entry, returns false and must leave c
            // at Pink.
            File.Delete(ini);
            ClassImpostazioniColori imp = new ClassImpostazioniColori();
            Color c = Color.Pink;
            Assert.False(imp.LoadColor(3, ClassImpostazioniColori.enumSections.Foreground, ref c));
            Assert.Equal(Color.Pink, c);

            Assert.True(imp.SaveColor(3, ClassImpostazioniColori.enumSections.Foreground, Color.FromArgb(255, 1, 2, 3)));
            // Saving Color.Empty succeeds, yet the load below leaves slot 4 at its current Red.
            Assert.True(imp.SaveColor(4, ClassImpostazioniColori.enumSections.Foreground, Color.Empty));
            // A colour is stored as its signed ARGB integer: FromArgb(255, 1, 2, 3) is 0xFF010203,
            // which is -16711165.
            Assert.Contains("03=-16711165,", File.ReadAllText(ini));

            // Slots with no usable saved entry, here 0 and 4, must keep the Red they start with.
            Color[] fg = { Color.Red, Color.Red, Color.Red, Color.Red, Color.Red };
            Assert.True(new ClassImpostazioniColori().LoadDisplayForeColors(fg));
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), fg[3].ToArgb());
            Assert.Equal(Color.Red, fg[4]);
            Assert.Equal(Color.Red, fg[0]);
            File.Delete(ini);
        }

        [Fact]
        public void KeyMailboxKeepsOnlyTheLatestKeyAndIgnoresZeroZero()
        {
            ClassGestioneTasti t = new ClassGestioneTasti();
            t.Add(0, 1);
            t.Add(0, 4);
            // (0,0) is ignored, so the mailbox still holds (0,4); after the first Get takes it,
            // the second Get finds nothing and gives LSB 0.
            t.Add(0, 0);
            ClassGestioneTasti.classkey k = t.Get();
            Assert.Equal(0, k.vfByteKeyMSB);
            Assert.Equal(4, k.vfByteKeyLSB);
            k = t.Get();
            Assert.Equal(0, k.vfByteKeyLSB);
        }

        [Fact]
        public void ErrorBufferCountsUpToItsLimit()
        {
            ClassErrbuff b = new ClassErrbuff();
            b.lblNumErr = new Label();
            b.lblLastErr = new Label();
            // 105 errors: the count stops at 100 while the last-error label still shows error 105.
            for (int i = 1; i <= 105; i++)
                b.Add("err " + i);
            Assert.Equal("num err: 100", b.lblNumErr.Text);
            Assert.Equal("err 105", b.lblLastErr.Text);
        }
    }
}
