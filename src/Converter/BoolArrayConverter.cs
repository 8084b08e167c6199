/*
 * Turns bool arrays into hex strings via bit strings and back, with index 0 as the last (lowest)
 * bit character; it also counts set flags or builds a run of them. The OrderChanged variants apply
 * StringConverter.ChangeOrder after encoding and before decoding.
 */
using System;
using System.Linq;
using System.Text;

namespace privaLia.Converter
{
    public class BoolArrayConverter
    {
        public static string BoolArrayToHexString(bool[] boolArray)
        {
            if (boolArray == null)
                return "";

            StringBuilder builder = new StringBuilder();
            // A copy is reversed so that the caller's array is left unchanged; for example,
            // {true,false,false} becomes the bit string "001".
            bool[] cloneArray = new bool[boolArray.Length];
            Array.Copy(boolArray, 0, cloneArray, 0, boolArray.Length);
            Array.Reverse(cloneArray);
            foreach(bool b in cloneArray)
            {
                builder.Append(BoolNumberConverter.BoolToByte(b));
            }

            return HexStringConverter.BitStringToHexString(builder.ToString());
        }

        public static string BoolArrayToOrderChangedHexString(bool[] boolArray)
        {
            return StringConverter.ChangeOrder(BoolArrayToHexString(boolArray));
        }

        public static bool[] HexStringToBoolArray(string hexString)
        {
            if (hexString == null)
                return null;

            string bitString = HexStringConverter.HexStringToBitString(hexString);
            bool[] result = new bool[bitString.Length];
            for (int i = 0; i < bitString.Length; i++)
            {
                // Only the character "0" gives false and any other character gives true. The
                // reverse then puts the last character at index 0.
                result[i] = BoolNumberConverter.StringToBool(bitString.Substring(i, 1));
            }
            Array.Reverse(result);

            return result;
        }

        public static bool[] OrderChangedHexStringToBoolArray(string hexString)
        {
            return HexStringToBoolArray(StringConverter.ChangeOrder(hexString));
        }

        public static int BoolArrayCountToInt(bool[] boolArray)
        {
            int count = 0;

            if (boolArray != null)
            {
                foreach (bool value in boolArray)
                {
                    if (value)
                        count++;
                }
            }

            return count;
        }

        public static bool[] IntToBoolArrayCount(int count, int length = 0)
        {
            // The length is raised to count when it is shorter. Count 3 with length 5 gives
            // T,T,T,F,F, and count 3 with length 0 gives three entries. A negative count sets
            // nothing.
            if (length < count)
                length = count;

            bool[] result = new bool[length];

            for (int i = 0; i < count; i++)
            {
                result[i] = true;
            }

            return result;
        }
    }
}
