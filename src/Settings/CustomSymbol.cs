using privaLia.Converter;
using privaLia.Global;
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Indivisual icons for the custom display symbols
    /// </summary>
    public class CustomSymbol : BasicNotifyPropertyChanged, IReplacer, ISetting
    {

        /// <summary>
        /// A symbol is at most 30 columns of 7 rows; each column is held as one byte whose low
        /// seven bits are the rows.
        /// </summary>
        public const int DISP_HEIGHT = 7;
        public const int DISP_MAXWIDTH = 30;
        public const int TOTAL_COUNT = 32;


        private byte _number; // custom number
        public byte number { get { return _number; } set { _number = value; } }
        private bool[,] _pixels = new bool[DISP_MAXWIDTH, DISP_HEIGHT]; // Pixel array. which dots are enabled
        public bool[,] pixels { get { return _pixels; } set { _pixels = value; } }
        private byte _width; // width of the display symbol
        public byte width { get { return _width; } set { _width = value; } }
        private bool _delete;
        public bool delete { get { return _delete; } set { _delete = value; } }


        private string _previousHexString; // send string of the last change

        /// <summary>
        /// Constructor of the display symbol
        /// </summary>
        /// <param name="number"></param>
        public CustomSymbol(byte number)
        {
            InitBoolArray();
            _number = number;
        }

        /// <summary>
        /// Constructor of the display symbol by incomming hexstring from display
        /// </summary>
        /// <param name="number">Number of the custom symbol</param>
        /// <param name="hexString">incomming hext string from read</param>
        public CustomSymbol(byte number, string hexString, bool setChanged = false)
        {
            _number = number;
            // Cleared before reading so columns past the read width stay off.
            InitBoolArray();
            ReadPixelString(hexString, setChanged);
        }

        /// <summary>
        /// Create CustomSymbol from a copy
        /// </summary>
        /// <param name="customSymbol"></param>
        public CustomSymbol(CustomSymbol customSymbol)
        {
            CopyFrom(customSymbol);
        }

        /// <summary>
        /// Copy data (number, hexstring) from one CustomSymbol to another
        /// </summary>
        /// <param name="customSymbol"></param>
        public void CopyFrom(CustomSymbol customSymbol)
        {
            // Pixels are cleared first so columns beyond the copied width lose earlier content.
            // The copy goes through the built string, so the delete flag is not taken over and a
            // deleted source gives an empty symbol.
            InitBoolArray();
            _number = customSymbol.number;
            ReadPixelString(customSymbol.BuildSettingString());
        }

        /// <summary>
        /// Read a pixel string
        /// </summary>
        /// <param name="pixelString"></param>
        public void ReadPixelString(string pixelString, bool setChanged = false)
        {
            // Input must start with "AA", then a two-digit hex width, then two hex digits per
            // column. Anything shorter or without that prefix clears the symbol, and a null string
            // throws here.
            if ((pixelString.Length >= 4) && (pixelString.Substring(0, 2).Equals("AA")))
            {
                this.width = (byte)HexConverter.HexToDecimal(pixelString.Substring(2, 2));
                if (_width > DISP_MAXWIDTH)
                {
                    this.width = DISP_MAXWIDTH;
                }

                // The width is cut to the column pairs actually present. For example, "AA05"
                // followed by only two pairs (length 8) gives (8 - 4) / 2 = 2 columns.
                if (_width > (byte)((pixelString.Length - 4) / 2))
                {
                    width = (byte)((pixelString.Length - 4) / 2);
                }

                for (var i = 0; i < _width; i++)
                {
                    SetColumn(i, (byte)(HexConverter.HexToDecimal(pixelString.Substring(4 + i * 2, 2))));
                }
                this._previousHexString = pixelString;

                // The stored send string keeps only the header and the columns read, so trailing
                // characters do not make IsChanged differ from BuildSettingString.
                int length = HexStringConverter.HexStringToByte(pixelString.Substring(2, 2));
                this._previousHexString = pixelString.Substring(0, Math.Min(length, _width) * 2 + 4);
            }
            else
            {
                // Reset relies on this branch to empty a symbol: width 0 and all 30 columns
                // switched off.
                this._previousHexString = "";
                this.width = 0;
                for (int i = 0; i < DISP_MAXWIDTH; i++)
                {
                    SetColumn(i, 0);
                }
            }

            if (setChanged)
            {
                SetChanged();
            }
        }

        /// <summary>
        /// Set a single pixel
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        public void SetPixel(int column, int row, bool value)
        {
            // Column and row are 1-based here, unlike SetColumn. Values outside 1..30 or 1..7
            // throw.
            _pixels[column - 1, row - 1] = value;
        }

        /// <summary>
        /// Set a whole column
        /// </summary>
        /// <param name="column"></param>
        /// <param name="columnVal"></param>
        public void SetColumn(int columnNumber, byte columnVal)
        {
            // Bit 0 of the value lands in the bottom row (index 6) and bit 6 in the top row (index
            // 0), and bit 7 is ignored. For example, 0x41 sets rows 0 and 6.
            var bits = new BitArray(BitConverter.GetBytes((short)columnVal).ToArray());
            for (var i = 0; i < DISP_HEIGHT; i++)
            {
                _pixels[columnNumber, DISP_HEIGHT - i - 1] = bits.Get(i);
            }
        }

        /// <summary>
        /// Placeholder for use in QuickTexts etc
        /// </summary>
        /// <returns></returns>
        public string Placeholder()
        {
            // For example, number 5 gives "[5]"; HexSearchString looks for exactly this text.
            return "[" + number.ToString() + "]";
        }

        /// <summary>
        /// Hex string for use in search-and-replace in BenutzerTexte
        /// </summary>
        /// <returns></returns>
        public string HexSearchString()
        {
            return HexStringConverter.StringToHexString(Placeholder());
        }

        /// <summary>
        /// Hex string for use in search-and-replace in BenutzerTexte
        /// </summary>
        /// <returns></returns>
        public string HexReplaceString()
        {
            return HexConverter.DecimalToHex(_number, 1);
        }

        /// <summary>
        /// Compiles the setting string for define custom symbol
        /// </summary>
        /// <returns></returns>
        public string BuildSettingString()
        {
            // A deleted symbol yields an empty string, and IsChanged compares that like any other
            // value.
            if (_delete)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("AA");
            sb.Append(HexConverter.DecimalToHex(_width, 1));

            for (int i = 0; i < _width; i++)
            {
                // The leading "0" fills bit 7, then row 0 becomes bit 6 down to row 6 as bit 0,
                // the inverse of SetColumn. Rows 0 and 6 set give "01000001" = 0x41.
                StringBuilder colBits = new StringBuilder("0");
                for (int j = 0; j < DISP_HEIGHT; j++)
                {
                    colBits.Append(boolToString(_pixels[i, j]));
                }
                sb.Append(HexConverter.DecimalToHex(Convert.ToInt32(colBits.ToString(), 2), 1));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Compile the setting string to BInary
        /// </summary>
        /// <returns></returns>
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        /// <summary>
        /// Check if value has been changed since last send
        /// </summary>
        /// <returns></returns>
        public bool IsChanged()
        {
            // A symbol built with only a number has no send string yet, so it never counts as
            // changed until it is read or marked.
            if (_previousHexString == null)
            {
                return false;
            }

            return !_previousHexString.Equals(BuildSettingString());
        }

        /// <summary>
        /// Set the custom symbol to value, that is recognized as being changed
        /// </summary>
        public void SetChanged()
        {
            // Every built string is either empty or starts with "AA", so "#" never matches and
            // IsChanged returns true.
            _previousHexString = "#"; // set a illegal value to be sent.
        }

        /// <summary>
        /// Reset the unsend mode. Set to last known send value
        /// </summary>
        public void Reset()
        {
            // Clearing through ReadPixelString also empties the send string before the flag is
            // dropped.
            if (this.delete == true)
            {
                this.ReadPixelString("");
                this.delete = false;
            }
            else
            {
                _previousHexString = BuildSettingString();
            }
        }

        /// <summary>
        /// Check if this CustomSymbol is empty (no icon)
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // Width 0 is what ReadPixelString leaves for short or unprefixed input.
            return _width == 0;
        }

        /// <summary>
        /// Check if this CustomSymbol should be deleted (send0 in command)
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            return _delete;
        }

        /// <summary>
        /// init the boolean array
        /// </summary>
        private void InitBoolArray()
        {
            for (int i = 0; i < DISP_MAXWIDTH; i++)
            {
                for (int j = 0; j < DISP_HEIGHT; j++)
                {
                    _pixels[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Produce a string 1 or 0 for the bool value
        /// </summary>
        /// <param name="boolVal"></param>
        /// <returns></returns>
        private string boolToString(bool boolVal)
        {
            if (boolVal)
            {
                return "1";
            }
            return "0";
        }

        /// <summary>
        /// converts a string 0 or 1 to boolean
        /// </summary>
        /// <param name="stringVal"></param>
        /// <returns></returns>
        private bool StringToBool(string stringVal)
        {
            if (stringVal.Equals("1"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// remake of the standard toString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("CustomSymbol[");
            sb.Append("Number:");
            sb.Append(_number);
            sb.Append(", Width:");
            sb.Append(_width);
            sb.Append(", Value:");
            sb.Append(HexReplaceString());
            sb.Append("]");

            return sb.ToString();
        }

        public int GetHexStringLength()
        {
            return BuildSettingString().Length;
        }
    }
}
