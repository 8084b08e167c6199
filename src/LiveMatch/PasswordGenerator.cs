/*
 * Derives a password from the local clock. It places (year + 23) * 3 and (month + 16) * 4 between
 * two fixed parts, encodes the result as URL Base64 and strips the '=' padding. The value stays
 * the same for a whole calendar month; March, for example, contributes 76.
 */
using System;
using System.Text;

namespace privaLia.LiveMatch {

    /// <summary>
    /// Passwortgenerator für LiveMatch
    /// </summary>
    public class PasswordGenerator {

        public static string generate() {
            DateTime now = DateTime.Now;
            int yearSecret = (now.Year + 23) * 3;
            int monthSecret = (now.Month + 16) * 4;
            StringBuilder buildString = new StringBuilder();
            buildString.Append("SECRET_PART_1"); // randomString1
            buildString.Append(yearSecret);
            buildString.Append(monthSecret);
            buildString.Append("SECRET_PART_2"); // randomString2
            return Base64Tools.EncodeToUrlBase64(buildString.ToString()).Replace("=", "");
        }
    }
}
