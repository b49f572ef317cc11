/*
 * Brings up the local device, a shown form and a converter dialled to the M5_COM3 entry, and fails
 * construction unless the link is up and at least one display frame has arrived within 15 s.
 * Dispose takes the link down first, then the device servers, the message box closer and the form.
 */
using System;
using System.Windows.Forms;
using LibCtrl;
using LibM5Display;
using LibRenrorix;
using Xunit;

namespace Renrorix.Tests
{
    /// <summary>
    /// The device stand-in and a converter connected to it through a form, as the program runs it.
    /// </summary>
    internal sealed class Connected : IDisposable
    {
        public readonly Device Device = new Device();
        public readonly Form Form = new Form();
        public readonly RenrorixConverter Conv;
        public readonly MessageBoxCloser Boxes = new MessageBoxCloser();

        public Connected()
        {
            Form.Show();
            Conv = new RenrorixConverter(new ClassLedCircle(), new Label(), new ListBox(), new TextBox(), new Label(), new TextBox(), new Label(), new Label(), Form);
            Conv.DisplayM5 = new usrM5Display();
            Form.Controls.Add(Conv.DisplayM5);
            Conv.SetEntryName("M5_COM3");
            Conv.Start();
            Assert.True(Ui.WaitUntil(() => Conv.IsConnected && Conv.M5Dut.DisplayM5.GetNframeReaden > 0, 15000), "not connected");
        }

        public void Dispose()
        {
            // The link goes down before the device servers stop, so no redial is aimed at servers
            // that are gone.
            Links.Stop(Conv);
            Device.Dispose();
            Boxes.Dispose();
            Form.Dispose();
        }
    }
}
