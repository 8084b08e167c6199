/*
 * Parses and rebuilds one switch-status record: an "AA" marker, one byte of outputs and a duration
 * in four hex characters converted with the OrderChanged helpers. Change tracking compares the
 * last string read or confirmed with BuildSettingString; reading with setChanged stores "#" so the
 * record counts as changed, and Reset clears a record flagged for deletion or accepts the current
 * string.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Switch status of the table (type SWITCH): the outputs switched on (one bit each) and for how long in 1/10 s
    /// </summary>
    public class SwitchStatus : BasicNotifyPropertyChanged, IReadableSetting
    {
        /// <summary>
        /// Marker at 0, outputs at 2 and duration at 4 to 7, two hex characters per byte.
        /// </summary>
        private const int HEX_STRING_LEN = 8;//AA 00 0000

        #region Properties
        private byte _outputs;
        public byte outputs
        {
            get { return _outputs; }
            set
            {
                _outputs = value;
                // Assigning either property marks an empty record as filled, so it starts building
                // a string with the other field at 0.
                _isEmpty = false;
                NotifyPropertyChanged("outputs");
            }
        }
        private int _duration;
        public int duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                _isEmpty = false;
                NotifyPropertyChanged("duration");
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

        public SwitchStatus()
        {
        }

        public SwitchStatus(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            // The input must not be null; shorter strings or ones without the AA marker leave the
            // record empty with an empty baseline, and anything past the eighth character is
            // ignored.
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                outputs = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                duration = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(4, 4));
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
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // Empty and deleted records both build an empty string, so a loaded record flagged
            // delete reports a change until Reset.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(outputs));
            result.Append(HexStringConverter.IntToOrderChangedHexString(duration, 2));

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
            // Clearing through ReadSettingString resets the baseline to empty too, so after Reset
            // a deleted record is empty and unchanged.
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
            StringBuilder result = new StringBuilder("SwitchStatus[");
            result.Append("outputs:");
            result.Append(outputs);
            result.Append(", duration:");
            result.Append(duration);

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
