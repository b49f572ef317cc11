/*
 * Runs a usrM5Display on a shown form against a DisplayServer on loopback and checks what reaches
 * its picture box: the display's colour arrays, a touch-pad key moving the device cursor, a
 * timeout event once the device falls silent, and the colour dialog's live apply, cancel, save and
 * defaults. xUnit builds a new server, form and display for each test. Dispose stops the display
 * thread before the server, then turns the UDP timeout setting off again, since that setting lives
 * in a shared settings object.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using LibM5Display;
using M5Device;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class DisplayTests : IDisposable
    {
        private readonly DisplayServer device = new DisplayServer();
        private readonly Form form = new Form();
        private readonly usrM5Display display = new usrM5Display();

        public DisplayTests()
        {
            device.Start(IPAddress.Loopback);
            form.Controls.Add(display);
            form.Show();
            // Points the display at the loopback server before any test starts its thread.
            display.MemorizzaM5IP("127.0.0.1");
        }

        public void Dispose()
        {
            display.StopTh();
            device.Stop();
            form.Dispose();
            // Only the silent-device test turns this on; left on, it would raise timeouts in every
            // later display.
            LibM5Display.My.MySettings.Default.EnableTimeoutUdp = false;
        }

        /// <summary>
        /// Reads one pixel of the frame now shown; the image is cast to Bitmap to read it.
        /// </summary>
        private Color Pixel(int x, int y)
        {
            return ((Bitmap)display.PictureBoxDisplay1.Image).GetPixel(x, y);
        }

        [Fact]
        public void DisplayShowsTheDeviceScreenInTheConfiguredColoursUntilStopped()
        {
            display.afObjColorForeground[0] = Color.Orange;
            display.afObjColorBackground[1] = Color.DarkBlue;
            display.StartTh("test");
            Assert.True(Ui.WaitUntil(() => display.GetNframeReaden >= 3));
            Assert.Equal(256, display.PictureBoxDisplay1.Image.Width);
            // Row 0 is highlighted (framed in foreground 0); row 1 is unlit background 1.
            Assert.Equal(Color.Orange.ToArgb(), Pixel(0, 0).ToArgb());
            // x 100, y 24 lies inside row 1, with rows 16 pixels high as the touch-pad test also
            // relies on.
            Assert.Equal(Color.DarkBlue.ToArgb(), Pixel(100, 16 + 8).ToArgb());

            display.StopTh();
            int n = display.GetNframeReaden;
            // A never-true condition makes this a plain 500 ms wait; once StopTh has returned, no
            // frame may be counted during it.
            Ui.WaitUntil(() => false, 500);
            Assert.Equal(n, display.GetNframeReaden);
        }

        [Fact]
        public void TouchPadKeyReachesTheDeviceAndChangesTheNextFrames()
        {
            usrTouchPad pad = new usrTouchPad();
            pad.disp = display;
            form.Controls.Add(pad);
            display.StartTh("test");
            Assert.True(Ui.WaitUntil(() => display.GetNframeReaden >= 1));
            // The highlight colour on row 0 before any key, to look for it again on row 1.
            Color highlight = Pixel(0, 0);

            pad.btnDown.PerformClick();
            Assert.True(Ui.WaitUntil(() => device.Cursor == 1));
            int n = display.GetNframeReaden;
            // Waits for more than one new frame, so the frame checked was drawn after the device
            // moved its cursor.
            Assert.True(Ui.WaitUntil(() => display.GetNframeReaden > n + 1));
            Assert.Equal(highlight.ToArgb(), Pixel(0, 16).ToArgb());
            Assert.NotEqual(highlight.ToArgb(), Pixel(0, 0).ToArgb());
        }

        [Fact]
        public void SilentDeviceRaisesTimeoutUdpDisplay()
        {
            LibM5Display.My.MySettings.Default.EnableTimeoutUdp = true;
            // With a one-second timeout, stopping the server below must raise TimeoutUdpDisplay
            // with at least 1 s elapsed and the reconnect flag set.
            LibM5Display.My.MySettings.Default.TimeoutUdpSec = 1;
            double elapsed = 0;
            bool reconnect = false;
            display.TimeoutUdpDisplay += (s, r) => { elapsed = s; reconnect = r; };
            display.StartTh("test");
            Assert.True(Ui.WaitUntil(() => display.GetNframeReaden >= 1));
            device.Stop();
            Assert.True(Ui.WaitUntil(() => elapsed > 0, 5000));
            Assert.True(elapsed >= 1);
            Assert.True(reconnect);
        }

        [Fact]
        public void ColourDialogAppliesLiveSavesRestoresAndLoadsDefaults()
        {
            string ini = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "RenrorixColors.ini");
            // Starting with no ini means the cancelled dialog must leave no file behind, and the
            // display made after OK can only get Red and Gold from what OK wrote.
            File.Delete(ini);
            Color fg0 = display.afObjColorForeground[0];
            using (DialogColor d = new DialogColor())
            {
                d.display = display;
                d.Show();
                d.Usrcolor1.SetColor(Color.Red);
                Assert.Equal(Color.Red.ToArgb(), display.afObjColorForeground[0].ToArgb());
                d.Cancel_Button.PerformClick();
            }
            // Cancel puts back the colour the display had before the dialog, although SetColor had
            // already applied Red live.
            Assert.Equal(fg0.ToArgb(), display.afObjColorForeground[0].ToArgb());
            Assert.False(File.Exists(ini));

            using (DialogColor d = new DialogColor())
            {
                d.display = display;
                d.Show();
                d.Usrcolor1.SetColor(Color.Red);
                d.usrBackColor02.SetColor(Color.Gold);
                d.OK_Button.PerformClick();
            }
            // A display made after OK already has Red and Gold, so OK saved them to the colour
            // file.
            usrM5Display other = new usrM5Display();
            Assert.Equal(Color.Red.ToArgb(), other.afObjColorForeground[0].ToArgb());
            Assert.Equal(Color.Gold.ToArgb(), other.afObjColorBackground[2].ToArgb());

            using (DialogColor d = new DialogColor())
            {
                d.display = other;
                d.Show();
                // Button1 loads the default colours, in which foreground 0 is White.
                d.Button1.PerformClick();
                Assert.Equal(Color.White.ToArgb(), other.afObjColorForeground[0].ToArgb());
                d.Cancel_Button.PerformClick();
            }
            File.Delete(ini);
        }
    }
}
