/*
 * Holds one settings record that is exchanged as a fixed 42-character hex string, and tracks
 * whether the record differs from the last string it was read from or reset to. ReadSettingString
 * cuts the string into fixed fields through the property setters, which raise change
 * notifications, then saves a snapshot. BuildSettingString writes the same fields back in the same
 * order. IsChanged compares a fresh build with the snapshot. Reset either accepts the current
 * values as the new snapshot or, when delete is set, clears the record. An empty or deleted record
 * builds to an empty string.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    public class Settings2 : BasicNotifyPropertyChanged, ISetting
    {
        /// <summary>
        /// Length of the full record in hex characters, at two per byte: the "AA" marker, four
        /// 6-character colours, six 2-character fields and one 4-character money field, which add
        /// up to 42. ReadSettingString rejects shorter input.
        /// </summary>
        private const int HEX_STRING_LEN = 42;//AA 000000 000000 000000 000000 00 00 00 00 73 FF 0000

        #region Properties
        /// <summary>
        /// Each setter below, except those of isPlayerNamesChanged and delete, also marks the
        /// record non-empty. Assigning any one field therefore makes BuildSettingString emit every
        /// field, including fields still at their defaults.
        /// </summary>
        private ColorHSV _colorFieldA = new ColorHSV();
        public ColorHSV colorFieldA
        {
            get { return _colorFieldA; }
            set
            {
                _colorFieldA = value;
                _isEmpty = false;
                NotifyPropertyChanged("colorFieldA");
            }
        }
        private ColorHSV _colorFieldB = new ColorHSV();
        public ColorHSV colorFieldB
        {
            get { return _colorFieldB; }
            set
            {
                _colorFieldB = value;
                _isEmpty = false;
                NotifyPropertyChanged("colorFieldB");
            }
        }
        private ColorHSV _colorReturnBoxA = new ColorHSV();
        public ColorHSV colorReturnBoxA
        {
            get { return _colorReturnBoxA; }
            set
            {
                _colorReturnBoxA = value;
                _isEmpty = false;
                NotifyPropertyChanged("colorReturnBoxA");
            }
        }
        private ColorHSV _colorReturnBoxB = new ColorHSV();
        public ColorHSV colorReturnBoxB
        {
            get { return _colorReturnBoxB; }
            set
            {
                _colorReturnBoxB = value;
                _isEmpty = false;
                NotifyPropertyChanged("colorReturnBoxB");
            }
        }
        private byte _blackLightBrightnessA = 0;
        public byte blackLightBrightnessA
        {
            get { return _blackLightBrightnessA; }
            set
            {
                _blackLightBrightnessA = value;
                _isEmpty = false;
                NotifyPropertyChanged("blackLightBrightnessA");
            }
        }
        private byte _blackLightBrightnessB = 0;
        public byte blackLightBrightnessB
        {
            get { return _blackLightBrightnessB; }
            set
            {
                _blackLightBrightnessB = value;
                _isEmpty = false;
                NotifyPropertyChanged("blackLightBrightnessB");
            }
        }
        private byte _playerNameA;
        public byte playerNameA
        {
            get { return _playerNameA; }
            set
            {
                _playerNameA = value;
                _isEmpty = false;
                NotifyPropertyChanged("playerNameA");
            }
        }
        private byte _playerNameB;
        public byte playerNameB
        {
            get { return _playerNameB; }
            set
            {
                _playerNameB = value;
                _isEmpty = false;
                NotifyPropertyChanged("playerNameB");
            }
        }

        private GameParamNo _gameParamNo = new GameParamNo();
        public GameParamNo gameParamNo
        {
            get { return _gameParamNo; }
            set
            {
                _gameParamNo = value;
                _isEmpty = false;
                NotifyPropertyChanged("gameParamNo");
            }
        }

        private Setting _setting = new Setting();
        public Setting setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                _isEmpty = false;
                NotifyPropertyChanged("setting");
            }
        }

        private int _moneyCashless = 0;
        public int moneyCashless
        {
            get { return _moneyCashless; }
            set
            {
                _moneyCashless = value;
                _isEmpty = false;
                NotifyPropertyChanged("moneyCashless");
            }
        }

        /// <summary>
        /// Plain flag with no notification and no effect on emptiness or on the built string.
        /// </summary>
        private bool _isPlayerNamesChanged = false;
        public bool isPlayerNamesChanged
        {
            get { return _isPlayerNamesChanged; }
            set
            {
                _isPlayerNamesChanged = value;
            }
        }

        /// <summary>
        /// While set, BuildSettingString returns "", so IsChanged reports a change against any
        /// non-empty snapshot, and Reset clears the record.
        /// </summary>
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

        /// <summary>
        /// Starts true, so a default-constructed record builds to "" until a field is set or a
        /// valid string is read.
        /// </summary>
        private bool _isEmpty = true;
        /// <summary>
        /// Snapshot that IsChanged compares against.
        /// </summary>
        private string _previousSettingString = "";

        public Settings2()
        {
        }

        /// <summary>
        /// setChanged makes the freshly read record report IsChanged() as true; see
        /// ReadSettingString.
        /// </summary>
        public Settings2(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// Input must be at least 42 characters and start with an upper-case "AA". Characters past
        /// 42 are ignored and left out of the snapshot. Fields sit at fixed offsets: colours at 2,
        /// 8, 14 and 20, single bytes at 26 through 36, and the money field in 4 characters at 38.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                colorFieldA = HexStringConverter.HexStringToColorHSV(settingString.Substring(2, 6));
                colorFieldB = HexStringConverter.HexStringToColorHSV(settingString.Substring(8, 6));
                colorReturnBoxA = HexStringConverter.HexStringToColorHSV(settingString.Substring(14, 6));
                colorReturnBoxB = HexStringConverter.HexStringToColorHSV(settingString.Substring(20, 6));
                blackLightBrightnessA = HexStringConverter.HexStringToByte(settingString.Substring(26, 2));
                blackLightBrightnessB = HexStringConverter.HexStringToByte(settingString.Substring(28, 2));
                playerNameA = HexStringConverter.HexStringToByte(settingString.Substring(30, 2));
                playerNameB = HexStringConverter.HexStringToByte(settingString.Substring(32, 2));
                gameParamNo = new GameParamNo(settingString.Substring(34, 2));
                setting = new Setting(settingString.Substring(36, 2));
                moneyCashless = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(38, 4));
                // The snapshot is taken after the fields are assigned, so a string that the fields
                // rebuild exactly reports no change.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                // Invalid input leaves the earlier field values in place but marks the record
                // empty. It then builds to "" and, with the empty snapshot, IsChanged is false
                // unless setChanged is passed.
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // "#" can never equal a built string, which is either "" or starts with "AA".
                // IsChanged therefore stays true until Reset or a new read replaces the snapshot.
                _previousSettingString = "#";
            }
        }

        /// <summary>
        /// Writes the fields in the same order and at the same offsets that ReadSettingString reads
        /// them.
        /// </summary>
        public string BuildSettingString()
        {
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ColorHSVtoHexString(colorFieldA));
            result.Append(HexStringConverter.ColorHSVtoHexString(colorFieldB));
            result.Append(HexStringConverter.ColorHSVtoHexString(colorReturnBoxA));
            result.Append(HexStringConverter.ColorHSVtoHexString(colorReturnBoxB));
            result.Append(HexStringConverter.ByteToHexString(blackLightBrightnessA));
            result.Append(HexStringConverter.ByteToHexString(blackLightBrightnessB));
            result.Append(HexStringConverter.ByteToHexString(playerNameA));
            result.Append(HexStringConverter.ByteToHexString(playerNameB));
            result.Append(gameParamNo.HexValue());
            result.Append(setting.HexValue());
            // Order-changed counterpart of the 4-character money read at offset 38.
            result.Append(HexStringConverter.IntToOrderChangedHexString(moneyCashless, 2));

            return result.ToString();
        }
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        /// <summary>
        /// Example: after a valid read, setting blackLightBrightnessA to a different byte alters
        /// characters 26–27 of the build, so this returns true. Setting the byte back makes it
        /// return false again.
        /// </summary>
        public bool IsChanged()
        {
            return !_previousSettingString.Equals(BuildSettingString());
        }


        /// <summary>
        /// With delete set, it reads "" to leave the record empty with an empty snapshot and clears
        /// the flag. Otherwise the current build becomes the snapshot, which also drops a forced
        /// "#".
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
            StringBuilder result = new StringBuilder("Settings2[");
            result.Append("colorFieldA:");
            result.Append(colorFieldA.ToString());
            result.Append(", colorFieldB:");
            result.Append(colorFieldB.ToString());
            result.Append(", colorReturnBoxA:");
            result.Append(colorReturnBoxA.ToString());
            result.Append(", colorReturnBoxB:");
            result.Append(colorReturnBoxB.ToString());
            result.Append(", blackLightBrightnessA:");
            result.Append(blackLightBrightnessA);
            result.Append(", blackLightBrightnessB:");
            result.Append(blackLightBrightnessB);
            result.Append(", playerNameA:");
            result.Append(playerNameA);
            result.Append(", playerNameB:");
            result.Append(playerNameB);
            result.Append(", gameParamNo:");
            result.Append(gameParamNo);
            result.Append(", setting:");
            result.Append(setting.ToString());
            result.Append(", moneyCashless:");
            result.Append(moneyCashless);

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
