/*
 * Talks to a device over a serial port through the frame link in Uart: parameter reads and writes
 * go out as frames, and replies update public properties and raise events. OpenPort configures and
 * opens the port and queues a protocol-version read, but nothing is written or read until
 * HandleCom is polled. HandleCom transmits, receives, forwards unframed text through NewLog and
 * passes each received frame to ProcessMessage. A matching version sets connected and requests
 * device info, whose arrival makes ReloadParameters request the remaining parameters. Each
 * parameter reply raises NewParameters with the WircParameters value that changed, and I/O errors
 * close the port.
 */
using System;

using ZalveVia;
using System.IO.Ports;
using System.Threading;

namespace ElsaBex
{
    /// <summary>
    /// Names the readable parameters; each value's integer is its index into paramIdTbl, so the
    /// order here must match that table, and the same value is the argument passed with
    /// NewParameters.
    /// </summary>
    public enum WircParameters
    {
        Info,
        RadioInfo,
        Power,
        PowerSettings,
        BuzzerCtrl,
        InputLockTime,
        RadioChn,
        RadioSettings,
        MinPulseLength,
        RelayDevicesSn
    }


    public class WircCom
    {
        /// <summary>
        /// The device must report exactly this value in reply to a protocol-version read; any other
        /// value makes ProcessMessage close the port.
        /// </summary>
        private const byte COM_ALVATEC_PROTOCOL_VERSION = 0x01;

        //Status byte
        public byte RADIO_LOC_EUROPE    = 0x00;
        public byte RADIO_LOC_US        = 0x01;
        public byte RADIO_LOC_INDIA     = 0x02;
        public byte RADIO_LOC_JAPAN     = 0x03;
        public byte RADIO_LOC_RUSSIA    = 0x04;

        //Com signals
        private const byte COM_ALVATEC_MSGID_PARAM_WR = 0x02;
        /// <summary>
        /// Message IDs travel in Data[0]: requests use PARAM_RD and PARAM_WR, and ProcessMessage
        /// handles PARAM replies (parameter ID in Data[1], value from Data[2]) and RADIO_TEST
        /// frames.
        /// </summary>
        private const byte COM_ALVATEC_MSGID_PARAM_RD = 0x03;
        private const byte COM_ALVATEC_MSGID_PARAM = 0x04;
        private const byte COM_ALVATEC_MSGID_FS = 0x05;
        private const byte COM_ALVATEC_MSGID_RADIO_TEST = 0x84;

        //param TLVs
        private const byte COM_PARAMID_ALVATEC_PROTOCOL_VERSION = 0x01;
        /// <summary>
        /// Parameter IDs travel in Data[1] of read requests, write requests and PARAM replies.
        /// </summary>
        private const byte COM_PARAMID_DEVICE_INFO = 0x02;
        private const byte COM_PARAMID_DEVICE_STATUS = 0x03;
        private const byte COM_PARAMID_POWER_STATUS = 0x04;
        private const byte COM_PARAMID_RADIO_INFO = 0x05;
        private const byte COM_PARAMID_INPUT_LOCKTIME = 0x0A;
        private const byte COM_PARAMID_BUZZER_CTRL = 0x0B;
        private const byte COM_PARAMID_RADIO_GROUP = 0x0C;
        private const byte COM_PARAMID_RADIO_CTRL = 0x0D;
        private const byte COM_PARAMID_MIN_PULSE_LENGTH = 0x0E;
        private const byte COM_PARAMID_AUTHORIZED_DEVICES_SN = 0x10;
        private const byte COM_PARAMID_POWER_SETTINGS = 0x11;


        //Param subID
        private const byte COM_FSID_WRITE_SETTINGS = 0x0A;
        private const byte COM_FSID_SET_RADIO_BAND = 0x0B;
        private const byte COM_FSID_SET_FREQU_OFFSET = 0x0C;


        //Upgrade command
        private const UInt16 FLASH_PRG_CODE = 0x4321;

        /// <summary>
        /// Framing and acknowledgement layer built on the same serialPort, which this class
        /// configures, opens and closes while Uart reads and writes it.
        /// </summary>
        Uart wircUart;
        SerialPort serialPort;


        /// <summary>
        /// Becomes true only after the device reports a matching protocol version; an open port
        /// alone does not set it, and ClosePort clears it.
        /// </summary>
        public bool connected { get; private set; } = false;

        /// <summary>
        /// Null until the first device-info reply is processed; ReloadParameters reads it.
        /// </summary>
        public WircInfo deviceInfo { get; private set; }
        public WircRadioInfo radioInfo { get; private set; }

        /// <summary>
        /// Maps each WircParameters value to the parameter ID that readParameter sends, by
        /// position: for example WircParameters.RadioChn (6) selects COM_PARAMID_RADIO_GROUP.
        /// </summary>
        public static readonly byte[] paramIdTbl =
        {
            COM_PARAMID_DEVICE_INFO,
            COM_PARAMID_RADIO_INFO,
            COM_PARAMID_POWER_STATUS,
            COM_PARAMID_POWER_SETTINGS,
            COM_PARAMID_BUZZER_CTRL,
            COM_PARAMID_INPUT_LOCKTIME,
            COM_PARAMID_RADIO_GROUP,
            COM_PARAMID_RADIO_CTRL,
            COM_PARAMID_MIN_PULSE_LENGTH,
            COM_PARAMID_AUTHORIZED_DEVICES_SN
        };


        //Power Status Flag
        public byte paramPwrSts { get; private set; }
        /// <summary>
        /// Bit flags within paramPwrSts, which holds the first value byte of a power-status reply;
        /// test them with a bitwise AND, e.g. 0x03 has both the power-on and USB-power bits set.
        /// </summary>
        public const byte PWR_STS_POWER_ON_FLAG = 0x01;
        public const byte PWR_STS_USB_POWER_FLAG = 0x02;
        public const byte PWR_STS_BATT_CHARGING_FLAG = 0x04;
        public const byte PWR_STS_BATT_CHARGED_FLAG = 0x08;
        public const byte PWR_STS_BATT_CHARGE500_FLAG = 0x10;
        /// <summary>
        /// Placed in Header[1] of outgoing frames; Uart compares Header[1] against this same value
        /// to decide whether a frame must wait for an ack.
        /// </summary>
        public const byte COM_ALVATEC_SIGNAL_ACK_REQ = 0x01;
        /// <summary>
        /// Second value byte of a power-status reply, stored as received.
        /// </summary>
        public byte paramPwrSoc { get; private set; }
        /// <summary>
        /// Kept within 0..3, because a power-settings reply with a larger first byte is stored as
        /// 0.
        /// </summary>
        public byte paramPwrSequence { get; private set; }
        public byte paramPwrAutoOffTime { get; private set; }
        public RelayDevicesSn paramRelay { get; private set; }
        public UInt16 paramInputLockTime { get; private set; }
        public byte paramMinPulseLength { get; private set; }
        public bool paramBuzzerOn { get; private set; }
        public byte paramRadioChn { get; private set; }
        public byte paramRadioSettings { get; private set; }

        /// <summary>
        /// Does not open the port; the Uart created here shares the SerialPort, so OpenPort has to
        /// configure and open it before HandleCom can do any I/O.
        /// </summary>
        public WircCom(SerialPort sPort)
        {
            serialPort = sPort;
            connected = false;
            wircUart = new Uart(serialPort);
        }

        /// <summary>
        /// Returns 0 once the port is open and a protocol-version read is queued, -1 if opening
        /// fails twice, and -2 for an empty name. A 0 means only that the port opened; the version
        /// reply is checked later, inside HandleCom.
        /// </summary>
        public int OpenPort(string portName, int speed, bool reset)
        {
            if (portName != "")
            {
                // Names longer than four characters lose one trailing non-digit character, e.g.
                // "COM12:" becomes "COM12".
                if (portName.Length > 4)
                {
                    if ((portName[portName.Length - 1] > '9') || (portName[portName.Length - 1] < '0'))
                    {
                        portName = portName.Substring(0, portName.Length - 1);
                    }
                }
                // Clears the Uart queues and sequence state, so frames from a previous session are
                // neither resent nor read.
                wircUart.Reset();
                serialPort.WriteTimeout = 1000; // Timeout 1s
                // A 10 ms read timeout; RxHandle reads only while BytesToRead is above zero.
                serialPort.ReadTimeout = 10;
                serialPort.PortName = portName;
                serialPort.BaudRate = speed;
                serialPort.RtsEnable = true;
                serialPort.NewLine = "\r\n";
                // The reset argument selects whether DTR is asserted when the port opens.
                if (reset)
                {
                    serialPort.DtrEnable = true;
                }
                else
                {
                    serialPort.DtrEnable = false;
                }
                try
                {
                    serialPort.Open();
                    // Only queues the request; it is written to the port on the next HandleCom
                    // call.
                    ReadParameter(COM_PARAMID_ALVATEC_PROTOCOL_VERSION);
                    return(0);
                }
                catch
                {
                    // Closes the port first, so that the retry below does not call Open on a port
                    // that is already open.
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                    }
                }

                //try again
                try
                {
                    serialPort.Open();
                    ReadParameter(COM_PARAMID_ALVATEC_PROTOCOL_VERSION);
                    return (0);
                }
                catch
                {
                    return(-1);
                }
            }
            return(-2);
        }
        
        /// <summary>
        /// Close errors are swallowed, and every call clears connected and raises NewConnectionSts,
        /// even when the port was already closed.
        /// </summary>
        public void ClosePort()
        {
            try
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
            catch { }
            connected = false;
            NewConnectionStatus();
        }

        /// <summary>
        /// Raised when a matching protocol version first sets connected, and from every ClosePort
        /// call.
        /// </summary>
        public event Action NewConnectionSts;
        protected virtual void NewConnectionStatus()
        {
            NewConnectionSts?.Invoke();
        }

        /// <summary>
        /// Raised after a reply has updated a property; the argument names which property to read.
        /// </summary>
        public event EventHandler<WircParameters> NewParameters;
        protected virtual void NewParametersReceived(WircParameters paramNb)
        {
            NewParameters?.Invoke(this, paramNb);
        }


        /// <summary>
        /// Carries, as a string, the bytes received outside frames during one HandleCom call.
        /// </summary>
        public event EventHandler<string> NewLog;
        protected virtual void NewLogReceived(string str)
        {
            NewLog?.Invoke(this, str);
        }

        /// <summary>
        /// Carries one formatted text line for each RADIO_TEST frame.
        /// </summary>
        public event EventHandler<string> RadioTestEvent;
        protected virtual void wircRadioTestEventReceived(string str)
        {
            RadioTestEvent?.Invoke(this, str);
        }

        
        /// <summary>
        /// Polled by the caller; it does nothing and returns 0 while the port is closed. A nonzero
        /// result from TxHandle or RxHandle closes the port and is returned; otherwise every queued
        /// frame is processed before it returns 0.
        /// </summary>
        public int HandleCom()
        {
            int err = 0;
            Frame frm;

            if (serialPort.IsOpen)
            {
                // transmit
                err = wircUart.TxHandle();
                if (err != 0)
                {
                    ClosePort();
                    return(err);
                }

                // receive
                err = wircUart.RxHandle();
                if (err != 0)
                {
                    ClosePort();
                    return(err);
                }

                // inBufferLen covers only the unframed bytes from this call, because RxHandle
                // resets it each time.
                if (wircUart.inBufferLen > 0)
                {
                    string inStr = new string(wircUart.inBuffer, 0, wircUart.inBufferLen);
                    NewLogReceived(inStr);
                }

                // Acks that carry data are processed before plain frames in each call.
                while (wircUart.RxAckFrameToRead > 0)
                {
                    frm = wircUart.ReadAckFrameWithData();
                    // ProcessMessage may queue more requests, e.g. ReloadParameters after device
                    // info; these are written on the next HandleCom call.
                    ProcessMessage(frm);
                }

                while (wircUart.RxFrameToRead > 0)
                {
                    frm = wircUart.ReadFrame();
                    ProcessMessage(frm);
                }

            }

            return(0);
        }


        /// <summary>
        /// Queues read requests only, and their replies arrive through later HandleCom calls. It
        /// reads deviceInfo, so it must run after the device-info reply. For product WINP with
        /// firmware version 0x14 it requests the relay serial numbers in place of the buzzer, input
        /// lock time and minimum pulse length.
        /// </summary>
        public void ReloadParameters()
        {
            //Radio info
            readParameter(WircParameters.RadioInfo);
            if ((deviceInfo.product == WircInfo.MODEL_WINP) && (deviceInfo.firmVersion == 0x14))
            {
                readParameter(WircParameters.RelayDevicesSn);
            }
            else
            {
                //input parameters
                readParameter(WircParameters.BuzzerCtrl);
                readParameter(WircParameters.InputLockTime);
                readParameter(WircParameters.MinPulseLength);
            }
            readParameter(WircParameters.RadioSettings);
            readParameter(WircParameters.RadioChn);
            readParameter(WircParameters.Power);
            readParameter(WircParameters.PowerSettings);
        }


        // sends
        
        private void SendMessage(byte messageId)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = messageId;
            txFrame.Data[1] = 0x00;
            txFrame.Length = 0;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }

        /// <summary>
        /// Queues a two-byte read request with an ack request; e.g. paramId 0x05 gives Data = 03
        /// 05. The device's PARAM reply is then handled in ProcessMessage.
        /// </summary>
        private void ReadParameter(byte paramId)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_RD;
            txFrame.Data[1] = paramId;
            txFrame.Length = 2;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }



        /// <summary>
        /// Dispatches a received frame, whether a plain frame or an ack carrying data, by its
        /// Data[0]; message IDs and parameter IDs that are not listed here are ignored.
        /// </summary>
        private void ProcessMessage(Frame frame)
        {
            byte msgId = frame.Data[0];

            switch (msgId)
            {
                case COM_ALVATEC_MSGID_PARAM:
                    byte paramId = frame.Data[1];
                    switch(paramId)
                    {
                        case COM_PARAMID_ALVATEC_PROTOCOL_VERSION:
                            // A matching reply that arrives while already connected changes
                            // nothing, so Info is requested only once per connection.
                            if (frame.Data[2] != COM_ALVATEC_PROTOCOL_VERSION)
                            {
                                ClosePort();
                            }
                            else
                            {
                                if (!connected)
                                {
                                    connected = true;
                                    readParameter(WircParameters.Info);
                                    NewConnectionStatus();
                                }
                            }
                            break;
                        case COM_PARAMID_DEVICE_INFO:
                            // deviceInfo is stored before ReloadParameters runs, so the model and
                            // firmware checks there see this frame's values.
                            deviceInfo = new WircInfo(frame);
                            ReloadParameters();
                            NewParametersReceived(WircParameters.Info);
                            break;
                        case COM_PARAMID_RADIO_INFO:
                            radioInfo = new WircRadioInfo(frame);
                            NewParametersReceived(WircParameters.RadioInfo);
                            break;
                        case COM_PARAMID_RADIO_CTRL:
                            paramRadioSettings = frame.Data[2];
                            NewParametersReceived(WircParameters.RadioSettings);
                            break;
                        case COM_PARAMID_RADIO_GROUP:
                            paramRadioChn = frame.Data[2];
                            NewParametersReceived(WircParameters.RadioChn);
                            break;
                        case COM_PARAMID_POWER_STATUS:
                            paramPwrSts = frame.Data[2];
                            // A power-status reply carries two value bytes: the flags byte and the
                            // byte stored in paramPwrSoc.
                            paramPwrSoc = frame.Data[3];
                            NewParametersReceived(WircParameters.Power);
                            break;
                        case COM_PARAMID_POWER_SETTINGS:
                            // Any value above 3 is stored as 0, e.g. 5 becomes 0; the auto-off
                            // time is stored without a check.
                            if (frame.Data[2] > 3)
                            {
                                paramPwrSequence = 0;
                            } else
                            {
                                paramPwrSequence = frame.Data[2];
                            }
                            paramPwrAutoOffTime = frame.Data[3];
                            NewParametersReceived(WircParameters.PowerSettings);
                            break;
                        case COM_PARAMID_BUZZER_CTRL:
                            // Any nonzero byte counts as on.
                            if (frame.Data[2] != 0)
                            {
                                paramBuzzerOn = true;
                            }
                            else
                            {
                                paramBuzzerOn = false;
                            }
                            NewParametersReceived(WircParameters.BuzzerCtrl);
                            break;
                        case COM_PARAMID_AUTHORIZED_DEVICES_SN:
                            paramRelay = new RelayDevicesSn(frame);
                            NewParametersReceived(WircParameters.RelayDevicesSn);
                            break;
                        case COM_PARAMID_INPUT_LOCKTIME:
                            // Two bytes, low byte first on a little-endian host, the same layout
                            // setInputLockTime writes: Data[2]=0x2C and Data[3]=0x01 give 300.
                            paramInputLockTime = BitConverter.ToUInt16(frame.Data, 2);
                            NewParametersReceived(WircParameters.InputLockTime);
                            break;
                        case COM_PARAMID_MIN_PULSE_LENGTH:
                            paramMinPulseLength = frame.Data[2];
                            NewParametersReceived(WircParameters.MinPulseLength);
                            break;
                    }
                    break;
                case COM_ALVATEC_MSGID_RADIO_TEST:
                    // Formats Data[4], then the UInt16 from Data[2..3]: e.g. E8 03 07 in
                    // Data[2..4] gives "7 1000\r\n".
                    string str = string.Format("{0} {1}\r\n", frame.Data[4], BitConverter.ToUInt16(frame.Data, 2));
                    wircRadioTestEventReceived(str);
                    break;
            }
        }
        /// <summary>
        /// Public entry point that looks up the wire ID in paramIdTbl; a value outside the enum's
        /// range throws IndexOutOfRangeException.
        /// </summary>
        public void readParameter(WircParameters param)
        {
            ReadParameter(paramIdTbl[(int)param]);
        }

        /// <summary>
        /// Writes are queued with an ack request, like reads; paramBuzzerOn does not change here,
        /// only when a PARAM reply for this parameter is processed.
        /// </summary>
        public void setBuzzerCtrl(bool buzzerOn)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_BUZZER_CTRL;
            txFrame.Data[2] = buzzerOn ? (byte)0x01 : (byte)0x00;
            txFrame.Length = 3;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }

        /// <summary>
        /// Each serial number is sent low byte first, the layout RelayDevicesSn reads back:
        /// sn1=0x1234 gives Data[2]=0x34 and Data[3]=0x12.
        /// </summary>
        public void setRelayDevicesSn(UInt16 sn1, UInt16 sn2)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_AUTHORIZED_DEVICES_SN;
            txFrame.Data[2] = (byte)(sn1);
            txFrame.Data[3] = (byte)(sn1 >> 8);
            txFrame.Data[4] = (byte)(sn2);
            txFrame.Data[5] = (byte)(sn2 >> 8);
            txFrame.Length = 6;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }
        /// <summary>
        /// Low byte first: 500 (0x01F4) gives Data[2]=0xF4 and Data[3]=0x01.
        /// </summary>
        public void setInputLockTime(UInt16 lt1)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_INPUT_LOCKTIME;
            txFrame.Data[2] = (byte)(lt1);
            txFrame.Data[3] = (byte)(lt1 >> 8);
            txFrame.Length = 4;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }
        /// <summary>
        /// Single-byte writes like this one and the two below put the value in Data[2], the same
        /// byte ProcessMessage reads back for that parameter.
        /// </summary>
        public void setMinPulseLength(byte data)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_MIN_PULSE_LENGTH;
            txFrame.Data[2] = data;
            txFrame.Length = 3;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }
        /// <summary>
        /// Sent under COM_PARAMID_RADIO_CTRL, whose reply fills paramRadioSettings.
        /// </summary>
        public void setRadioSettings(byte data)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_RADIO_CTRL;
            txFrame.Data[2] = data;
            txFrame.Length = 3;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }
        /// <summary>
        /// Sent under COM_PARAMID_RADIO_GROUP, whose reply fills paramRadioChn.
        /// </summary>
        public void setRadioChn(byte data)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_RADIO_GROUP;
            txFrame.Data[2] = data;
            txFrame.Length = 3;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }

        /// <summary>
        /// seq is sent without a check, but a reported value above 3 is read back as 0.
        /// </summary>
        public void setPwrSettings(byte seq, byte time)
        {
            Frame txFrame = new Frame();
            txFrame.Data[0] = COM_ALVATEC_MSGID_PARAM_WR;
            txFrame.Data[1] = COM_PARAMID_POWER_SETTINGS;
            txFrame.Data[2] = seq;
            txFrame.Data[3] = time;
            txFrame.Length = 4;
            txFrame.Header[1] = COM_ALVATEC_SIGNAL_ACK_REQ;

            wircUart.addFrameToTheSendingQueue(txFrame);
        }
    }
}
