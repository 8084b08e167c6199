/*
 * Derives a string from a GameDetailsElement. It concatenates seven times the firmware id, the
 * text of erstellt and of bearbeitet with every '0' removed, and four times the UTF-8 byte sum of
 * that text. The result is then Base64-encoded with only letters and digits kept. Check
 * regenerates the string and compares it exactly, so it matches only while all three values are
 * unchanged.
 */
using privaLia.Export;
using privaLia.GameDetails;
using log4net;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace privaLia.GameDetails
{
    public class GameDetailsPasswordGenerator
    {
        public static string generate(GameDetailsElement element)
        {
            if (element == null)
            {
                return ""; 
            }

            StringBuilder password = new StringBuilder();
            password.Append(AppendToString(element.firmwareId * 7L));
            password.Append(AppendToString(element.erstellt));
            password.Append(AppendToString(element.bearbeitet));
            // The sum covers the digits appended so far. Example: firmware id 3 with both stamps 0
            // gives "2100", whose bytes sum to 50+49+48+48 = 195; times 4 is 780, so the text
            // before encoding is "2100780".
            password.Append(SumOfString(password.ToString()));
            return Base64UrlEncode(password.ToString());
        }

        public static bool Check(string password, GameDetailsElement element)
        {
            if (element == null)
            {
                return false;
            }
            return generate(element).Equals(password);
        }

        private static string SumOfString(string value)
        {
            long sum = 0;
            foreach(byte i in Encoding.UTF8.GetBytes(value))
            {
                sum += i;
            }
            return ((sum * 4L).ToString());
        }

        private static string Base64UrlEncode(string plainText)
        {
            // Dropping every non-alphanumeric character also removes '+', '/' and padding, so the
            // output cannot be decoded back as Base64.
            return Regex.Replace(Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText)), "[^A-Za-z0-9]", "").Replace("=", "") ;
        }


        private static string AppendToString(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value;
        }

        private static string AppendToString(int value)
        {
            return value.ToString();
        }

        private static string AppendToString(long value)
        {
            return value.ToString();
        }

        private static string AppendToString(double value)
        {
            // Zero returns "0", because removing the zeros would otherwise leave an empty string.
            if (value == 0)
            {
                return "0";
            }
            // Uses the current culture's format, so the decimal separator follows the machine's
            // settings. Removing zeros turns 1.05 into "1.5" and 10 into "1".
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
