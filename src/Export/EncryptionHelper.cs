/*
 * Converts text to and from UTF-8 Base64, and derives a decimal check number from a string as 23
 * times the sum of its ASCII byte values; ValidateCheckNumber recomputes that number and compares
 * the two strings exactly.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace privaLia.Export
{
    class EncryptionHelper
    {
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        public static string Base64Decode(string base64Code)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64Code);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public static string GenerateCheckNumber(string input)
        {
            if (input == null || input.Equals(""))
            {
                return "";
            }
            int number = StringASCIISum(input);
            // Example: "AB" sums to 65 + 66 = 131, so the check number is "3013". Null or empty
            // input returns "" rather than "0".
            number = number * 23;
            return number.ToString();
        }

        public static bool ValidateCheckNumber(string input, string checkNumber)
        {
            return checkNumber == GenerateCheckNumber(input);
        }

        public static int StringASCIISum(string input)
        {
            if (input == null || input.Equals(""))
            {
                return 0;
            }

            int number = 0;
            // Characters outside ASCII are replaced by the encoder's '?' byte, so different
            // non-ASCII texts can give the same sum.
            var bytes = Encoding.ASCII.GetBytes(input);
            for(int i=0; i<bytes.Length; i++)
            {
                number += bytes[i];
            }
            return number;
        }
    }
}
