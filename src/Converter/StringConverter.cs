using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia.Converter
{
    public class StringConverter
    {

        /// <summary>
        /// Bracket removal strips the first and last characters whatever they are, and only when
        /// there are at least two. An empty input still yields one empty entry.
        /// </summary>
        public static List<string> ArrayStringToList(string arraystring, char separator = ',', bool removeSurroundingBrackets = false, bool trimStrings = true, string nullValueAs = "null")
        {
            List<string> resultList = new List<string>();

            // return an empty list for null strings
            if (arraystring == null)
            {
                return resultList;
            }

            // remove the opening and closing brackets if any
            if (removeSurroundingBrackets && arraystring.Length >= 2)
            {
                arraystring = arraystring.Substring(1, arraystring.Length - 2);
            }

            // Split the string and convert it to a list
            foreach (string entry in arraystring.Split(separator))
            {
                string str = entry;

                // trim the string
                if (trimStrings)
                {
                    str = str.Trim();
                }

                // let's see if the string equals the null equivalent string
                if (str.Equals(nullValueAs))
                {
                    resultList.Add(null);
                }
                else
                {
                    resultList.Add(str);
                }

            }

            return resultList;
        }

        /// <summary>
        /// With default arguments this reverses ArrayStringToList, except for entries that contain
        /// the separator or are literally "null".
        /// </summary>
        public static string ListToArrayString(List<string> stringList, string separator = ",", string nullValuesAs = "null")
        {
            // return an empty string for null lists
            if (stringList == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();
            int count = 0;

            // add strings
            foreach (string entry in stringList)
            {
                // add separator if there are already entries
                if (count++ > 0)
                {
                    strBuilder.Append(separator);
                }


                // print empty value label for null strings
                if (entry == null)
                {
                    strBuilder.Append(nullValuesAs);
                }
                else
                {
                    strBuilder.Append(entry);
                }

            }

            return strBuilder.ToString();
        }

        public static string ChangeOrder(string hexString)
        {
            // return an empty string for null strings
            if (hexString == null)
            {
                return "";
            }

            StringBuilder strBuilder = new StringBuilder();

            // Two-digit groups are reversed only for 4- and 8-character strings; any other length
            // comes back unchanged. Applying this twice restores the input: "A1B2C3D4" gives
            // "D4C3B2A1".
            switch (hexString.Length)
            {
                case 4:
                    strBuilder.Append(hexString.Substring(2, 2));
                    strBuilder.Append(hexString.Substring(0, 2));
                    break;
                case 8:
                    strBuilder.Append(hexString.Substring(6, 2));
                    strBuilder.Append(hexString.Substring(4, 2));
                    strBuilder.Append(hexString.Substring(2, 2));
                    strBuilder.Append(hexString.Substring(0, 2));
                    break;
                default:
                    strBuilder.Append(hexString);
                    break;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// limits the length of a string to a specified length
        /// If necessary, a string is cut off and ... is added to show that the string is longer than being displayed
        /// </summary>
        /// <param name="value"></param>
        /// <param name="length">length of the resulting string, between 1 and string.length (Default = 30)</param>
        /// <returns></returns>
        public static string LimitString(string? value, int length = 30)
        {
            if (value == null || length == 0)
            {
                return "";
            }
            else
            {
                // A shortened result always has exactly length characters: "abcdef" with length 5
                // gives "ab...", with 3 "ab." and with 1 "a".
                if(length < value.Length)
                {
                    if (length == 1)
                    {
                        return value.Substring(0, length);
                    }
                    else if (length < 4)
                    {
                        return value.Substring(0, length-1) + ".";
                    }
                    else
                    {
                        return value.Substring(0, length-3) + "...";
                    }
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Removes all unallowed chars of a string
        /// </summary>
        /// <param name="input">the string to check</param>
        /// <returns>the input string, but only with allowed chars</returns>
        public static string SanitizeString(string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            // Erlaubt: Buchstaben, Zahlen, Leerzeichen, einfache Satzzeichen und Umlaute
            string pattern = @"[^a-zA-Z0-9äöüÄÖÜß\s.,!?:;\-_()[\]{}+*/\\@#$%&='""]";
            var sanitized = Regex.Replace(input, pattern, "");

            return sanitized;
        }
    }
}
