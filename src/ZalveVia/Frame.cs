/*
 * One link frame: Header[0] is the sequence number, Header[1] the control flags, followed by up to
 * 32 Data bytes, with Length giving how many of them are used.
 */
using System;

namespace ZalveVia
{
    public class Frame
    {
        public Byte[] Data;
        public Byte[] Header;
        public Byte Length;

        public Frame()
        {
            Data = new Byte[0x20];
            Header = new Byte[2];
            Length = 0x00;
        }
    }
}
