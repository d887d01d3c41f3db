/*
 * Reads two UInt16 relay serial numbers from a reply frame: Data[2..3] and Data[4..5], in host
 * byte order.
 */
using ZalveVia;
using System;
namespace ElsaBex
{
    public class RelayDevicesSn
    {
        public readonly UInt16 relayDevice1Sn;
        public readonly UInt16 relayDevice2Sn;

        public RelayDevicesSn(Frame frame)
        {
            relayDevice1Sn = BitConverter.ToUInt16(frame.Data, 2);
            relayDevice2Sn = BitConverter.ToUInt16(frame.Data, 4);
        }
    }
}
