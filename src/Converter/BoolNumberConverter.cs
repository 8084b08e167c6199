/*
 * Maps bools to and from 1/0 as an int, a byte, a char or the string "0". Any nonzero byte reads
 * as true.
 */
namespace privaLia.Converter
{
    using System;

    public class BoolNumberConverter
    {
        public static int BoolToInt(bool boolVal)
        {
            return boolVal == true ? 1 : 0;
        }

        public static byte BoolToByte(bool boolVal)
        {
            return (byte) (boolVal == true ? 1 : 0);
        }

        public static bool ByteToBool(byte number)
        {
            if (number == 0)
                return false;

            return true;
        }

        public static bool StringToBool(string numberString)
        {
            // Only exactly "0" is false; "", "00" and "false" all give true. A null string throws.
            if (numberString.Equals("0"))
                return false;

            return true;
        }

        public static char BoolToChar(bool boolVal)
        {
            if (boolVal == true)
                return '1';

            return '0';
        }

        /// <summary>
        /// Takes a byte despite its name and behaves the same as ByteToBool.
        /// </summary>
        public static bool IntToBool(byte number)
        {
            if (number > 0)
                return true;

            return false;
        }
    }
}
