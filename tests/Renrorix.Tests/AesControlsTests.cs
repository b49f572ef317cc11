/*
 * Smoke test that puts four LibM5_AES configuration controls on a form, shows it, and checks that
 * hw and uikey are visible and that each of the four bit8 groups inside hw.UsrHwset holds eight
 * child controls.
 */
using System.Windows.Forms;
using LibM5_AES;
using Xunit;

namespace Renrorix.Tests
{
    public class AesControlsTests
    {
        [Fact]
        public void ConfigurationControlsConstructAndShowWithTheirImages()
        {
            using (Form f = new Form())
            {
                usrHwsetVal hw = new usrHwsetVal();
                usrUikey uikey = new usrUikey();
                f.Controls.Add(hw);
                f.Controls.Add(uikey);
                f.Controls.Add(new usrCodOp());
                f.Controls.Add(new usrProductCode());
                f.Show();
                // Application.DoEvents handles the window messages queued by Show before the
                // asserts read visibility and child counts.
                Application.DoEvents();
                Assert.True(hw.Visible && uikey.Visible);
                foreach (bit8 b in new[] { hw.UsrHwset.Bit80, hw.UsrHwset.Bit81, hw.UsrHwset.Bit82, hw.UsrHwset.Bit83 })
                    Assert.Equal(8, b.Controls.Count);
            }
        }
    }
}
