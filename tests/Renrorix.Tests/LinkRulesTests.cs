/*
 * Checks link rules with the smallest setup. ClassBuffTcp splits received bytes into replies at
 * the MCPI> prompt. The converter keeps dialling while the device is absent and redials after the
 * device ends the link. CreateObjects accepts a usrM5 control and keeps the connection type it is
 * given.
 */
using System.Linq;
using System.Windows.Forms;
using LibConnectionType;
using LibCtrl;
using LibM5;
using LibM5Display;
using LibRenrorix;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class LinkRulesTests
    {
        /// <summary>
        /// Each char becomes one byte, so the ASCII test strings arrive as exactly those bytes.
        /// </summary>
        private static byte[] Bytes(string s) { return s.Select(c => (byte)c).ToArray(); }

        [Fact]
        public void RepliesAreCutAtThePromptTheGreetingDroppedAndARemainderKept()
        {
            ClassBuffTcp b = new ClassBuffTcp();
            string rx = "";
            // The first chunk holds a greeting, one full reply and only the MC of the next prompt.
            b.AddRx(Bytes("M5\r\n\r\nMCPI>FIRST\r\n\r\nMC"));
            // Whatever comes out here, the greeting before the first prompt must not come out as a
            // reply.
            Assert.False(b.GetRx(ref rx) && rx.StartsWith("M5"));
            // The held MC plus PI> completes the prompt, so FIRST is cut out, then 1,0:OK; each
            // reply keeps its \r.
            b.AddRx(Bytes("PI>1,0:OK\r\n\r\nMCPI>"));
            Assert.True(b.GetRx(ref rx));
            Assert.Equal("FIRST\r", rx);
            Assert.True(b.GetRx(ref rx));
            Assert.Equal("1,0:OK\r", rx);
            // Nothing follows the last prompt, so there is no further reply.
            Assert.False(b.GetRx(ref rx));
        }

        [Fact]
        public void FailedDialsRetryAndALostLinkIsRedialled()
        {
            ClassLedCircle led = new ClassLedCircle();
            RenrorixConverter conv = new RenrorixConverter(led, new Label(), new ListBox(), new TextBox(), new Label(), new TextBox(), new Label(), new Label(), null);
            conv.DisplayM5 = new usrM5Display();
            using (new MessageBoxCloser())
            {
                Device device = null;
                try
                {
                    // The device is not there yet: every dial fails and the machine keeps trying.
                    device = new Device("[M5_COM3]\r\nPort=COM3\r\n", false);
                    conv.SetEntryName("M5_COM3");
                    conv.Start();
                    Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut != null && conv.M5Dut.RasDut.Status == ClassConnRas.Stati.Connecting, 5000));
                    // A fixed 1.5 s of failed dials, after which the link must still not be
                    // connected nor CLOSED.
                    Ui.WaitUntil(() => false, 1500);
                    Assert.False(conv.IsConnected);
                    Assert.NotEqual(ClassConnRas.Stati.CLOSED, conv.M5Dut.RasDut.Status);

                    device.Serve();
                    Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut.Status == ClassConnRas.Stati.CONNECTED, 15000), "no redial after the device came");

                    // The device ends the link: the watcher says so and the machine dials again.
                    device.Commands.EndLink();
                    // EndLink on the device must bring IsConnected down before the redial brings
                    // the state back to CONNECTED.
                    Assert.True(Ui.WaitUntil(() => !conv.IsConnected, 5000));
                    Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut.Status == ClassConnRas.Stati.CONNECTED, 15000), "no redial after link loss");
                }
                finally
                {
                    Links.Stop(conv);
                    device?.Dispose();
                }
            }
        }

        [Fact]
        public void ObjectsFromTheUsrM5ControlReportSuccessAndACpuPortThatWillNotOpenReportsFailure()
        {
            ClassM5Dut dut = new ClassM5Dut(null);
            ClassConnection connType = new ClassConnection();
            Assert.True(dut.CreateObjects("M5_COM3", new usrM5(), null, new ListBox(), new Label(), new Label(), null, new usrM5Display(), "", null, new TextBox(), new Label(), null, new Label(), new TextBox(), false, connType, null));
            Assert.Same(connType, dut.ConnType);
            // Dialling off, as Links.Stop does, so the link object built here does not go on
            // dialling after the test.
            dut.RasDut.AbilitaConnessione = false;

            // COM99 will not open, so ChangeCpu reports false; the closer dismisses any message
            // box it shows.
            using (new MessageBoxCloser())
                Assert.False(new ClassM5Cpu("COM99").ChangeCpu(ClassM5Cpu.enumCpu.CPU2));
        }
    }
}
