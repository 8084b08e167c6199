/*
 * Converts between display text and a hex encoding in which marked sequences are packed into short
 * replacement codes. ReplacedPlaceholdersHexString maps symbols to search strings, hex-encodes the
 * text, then swaps each group's hex search strings for its codes. HexStringToPlaceholderString
 * expects a leading length byte, which the encoder does not add; it strips that byte and undoes
 * the swaps before decoding. Each instance builds its own replacer and symbol sets. Both
 * directions need the same flags for text to map back.
 */
using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings;
using System;
using System.Collections.Generic;

namespace privaLia.Settings
{
    class TextReplacementUtils
    {
        TextReplacers _textReplacers = new TextReplacers();
        UserSymbols _userSymbols = new UserSymbols();
        HansSymbols _hansSymbols = new HansSymbols();
        List<CustomSymbol> _customSymbols = new List<CustomSymbol>();
        SpecialChars _specialChars = new SpecialChars();

        public TextReplacementUtils()
        {

        }

        /// <summary>
        /// Groups are applied in this order: special chars, user symbols, Hans symbols, custom
        /// symbols, then text replacers. Each pass works on the output of the pass before it.
        /// </summary>
        public string ReplacedPlaceholdersHexString(string clearString
            , bool useSpecialChars, bool useTextReplacers, bool useCustomSymbols)
        {
            // Symbols are first turned into their search strings in plain text so that the
            // special-char pass can find their hex form.
            string result = HexStringConverter.StringToHexString(SymbolToSearchString(clearString));

            if (useSpecialChars)
            {
                foreach (SpecialChar sc in _specialChars.AsList())
                {
                    result = result.Replace(sc.HexSearchString(), sc.HexReplaceString());
                }
            }
            if (useCustomSymbols)
            {
                foreach (UserSymbol sc in _userSymbols.AsList())
                {
                    result = result.Replace(sc.HexSearchString(), sc.HexReplaceString());
                }
                foreach (CustomSymbol sc in _hansSymbols.AsList())
                {
                    result = result.Replace(sc.HexSearchString(), sc.HexReplaceString());
                }
                foreach (CustomSymbol sc in _customSymbols)
                {
                    result = result.Replace(sc.HexSearchString(), sc.HexReplaceString());
                }
            }
            if (useTextReplacers)
            {
                foreach (TextReplacer sc in _textReplacers.AsList())
                {
                    result = result.Replace(sc.HexSearchString(), sc.HexReplaceString());
                }
            }
            return result;
        }

        /// <summary>
        /// The first byte gives the payload length in bytes. Input shorter than 2 characters, or
        /// shorter than 2 + 2·len, yields "". Example: "03" followed by eight hex characters keeps
        /// only the first six of them.
        /// </summary>
        public string HexStringToPlaceholderString(string hexString
            , bool useSpecialChars, bool useTextReplacers, bool useCustomSymbols)
        {
            if (hexString.Length < 2)
            {
                return "";
            }

            int len = HexStringConverter.HexStringToByte(hexString.Substring(0, 2));
            if (hexString.Length < 2 + len * 2)
            {
                return "";
            }
            hexString = hexString.Substring(2, len * 2);

            // Groups are undone in the reverse of the encoding order: text replacers, then
            // symbols, then special chars. Each loop walks leftward from the end in steps of 2, so
            // matches fall on byte boundaries. Because Remove/Insert change the string only at and
            // right of i, the positions still to visit keep their meaning.
            if (useTextReplacers)
            {
                foreach (TextReplacer tr in _textReplacers.AsList())
                {
                    // Text replacer codes are 4 hex characters: the "FE" prefix plus one byte.
                    for (int i = hexString.Length - 4; i >= 0; i -= 2)
                    {
                        if (hexString.Substring(i, 4) == tr.HexReplaceString())
                        {
                            hexString = hexString.Remove(i, 4);
                            hexString = hexString.Insert(i, tr.HexSearchString());
                        }
                    }
                }
            }
            if (useCustomSymbols)
            {
                foreach (UserSymbol us in _userSymbols.AsList())
                {
                    // User symbol codes may have any length, so the window width follows each
                    // code's own length.
                    for (int i = hexString.Length - us.HexReplaceString().Length; i >= 0; i -= 2)
                    {
                        if (hexString.Substring(i, us.HexReplaceString().Length) == us.HexReplaceString())
                        {
                            hexString = hexString.Remove(i, us.HexReplaceString().Length);
                            hexString = hexString.Insert(i, us.HexSearchString());
                        }
                    }
                }
                foreach (CustomSymbol hs in _hansSymbols.AsList())
                {
                    // Hans, custom and special-char codes are compared as single bytes.
                    for (int i = hexString.Length - 2; i >= 0; i -= 2)
                    {
                        if (hexString.Substring(i, 2) == hs.HexReplaceString())
                        {
                            hexString = hexString.Remove(i, 2);
                            hexString = hexString.Insert(i, hs.HexSearchString());
                        }
                    }
                }
                foreach (CustomSymbol cs in _customSymbols)
                {
                    for (int i = hexString.Length - 2; i >= 0; i -= 2)
                    {
                        if (hexString.Substring(i, 2) == cs.HexReplaceString())
                        {
                            hexString = hexString.Remove(i, 2);
                            hexString = hexString.Insert(i, cs.HexSearchString());
                        }
                    }
                }
            }
            if (useSpecialChars)
            {
                foreach (SpecialChar sc in _specialChars.AsList())
                {
                    for (int i = hexString.Length - 2; i >= 0; i -= 2)
                    {
                        if (hexString.Substring(i, 2) == sc.HexReplaceString())
                        {
                            hexString = hexString.Remove(i, 2);
                            hexString = hexString.Insert(i, sc.HexSearchString());
                        }
                    }
                }
            }

            // The decoded text then has special-char search strings turned back into their
            // symbols.
            string result = HexStringConverter.HexStringToString(hexString);
            result = SearchStringToSymbol(result);
            return result;
        }

        /// <summary>
        /// Special chars with an empty symbol are skipped, because String.Replace throws on an
        /// empty search value.
        /// </summary>
        private string SymbolToSearchString(string symbolString)
        {
            string result = symbolString;

            foreach (SpecialChar sc in _specialChars.AsList())
            {
                if (sc.symbol != "")
                {
                    result = result.Replace(sc.symbol, sc.searchString);
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of SymbolToSearchString, with the same skip.
        /// </summary>
        private string SearchStringToSymbol(string searchString)
        {
            string result = searchString;

            foreach (SpecialChar sc in _specialChars.AsList())
            {
                if (sc.symbol != "")
                {
                    result = result.Replace(sc.searchString, sc.symbol);
                }
            }
            return result;
        }
    }
}
