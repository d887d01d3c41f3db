/*
 * Decodes a radio-info reply: Data[2] is stored as is, and Data[3] is read as a signed byte, e.g.
 * 0xFE becomes -2.
 */
using ZalveVia;
namespace ElsaBex
{
    public class WircRadioInfo
    {
        public readonly byte RadioLoc;
        public readonly short RadioFreqOffset;

        public WircRadioInfo(Frame frame)
        {
            RadioLoc = frame.Data[2];
            if (frame.Data[3] < 0x80)
            {
                RadioFreqOffset = frame.Data[3];
            }
            else
            {
                RadioFreqOffset = (short)(frame.Data[3] - 0x100);
            }
        }
    }
}
