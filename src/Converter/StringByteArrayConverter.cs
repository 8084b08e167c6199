/*
 * Formats bytes as uppercase two-digit hex and parses such text back; for example, {0x0A, 0xFF}
 * corresponds to "0AFF".
 */
using System;

namespace privaLia.Converter
{
    public class StringByteArrayConverter
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(App));

        public static String ByteArrayToString(byte[] bytes)
        { 
            String value = "";
            if (bytes != null)
            {
                foreach(byte b in bytes)
                {
                    // Format "X" gives one digit for values below 16, so a 0 is prefixed. Null
                    // input gives "".
                    String tmpStr = b.ToString("X");
                    if(tmpStr.Length<2)
                    {
                        tmpStr = "0" + tmpStr;
                    }
                    value += tmpStr;
                }                
            }
            return value;
        }

        public static byte[] StringToByteArray(String str)
        {
            byte[] retVal;
            String tmpStr = str;
            // Pairs are read from the start, and an odd last character is dropped, so "ABC" gives
            // one byte. A null string throws here, outside the try block.
            int retLen = tmpStr.Length / 2;
            retVal = new byte[retLen];
            try
            {
                for (int i = 0; i< retLen; i++)
                {
                    retVal[i] = Byte.Parse(tmpStr.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (FormatException ex)
            {
                // A pair that is not hex discards the whole result, and the method returns null
                // rather than a partial array.
                log.Debug("Stringgarray in Byte-Wandlung fehlgeschlagen", ex);
                return null;
            }
            return retVal;
        }

        
    }
}
