/*
 * Holds a table display text as placeholder text and converts it to and from the hex record "AA",
 * a length byte, then the text bytes. ReadSettingString parses a record and keeps it as the
 * baseline, and BuildSettingString rebuilds a record from clearText. IsChanged compares the built
 * record with the baseline. Reset either applies a pending delete or makes the current record the
 * new baseline.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Display text of the table (types TEXT and TEXTTEMP): a length byte and the text's bytes, where special chars,
    /// custom symbols and (with useReplacers) live-value replacers are written as placeholders in clearText
    /// </summary>
    public class DisplayText : BasicNotifyPropertyChanged, ISetting
    {
        private const int HEX_STRING_LEN = 4;//AA 00 + text

        #region Properties
        private string _clearText = "";
        public string clearText
        {
            get { return _clearText; }
            set
            {
                _clearText = value;
                // Any assignment, even of an empty string, marks the text as not empty, so it will
                // be built.
                _isEmpty = false;
                NotifyPropertyChanged("clearText");
            }
        }

        private bool _useReplacers = false;
        public bool useReplacers
        {
            get { return _useReplacers; }
            set
            {
                _useReplacers = value;
            }
        }

        private bool _delete = false;
        public bool delete
        {
            get { return _delete; }
            set
            {
                _delete = value;
            }
        }
        #endregion

        private bool _useSymbols = true;
        private bool _isEmpty = true;
        private string _previousSettingString = "";

        public DisplayText()
        {
        }

        public DisplayText(string settingString, bool useSymbols, bool useReplacers, bool setChanged = false)
        {
            // Set before parsing, because ReadSettingString passes useReplacers to the placeholder
            // conversion.
            this.useReplacers = useReplacers;
            ReadSettingString(settingString, useSymbols, setChanged);
        }

        public void ReadSettingString(string settingString, bool useSymbols, bool setChanged = false)
        {
            _useSymbols = useSymbols;
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // The length byte counts text bytes, and the baseline keeps the header plus that
                // many bytes, capped at the string's end. For example, "AA03414243FF" gives length
                // 3 and baseline "AA03414243".
                int length = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                // The conversion starts at the length byte, not at the first text byte.
                clearText = new TextReplacementUtils().HexStringToPlaceholderString(settingString.Substring(2), useSymbols, useReplacers, useSymbols);
                _previousSettingString = settingString.Substring(0, System.Math.Min(settingString.Length, HEX_STRING_LEN + length * 2));

                _isEmpty = false;
            }
            else
            {
                // The field is set directly so that the setter doesn't mark the text as not empty.
                _clearText = "";
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // A baseline of "#" never equals a built record, which is either empty or starts
                // with "AA", so IsChanged returns true.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            if (_isEmpty || _delete)
                return "";
            // The length byte is taken from the converted hex text, so 6 hex chars give a length
            // of 3.
            string text = new TextReplacementUtils().ReplacedPlaceholdersHexString(clearText ?? "", _useSymbols, useReplacers, _useSymbols);

            StringBuilder result = new StringBuilder("AA");
            result.Append(HexConverter.DecimalToHex(text.Length / 2, 1));
            result.Append(text);

            return result.ToString();
        }
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        public bool IsChanged()
        {
            return !_previousSettingString.Equals(BuildSettingString());
        }


        public void Reset()
        {
            if (delete)
            {
                // A pending delete empties the text and the baseline, then clears the flag.
                ReadSettingString("", _useSymbols, false);
                delete = false;
            }
            else
            {
                // Without a pending delete, the current record becomes the baseline, so IsChanged
                // turns false.
                _previousSettingString = BuildSettingString();
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("DisplayText[");
            result.Append("clearText:");
            result.Append(clearText);
            result.Append(", useReplacers:");
            result.Append(useReplacers);

            result.Append("]");
            return result.ToString();
        }


        public bool IsEmpty()
        {
            return _isEmpty;
        }

        public bool Delete()
        {
            return _delete;
        }

        public int GetHexStringLength()
        {
            // Varies with the text and is 0 when the setting is empty or deleted.
            return BuildSettingString().Length;
        }
    }
}
