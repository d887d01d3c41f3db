using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using DeviceStandIn;
using Xunit;
using ZalveVia;

namespace Tests
{
    public class UartTests : IDisposable
    {
        private readonly Device device;
        private readonly SerialPort port;
        private readonly Uart uart;
        private string text = "";

        public UartTests()
        {
            string portName = Wait.NewPortName();
            device = new Device(portName);
            port = new SerialPort(portName) { ReadTimeout = 10 };
            port.Open();
            uart = new Uart(port);
        }

        public void Dispose()
        {
            port.Close();
            device.Dispose();
        }

        private bool Receive(Func<bool> done)
        {
            return Wait.Until(done, () =>
            {
                uart.RxHandle();
                text += new string(uart.inBuffer, 0, uart.inBufferLen);
            });
        }

        private static Frame Request(byte message, byte paramId, params byte[] value)
        {
            Frame frame = new Frame();
            frame.Data[0] = message;
            frame.Data[1] = paramId;
            value.CopyTo(frame.Data, 2);
            frame.Length = (byte)(2 + value.Length);
            frame.Header[1] = 0x01;
            return frame;
        }

        [Fact]
        public void DleBytesRoundTripInHeaderAndData()
        {
            // a write of 0x10, then reads of it up to sequence number 0x10
            uart.addFrameToTheSendingQueue(Request(0x02, 0x0C, 0x10));
            for (int i = 1; i <= 0x10; i++)
            {
                uart.addFrameToTheSendingQueue(Request(0x03, 0x0C));
            }
            var acks = new List<Frame>();
            Assert.True(Wait.Until(() => acks.Count == 0x10, () =>
            {
                uart.TxHandle();
                uart.RxHandle();
                Frame ack;
                while ((ack = uart.ReadAckFrameWithData()) != null)
                {
                    acks.Add(ack);
                }
            }));
            // Each ack must carry its own sequence number, in order. The sixteenth is numbered
            // 0x10, so it has a DLE in its header as well as in its data 04 0C 10.
            for (int i = 1; i <= 0x10; i++)
            {
                Assert.Equal(i, acks[i - 1].Header[0]);
                Assert.Equal(new byte[] { 0x04, 0x0C, 0x10 }, acks[i - 1].Data.Take(3));
            }
            // No sum failure shows that the doubled DLE bytes in both header and data were read
            // back as single bytes.
            Assert.Equal(0, uart.rxCrcErrorCnt);
        }

        [Fact]
        public void ReceivedFramesAreCheckedAndTakenOnce()
        {
            // a radio test frame with wrong sums, then a good one twice, numbered 0x10 as its acks are
            device.WriteRaw(new byte[] { 0x10, 0x02, 0x05, 0x00, 0x84, 0x00, 0x01, 0x00, 0xC8, 0x10, 0x03, 0x00, 0x00 });
            device.Send(0x10, 0x00, 0x84, 0x00, 0x02, 0x00, 0xC8);
            device.Send(0x10, 0x00, 0x84, 0x00, 0x02, 0x00, 0xC8);

            Assert.True(Receive(() => device.AcksReceived == 2));
            Assert.Equal(1, uart.rxCrcErrorCnt);
            // The second good copy has the same sequence number, so it is acked but not queued
            // again. Its counter byte 0x02 tells it from the bad frame's 0x01.
            Assert.Equal(1, uart.RxFrameToRead);
            Assert.Equal(0x02, uart.ReadFrame().Data[2]);
        }

        [Fact]
        public void EveryQueuedFrameIsSent()
        {
            // more frames without ack request than the queue holds, then a full frame of DLE bytes
            for (int i = 0; i < 40; i++)
            {
                Frame frame = Request(0x02, 0x0B, 0x00);
                frame.Header[1] = 0x00;
                uart.addFrameToTheSendingQueue(frame);
                uart.TxHandle();
            }
            byte[] dles = Enumerable.Repeat((byte)0x10, 30).ToArray();
            uart.addFrameToTheSendingQueue(Request(0x02, 0x10, dles));
            uart.TxHandle();

            // Each applied write gives a 15-character line, and the 30 DLE bytes print as 89
            // characters. The whole text is therefore 40 × 15 + 11 + 89 + 2 = 702 characters.
            // Exact equality also checks order and that no frame was dropped or sent twice.
            string expected = string.Concat(Enumerable.Repeat("param 0B = 00\r\n", 40)) + "param 10 = " + BitConverter.ToString(dles) + "\r\n";
            Assert.True(Receive(() => text.Length >= expected.Length));
            Assert.Equal(expected, text);
        }

        [Fact]
        public void UnackedRequestIsSentAgainAfterTheTimeout()
        {
            uart.addFrameToTheSendingQueue(Request(0x02, 0x0B, 0x00));
            // the device's ack is left unread: the request goes again at the eleventh call
            for (int i = 0; i < 11; i++)
            {
                uart.TxHandle();
            }

            Assert.True(Receive(() => text.Length >= 30));
            Assert.Equal("param 0B = 00\r\nparam 0B = 00\r\n", text);
            Assert.Equal(1, uart.txResendCnt);
        }
    }
}
