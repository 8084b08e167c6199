/*
 * Turns a firmware ID, a timestamp and a game count into a URL-safe Base64 digit string padded
 * with random digits, and turns such a key back into readable text. decodeKey relies on fixed
 * offsets, so both methods must keep the same layout.
 */
using privaLia.Utils;
using System;
using System.Globalization;
using System.Text;

namespace privaLia.SoftwareUseLogger
{
    public class SoftwareUseKeygenerator
    {

        private static RandomHelper randomhelper = new RandomHelper();

        private static string DATEFORMAT = "MMddmmHHyyyy";
        private static string DATEFORMAT_CLEAR = "dd.MM.yyyy HH:mm";

        /// <summary>
        /// Layout: firmware ID, 42 random digits, 12-character date, 8 random digits, then game
        /// count times 3. decodeKey's offsets assume a 9-digit ID and one character per random
        /// call.
        /// </summary>
        public static string generateKey(int firmareId, DateTime dt, int gameCountSinceReset)
        {

            string dateKey = dt.ToString(DATEFORMAT);

            StringBuilder sb = new StringBuilder();
            sb.Append(firmareId);
            for (int i = 0; i < 42; i++)
            {
                sb.Append(randomhelper.RandomNumberBetween(0, 9));
            }
            sb.Append(dateKey);
            for (int i = 0; i < 8; i++)
            {
                sb.Append(randomhelper.RandomNumberBetween(0, 9));
            }
            sb.Append(gameCountSinceReset * 3);

            return Base64Tools.EncodeToUrlBase64(sb.ToString());
        }

        /// <summary>
        /// Offsets follow the layout: 9 + 42 = 51 for the date and 51 + 12 + 8 = 71 for the count.
        /// A failed date parse leaves DateTime.MinValue.
        /// </summary>
        public static string decodeKey(string key)
        {
            key = Base64Tools.DecodeFromUrlBase64(key);
            string firmware = key.Substring(0, 9);
            string datekey = key.Substring(51, 12);
            DateTime result;
            DateTime.TryParseExact(datekey, DATEFORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result);

            string gameCountKey = key.Substring(71);
            int gameCount = 0;
            int.TryParse(gameCountKey, out gameCount);

            StringBuilder sb = new StringBuilder();
            sb.Append(result.ToString(DATEFORMAT_CLEAR));
            sb.Append(": ID: ");
            sb.Append(firmware);
            sb.Append(", ");
            sb.Append(gameCount / 3);
            sb.Append(" Spiele");

            return sb.ToString();

        }
    }
}
