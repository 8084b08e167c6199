using System.Text.RegularExpressions;

namespace privaLia.Utils {
    public class DisplayHelper {
        private const int MaxTextLength = 30;

        /// <summary>
        /// Null counts as fitting.
        /// </summary>
        public static bool FitsTextInDisplay(string text) {
            if (text == null) {
                return true;
            }
            // Each "[SYMBOL_n]" counts as 7 characters and each other uppercase placeholder as 2,
            // e.g. "[SYMBOL_3] Hi" counts 10.
            text = Regex.Replace(text, @"\[SYMBOL_\d+\]", "CCCCCCC");   // symbol has a length of 7
            text = Regex.Replace(text, @"\[[A-Z0-9]+\]", "XX"); // all other placeholders have a length of 2

            return text.Length <= MaxTextLength;
        }
    }
}
