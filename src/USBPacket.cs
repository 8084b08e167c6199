/*
 * Holds one 65-byte HID report whose byte 0 is the report id and byte 1 the command. Helpers read
 * and write little-endian 16- and 32-bit values and raw byte runs at given offsets.
 */
using System;

namespace privaLia
{
    public class USBPacket
    {
        public const int PacketLength = 65;

        // [0] report id, [1] command, [2..64] data
        public byte[] Bytes = new byte[PacketLength];

        public byte Command
        {
            get
            {
                return Bytes[1];
            }
            set
            {
                Bytes[1] = value;
            }
        }

        public void Clear()
        {
            Array.Clear(Bytes, 0, Bytes.Length);
        }

        public UInt16 ByteToInt16(int at)
        {
            // The low byte comes first: bytes 0x34 at at and 0x12 at at+1 give 0x1234.
            return (UInt16)(Bytes[at] | (Bytes[at + 1] << 8));
        }

        public void Int16ToByte(UInt16 value, int at)
        {
            Bytes[at] = (byte)value;
            Bytes[at + 1] = (byte)(value >> 8);
        }

        public UInt32 ByteToInt32(int at)
        {
            return (UInt32)(Bytes[at] | (Bytes[at + 1] << 8) | (Bytes[at + 2] << 16) | (Bytes[at + 3] << 24));
        }

        public void Int32ToByte(UInt32 value, int at)
        {
            // Writes the lowest byte first, so 0x12345678 becomes 78 56 34 12.
            for (int i = 0; i < 4; i++)
                Bytes[at + i] = (byte)(value >> (8 * i));
        }

        public byte[] ByteToData(int start, int length)
        {
            byte[] data = new byte[length];
            // Returns a new array, so later changes to Bytes do not affect it.
            Array.Copy(Bytes, start, data, 0, length);
            return data;
        }

        public void DataToByte(byte[] data, int start, int length)
        {
            // Copies at most data.Length bytes; start plus that count must stay within the 65-byte
            // buffer.
            Array.Copy(data, 0, Bytes, start, Math.Min(length, data.Length));
        }
    }
}
