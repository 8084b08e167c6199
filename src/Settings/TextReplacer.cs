/*
 * Pairs a search text with the byte that stands for it in hex text: HexSearchString is the search
 * text in hex, and HexReplaceString is "FE" followed by that byte in hex.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    public class TextReplacer : IReplacer
    {
        private const string REPLACER = "FE";

        private string _searchString = "";
        public string searchString
        {
            get { return _searchString; }
            set
            {
                _searchString = value;
            }
        }
        private byte _byteVal = 0;
        public byte byteVal
        {
            get { return _byteVal; }
            set
            {
                _byteVal = value;
            }
        }
        public TextReplacer(string searchString, byte byteVal)
        {
            this._searchString = searchString;
            this._byteVal = byteVal;
        }
        /// <summary>
        /// A 4-character hex string is cut to its last two characters, so "FE0A" and "0A" both give
        /// byteVal 10. Strings of other lengths are parsed whole.
        /// </summary>
        public TextReplacer(string searchString, string description, string hexString)
        {
            this._searchString = searchString;
            if (hexString.Length == 4)
            {
                hexString = hexString.Substring(2, 2);
            }
            this._byteVal = (byte)HexConverter.HexToDecimal(hexString);
        }
        /// <summary>
        /// TextReplacementUtils decodes by comparing 4-character windows with this value, so a code
        /// of any other length is never matched there.
        /// </summary>
        public string HexReplaceString()
        {
            return REPLACER + HexConverter.DecimalToHex(_byteVal, 1);
        }
        public string HexSearchString()
        {
            return HexStringConverter.StringToHexString(searchString);
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("SpecialChar[");
            result.Append("ByteVal:");
            result.Append(byteVal);
            result.Append(", SearchString:");
            result.Append(searchString);

            result.Append("]");
            return result.ToString();
        }
    }
}
