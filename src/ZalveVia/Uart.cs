/*
 * Runs a framed, checksummed and acknowledged link over a SerialPort. addFrameToTheSendingQueue
 * fills a 32-slot ring, and TxHandle writes the queued frames DLE-escaped with a two-byte
 * running-sum checksum, keeping at most 16 ack-requesting frames outstanding and rewinding to
 * resend them after a timeout. RxHandle parses incoming bytes with a state machine: bytes outside
 * frames become text in inBuffer, and frames with a good checksum go to eof, which routes acks to
 * ackReceived and queues and acks the other frames for ReadFrame. Acks that carry data queue for
 * ReadAckFrameWithData. Parser and ring state persist between calls, so a frame may arrive across
 * several polls.
 */
using System;

using System.IO.Ports;

namespace ZalveVia
{
    public class Uart
    {
        // UART status
        private const Byte _STX = 0x02;
        private const Byte _ETX = 0x03;
        /// <summary>
        /// DLE introduces control pairs: DLE STX starts a frame and DLE ETX ends it, while a header
        /// or data byte equal to DLE is sent twice.
        /// </summary>
        private const Byte _DLE = 0x10;


        /// <summary>
        /// States for txStatus slots: TO_SEND and TO_RESEND wait to be written, WAIT_FOR_ACK are
        /// written but not acknowledged, and WAIT_FOR_RELEASE are finished but held until every
        /// older slot is finished. rxStatus uses FREE and 1.
        /// </summary>
        private const Byte STS_FRAME_FREE = 0x00;
        private const Byte STS_FRAME_TO_SEND = 0x01;
        private const Byte STS_FRAME_TO_RESEND = 0x02;
        private const Byte STS_FRAME_WAIT_FOR_ACK = 0x03;
        private const Byte STS_FRAME_WAIT_FOR_RELEASE = 0x04;
        /// <summary>
        /// Ring size for all buffers. Pointers wrap with &amp; (BUFFER_SIZE-1), so it has to stay a
        /// power of two; outgoing sequence numbers are slot indexes, 0..31.
        /// </summary>
        private const Byte BUFFER_SIZE = 32;//0x20;

        /// <summary>
        /// Counted in TxHandle calls, not in time, so the real delay depends on how often HandleCom
        /// is polled.
        /// </summary>
        private const Byte TX_TIMEOUT_VALUE = 10;

        private const byte COM_ALVATEC_DATA_MAX_LENGTH = 0x20;

        private const byte COM_ALVATEC_SIGNAL_ACK_REQ = 0x01;
        /// <summary>
        /// Header[1] flag bits: ACK marks an acknowledgement, and WDATA marks an acknowledgement
        /// that carries a reply in Data.
        /// </summary>
        private const byte COM_ALVATEC_SIGNAL_ACK = 0x10;
        private const byte COM_ALVATEC_SIGNAL_WDATA = 0x20;
        private const byte COM_ALVATEC_SIGNAL_REJECTED = 0x40;

        /// <summary>
        /// Text received outside frames during the last RxHandle call, terminated with a NUL at
        /// inBufferLen.
        /// </summary>
        public char[] inBuffer;
        public int inBufferLen;

        private byte[] rsbuffer = new byte[0x09] { 0x10, 0x02, 0x01, 0x00, 0x04, 0x11, 0x01, 0x10, 0x03 };

        SerialPort serialPort;

        //UART TX protocol variables
        private Frame[] txBuffer;
        private int[] txStatus;
        /// <summary>
        /// Ring positions in order: txRdBasePtr is the oldest slot not yet freed, txRdPtr the next
        /// slot to write to the port, and txWrPtr the next empty slot; txFrameCnt counts the slots
        /// from base up to txWrPtr.
        /// </summary>
        private int txWrPtr;
        private int txRdPtr;
        private int txRdBasePtr;
        public byte txFrameCnt;
        public int txResendCnt;
        /// <summary>
        /// Frames written and still awaiting an ack; TxHandle stops writing once this reaches 16.
        /// </summary>
        private byte txFrameWaitingAckCnt;
        /// <summary>
        /// Countdown in TxHandle calls; 0 means no timer is running.
        /// </summary>
        private int txTimeOutCnt;


        //UART RX protocol variables
        public byte RxFrameToRead;
        private Frame[] rxBuffer;
        /// <summary>
        /// Indexed by the received sequence number; 1 marks a number already accepted, so a
        /// repeated copy is acked but not queued twice.
        /// </summary>
        private int[] rxStatus;
        private Frame rxFrame;
        private int rxWrPtr;
        private int rxRdPtr;
        /// <summary>
        /// Parser state kept between RxHandle calls: 0 outside a frame, 1 after a DLE outside, 2
        /// inside a frame, 3 after a DLE inside, 4 and 5 reading the two checksum bytes.
        /// </summary>
        private byte rxState;
        /// <summary>
        /// Counts the header and data bytes of the current frame, the header included.
        /// </summary>
        private byte rxByteCnt;
        private byte rxCrc_0;
        private byte rxCrc_1;
        private byte rxCrc_tmp;
        /// <summary>
        /// The highest count of unread queued frames, recorded only once that count reaches 8.
        /// </summary>
        public byte maxRxFrameNb;
        public int rxCrcErrorCnt;

        /// <summary>
        /// A separate ring holding acks that carry data, read through ReadAckFrameWithData.
        /// </summary>
        private Frame[] rxAckBuffer;
        private int rxAckWrPtr;
        private int rxAckRdPtr;
        public byte RxAckFrameToRead;

        /// <summary>
        /// Allocates the rings once; Reset afterwards clears only states, pointers and counters.
        /// </summary>
        public Uart(SerialPort sPort)
        {
            serialPort = sPort;
            txBuffer = new Frame[BUFFER_SIZE];
            txStatus = new int[BUFFER_SIZE];
            rxStatus = new int[BUFFER_SIZE];
            rxBuffer = new Frame[BUFFER_SIZE];
            rxAckBuffer = new Frame[BUFFER_SIZE];

            inBuffer = new char[1024];
            inBufferLen = 0;
            Reset();
        }

        /// <summary>
        /// Drops queued and unacknowledged frames and returns the parser to state 0, so a partly
        /// received frame is lost; inBuffer and rxFrame are left untouched.
        /// </summary>
        public void Reset()
        {
            int i;
            for (i = 0; i < BUFFER_SIZE; i++)
            {
                rxStatus[i] = STS_FRAME_FREE;
                txStatus[i] = STS_FRAME_FREE;
            }

            txWrPtr = 0;
            txRdPtr = 0;
            txRdBasePtr = 0;
            txFrameCnt = 0;
            txFrameWaitingAckCnt = 0;
            txTimeOutCnt = 0;
            txResendCnt = 0;

            rxState = 0;
            rxByteCnt = 0;
            rxWrPtr = 0;
            rxRdPtr = 0;
            RxFrameToRead = 0;
            maxRxFrameNb = 0;

            rxAckWrPtr = 0;
            rxAckRdPtr = 0;
            RxAckFrameToRead = 0;

            rxCrcErrorCnt = 0;

        }
        /// <summary>
        /// Accepts a frame only while fewer than 31 are pending (written or not) and only when
        /// Length is above 0; otherwise the frame is not queued and the caller gets no indication.
        /// </summary>
        public void addFrameToTheSendingQueue(Frame frame)
        {
            if ((txFrameCnt < (BUFFER_SIZE-1)) && (frame.Length > 0))
            {
                txBuffer[txWrPtr] = frame;

                txStatus[txWrPtr] = STS_FRAME_TO_SEND;
                txWrPtr = (txWrPtr + 1) & (BUFFER_SIZE-1);
                txFrameCnt++;
            }
            else
            {
                frame = null;
            }
        }
        
        /// <summary>
        /// Writes every queued frame it can within the 16-outstanding limit; returns -1 if a port
        /// write throws, else 0.
        /// </summary>
        public int TxHandle()
        {
            byte[] data = new byte[2 + 2 * (2 + COM_ALVATEC_DATA_MAX_LENGTH) + 4]; // every byte may be a doubled DLE
            // Check for frames to send

            if (txTimeOutCnt > 0)
            {
                if (--txTimeOutCnt == 0)
                {
                    resendFrames();
                }
            }

            while (txRdPtr != txWrPtr)
             {
                // When the limit is reached, txRdPtr stays on this slot and writing resumes in a
                // later call, after acks have arrived.
                if (txFrameWaitingAckCnt < BUFFER_SIZE / 2) // Limitation to 16 frames being sent
                {
                    // Slots already written are stepped over, which happens after a resend has
                    // rewound txRdPtr.
                    if ((txStatus[txRdPtr] == STS_FRAME_TO_SEND) || (txStatus[txRdPtr] == STS_FRAME_TO_RESEND))
                    {
                        // The slot index serves as the sequence number; the ack echoes it, and
                        // ackReceived uses it as an index into txStatus.
                        txBuffer[txRdPtr].Header[0] = (byte)txRdPtr;
                        Frame frame = txBuffer[txRdPtr];

                        // Two running sums modulo 256 over the unescaped header and data bytes:
                        // sum0 adds each byte and sum1 adds each new sum0. A protocol-version read
                        // in slot 0 has the bytes 00 01 03 01, giving sum0 05, sum1 0A and the
                        // wire bytes 10 02 00 01 03 01 10 03 0A 05.
                        byte sum0 = 0x00;
                        byte sum1 = 0x00;
                        byte dataCnt = 0x02;
                        data[0] = _DLE;
                        data[1] = _STX;
                        byte i;

                        for (i = 0; i < 2; i++)
                        {
                            sum0 += frame.Header[i];
                            sum1 += sum0;
                            data[dataCnt++] = frame.Header[i];
                            if (frame.Header[i] == _DLE)
                            {
                                data[dataCnt++] = _DLE;
                            }
                        }

                        for (i = 0; i < frame.Length; i++)
                        {
                            sum0 += frame.Data[i];
                            sum1 += sum0;
                            data[dataCnt++] = frame.Data[i];
                            if (frame.Data[i] == _DLE)
                            {
                                data[dataCnt++] = _DLE;
                            }
                        }
                        // The checksum bytes follow DLE ETX unescaped, sum1 first; RxHandle's
                        // states 4 and 5 read them in that order.
                        data[dataCnt++] = _DLE;
                        data[dataCnt++] = _ETX;
                        data[dataCnt++] = sum1;
                        data[dataCnt++] = sum0;


                        try
                        {
                            serialPort.Write(data, 0, dataCnt);
                        }
                        catch
                        {
                            return(-1);
                        }

                        if (txBuffer[txRdPtr].Header[1] == COM_ALVATEC_SIGNAL_ACK_REQ) // Ack requested (in Header[1])
                        {
                            // Each ack-requesting write restarts the timer, so a resend happens
                            // TX_TIMEOUT_VALUE calls after the latest such write or ack.
                            txFrameWaitingAckCnt++;
                            txStatus[txRdPtr] = STS_FRAME_WAIT_FOR_ACK;
                            txTimeOutCnt = TX_TIMEOUT_VALUE;
                        }
                        else if (txRdPtr == txRdBasePtr)
                        {
                            // no frame before it waits for an ack: release it now
                            txStatus[txRdPtr] = STS_FRAME_FREE;
                            txBuffer[txRdPtr] = null;
                            txRdBasePtr = (txRdBasePtr + 1) & (BUFFER_SIZE - 1);
                            txFrameCnt--;
                        }
                        else
                        {
                            // released in ackReceived with the frames before it
                            txStatus[txRdPtr] = STS_FRAME_WAIT_FOR_RELEASE;
                        }
                    }
                    txRdPtr = (txRdPtr + 1) & (BUFFER_SIZE - 1);
                }
                else
                {
                    break;
                }
            }
            return(0);
        }

        /// <summary>
        /// Marks every unacknowledged frame between txRdBasePtr and txRdPtr for resending and moves
        /// txRdPtr back to the base. Frames waiting only for release keep their state and are
        /// skipped, and resent frames reuse their sequence numbers.
        /// </summary>
        private void resendFrames()
        {
            int i = txRdBasePtr;
            txResendCnt++;
            while (i != txRdPtr)
            {
                if (txStatus[i] == STS_FRAME_WAIT_FOR_ACK)
                {
                    txFrameWaitingAckCnt--;
                    txStatus[i] = STS_FRAME_TO_RESEND;
                }
                i++;
                i &= (BUFFER_SIZE -1);
            }
            txRdPtr = txRdBasePtr;
            return;
        }

        /// <summary>
        /// Reads only bytes the port already holds, stopping when none remain or when inBuffer has
        /// one place left for the NUL; returns -1 if a port call or an ack write throws, else 0.
        /// </summary>
        public int RxHandle()
        {
            int inStringPtr = 0;
            inBufferLen = 0;

            try
            {
                // Get SerialPort available data
                while ((serialPort.BytesToRead > 0) && (inStringPtr < inBuffer.Length - 1))
                {
                    byte tmp = (byte)serialPort.ReadByte();

                    //parse message
                    switch (rxState)
                    {
                        // Outside a frame, ordinary bytes are collected as text for NewLog.
                        case 0:
                            if (tmp == _DLE)
                            {
                                rxState = 1;
                            }
                            else
                            {
                                inBuffer[inStringPtr++] = (char)tmp;
                                inBufferLen = inStringPtr;
                            }
                            break;

                        // DLE STX starts a new frame and resets the checksums; DLE DLE stays in
                        // this state; any other byte is kept as text, without the DLE.
                        case 1:
                            if (tmp == _STX)
                            {
                                rxByteCnt = 0;
                                rxCrc_0 = 0x00;
                                rxCrc_1 = 0x00;
                                rxFrame = new Frame();
                                rxState = 2;
                            }
                            else if (tmp != _DLE)
                            {
                                inBuffer[inStringPtr++] = (char)tmp;
                                inBufferLen = inStringPtr;
                                rxState = 0;
                            }

                            break;

                        // Bytes are summed before they are stored, as in TxHandle; the first two
                        // fill Header and the rest fill Data, and too many bytes drop the frame
                        // without counting an error.
                        case 2:
                            if (tmp == _DLE)
                            {
                                rxState = 3;
                            }
                            else
                            {
                                rxCrc_0 += tmp;
                                rxCrc_1 += rxCrc_0;
                                if (rxByteCnt < 2)
                                {
                                    rxFrame.Header[rxByteCnt] = tmp;
                                    rxByteCnt++;
                                } else if (rxByteCnt <= COM_ALVATEC_DATA_MAX_LENGTH)
                                {
                                    rxFrame.Data[rxByteCnt-2] = tmp;
                                    rxByteCnt++;
                                } else
                                {
                                    rxState = 0;
                                }
                            }
                            break;

                        // DLE DLE is one literal 0x10 byte; DLE ETX ends the bytes; DLE STX drops
                        // the partial frame and starts a new one; anything else drops the frame.
                        case 3:
                            if(tmp == _DLE)
                            {
                                rxCrc_0 += tmp;
                                rxCrc_1 += rxCrc_0;
                                if (rxByteCnt < 2)
                                {
                                    rxFrame.Header[rxByteCnt] = tmp;
                                    rxByteCnt++;
                                    rxState = 2;
                                }
                                else if (rxByteCnt < COM_ALVATEC_DATA_MAX_LENGTH)
                                {
                                    rxFrame.Data[rxByteCnt - 2] = tmp;
                                    rxByteCnt++;
                                    rxState = 2;
                                }
                                else
                                {
                                    rxState = 0;
                                }
                            }
                            else if(tmp == _ETX)
                            {
                                rxState = 4;
                            } else if(tmp == _STX)
                            {
                                rxByteCnt = 0;
                                rxCrc_0 = 0x00;
                                rxCrc_1 = 0x00;
                                rxFrame = new Frame();
                                rxState = 2;
                            } else
                            {
                                rxState = 0;
                            }
                            break;

                        // A checksum mismatch only increments rxCrcErrorCnt and drops the frame;
                        // no ack is sent, so recovery relies on the sender's timeout.
                        case 4:
                            rxCrc_tmp = tmp;
                            rxState = 5;
                            break;

                        case 5:
                            if((rxCrc_0 == tmp)&&(rxCrc_1 == rxCrc_tmp))
                            {
                                eof();
                            }
                            else
                            {
                                rxCrcErrorCnt++;
                            }
                            rxState = 0;
                            break;
                    }
                }
                // The NUL at inBufferLen lets inBuffer be read as a C-style string; the loop
                // condition keeps inBufferLen below the array length.
                inBuffer[inBufferLen] = '\0';

                return(0);
            }
            catch
            {
                return(-1);
            }
        }


        /// <summary>
        /// Handles one frame from rxFrame whose checksum has already matched.
        /// </summary>
        private void eof()
        {
            // Acks are recognised by the ACK bit alone, with or without WDATA, and are not acked
            // back.
            if ((rxFrame.Header[1] & COM_ALVATEC_SIGNAL_ACK) != 0)
            {
                ackReceived(rxFrame);
            }
            else
            {
                // Length excludes the two header bytes: 5 bytes received gives Length 3.
                rxByteCnt -= 2;
                rxFrame.Length = rxByteCnt;

                // Sequence number 0 is queued every time it arrives, with no duplicate check and
                // no ack sent.
                if (rxFrame.Header[0] == 0x00)
                {
                    // Receive an initial frame
                    rxBuffer[rxWrPtr] = rxFrame;
                    rxWrPtr = (rxWrPtr + 1) & (BUFFER_SIZE-1);
                    RxFrameToRead++;
                    return;
                }

                // Example: accepting number 5 marks it here, and the step below frees 21 (5 + 16),
                // so 21 counts as new when it next arrives.
                if (rxStatus[rxFrame.Header[0]] == STS_FRAME_FREE)
                {
                    //New frame received;
                    rxStatus[rxFrame.Header[0]] = 0x01;
                    rxBuffer[rxWrPtr] = rxFrame;
                    rxWrPtr = (rxWrPtr + 1) & (BUFFER_SIZE-1);
                    RxFrameToRead++;
                    if ((RxFrameToRead >= 8) && (RxFrameToRead > maxRxFrameNb))
                    {
                        maxRxFrameNb = RxFrameToRead;
                    }
                }
                // release the sequence slot half a buffer ahead
                rxStatus[(rxFrame.Header[0] + BUFFER_SIZE / 2) & (BUFFER_SIZE - 1)] = STS_FRAME_FREE;
                // frame received, send acknowledgement
                sendAckWithoutData(rxFrame.Header[0]);
            }
        }

        /// <summary>
        /// Ignores acks whose slot is not in WAIT_FOR_ACK, such as repeats. Otherwise it frees the
        /// oldest slots while they are finished, so an ack cannot release a slot while an older one
        /// is still pending: with 3, 4 and 5 outstanding, an ack for 4 frees nothing, and a later
        /// ack for 3 frees 3 and 4.
        /// </summary>
        private void ackReceived(Frame frm)
        {
            byte frameSeqN = frm.Header[0];

            if(txStatus[frameSeqN] == STS_FRAME_WAIT_FOR_ACK)
            {
                if((frm.Header[1] & COM_ALVATEC_SIGNAL_WDATA) != 0)
                {
                    rxAckBuffer[rxAckWrPtr] = frm;
                    rxAckWrPtr = (rxAckWrPtr+1) & (BUFFER_SIZE-1);
                    RxAckFrameToRead++;
                }
                txStatus[frameSeqN] = STS_FRAME_WAIT_FOR_RELEASE;
                txFrameWaitingAckCnt--;
                if(txFrameWaitingAckCnt == 0)
                {
                    txTimeOutCnt = 0; // stop timeOut
                }
                else
                {
                    txTimeOutCnt = TX_TIMEOUT_VALUE; // reload timeOut
                }
                while ((txRdBasePtr != txRdPtr) && (txStatus[txRdBasePtr] == STS_FRAME_WAIT_FOR_RELEASE))
                {
                    txStatus[txRdBasePtr] = STS_FRAME_FREE;
                    txBuffer[txRdBasePtr] = null;
                    txRdBasePtr = (txRdBasePtr + 1) & (BUFFER_SIZE-1);
                    txFrameCnt--;
                }
            }
        }
        /// <summary>
        /// Writes straight to the port, outside the transmit queue, so an ack is never resent. The
        /// control byte 0x10 equals DLE and is therefore doubled, while the checksums count it
        /// once: sequence 0x05 gives 10 02 05 10 10 10 03 1A 15.
        /// </summary>
        private void sendAckWithoutData(byte frameSeqN)
        {
            byte[] data = new byte[10];
            byte sum0 = 0x00;
            byte sum1 = 0x00;

            data[0] = _DLE;
            data[1] = _STX;
            data[2] = frameSeqN; //frame nb
            data[3] = COM_ALVATEC_SIGNAL_ACK; // control
            data[4] = _DLE;      // control is a DLE: doubled
            data[5] = _DLE;
            data[6] = _ETX;
            sum0+= data[2];
            sum1 += sum0;
            sum0+= data[4];
            sum1 += sum0;
            data[7] = sum1;
            data[8] = sum0;
            // Array.Copy handles the overlap, shifting bytes 2..8 up by one so the sequence byte
            // appears twice and the frame grows to 10 bytes.
            if (frameSeqN == _DLE)
            {
                Array.Copy(data, 2, data, 3, 7); // the frame nb is a DLE: double it
            }
            serialPort.Write(data, 0, (frameSeqN == _DLE) ? 10 : 9);
        }

        /// <summary>
        /// First-in, first-out read from the plain-frame ring; returns null when the ring is empty.
        /// </summary>
        public Frame ReadFrame()
        {
            if (RxFrameToRead > 0)
            {
                int i = rxRdPtr;
                rxRdPtr = (rxRdPtr + 1) & (BUFFER_SIZE - 1);
                RxFrameToRead--;
                return(rxBuffer[i]);
            }
            return null;
        }
        /// <summary>
        /// The same first-in, first-out read for acks that carry data; returns null when the ring
        /// is empty.
        /// </summary>
        public Frame ReadAckFrameWithData()
        {
            if (RxAckFrameToRead > 0)
            {
                int i = rxAckRdPtr;
                rxAckRdPtr = (rxAckRdPtr + 1) & (BUFFER_SIZE - 1);
                RxAckFrameToRead--;
                return (rxAckBuffer[i]);
            }
            return null;
        }
    }
}
