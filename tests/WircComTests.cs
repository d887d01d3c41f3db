using System;
using System.Collections.Generic;
using System.IO.Ports;
using DeviceStandIn;
using ElsaBex;
using Xunit;

namespace Tests
{
    public class WircComTests : IDisposable
    {
        private readonly string portName = Wait.NewPortName();
        private readonly WircCom com = new WircCom(new SerialPort());
        private readonly List<WircParameters> received = new List<WircParameters>();
        private Device device;
        private string log = "";
        private string radioTests = "";
        private int connectionEvents;

        public WircComTests()
        {
            com.NewParameters += (sender, param) => received.Add(param);
            com.NewLog += (sender, text) => log += text;
            com.RadioTestEvent += (sender, text) => radioTests += text;
            com.NewConnectionSts += () => connectionEvents++;
        }

        public void Dispose()
        {
            com.ClosePort();
            device?.Dispose();
        }

        private bool Pump(Func<bool> done)
        {
            return Wait.Until(done, () => com.HandleCom());
        }

        private void Connect(byte product = WircInfo.MODEL_WIRC, byte firmVersion = 0x10)
        {
            device = new Device(portName, 4321, product, firmVersion);
            // 0 means the port opened. The last test shows -2 for an empty name and -1 for a port
            // that does not exist.
            Assert.Equal(0, com.OpenPort(portName, 115200, false));
            // PowerSettings is the last parameter that ReloadParameters reads
            Assert.True(Pump(() => received.Contains(WircParameters.PowerSettings)));
            Assert.True(com.connected);
        }

        [Theory]
        [InlineData(WircInfo.MODEL_WIRC, 0x10)]
        [InlineData(WircInfo.MODEL_WINP, 0x14)]
        public void ConnectReadsIdentityAndEveryParameter(byte product, byte firmVersion)
        {
            Connect(product, firmVersion);

            Assert.Equal(4321u, com.deviceInfo.serialNumber);
            Assert.Equal(product, com.deviceInfo.product);
            Assert.Equal(2, com.deviceInfo.hardwareVersion);
            Assert.Equal(firmVersion, com.deviceInfo.firmVersion);
            Assert.Equal(3, com.deviceInfo.firmRevision);
            Assert.Equal(com.RADIO_LOC_EUROPE, com.radioInfo.RadioLoc);
            Assert.Equal(-5, com.radioInfo.RadioFreqOffset);
            Assert.Equal(WircCom.PWR_STS_POWER_ON_FLAG | WircCom.PWR_STS_USB_POWER_FLAG, com.paramPwrSts);
            Assert.Equal(80, com.paramPwrSoc);
            Assert.Equal(1, com.paramPwrSequence);
            Assert.Equal(30, com.paramPwrAutoOffTime);
            Assert.Equal(3, com.paramRadioChn);
            Assert.Equal(0, com.paramRadioSettings);
            var expected = new List<WircParameters> { WircParameters.Info, WircParameters.RadioInfo };
            // The reload differs by product: a WINP reports relay serial numbers instead of
            // buzzer, input lock time and minimum pulse length. The list comparison checks the
            // order of reports as well.
            if (product == WircInfo.MODEL_WINP)
            {
                expected.Add(WircParameters.RelayDevicesSn);
                Assert.Equal(0, com.paramRelay.relayDevice1Sn);
            }
            else
            {
                expected.AddRange(new[] { WircParameters.BuzzerCtrl, WircParameters.InputLockTime, WircParameters.MinPulseLength });
                Assert.True(com.paramBuzzerOn);
                Assert.Equal(500, com.paramInputLockTime);
                Assert.Equal(0x14, com.paramMinPulseLength);
            }
            expected.AddRange(new[] { WircParameters.RadioSettings, WircParameters.RadioChn, WircParameters.Power, WircParameters.PowerSettings });
            Assert.Equal(expected, received);
        }

        [Fact]
        public void EveryWriteIsReadBackFromTheDevice()
        {
            Connect(WircInfo.MODEL_WINP, 0x14);

            // The device is connected as a WINP, yet buzzer, lock time and minimum pulse are still
            // read back, since readParameter asks for each one directly.
            SetAndRead(() => com.setPwrSettings(2, 45), WircParameters.PowerSettings);
            SetAndRead(() => com.setBuzzerCtrl(false), WircParameters.BuzzerCtrl);
            SetAndRead(() => com.setInputLockTime(0x1234), WircParameters.InputLockTime);
            SetAndRead(() => com.setMinPulseLength(7), WircParameters.MinPulseLength);
            SetAndRead(() => com.setRadioChn(9), WircParameters.RadioChn);
            SetAndRead(() => com.setRadioSettings(5), WircParameters.RadioSettings);
            SetAndRead(() => com.setRelayDevicesSn(0x1111, 0x2222), WircParameters.RelayDevicesSn);
            Assert.Equal(2, com.paramPwrSequence);
            Assert.Equal(45, com.paramPwrAutoOffTime);
            Assert.False(com.paramBuzzerOn);
            Assert.Equal(0x1234, com.paramInputLockTime);
            Assert.Equal(7, com.paramMinPulseLength);
            Assert.Equal(9, com.paramRadioChn);
            Assert.Equal(5, com.paramRadioSettings);
            Assert.Equal(0x1111, com.paramRelay.relayDevice1Sn);
            Assert.Equal(0x2222, com.paramRelay.relayDevice2Sn);

            // six reads a reload: past the send ring's 31 frames after the relay write
            for (int i = 0; i < 6; i++)
            {
                // Emptied first, so each Pump can only end on the PowerSettings report of this
                // reload.
                received.Clear();
                com.ReloadParameters();
                Assert.True(Pump(() => received.Contains(WircParameters.PowerSettings)), "reload " + i);
            }
        }

        private void SetAndRead(Action set, WircParameters param)
        {
            // Emptied first, so the wait below can only end on a report that follows this write.
            received.Clear();
            set();
            com.readParameter(param);
            Assert.True(Pump(() => received.Contains(param)), param.ToString());
        }

        [Fact]
        public void DeviceTextAndRadioTestsReachTheirEvents()
        {
            Connect();

            com.setBuzzerCtrl(false);
            // 15 characters is one text line, the one for the buzzer write.
            Assert.True(Pump(() => log.Length >= 15));
            com.setRadioChn(4);
            Assert.True(Pump(() => log.Length >= 30 && radioTests != ""));
            Assert.Equal("param 0B = 00\r\nparam 0C = 04\r\n", log);
            Assert.Equal("200 1\r\n", radioTests);
        }

        [Fact]
        public void ClosePortAndALostDeviceEndTheConnection()
        {
            Connect();
            Assert.Equal(1, connectionEvents);

            // Connecting raised the first status event. ClosePort must clear connected and raise
            // the second.
            com.ClosePort();
            Assert.False(com.connected);
            Assert.Equal(2, connectionEvents);

            Assert.Equal(0, com.OpenPort(portName, 115200, true));
            Assert.True(Pump(() => com.connected));
            device.Dispose();
            device = null;
            Assert.True(Pump(() => !com.connected));
            Assert.Equal(4, connectionEvents);
        }

        [Fact]
        public void OpenPortRefusesNoNameNoPortAndAnotherProtocol()
        {
            Assert.Equal(-2, com.OpenPort("", 115200, false));
            Assert.Equal(-1, com.OpenPort("/tmp/ttyNoSuchPort0", 115200, false));

            device = new Device(portName, protocolVersion: 2);
            Assert.Equal(0, com.OpenPort(portName, 115200, false));
            Assert.True(Pump(() => connectionEvents > 0));
            Assert.False(com.connected);
            Assert.Null(com.deviceInfo);
        }
    }
}
