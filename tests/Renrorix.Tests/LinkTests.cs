/*
 * Drives a RenrorixConverter, built without a form and with its own labels and boxes, against the
 * local device. The tests cover dialling an entry, picking the entry of the plugged FTDI port,
 * sending commands, restart and disconnect, dispose after a drop, and shutdown through form
 * closing. Each test gets a new device with entries M5_COM3 and M5_COM7 and a message box closer
 * that can be asked which boxes appeared. Dispose runs Links.Stop before the device goes, so no
 * redial or watcher outlives the test.
 */
using System;
using System.Windows.Forms;
using LibCtrl;
using LibM5;
using LibM5Display;
using LibRenrorix;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class LinkTests : IDisposable
    {
        private readonly Device device = new Device();
        private readonly ClassLedCircle led = new ClassLedCircle();
        private readonly Label lblRasStat = new Label(), lblError = new Label(), lblIp = new Label(), lblBytes = new Label();
        private readonly ListBox list = new ListBox();
        private readonly TextBox txtPhoneBook = new TextBox(), txtLog = new TextBox();
        private readonly RenrorixConverter conv;
        private readonly MessageBoxCloser boxes = new MessageBoxCloser();

        public LinkTests()
        {
            conv = new RenrorixConverter(led, lblRasStat, list, txtPhoneBook, lblError, txtLog, lblIp, lblBytes, null);
        }

        public void Dispose()
        {
            Links.Stop(conv);
            device.Dispose();
            boxes.Dispose();
        }

        private void Connect()
        {
            bool connected = false;
            // Both IsConnected and the Connected event are required, so the event is known to have
            // been raised, not only the state set.
            conv.Connected += () => connected = true;
            conv.SetEntryName("M5_COM7");
            conv.Start();
            // The LED caption goes into the failure message to show how far the dial got.
            Assert.True(Ui.WaitUntil(() => conv.IsConnected && connected, 15000), "not connected: " + led.Caption);
        }

        [Fact]
        public void StartDialsTheEntryAndReachesConnected()
        {
            Connect();
            Assert.Equal("127.0.0.1", conv.IpAddress);
            Assert.True(Ui.WaitUntil(() => led.Caption.Contains("CONNECTED")), led.Caption);
            Assert.Contains("127.0.0.1", lblIp.Text);
            Assert.Contains("M5_COM7", txtPhoneBook.Text);
        }
    
        [Fact]
        public void GetEntrybyActiveConnectionPicksTheEntryOfThePluggedPort()
        {
            // COM3 is installed but absent and COM7 is plugged, so of the two phonebook entries
            // only M5_COM7 matches a present port.
            DriverInstallTests.PlugFtdi("TSTB0003", "COM3", false);
            DriverInstallTests.PlugFtdi("TSTB0007", "COM7", true);
            try
            {
                Assert.Equal("M5_COM7", conv.GetEntrybyActiveConnection());
            }
            finally
            {
                DriverInstallTests.UnplugFtdi("TSTB0003");
                DriverInstallTests.UnplugFtdi("TSTB0007");
            }
        }

        [Fact]
        public void GetEntrybyActiveConnectionWarnsOnAnEmptyPhonebook()
        {
            // Empties the phonebook the device wrote; Device.Dispose still restores or deletes the
            // file afterwards.
            System.IO.File.WriteAllText(LibRasBook.ClassRasBook.CreaPathPhonebook(), "");
            Assert.Equal("", conv.GetEntrybyActiveConnection());
            // With no entries, the method returns an empty name and shows a box whose text
            // includes Attention!.
            Assert.True(boxes.Saw("Attention!"));
        }

        [Fact]
        public void FirstEntryFollowsThePortOrderIgnoringCase()
        {
            var entries = new System.Collections.Generic.List<LibRasBook.ClassRasBook.classEntry>
            {
                new LibRasBook.ClassRasBook.classEntry { EntryName = "A", ComPort = "COM3" },
                new LibRasBook.ClassRasBook.classEntry { EntryName = "B", ComPort = "COM4" },
            };
            string port = "";
            // Ports are tried in the list's order, not the entries', and match regardless of case:
            // com4 comes first, so B wins and port gets the entry's spelling COM4.
            Assert.Equal("B", conv.GetFirstEntryActiveByComActive(entries, new System.Collections.Generic.List<string> { "com4", "com3" }, ref port));
            Assert.Equal("COM4", port);
            // With no match, the result is empty and port is reset to empty.
            Assert.Equal("", conv.GetFirstEntryActiveByComActive(entries, new System.Collections.Generic.List<string> { "COM9" }, ref port));
            Assert.Equal("", port);
        }

        [Fact]
        public void CommandsAndRepliesThroughTheConverter()
        {
            Connect();
            string rx = "", dt = "";
            // A reply later than the caller's timeout is not taken as the next command's reply.
            ClassClientM5 client = (ClassClientM5)typeof(ClassM5Dut).GetField("M5TcpSocket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(conv.M5Dut);
            // The private client is read by reflection to call SendReceive with its own timeout. 1
            // ms is too short, so this call fails. Its late reply arrives during the 300 ms wait
            // and must be dropped, so SRNUM? gets 12345678.
            Assert.False(client.SendReceive("TAGNM?", 1, ref rx, ref dt));
            Ui.WaitUntil(() => false, 300);
            rx = "";
            Assert.True(client.SendReceive("SRNUM?", 10000, ref rx, ref dt));
            Assert.Equal("12345678", rx);

            Assert.True(conv.SendRenrorixCmd("TAGNM?", ref rx));
            Assert.Equal("M5-TEST", rx);
            Assert.True(conv.SendRenrorixCmd("TAGNM=PUMP1", ref rx));
            Assert.Equal("1,0:OK", rx);
            // Commands joined by ; are answered by their replies joined by ; in the same order.
            Assert.True(conv.SendRenrorixCmd("TAGNM?;SRNUM?;MODSV", ref rx));
            Assert.Equal("PUMP1;12345678;M5RNX_2.14 build 003", rx);
            // An unknown mnemonic still counts as a successful send; the device's error reply is
            // returned as the text.
            Assert.True(conv.SendRenrorixCmd("XYZZY?", ref rx));
            Assert.Equal("1,101:MCPI MNEMONIC CODE NOT VALID", rx);

            // The button starts disabled and is enabled again when the send completes, which the
            // wait uses as its signal; the reply text is followed by a space.
            Button btn = new Button { Enabled = false };
            TextBox txtRx = new TextBox();
            conv.ButtonSendCmdRenrorix("SRNUM?", btn, txtRx);
            Assert.True(Ui.WaitUntil(() => btn.Enabled));
            Assert.StartsWith("12345678 ", txtRx.Text);
        }

        [Fact]
        public void RestartRedialsAndDisconnectStaysDown()
        {
            Connect();
            // Restart hangs up and dials again by itself, so first the drop and then a new
            // CONNECTED state must be seen.
            conv.ButtonRestartRas();
            Assert.True(Ui.WaitUntil(() => !conv.IsConnected, 8000), "restart did not hang up");
            Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut.Status == LibM5.ClassConnRas.Stati.CONNECTED, 15000), "restart did not redial");

            conv.DisconnectRas();
            Assert.True(Ui.WaitUntil(() => !conv.IsConnected, 8000));
            // A fixed 3 s wait, during which no redial may bring the link back after
            // DisconnectRas.
            Ui.WaitUntil(() => false, 3000);
            Assert.False(conv.IsConnected);

            string rx = "";
            // With the link down, sending fails and a Converter disconnected box is shown.
            Assert.False(conv.SendRenrorixCmd("SRNUM?", ref rx));
            Assert.True(boxes.Saw("Converter disconnected"));
        }

        [Fact]
        public void DisposeRightAfterALinkDropEndsClosedWithoutARedial()
        {
            Connect();
            conv.ButtonRestartRas();
            // Waits for the restart's drop, then disposes before the redial: the state must reach
            // CLOSED and still be CLOSED 3 s later.
            Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut.Status == ClassConnRas.Stati.DISCONNECTED, 8000));
            conv.M5Dut.RasDut.disposeTh(new ClassConnRas.dataDispose { timeoutms = 8000 });
            Assert.True(Ui.WaitUntil(() => conv.M5Dut.RasDut.Status == ClassConnRas.Stati.CLOSED, 8000), conv.M5Dut.RasDut.Status.ToString());
            Ui.WaitUntil(() => false, 3000);
            Assert.Equal(ClassConnRas.Stati.CLOSED, conv.M5Dut.RasDut.Status);
            Assert.False(conv.IsConnected);
        }
    
        [Fact]
        public void ClosingTheFormSendsLtermDropsTheLinkAndCloses()
        {
            // Deleted first, so the FormClosing line checked below can only come from this close.
            string timeClose = System.IO.Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "TimeClose.txt");
            System.IO.File.Delete(timeClose);
            Form form = new Form();
            RenrorixConverter withForm = new RenrorixConverter(led, lblRasStat, list, txtPhoneBook, lblError, txtLog, lblIp, lblBytes, form);
            form.FormClosing += withForm.FormClosing;
            form.FormClosed += withForm.FormClosed;
            form.Show();
            withForm.SetEntryName("M5_COM3");
            withForm.Start();
            Assert.True(Ui.WaitUntil(() => withForm.IsConnected, 15000));

            form.Close();
            // Close returns with the form still alive; it is disposed only later, once the
            // shutdown has sent LTERM and dropped the link.
            Assert.False(form.IsDisposed);
            Assert.True(Ui.WaitUntil(() => form.IsDisposed, 30000), "form not closed");
            Assert.Contains("LTERM", device.Commands.Lines);
            Assert.False(withForm.IsConnected);
            // No RAS connection may remain active on the system after the close.
            Assert.Empty(DotRas.RasConnection.GetActiveConnections());
            Assert.True(Ui.WaitUntil(() => System.IO.File.Exists(timeClose) && System.IO.File.ReadAllText(timeClose).Contains(" ms.\tFormClosing")));
            Links.Stop(withForm);

            // A failed shutdown, here with no link objects at all, still closes the window.
            Form unstarted = new Form();
            // This converter is never started, so it has no link objects; closing still shows a
            // box naming exitRenrorixTh and disposes the form within 10 s.
            RenrorixConverter none = new RenrorixConverter(led, lblRasStat, list, txtPhoneBook, lblError, txtLog, lblIp, lblBytes, unstarted);
            unstarted.FormClosing += none.FormClosing;
            unstarted.FormClosed += none.FormClosed;
            unstarted.Show();
            unstarted.Close();
            Assert.True(boxes.Saw("exitRenrorixTh"));
            Assert.True(Ui.WaitUntil(() => unstarted.IsDisposed, 10000), "form not closed");
        }
    }
}
