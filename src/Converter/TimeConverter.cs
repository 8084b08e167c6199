/*
 * Formats hours, minutes and optional seconds as colon-separated two-digit text, and splits such
 * text back into bytes.
 */
using System;
using System.Linq;
using System.Text;

namespace privaLia.Converter
{
    public class TimeConverter
    {
        public static string ConvertToString(byte hour, byte minute, byte? second)
        {
            StringBuilder timeString = new StringBuilder();
            // D2 pads to at least two digits, so (7, 5, null) gives "07:05" and (7, 5, 9) gives
            // "07:05:09". The values are not range-checked.
            timeString.Append(hour.ToString("D2"));
            timeString.Append(":");
            timeString.Append(minute.ToString("D2"));
            if (second != null)
            {
                timeString.Append(":");
                timeString.Append(second.Value.ToString("D2"));
            }

            return timeString.ToString();
        }

        public static byte[] ConvertToByteArray(string timeString)
        {
            if (timeString == null)
                return null;

            string[] timeValues = timeString.Split(':');
            byte[] result = new byte[timeValues.Length];
            
            for (int i = 0; i < result.Length; i++)
            {
                // Produces one byte per part, so "07:05" gives {7, 5}. A part that is empty,
                // non-numeric or above 255 throws.
                result[i] = Convert.ToByte(timeValues[i]);
            }

            return result;
        }
    }
}
