/*
 * Converts between binary digit strings and numbers. A failed parse is logged and returns 0.
 * ByteToBitString reads a byte's bits lowest first, can trim them, and then reverses them into the
 * usual most-significant-first order.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace privaLia.Converter
{
    public class BitStringConverter
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(App));

        public static byte BitStringToByte(string bitString)
        {
            try
            {
                // Parses base 2. A character other than 0 or 1, or a value above 255, throws, is
                // logged and yields 0, which is the same result as the input "0".
                return Convert.ToByte(bitString, 2);
            }
            catch (Exception ex)
            {
                log.Error("Fehler in BitStringToByte Umwandlung, Param: " + bitString, ex);
            }

            return 0;
        }

        public static int BitStringToInt(string bitString)
        {
            try
            {
                // Takes up to 32 digits. A 32-digit string that starts with 1 comes back negative,
                // because the digits are read as two's complement.
                return Convert.ToInt32(bitString, 2);
            }
            catch (Exception ex)
            {
                log.Error("Fehler in BitStringToInt Umwandlung, Param: " + bitString, ex);
            }

            return 0;
        }

        public static string ByteToBitString(byte number, int trimToLength = -1)
        {
            // BitArray enumerates the lowest bit first, so 12 yields "00110000". Trimming to 4
            // keeps "0011", the four low bits, and the mirror turns that into "1100". Passing -1
            // or a length above 8 keeps all eight bits.
            BitArray bitArray = new BitArray(new[] { number });
            StringBuilder builder = new StringBuilder();
            string str;

            foreach (bool bit in bitArray)
            {
                builder.Append(BoolNumberConverter.BoolToChar(bit));
            }

            str = builder.ToString();
            if (trimToLength > -1 && trimToLength <= str.Length)
                str = str.Substring(0, trimToLength);

            return MirrorString(str);
        }

        private static string MirrorString(string strInput)
        {
            StringBuilder builder = new StringBuilder();

            if (strInput == null || strInput.Length == 0)
                return "";

            for (int i = strInput.Length - 1; i >= 0; i--)
            {
                builder.Append(strInput.Substring(i, 1));
            }

            return builder.ToString();
        }
    }
}
