using System;
using System.Windows.Forms;
using DeviceStandIn;
using ImpulseDevicesManager;
using Xunit;

namespace Tests
{
    // needs a display: run under xvfb-run
    public class Form1Tests : IDisposable
    {
        private readonly string portName = Wait.NewPortName();
        private readonly Device device;
        private readonly Form1 form = new Form1();

        public Form1Tests()
        {
            device = new Device(portName, 4321);
            form.Show();
            Find("comboBoxPort").Text = portName;
            Click("buttonConnect");
            Assert.True(Wait.Until(() => Find("labelSerial").Text == "Serial number: 4321", Application.DoEvents));
        }

        public void Dispose()
        {
            form.Close();
            device.Dispose();
        }

        private Control Find(string name)
        {
            // Searches child controls at every depth. A name with no match gives an empty array,
            // so the index throws.
            return form.Controls.Find(name, true)[0];
        }

        private void Click(string name)
        {
            ((Button)Find(name)).PerformClick();
        }

        [Fact]
        public void ConnectsAndShowsTheDevice()
        {
            Assert.NotNull(((PictureBox)Find("pictureBoxLogo")).Image);
            Assert.Equal("Connected", Find("labelStatus").Text);
            Assert.Equal("Product: WIRC", Find("labelProduct").Text);
        }

        [Fact]
        public void SetsAParameterAndShowsTheDevicesValue()
        {
            var lockTime = (NumericUpDown)Find("numericUpDownInputLockTime");
            lockTime.Value = 0x1234;
            Click("buttonSetInputLockTime");
            Assert.True(Wait.Until(() => Find("textBoxLog").Text.Contains("param 0A = 34-12"), Application.DoEvents));

            lockTime.Value = 0;
            Click("buttonReload");
            Assert.True(Wait.Until(() => lockTime.Value == 0x1234, Application.DoEvents));
        }
    }
}
