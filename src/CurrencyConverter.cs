/*
 * Formats scaled integer amounts as currency text and parses such text back. Whenever no currency
 * is given, it uses the shared EUR entry.
 */
using System;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia
{
    public class CurrencyConverter
    {
        public static string IntToCurrencyString(int value, Currency currency)
        {
            if (currency == null)
            {
                currency = CurrencyTable.EUR;
            }
            // The stored integer is divided by factor, so 1250 with factor 100 gives 12.5.
            double dValue = Convert.ToDouble(value);
            dValue /= currency.factor;
            string result;
            if (currency.factor == 1)
            {
                result = dValue.ToString();
            }
            else
            {
                // The culture decides whether ToString emits '.' or ',', so both are replaced:
                // "12.50" or "12,50" becomes the currency's own separator.
                result = dValue.ToString("0.00");
                result = result.Replace(',', currency.separator);
                result = result.Replace('.', currency.separator);
            }
            StringBuilder sb = new StringBuilder();
            // Uses currencySymbol, not displaySymbol, with one space between symbol and number:
            // EUR gives "12,50 €" and USD gives "$ 12.50".
            if (currency.symbolInFront)
            {
                sb.Append(currency.currencySymbol);
                sb.Append(' ');
                sb.Append(result);
            }
            else
            {
                sb.Append(result);
                sb.Append(' ');
                sb.Append(currency.currencySymbol);
            }
            return sb.ToString();
        }

        public static int CurrencyStringToInt(string currencyString, Currency currency)
        {
            if (currency == null)
            {
                currency = CurrencyTable.EUR;
            }
            int intValue = 0;
            if (currencyString != null)
            {
                string modifiedString = currencyString;
                if (currency.symbolInFront)
                {
                    // The greedy match removes everything up to the last space, which strips the
                    // leading symbol.
                    modifiedString = Regex.Replace(modifiedString, @"^.*\ ", "");
                }
                // Cuts at the first '.', ',' or space, so only whole units remain: "$ 12.50"
                // becomes "12" and returns 1200 with factor 100. Text that can't be parsed leaves
                // 0.
                modifiedString = Regex.Replace(modifiedString, @"(\.|\,|\ ).*$", "");
               
                Int32.TryParse(modifiedString, out intValue);
                intValue = intValue * (int)currency.factor;
            }

            return intValue;
        }
    }
}
