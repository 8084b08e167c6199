/*
 * Parses and rebuilds one sub-game record: an "AA" marker followed by six two-character fields for
 * name, manual and the four goal changes. It tracks edits by keeping the last string read or
 * confirmed and comparing it with BuildSettingString, so IsChanged is true after any property
 * edit, after a forced read or when the record is flagged for deletion; Reset accepts the current
 * state as unchanged.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Sub game of the table (type SUBGAMEPARAM): its texts and how a goal of A or B changes the scores of A and B
    /// </summary>
    public class SubGameParams : BasicNotifyPropertyChanged, IReadableSetting
    {
        /// <summary>
        /// Marker plus six bytes as two hex characters each: name at 2, manual at 4, goal changes
        /// at 6, 8, 10 and 12.
        /// </summary>
        private const int HEX_STRING_LEN = 14;//AA 00 00 00 00 00 00

        #region Properties
        private byte _name;
        public byte name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Any property assignment marks the record as filled, so editing an empty record
                // makes it build a string with the untouched fields at their defaults.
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
        private GoalChange _goalAChngA = new GoalChange();
        public GoalChange goalAChngA
        {
            get { return _goalAChngA; }
            set
            {
                _goalAChngA = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalAChngA");
            }
        }
        private GoalChange _goalAChngB = new GoalChange();
        public GoalChange goalAChngB
        {
            get { return _goalAChngB; }
            set
            {
                _goalAChngB = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalAChngB");
            }
        }
        private GoalChange _goalBChngA = new GoalChange();
        public GoalChange goalBChngA
        {
            get { return _goalBChngA; }
            set
            {
                _goalBChngA = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalBChngA");
            }
        }
        private GoalChange _goalBChngB = new GoalChange();
        public GoalChange goalBChngB
        {
            get { return _goalBChngB; }
            set
            {
                _goalBChngB = value;
                _isEmpty = false;
                NotifyPropertyChanged("goalBChngB");
            }
        }

        private bool _delete = false;
        /// <summary>
        /// The delete flag raises no notification and only takes effect in BuildSettingString and
        /// Reset.
        /// </summary>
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
        /// Baseline for IsChanged: the string last read, empty for an empty record, or "#" to force
        /// a change.
        /// </summary>
        private string _previousSettingString = "";

        public SubGameParams()
        {
        }

        public SubGameParams(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            // The input must not be null; a shorter string or one without the AA marker marks the
            // record empty, and characters past the 14th are ignored.
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                name = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                manual = HexStringConverter.HexStringToByte(settingString.Substring(4, 2));
                goalAChngA = new GoalChange(settingString.Substring(6, 2));
                goalAChngB = new GoalChange(settingString.Substring(8, 2));
                goalBChngA = new GoalChange(settingString.Substring(10, 2));
                goalBChngB = new GoalChange(settingString.Substring(12, 2));
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                // The field values from before are kept but unused, since an empty record builds
                // an empty string.
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // "#" can never equal a built string, which is empty or starts with AA, so the
                // record counts as changed until Reset.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // Example: a record read from a valid string and then flagged delete builds an empty
            // string, so IsChanged becomes true against its stored baseline.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(name));
            result.Append(HexStringConverter.ByteToHexString(manual));
            result.Append(goalAChngA.HexValue());
            result.Append(goalAChngB.HexValue());
            result.Append(goalBChngA.HexValue());
            result.Append(goalBChngB.HexValue());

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
            // A deleted record is cleared to empty with an empty baseline, so it reports neither
            // content nor change; otherwise the current string becomes the new baseline.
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
            StringBuilder result = new StringBuilder("SubGameParams[");
            result.Append("name:");
            result.Append(name);
            result.Append(", manual:");
            result.Append(manual);
            result.Append(", goalAChngA:");
            result.Append(goalAChngA.ToString());
            result.Append(", goalAChngB:");
            result.Append(goalAChngB.ToString());
            result.Append(", goalBChngA:");
            result.Append(goalBChngA.ToString());
            result.Append(", goalBChngB:");
            result.Append(goalBChngB.ToString());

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
