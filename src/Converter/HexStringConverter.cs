using System;
using System.Collections;
using System.Linq;
using System.Text;
using log4net;

namespace privaLia.Converter
{
	/// <summary>
	/// "Order changed" means the two-digit byte groups are reversed by StringConverter.ChangeOrder,
	/// which does this only for 4- and 8-digit strings.
	/// </summary>
	public class HexStringConverter
    {
        // get the logger
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        // convert integer value to a hex output where all bytes are order changed
        public static string IntToOrderChangedHexString(int number)
        {
            if (number < 0)
            {
                // ignore negative values, set to 0
                number = 0;
            }
            // Four bytes give 8 digits, which are reversed: 258 gives "00000102", then "02010000".
            return StringConverter.ChangeOrder(HexConverter.DecimalToHex(number, 4));
        }

        // convert a number to a 1 byte hex string output
        public static string ByteToHexString(byte number)
        {
            // A single byte gives 2 digits, which ChangeOrder leaves unchanged.
            return StringConverter.ChangeOrder(HexConverter.DecimalToHex(number, 1));
        }
        public static string ByteToHexString(short number)
        {
            // 258 gives "0102", then "0201". A negative short gives "".
            return StringConverter.ChangeOrder(HexConverter.DecimalToHex(number, 2));
        }

        // convert integer value to a hex output where all bytes are order changed
        public static string IntToOrderChangedHexString(int number, int byteCount)
        {
            // Reordering happens only when the result has 4 or 8 digits, that is byteCount 2 or 4
            // with a value that fits. Negative numbers give "".
            return StringConverter.ChangeOrder(HexConverter.DecimalToHex(number, byteCount));
        }

        // convert a order changed hex string into its corresponding byte equivalent
        public static byte HexStringToByte(string orderChangedHexString)
        {
            byte result = 0;

            // if the input is not null or empty, than convert it into a byte using intermediate conversion
            if (orderChangedHexString != null && orderChangedHexString != "")
            {
                try
                {
                    // Values above 255 or below 0 make Convert.ToByte throw OverflowException,
                    // which is logged, and 0 is returned.
                    result = Convert.ToByte(HexConverter.HexToDecimal(StringConverter.ChangeOrder(orderChangedHexString)));
                } catch (OverflowException ex)
                {
                    log.Error("Fehler in HexStringToByte: Parameter war: " + orderChangedHexString, ex);
                }
            }

            // return the converted result
            return result;
        }

        // convert order changed hex string into int
        public static int OrderChangedHexStringToInt(string orderChangedHexString)
        {
            // Null becomes "" through ChangeOrder and so returns 0.
            return HexConverter.HexToDecimal(StringConverter.ChangeOrder(orderChangedHexString));
        }

        // convert a hex string where HSV are stored as bytes into a color
        public static ColorHSV HexStringToColorHSV(string hexString)
        {
            // H, S and V are two digits each in plain order, without reordering. Invalid digits
            // become 0, and any other length returns null.
            if (hexString != null && hexString.Length == 6)
            {
                byte h = (byte)HexConverter.HexToDecimal(hexString.Substring(0, 2));
                byte s = (byte)HexConverter.HexToDecimal(hexString.Substring(2, 2));
                byte v = (byte)HexConverter.HexToDecimal(hexString.Substring(4, 2));

                return new ColorHSV(h, s, v);
            }
            else
            {
                return null;
            }
        }

        public static string ColorHSVtoHexString(ColorHSV color)
        {
            // return an empty string for null colors
            if (color == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();

            // When each part is 0 to 255 the result has 6 digits, matching what
            // HexStringToColorHSV reads.
            strBuilder.Append(HexConverter.DecimalToHex(color.H, 1));
            strBuilder.Append(HexConverter.DecimalToHex(color.S, 1));
            strBuilder.Append(HexConverter.DecimalToHex(color.V, 1));

            return strBuilder.ToString();
        }

        // convert a string to a hex string with non order changed output
        public static string StringToHexString(string str)
        {
            // get the bytes of the string
            byte[] bytes = StringToByteArray(str);
            StringBuilder strBuilder = new StringBuilder();

            // add the hexstring representation of each byte in the array to the string
            for (int i = 0; i < bytes.Length; i++)
            {
                strBuilder.Append(HexConverter.DecimalToHex(bytes[i], 1));
            }

            // return the hex string
            return strBuilder.ToString();
        }

        // convert a hex string to a string
        public static string HexStringToString(string hexStr)
        {
            // return an empty string for null strings
            if (hexStr == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();

            // ignore the last digit if the length is not dividable by two
            for (int i = 0; i < hexStr.Length - 1; i += 2)
            {
                // convert the two-digit hex string into a byte
                byte tempByte = (byte)HexConverter.HexToDecimal(hexStr.Substring(i, 2));

                // convert the byte into its ASCII counterpart
                strBuilder.Append(Convert.ToChar(tempByte));
            }

            return strBuilder.ToString();
        }

        // convert a string into its ASCII bytes
        private static byte[] StringToByteArray(string str)
        {
            return Encoding.ASCII.GetBytes(str);
        }

        // convert a hex string into a bit string
        public static string HexStringToBitString(string hexString)
        {
            // return an empty string for null strings
            if (hexString == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();

            // ignore the last digit if the length is not dividable by two
            for (int i = 0; i < hexString.Length - 1; i += 2)
            {
                // On little-endian systems the first byte of the short holds the value, so
                // BitArray indices 0 to 7 are its bits from least to most significant.
                BitArray hexBits = new BitArray(BitConverter.GetBytes((short)(byte)HexConverter.HexToDecimal(hexString.Substring(i, 2))).ToArray());

                // the bits are stored in reverse order in the bitre array. Add them to the sting in the reverse order
                for (int j = 7; j >= 0; j--)
                {
                    // Bits are written from most to least significant: "A5" gives "10100101".
                    strBuilder.Append(BoolNumberConverter.BoolToInt(hexBits[j]));
                }
            }

            return strBuilder.ToString();
        }

        // convert a bit string into a hex string
        public static string BitStringToHexString(string bitString)
        {
            // return an empty string for null strings
            if (bitString == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();

            // ignore the last digits if the length is not dividable by 8
            for (int i = 0; i < bitString.Length - 7; i += 8)
            {
                // convert the binary encoded byte to a hex string
                String tempHexString = ByteToHexString(Convert.ToByte(bitString.Substring(i, 8), 2));

                // add result to the string
                strBuilder.Append(tempHexString);
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Pads on the right with '0' up to length and never shortens the input: "12", 5 gives
        /// "12000". Null starts from an empty builder.
        /// </summary>
        public static string makeZeroEnding(string input, int length)
        {
            StringBuilder dottedName = new StringBuilder(input);

            while (dottedName.Length < length)
            {
                dottedName.Append('0');
            }

            return dottedName.ToString();
        }
    }
}
