/*
 * Turns an income report into a Base64 key and back. GenerateKey joins the nine fields with '#',
 * appends '#' and a check number that EncryptionHelper computes from that payload, then encodes
 * the whole. ReadKey decodes the key, cuts off the check number, parses the fields and stores the
 * check number on the element. ValidateKey then re-serializes those fields, so GenerateString and
 * ReadString must stay exact inverses of each other.
 */
using privaLia.Export;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia.IncomeReport
{
    public class IncomeReportKeyGenerator
    {
        private const string separationSign = "#";
        public static String GenerateKey(IncomeReportElement element)
        {
            if(element == null)
            {
                return "";
            }

            string payloadString = GenerateString(element);

            String checkNumber = EncryptionHelper.GenerateCheckNumber(payloadString);

            StringBuilder keyBuilder = new StringBuilder();
            keyBuilder.Append(payloadString);
            keyBuilder.Append(separationSign);
            keyBuilder.Append(checkNumber);

            return EncryptionHelper.Base64Encode(keyBuilder.ToString());
        }

        public static IncomeReportElement ReadKey(String key)
        {
            if(key == null || key == "")
            {
                return null;
            }

            string[] cardGroups;
            try
            {
                // The pattern matches only the last '#' plus the word characters after it, and its
                // capture group comes back as a separate item: 'A#B#...#C#x7' splits into the
                // payload 'A#B#...#C', then 'x7', then an empty item. A FormatException from
                // decoding means the key is unreadable.
                cardGroups = Regex.Split(EncryptionHelper.Base64Decode(key), @"#(\w*)$");
            }
            catch (FormatException)
            {
                return null;
            }

            // If there is no '#', or a non-word character follows the last one, the pattern does
            // not match and only a single item is returned.
            if (cardGroups.Length < 2) {
                return null;
            }

            String qrString = cardGroups[0];
            String checkNumber = cardGroups[1];

            IncomeReportElement importElement = ReadString(qrString);
            if (importElement == null)
            {
                return null;
            }
            importElement.checkNumber = checkNumber;
            return importElement;
        }

        public static bool ValidateKey(String key) {

            if(key == null || key == "")
            {
                return false;
            }

            IncomeReportElement element = ReadKey(key);
            if (element == null)
            {
                return false;
            }

            // Passes only when re-serializing the parsed fields reproduces exactly the payload
            // text the check number was computed from.
            return EncryptionHelper.ValidateCheckNumber(GenerateString(element), element.checkNumber);
        }

        private static string GenerateString(IncomeReportElement element)
        {
            if (element == null)
            {
                return "";
            }
           
            StringBuilder stringBuilder = new StringBuilder();
            // ReadString reads the fields by index 0 to 8 in this order, and no value may contain
            // '#' because that character separates them.
            stringBuilder.Append(element.kickerID.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.firmwareId);
            stringBuilder.Append("#");
            // German short date and time, day.month.year hours:minutes, so seconds are lost;
            // ReadString parses with the same culture.
            stringBuilder.Append(element.dateTime.ToString("g", CultureInfo.CreateSpecificCulture("de-DE")));
            stringBuilder.Append("#");
            stringBuilder.Append(element.moneyCash.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.moneyCashless.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.moneyCreditCash.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.moneyCreditCashless.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.gamesTotal.ToString());
            stringBuilder.Append("#");
            stringBuilder.Append(element.gamesSinceReset.ToString());
            return stringBuilder.ToString();

        }

        private static IncomeReportElement ReadString(String incomeString)
        {

            if(incomeString == null || incomeString == "")
            {
                return null;
            }

            IncomeReportElement element = new IncomeReportElement();
            string[] components = Regex.Split(incomeString, @"[#]");
            if (components.Length < 9)
            {
                return null;
            }

            try
            {
                element.kickerID = Convert.ToInt32(components[0]);
                element.firmwareId = components[1];
                element.dateTime = Convert.ToDateTime(components[2], CultureInfo.CreateSpecificCulture("de-DE"));
                element.moneyCash = Convert.ToInt32(components[3]);
                element.moneyCashless = Convert.ToInt32(components[4]);
                element.moneyCreditCash = Convert.ToInt32(components[5]);
                element.moneyCreditCashless = Convert.ToInt32(components[6]);
                element.gamesTotal = Convert.ToInt32(components[7]);
                element.gamesSinceReset = Convert.ToInt32(components[8]);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // A non-numeric or out-of-range number, or an unparseable date, rejects the whole
                // payload instead of leaving it partly filled.
                return null;
            }
            return element;
        }
    }
}
