/*
 * Test helpers: one turns a comma-separated string into typed values, the other walks up a
 * directory path a given number of levels.
 */
using System;
using System.IO;

namespace privaLia.Tests {
    public class TestUtils {
        /// <summary>
        /// Each piece becomes null, bool, int or string, checked in that order; null and bools
        /// match case-insensitively. Pieces are not trimmed. "1,null,True,abc" gives {1, null,
        /// true, "abc"}, but " null" stays the string " null", while " 5" still parses as 5 because
        /// int.TryParse allows surrounding spaces.
        /// </summary>
        public static object[] CreateArray(string commaSeparatedValues) {
            string[] strValues = commaSeparatedValues.Split(',');
            object[] objValues = new object[strValues.Length];
            for (int i = 0; i < strValues.Length; i++) {
                if (strValues[i].ToLower() == "null") {
                    objValues[i] = null;
                } else if (strValues[i].ToLower() == "true" || strValues[i].ToLower() == "false") {
                    objValues[i] = Convert.ToBoolean(strValues[i]);
                } else if (int.TryParse(strValues[i], out int intValue)) {
                    objValues[i] = intValue;
                } else {
                    objValues[i] = Convert.ToString(strValues[i]);
                }
            }
            return objValues;
        }

        /// <summary>
        /// Applies Directory.GetParent the given number of times, and levels 0 returns the input
        /// unchanged. Going past the root makes GetParent return null, so .FullName throws.
        /// </summary>
        public static string GetParentFolderPath(string path, int levels = 1) {
            string parentFolderPath = path;
            for (int i = 1; i <= levels; i++) {
                parentFolderPath = Directory.GetParent(parentFolderPath).FullName;
            }
            return parentFolderPath;
        }
    }
}
