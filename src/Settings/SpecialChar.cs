using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// all characters from the special characters assembly
    /// </summary>
    public class SpecialChar : IReplacer
    {
        private string _searchString = "";
        public string searchString { get { return _searchString; } set { _searchString = value; } }
        private string _symbol = "";
        public string symbol { get { return _symbol; } set { _symbol = value; } }
        private string _description = "";
        public string description { get { return _description; } set { _description = value; } }
        private byte _byteVal;
        public byte byteVal { get { return _byteVal; } set { _byteVal = value; } }

        /// <summary>
        /// This constructor takes the byte value as given; the other one parses it from a hex
        /// string.
        /// </summary>
        public SpecialChar(string searchString, string symbol, string description, byte byteVal)
        {
            this._searchString = searchString;
            this._symbol = symbol;
            this._description = description;
            this._byteVal = byteVal;
        }


        /// <summary>
        /// constructor to convert a Hex string
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="symbol"></param>
        /// <param name="description"></param>
        /// <param name="hexValue"></param>
        public SpecialChar(string searchString, string symbol, string description, string hexValue)
        {
            this._searchString = searchString;
            this._symbol = symbol;
            this._description = description;
            // The parsed value is cast to byte, so only one byte of the hex value is kept.
            this._byteVal = (byte)HexConverter.HexToDecimal(hexValue);
        }

        /// <summary>
        /// Hex string for use in search-and-replace in BenutzerTexte
        /// </summary>
        /// <returns></returns>
        public string HexReplaceString()
        {
            // The replacement is always the single byte value, whatever the search string and
            // symbol are.
            return HexConverter.DecimalToHex(_byteVal, 1);
        }


        /// <summary>
        /// Hex string for use in search-and-replace in BenutzerTexte
        /// </summary>
        /// <returns></returns>
        public string HexSearchString()
        {
            return HexStringConverter.StringToHexString(searchString);
        }

        /// <summary>
        /// Hex string of the symbol to be replaced
        /// </summary>
        /// <returns></returns>
        public string HexSearchSymbol()
        {
            // Without a symbol the search string stands in, so the result then equals
            // HexSearchString.
            if (symbol == "")
            {
                return HexStringConverter.StringToHexString(searchString);
            }

            return HexStringConverter.StringToHexString(symbol);
        }

        /// <summary>
        /// remake of the standard toString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("SpecialChar[");
            sb.Append("ByteVal:");
            sb.Append(byteVal);
            sb.Append(", SearchString:");
            sb.Append(searchString);
            sb.Append(", Symbol:");
            sb.Append(symbol);
            sb.Append(", Description:");
            sb.Append(description);
            sb.Append("]");

            return sb.ToString();
        }
    }
}
