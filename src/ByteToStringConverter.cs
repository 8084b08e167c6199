/*
 * Converts between a byte array and its hex text for WPF bindings. Convert writes two uppercase
 * hex digits per byte. ConvertBack parses such text back, or returns DependencyProperty.UnsetValue
 * when the text has an odd length or a pair is not valid hex.
 */
using System;
using System.Windows.Data;

namespace privaLia
{
    public class ByteToStringConverter : IValueConverter
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(App));

        // von class is byte[] (hex) to string

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows as an empty string.
            if (value == null)
            {
                return "";
            }

            int cnt;
            byte[] bytes;
            string one;
            string result = "";

            bytes = (byte[])value;
            if (bytes != null)
            {
                for (cnt = 0; cnt < bytes.Length; cnt++)
                {
                    // "X" drops the leading zero, so bytes below 0x10 are padded here: {0x0A,
                    // 0xFF} gives "0AFF", not "AFF".
                    one = bytes[cnt].ToString("X");
                    if (one.Length < 2)
                    {
                        one = "0" + one;
                    }    // Immer 2 Stellen pro Byte - incl. leading 0
                    result = result + one;
                }
            }
            return result;
        }

        // liefert byte[] aus hex-string

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int cnt;
            byte[] bytes;
            string aktString = (string)value;
            Int32 len = System.Convert.ToInt32((aktString.Length / 2.0f));

            // Odd lengths can't split into pairs, and UnsetValue leaves the binding source
            // unchanged. Because odd lengths return here, len is exactly Length / 2, and an empty
            // string yields an empty array.
            if (aktString.Length % 2 != 0)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            bytes = new byte[len];

            try
            {
                for (cnt = 0; cnt < len; cnt++)
                {
                    // Each two-character slice is parsed as hex, lowercase included, so "0aff"
                    // gives {0x0A, 0xFF}. A pair such as "zz" throws and is caught below.
                    bytes[cnt] = byte.Parse(aktString.Substring(cnt * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception e)
            {
                log.Debug("Wandlung in ByteToStringConverter fehlgeschlagen für: " + (string)value, e);
                return System.Windows.DependencyProperty.UnsetValue;
            }

            return bytes;
        }
    }
}
