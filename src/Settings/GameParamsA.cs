/*
 * Holds one game mode block that travels as hex text. ReadSettingString cuts a string starting
 * with AA into fixed fields, BuildSettingString joins the current fields back in the same order,
 * and BuildSettingByteArray converts that text to bytes. Change tracking rests on
 * _previousSettingString, the text last read or accepted: IsChanged compares it with a fresh
 * build. Reset either accepts the current build as the new baseline or, when delete is set,
 * empties the block.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Game mode of the table (type GAMEPARAM_A): its texts, goals, time, sub games and switch states
    /// </summary>
    public class GameParamsA : BasicNotifyPropertyChanged, IReadableSetting
    {
        /// <summary>
        /// Character count of one block: the AA marker (2), ten single-byte fields (20), timeMax
        /// (4), subGames (8), three switch bytes (6) and the setting byte (2), so 2+20+4+8+6+2 =
        /// 42.
        /// </summary>
        private const int HEX_STRING_LEN = 42;//AA 00 00 00 00 00 00 00 00 00 00 0000 00000000 00 00 00 00

        #region Properties
        private byte _name;
        /// <summary>
        /// Every field setter clears the empty state, so assigning any one field on a new instance
        /// makes BuildSettingString emit the whole block, with the unassigned fields as zero.
        /// </summary>
        public byte name
        {
            get { return _name; }
            set
            {
                _name = value;
                _isEmpty = false;
                NotifyPropertyChanged("name");
            }
        }
        private byte _manual;
        public byte manual
        {
            get { return _manual; }
            set
            {
                _manual = value;
                _isEmpty = false;
                NotifyPropertyChanged("manual");
            }
        }
        private byte _goalsWin;
        public byte goalsWin
        {
            get { return _goalsWin; }
            set
            {
                _goalsWin = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsWin");
            }
        }
        private byte _goalsDiff;
        public byte goalsDiff
        {
            get { return _goalsDiff; }
            set
            {
                _goalsDiff = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsDiff");
            }
        }
        private byte _goalsFinal;
        public byte goalsFinal
        {
            get { return _goalsFinal; }
            set
            {
                _goalsFinal = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsFinal");
            }
        }
        private byte _goalsSeries;
        public byte goalsSeries
        {
            get { return _goalsSeries; }
            set
            {
                _goalsSeries = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsSeries");
            }
        }
        private byte _goalsStartA;
        public byte goalsStartA
        {
            get { return _goalsStartA; }
            set
            {
                _goalsStartA = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsStartA");
            }
        }
        private byte _goalsStartB;
        public byte goalsStartB
        {
            get { return _goalsStartB; }
            set
            {
                _goalsStartB = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalsStartB");
            }
        }
        private byte _seriesStartA;
        public byte seriesStartA
        {
            get { return _seriesStartA; }
            set
            {
                _seriesStartA = value;
                _isEmpty = false;
                NotifyPropertyChanged("seriesStartA");
            }
        }
        private byte _seriesStartB;
        public byte seriesStartB
        {
            get { return _seriesStartB; }
            set
            {
                _seriesStartB = value;
                _isEmpty = false;
                NotifyPropertyChanged("seriesStartB");
            }
        }
        /// <summary>
        /// Kept as an int but written as two bytes (four hex characters) by
        /// IntToOrderChangedHexString with width 2.
        /// </summary>
        private int _timeMax;
        public int timeMax
        {
            get { return _timeMax; }
            set
            {
                _timeMax = value;
                _isEmpty = false;
                NotifyPropertyChanged("timeMax");
            }
        }
        /// <summary>
        /// Read from and written to eight hex characters, which is 32 bits, matching the 32 entries
        /// of the default array. The setter replaces the array and notifies, while changing entries
        /// in place notifies nothing; the next build still picks those changes up.
        /// </summary>
        private bool[] _subGames = new bool[32];
        public bool[] subGames
        {
            get { return _subGames; }
            set
            {
                _subGames = value;
                _isEmpty = false;
                NotifyPropertyChanged("subGames");
            }
        }
        private byte _switchValGame;
        public byte switchValGame
        {
            get { return _switchValGame; }
            set
            {
                _switchValGame = value;
                _isEmpty = false;
                NotifyPropertyChanged("switchValGame");
            }
        }
        private byte _switchValFinal;
        public byte switchValFinal
        {
            get { return _switchValFinal; }
            set
            {
                _switchValFinal = value;
                _isEmpty = false;
                NotifyPropertyChanged("switchValFinal");
            }
        }
        private byte _switchValWin;
        public byte switchValWin
        {
            get { return _switchValWin; }
            set
            {
                _switchValWin = value;
                _isEmpty = false;
                NotifyPropertyChanged("switchValWin");
            }
        }
        /// <summary>
        /// Changing hidden or resetWithGoal on the held object raises only that object's
        /// notification and leaves _isEmpty as it is, yet the next BuildSettingString includes the
        /// new byte.
        /// </summary>
        private GameParamSetting _setting = new GameParamSetting();
        public GameParamSetting setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                _isEmpty = false;
                NotifyPropertyChanged("setting");
            }
        }

        /// <summary>
        /// While true, BuildSettingString returns an empty string. The setter raises no
        /// notification and leaves _isEmpty untouched.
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

        private bool _isEmpty = true;
        /// <summary>
        /// Holds an empty string for an empty block, or # after a read with setChanged. Because a
        /// build is either empty or starts with AA, # never equals one.
        /// </summary>
        private string _previousSettingString = "";

        public GameParamsA()
        {
        }

        public GameParamsA(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// settingString must not be null, since its Length is read. Longer text is accepted, but
        /// only its first 42 characters are used. Text that is too short or lacks the exact,
        /// case-sensitive AA prefix leaves every field with its old value and marks the block
        /// empty.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // Each byte field sits at 2 + 2*i; for example goalsWin is the third byte after
                // AA, at characters 6 and 7.
                name = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                manual = HexStringConverter.HexStringToByte(settingString.Substring(4, 2));
                goalsWin = HexStringConverter.HexStringToByte(settingString.Substring(6, 2));
                goalsDiff = HexStringConverter.HexStringToByte(settingString.Substring(8, 2));
                goalsFinal = HexStringConverter.HexStringToByte(settingString.Substring(10, 2));
                goalsSeries = HexStringConverter.HexStringToByte(settingString.Substring(12, 2));
                goalsStartA = HexStringConverter.HexStringToByte(settingString.Substring(14, 2));
                goalsStartB = HexStringConverter.HexStringToByte(settingString.Substring(16, 2));
                seriesStartA = HexStringConverter.HexStringToByte(settingString.Substring(18, 2));
                seriesStartB = HexStringConverter.HexStringToByte(settingString.Substring(20, 2));
                // timeMax spans characters 22 to 25 and subGames 26 to 33, so the switch bytes
                // start at 34.
                timeMax = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(22, 4));
                subGames = BoolArrayConverter.OrderChangedHexStringToBoolArray(settingString.Substring(26, 8));
                switchValGame = HexStringConverter.HexStringToByte(settingString.Substring(34, 2));
                switchValFinal = HexStringConverter.HexStringToByte(settingString.Substring(36, 2));
                switchValWin = HexStringConverter.HexStringToByte(settingString.Substring(38, 2));
                setting = new GameParamSetting(settingString.Substring(40, 2));
                // Taken after all fields are set, so the baseline is the text just read, cut to 42
                // characters.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                _previousSettingString = "";
                _isEmpty = true;
            }
            // With setChanged the baseline becomes #, so IsChanged reports true until Reset,
            // whatever was read.
            if (setChanged)
            {
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // Deletion and emptiness both give an empty string, which BuildSettingByteArray and
            // IsChanged then receive.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(name));
            result.Append(HexStringConverter.ByteToHexString(manual));
            result.Append(HexStringConverter.ByteToHexString(goalsWin));
            result.Append(HexStringConverter.ByteToHexString(goalsDiff));
            result.Append(HexStringConverter.ByteToHexString(goalsFinal));
            result.Append(HexStringConverter.ByteToHexString(goalsSeries));
            result.Append(HexStringConverter.ByteToHexString(goalsStartA));
            result.Append(HexStringConverter.ByteToHexString(goalsStartB));
            result.Append(HexStringConverter.ByteToHexString(seriesStartA));
            result.Append(HexStringConverter.ByteToHexString(seriesStartB));
            result.Append(HexStringConverter.IntToOrderChangedHexString(timeMax, 2));
            result.Append(BoolArrayConverter.BoolArrayToOrderChangedHexString(subGames));
            result.Append(HexStringConverter.ByteToHexString(switchValGame));
            result.Append(HexStringConverter.ByteToHexString(switchValFinal));
            result.Append(HexStringConverter.ByteToHexString(switchValWin));
            result.Append(setting.HexValue());

            return result.ToString();
        }
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        /// <summary>
        /// True whenever the build differs from the baseline: after a field change, after delete is
        /// set on a read block (the build is then empty), or after a read with setChanged.
        /// </summary>
        public bool IsChanged()
        {
            return !_previousSettingString.Equals(BuildSettingString());
        }


        /// <summary>
        /// Either way, IsChanged is false afterwards.
        /// </summary>
        public void Reset()
        {
            if (delete)
            {
                // An empty string fails the length check, so the fields keep their values while
                // the block and its baseline become empty.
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
            StringBuilder result = new StringBuilder("GameParamsA[");
            result.Append("name:");
            result.Append(name);
            result.Append(", manual:");
            result.Append(manual);
            result.Append(", goalsWin:");
            result.Append(goalsWin);
            result.Append(", goalsDiff:");
            result.Append(goalsDiff);
            result.Append(", goalsFinal:");
            result.Append(goalsFinal);
            result.Append(", goalsSeries:");
            result.Append(goalsSeries);
            result.Append(", goalsStartA:");
            result.Append(goalsStartA);
            result.Append(", goalsStartB:");
            result.Append(goalsStartB);
            result.Append(", seriesStartA:");
            result.Append(seriesStartA);
            result.Append(", seriesStartB:");
            result.Append(seriesStartB);
            result.Append(", timeMax:");
            result.Append(timeMax);
            result.Append(", subGames:");
            // subGames is shown through BoolArrayToHexString, not the order-changed converter used
            // when building the block.
            result.Append(BoolArrayConverter.BoolArrayToHexString(subGames));
            result.Append(", switchValGame:");
            result.Append(switchValGame);
            result.Append(", switchValFinal:");
            result.Append(switchValFinal);
            result.Append(", switchValWin:");
            result.Append(switchValWin);
            result.Append(", setting:");
            result.Append(setting.ToString());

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

        /// <summary>
        /// Returns 42, the character count ReadSettingString needs.
        /// </summary>
        public int GetHexStringLength()
        {
            return HEX_STRING_LEN;
        }
    }
}
