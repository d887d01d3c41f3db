/*
 * A window for managing a serial-connected device through WircCom: the constructor fills the port
 * list, wraps the designer's serial port in a WircCom and subscribes to its events. The designer
 * enables timerCom at a 10 ms interval, so HandleCom is polled on the UI thread from the moment
 * the form exists, whether or not a port is open. Each "Set" button sends one setting and then
 * asks for the same parameter back. Labels, checkboxes and up-downs change only when WircCom
 * raises NewConnectionSts, NewParameters or a log event, so the screen shows what the device
 * reports rather than what was typed.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using ElsaBex;

namespace ImpulseDevicesManager
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Baud rate passed to OpenPort on every connect; the "Reset on connect" checkbox is the
        /// only other option sent.
        /// </summary>
        private const int PORT_SPEED = 115200;

        /// <summary>
        /// Created once in the constructor around the designer's serialPort and kept for the form's
        /// lifetime.
        /// </summary>
        private WircCom wircCom;

        public Form1()
        {
            InitializeComponent();
            // The list is read only here, so ports attached later are not listed, though a name
            // can still be typed into the combo box.
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            wircCom = new WircCom(serialPort);
            wircCom.NewConnectionSts += wircCom_NewConnectionSts;
            wircCom.NewParameters += wircCom_NewParameters;
            wircCom.NewLog += wircCom_NewLog;
            // Radio test text goes through the same handler, so it lands in the log box alongside
            // ordinary log text.
            wircCom.RadioTestEvent += wircCom_NewLog;
        }

        private void timerCom_Tick(object sender, EventArgs e)
        {
            wircCom.HandleCom();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            // Only -2 and -1 produce a message box; any other result is taken as success, and the
            // status label changes only when NewConnectionSts fires.
            int result = wircCom.OpenPort(comboBoxPort.Text, PORT_SPEED, checkBoxReset.Checked);
            if (result == -2)
            {
                MessageBox.Show("Type or pick a port name.", Text);
            }
            else if (result == -1)
            {
                MessageBox.Show("Port " + comboBoxPort.Text + " can't be opened.", Text);
            }
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            wircCom.ClosePort();
        }

        private void buttonReload_Click(object sender, EventArgs e)
        {
            // Reloading is skipped until device info has been received, so an unconnected click
            // does nothing.
            if (wircCom.deviceInfo != null)
            {
                wircCom.ReloadParameters();
            }
        }

        private void buttonSetPwrSettings_Click(object sender, EventArgs e)
        {
            // The designer caps these up-downs at 3 and 255 with a minimum of 0, so the
            // decimal-to-byte casts keep the value intact.
            wircCom.setPwrSettings((byte)numericUpDownPwrSequence.Value, (byte)numericUpDownAutoOffTime.Value);
            // Reading back right after the write makes NewParameters overwrite the controls with
            // the device's value, so a rejected setting reverts on screen.
            wircCom.readParameter(WircParameters.PowerSettings);
        }

        private void buttonSetBuzzer_Click(object sender, EventArgs e)
        {
            wircCom.setBuzzerCtrl(checkBoxBuzzer.Checked);
            wircCom.readParameter(WircParameters.BuzzerCtrl);
        }

        private void buttonSetInputLockTime_Click(object sender, EventArgs e)
        {
            // The up-down's maximum of 65535 keeps the value within UInt16.
            wircCom.setInputLockTime((UInt16)numericUpDownInputLockTime.Value);
            wircCom.readParameter(WircParameters.InputLockTime);
        }

        private void buttonSetMinPulseLength_Click(object sender, EventArgs e)
        {
            wircCom.setMinPulseLength((byte)numericUpDownMinPulseLength.Value);
            wircCom.readParameter(WircParameters.MinPulseLength);
        }

        private void buttonSetRadioChn_Click(object sender, EventArgs e)
        {
            wircCom.setRadioChn((byte)numericUpDownRadioChn.Value);
            wircCom.readParameter(WircParameters.RadioChn);
        }

        private void buttonSetRadioSettings_Click(object sender, EventArgs e)
        {
            wircCom.setRadioSettings((byte)numericUpDownRadioSettings.Value);
            wircCom.readParameter(WircParameters.RadioSettings);
        }

        private void buttonSetRelayDevicesSn_Click(object sender, EventArgs e)
        {
            // Both serial number fields are capped at 65535, matching the UInt16 casts.
            wircCom.setRelayDevicesSn((UInt16)numericUpDownRelay1Sn.Value, (UInt16)numericUpDownRelay2Sn.Value);
            wircCom.readParameter(WircParameters.RelayDevicesSn);
        }

        private void wircCom_NewConnectionSts()
        {
            labelStatus.Text = wircCom.connected ? "Connected" : "Disconnected";
        }

        private void wircCom_NewLog(object sender, string text)
        {
            // Text is appended as received; no line break is added here.
            textBoxLog.AppendText(text);
        }

        /// <summary>
        /// Assigning NumericUpDown.Value outside the control's Minimum..Maximum throws
        /// ArgumentOutOfRangeException, so device values must fit the designer limits, e.g. 0..3
        /// for the power sequence and 0..255 for auto-off time.
        /// </summary>
        private void wircCom_NewParameters(object sender, WircParameters param)
        {
            switch (param)
            {
                case WircParameters.Info:
                    WircInfo info = wircCom.deviceInfo;
                    // The numeric model code is the fallback text; only the four known codes are
                    // replaced, so an unknown code such as 9 shows as "Product: 9".
                    string product = info.product.ToString();
                    switch (info.product)
                    {
                        case WircInfo.MODEL_WIRC: product = "WIRC"; break;
                        case WircInfo.MODEL_WINP: product = "WINP"; break;
                        case WircInfo.MODEL_WISG: product = "WISG"; break;
                        case WircInfo.MODEL_WIRM: product = "WIRM"; break;
                    }
                    labelSerial.Text = "Serial number: " + info.serialNumber;
                    labelProduct.Text = "Product: " + product;
                    labelHardware.Text = "Hardware version: " + info.hardwareVersion;
                    labelFirmware.Text = "Firmware version: " + info.firmVersion + ", revision " + info.firmRevision;
                    break;
                case WircParameters.RadioInfo:
                    byte loc = wircCom.radioInfo.RadioLoc;
                    // Same fallback as the product name: an unmatched region code is shown as its
                    // number.
                    string region = loc.ToString();
                    if (loc == wircCom.RADIO_LOC_EUROPE)
                    {
                        region = "Europe";
                    }
                    else if (loc == wircCom.RADIO_LOC_US)
                    {
                        region = "US";
                    }
                    else if (loc == wircCom.RADIO_LOC_INDIA)
                    {
                        region = "India";
                    }
                    else if (loc == wircCom.RADIO_LOC_JAPAN)
                    {
                        region = "Japan";
                    }
                    else if (loc == wircCom.RADIO_LOC_RUSSIA)
                    {
                        region = "Russia";
                    }
                    labelRegion.Text = "Region: " + region;
                    labelFreqOffset.Text = "Frequency offset: " + wircCom.radioInfo.RadioFreqOffset;
                    break;
                case WircParameters.Power:
                    // Each checkbox shows one bit of paramPwrSts; the designer sets AutoCheck to
                    // false, so these boxes are display-only and cannot be toggled by clicking.
                    checkBoxPowerOn.Checked = (wircCom.paramPwrSts & WircCom.PWR_STS_POWER_ON_FLAG) != 0;
                    checkBoxUsbPower.Checked = (wircCom.paramPwrSts & WircCom.PWR_STS_USB_POWER_FLAG) != 0;
                    checkBoxCharging.Checked = (wircCom.paramPwrSts & WircCom.PWR_STS_BATT_CHARGING_FLAG) != 0;
                    checkBoxCharged.Checked = (wircCom.paramPwrSts & WircCom.PWR_STS_BATT_CHARGED_FLAG) != 0;
                    checkBoxCharge500.Checked = (wircCom.paramPwrSts & WircCom.PWR_STS_BATT_CHARGE500_FLAG) != 0;
                    labelSoc.Text = "State of charge: " + wircCom.paramPwrSoc;
                    break;
                case WircParameters.PowerSettings:
                    numericUpDownPwrSequence.Value = wircCom.paramPwrSequence;
                    numericUpDownAutoOffTime.Value = wircCom.paramPwrAutoOffTime;
                    break;
                case WircParameters.BuzzerCtrl:
                    checkBoxBuzzer.Checked = wircCom.paramBuzzerOn;
                    break;
                case WircParameters.InputLockTime:
                    numericUpDownInputLockTime.Value = wircCom.paramInputLockTime;
                    break;
                case WircParameters.MinPulseLength:
                    numericUpDownMinPulseLength.Value = wircCom.paramMinPulseLength;
                    break;
                case WircParameters.RadioChn:
                    numericUpDownRadioChn.Value = wircCom.paramRadioChn;
                    break;
                case WircParameters.RadioSettings:
                    numericUpDownRadioSettings.Value = wircCom.paramRadioSettings;
                    break;
                case WircParameters.RelayDevicesSn:
                    numericUpDownRelay1Sn.Value = wircCom.paramRelay.relayDevice1Sn;
                    numericUpDownRelay2Sn.Value = wircCom.paramRelay.relayDevice2Sn;
                    break;
            }
        }
    }
}
