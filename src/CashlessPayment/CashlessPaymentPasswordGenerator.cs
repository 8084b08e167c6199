/*
 * Computes a check string from a CashlessPaymentElement and compares it with the element's
 * password field. generate joins selected fields in a fixed order, each turned to text by an
 * AppendToString overload. It appends an encoded byte sum of that text, then Base64-encodes the
 * whole result with every non-alphanumeric character stripped. Check recomputes the string and
 * compares it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia.CashlessPayment
{
    public class CashlessPaymentPasswordGenerator
    {
        public static String generate(CashlessPaymentElement element)
        {
            if (element == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            // Field order and formatting must match whatever produced the stored password, because
            // Check compares whole strings; bezeichnung, tableAmount and currencyCode are not
            // included.
            sb.Append(AppendToString(element.id));
            sb.Append(AppendToString(element.kickerFirmwareId));
            sb.Append(AppendToString(element.activated));
            sb.Append(AppendToString(element.status));
            sb.Append(AppendToString(element.transactionnumber));
            sb.Append(AppendToString(element.money));
            sb.Append(AppendToString(element.lastWebsiteMoneyUpdate));
            sb.Append(AppendToString(element.lastSoftwareMoneyUpdate));
            sb.Append(AppendToString(element.erstellt));
            sb.Append(AppendToString(element.bearbeitet));

            // Example: for the text "AB" the UTF-8 byte sum is 65 + 66 = 131, and times 4 gives
            // "524", which is encoded and appended.
            sb.Append(Base64UrlEncode(SumOfString(sb.ToString())));

            return Base64UrlEncode(sb.ToString());
        }

        public static bool Check(CashlessPaymentElement element)
        {
            if (element == null)
            {
                return false;
            }

            if(element.password == null)
            {
                return false;
            }

            // The comparison is exact and case-sensitive.
            return generate(element).Equals(element.password);
        }

        private static String SumOfString(String value)
        {
            byte[] encodedBytes = Encoding.UTF8.GetBytes(value);
            long sum = 0;
            // Summing into a long keeps long inputs from overflowing.
            foreach (byte byteCode in encodedBytes)
            {
                sum += byteCode;
            }
            return (sum * 4L).ToString();
        }

        private static String Base64UrlEncode(String plainText)
        {
            //base 64
            String base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));

            // base 64 url
            String base64Url = Regex.Replace(
                    base64,
                    "[^A-Za-z0-9]",
                    "");
            base64Url = base64Url.Replace("=", "");

            return base64Url;
        }

        private static String AppendToString(String value)
        {
            if(value != null)
            {
                return value;
            }  
            return "";
        }

        private static String AppendToString(int value)
        {
            return value.ToString();
        }

        private static String AppendToString(double value)
        {
            // 0 gives "0". Other values drop every '0' character from their current-culture text,
            // so 1050.5 becomes "15.5" where '.' is the separator.
            if(value == 0) {
                return "0";
            }
            return value.ToString().Replace("0", "");
        }

        private static String AppendToString(bool value)
        {
            // false maps to "0" and true to "1".
            if (value == false)
            {
                return "0";
            }
            return "1";
        }
    }
}
