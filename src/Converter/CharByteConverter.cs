/*
 * Converts a char to a byte with a cast, which keeps the low 8 bits when unchecked, and converts a
 * byte back to a char.
 */
using System;

namespace privaLia.Converter
{
    public class CharByteConverter
    {
        public static byte getByteOfChar(char charVal)
        {
            return (byte)charVal;
        }

        public static char getCharOfByte(byte byteVal)
        {
            return Convert.ToChar(byteVal);
        }
    }
}
