/*
 * Splits an int into a high byte (/256) and a low byte (%256) and joins them again: 300 gives 1
 * and 44, and getIntOfBytes(44, 1) returns 300. Convert.ToByte throws when a part falls outside
 * 0..255, for example -1 % 256 or 70000 / 256.
 */
using System;

namespace privaLia.Converter
{
    public class IntByteConverter
    {
        public static byte getHighByteOfInt(int intVal)
        {
            return Convert.ToByte(intVal / 256);
        }

        public static byte getLowByteOfInt(int intVal)
        {
            return Convert.ToByte(intVal % 256);
        }

        public static int getIntOfBytes(byte lowByteVal, byte highByteVal)
        {
            return lowByteVal + highByteVal * 256;
        }
    }
}
