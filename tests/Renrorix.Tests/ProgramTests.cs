using System;
using System.Drawing;
using System.IO;
using LibM5;
using Renrorix;
using Xunit;

namespace Renrorix.Tests
{
    [Collection("device")]
    public class ProgramTests : IDisposable
    {
        private readonly Device device = new Device();
        private readonly MessageBoxCloser boxes = new MessageBoxCloser();

        public void Dispose()
        {
            device.Dispose();
            boxes.Dispose();
        }

        [Fact]
        public void WindowConnectsShowsTheDisplayAnswersTheConsoleAndFillsTheCommandList()
        {
            using (FormRenrorix form = new FormRenrorix("M5_COM3"))
            {
                form.Show();
                Assert.True(Ui.WaitUntil(() => form.LedStatusRas.Caption == "CONNECTED", 15000), form.LedStatusRas.Caption);
                Assert.True(Ui.WaitUntil(() => form.UsrM5Display1.GetNframeReaden > 0));
                form.txtCmdRenrorix.Text = "TAGNM?;SRNUM?";
                form.btnSendCmdRenrorix.PerformClick();
                Assert.True(Ui.WaitUntil(() => form.txtRxRenrorix.Text.StartsWith("M5-TEST;12345678")), form.txtRxRenrorix.Text);
                Assert.True(Ui.WaitUntil(() => form.lblNumCmd.Text == device.Commands.Order.Count + " cmds", 20000), form.lblNumCmd.Text);
                Assert.Contains("MODSV;SRNUM?", device.Commands.Lines);
                Links.Stop(form.Renrorix);
            }
        }

        [Fact]
        public void ClosingSendsLtermAndTheNextStartRestoresTheWindow()
        {
            FormRenrorix form = new FormRenrorix("M5_COM3");
            form.Show();
            Assert.True(Ui.WaitUntil(() => form.Renrorix.IsConnected, 15000));
            form.Size = new Size(900, 650);
            form.Location = new Point(33, 44);
            form.Close();
            Assert.True(Ui.WaitUntil(() => form.IsDisposed, 30000), "window not closed");
            Assert.Contains("LTERM", device.Commands.Lines);
            Assert.False(form.Renrorix.IsConnected);
            Links.Stop(form.Renrorix);

            using (FormRenrorix again = new FormRenrorix("M5_COM3"))
            {
                Assert.Equal(new Size(900, 650), again.Size);
                Assert.Equal(new Point(33, 44), again.Location);
            }
        }
    }
}
