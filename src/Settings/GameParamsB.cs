/*
 * Holds the two-byte start text block of a game mode and uses the same read, build and
 * change-tracking cycle as GameParamsA. ReadSettingString takes an AA-prefixed string,
 * BuildSettingString rebuilds it, and IsChanged and Reset work against _previousSettingString, the
 * text last read or accepted.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Texts of a game mode (type GAMEPARAM_B): the replacer texts shown at the game start
    /// </summary>
    public class GameParamsB : BasicNotifyPropertyChanged, IReadableSetting
    {
        /// <summary>
        /// AA plus two bytes: 2 + 2 + 2 = 6 characters.
        /// </summary>
        private const int HEX_STRING_LEN = 6;//AA 00 00

        #region Properties
        private byte _textTemp1Gamestart;
        /// <summary>
        /// Setting either text byte marks the block non-empty, so on a new instance
        /// BuildSettingString then emits both bytes, with the unset one as zero.
        /// </summary>
        public byte textTemp1Gamestart
        {
            get { return _textTemp1Gamestart; }
            set
            {
                _textTemp1Gamestart = value;
                _isEmpty = false;
                NotifyPropertyChanged("textTemp1Gamestart");
            }
        }
        private byte _textTemp2Gamestart;
        public byte textTemp2Gamestart
        {
            get { return _textTemp2Gamestart; }
            set
            {
                _textTemp2Gamestart = value;
                _isEmpty = false;
                NotifyPropertyChanged("textTemp2Gamestart");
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

        private bool _isEmpty = true;
        private string _previousSettingString = "";

        public GameParamsB()
        {
        }

        public GameParamsB(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// A non-null string is needed. Text shorter than 6 characters or not starting with AA
        /// leaves both bytes unchanged but empties the block and its baseline. Longer text is cut
        /// to 6 characters for the baseline.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                textTemp1Gamestart = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                textTemp2Gamestart = HexStringConverter.HexStringToByte(settingString.Substring(4, 2));
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // # never equals a build, which is empty or starts with AA, so IsChanged stays
                // true until Reset.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // Deleted or empty blocks build as an empty string, so IsChanged turns true for a read
            // block as soon as delete is set.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(textTemp1Gamestart));
            result.Append(HexStringConverter.ByteToHexString(textTemp2Gamestart));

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


        /// <summary>
        /// Clears a pending deletion by emptying the block; otherwise it accepts the current text
        /// as the baseline. Either way, IsChanged is false afterwards.
        /// </summary>
        public void Reset()
        {
            if (delete)
            {
                ReadSettingString("", false);
                delete = false;
            }
            else
            {
                _previousSettingString = BuildSettingString();
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("GameParamsB[");
            result.Append("textTemp1Gamestart:");
            result.Append(textTemp1Gamestart);
            result.Append(", textTemp2Gamestart:");
            result.Append(textTemp2Gamestart);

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
            return HEX_STRING_LEN;
        }
    }
}
