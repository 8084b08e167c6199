/*
 * Derives a password made only of letters and digits from a money-statistics element, and checks a
 * password by generating it again. generate concatenates four numbers taken from the element,
 * appends a byte-sum checksum of that text, and Base64-encodes the result with every
 * non-alphanumeric character stripped. Check compares against a freshly generated value, so the
 * output never has to be decoded.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia.MoneyStatistics
{
    public class MoneyStatisticsPasswordGenerator
    {
        public static string generate(MoneyStatisticsElement element)
        {

            if (element == null)
            {
                return "";
            }

            StringBuilder stringBuilderPassword = new StringBuilder();
            // Worked example: firmwareId 12, gamesTotal 3, moneyCash 5, moneyCashless 0, and
            // erstellt and bearbeitet 0 give '30'+'0'+'0'+'0' = '3000'. Its UTF-8 bytes sum to
            // 51+48+48+48 = 195, and 195 times 4 is 780, so '3000780' is encoded. An int product
            // outside the int range wraps around in the default unchecked context.
            stringBuilderPassword.Append(AppendToString((element.firmwareId + element.gamesTotal) * 2));
            stringBuilderPassword.Append(AppendToString(element.moneyCash * element.moneyCashless));
            stringBuilderPassword.Append(AppendToString(element.erstellt));
            stringBuilderPassword.Append(AppendToString(element.bearbeitet));
            stringBuilderPassword.Append(SumOfString(stringBuilderPassword.ToString()));
            return Base64UrlEncode(stringBuilderPassword.ToString());
        }

        /// <summary>
        ///     checks a password against a function that can be processed by the server
        /// </summary>
        public static bool Check(string password, MoneyStatisticsElement element)
        {
            if (element == null)
            {
                return false;
            }
            return generate(element).Equals(password);
        }

        private static string SumOfString(string value)
        {

            long compareValue = 0;

            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                compareValue = compareValue + b;
            }
            return (compareValue * 4).ToString();
        }


        private static string Base64UrlEncode(string plainText)
        {


            string text = Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));

            return Regex.Replace(text, "[^A-Za-z0-9]", "").Replace("=", "");
        }

        private static string AppendToString(string value)
        {
            if (value != null)
            {
                return value;
            }
            return "";
        }

        private static string AppendToString(int value)
        {
            return value.ToString();
        }

        private static string AppendToString(double value)
        {
            if (value == 0)
            {
                return "0";
            }
            // Every '0' digit is removed, so 1020304 becomes '1234'; zero itself is handled above,
            // because removing its digit would leave an empty string.
            return value.ToString().Replace("0", "");
        }

        private static string AppendToString(bool value)
        {
            if (!value)
            {
                return "0";
            }
            return "1";
        }
    }
}
