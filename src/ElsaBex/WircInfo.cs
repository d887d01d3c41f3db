/*
 * Decodes a device-info reply: the serial number is a UInt32 from Data[2..5], followed by product,
 * model, hardware version, firmware version and revision in Data[6..10]. WircCom compares the
 * MODEL_ constants with product, not model.
 */
using ZalveVia;
using System;

namespace ElsaBex
{
    public class WircInfo
    {
        public const byte MODEL_WISG = 0x07;
        public const byte MODEL_WINP = 0x04;
        public const byte MODEL_WIRC = 0x02;
        public const byte MODEL_WIRM = 0x0B;

        public readonly WircModel wircModel;
        public readonly uint serialNumber;
        public readonly byte model;
        public readonly byte product;
        public readonly byte firmVersion;
        public readonly byte firmRevision;
        public readonly byte hardwareVersion;

        public WircInfo(Frame frame)
        {
            serialNumber = BitConverter.ToUInt32(frame.Data, 2);
            model = frame.Data[7];
            hardwareVersion = frame.Data[8];
            firmVersion = frame.Data[9];
            firmRevision = frame.Data[10];
            wircModel = new WircModel(model);
            product = frame.Data[6];
        }
    }
}
