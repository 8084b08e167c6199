/*
 * Holds one table event and converts it to and from a fixed twelve-hex-char record: "AA", the
 * switch value, a two-byte duration and two text numbers. ReadSettingString parses a record and
 * keeps it as the baseline. BuildSettingString writes the fields back in the same layout, and
 * IsChanged compares the two. Reset either applies a pending delete or takes the current record as
 * the new baseline.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Event of the table (type EVENT): switch status to show, its duration in 1/10 s and the two replacer texts to show
    /// </summary>
    public class Event : BasicNotifyPropertyChanged, IReadableSetting
    {
        private const int HEX_STRING_LEN = 12;//AA 00 0000 00 00

        #region Properties
        private byte _switchVal;
        public byte switchVal
        {
            get { return _switchVal; }
            set
            {
                _switchVal = value;
                // Assigning any field marks the event as present, including assignments made while
                // parsing.
                _isEmpty = false;
                NotifyPropertyChanged("switchVal");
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
        private byte _textTemp1;
        public byte textTemp1
        {
            get { return _textTemp1; }
            set
            {
                _textTemp1 = value;
                _isEmpty = false;
                NotifyPropertyChanged("textTemp1");
            }
        }
        private byte _textTemp2;
        public byte textTemp2
        {
            get { return _textTemp2; }
            set
            {
                _textTemp2 = value;
                _isEmpty = false;
                NotifyPropertyChanged("textTemp2");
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

        public Event()
        {
        }

        public Event(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // Offsets are switch value at 2, duration at 4 (four hex chars), and the text
                // numbers at 8 and 10.
                switchVal = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                // Duration is read with OrderChangedHexStringToInt and written with
                // IntToOrderChangedHexString(duration, 2), so parsing and building use the same
                // byte order.
                duration = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(4, 4));
                textTemp1 = HexStringConverter.HexStringToByte(settingString.Substring(8, 2));
                textTemp2 = HexStringConverter.HexStringToByte(settingString.Substring(10, 2));
                // Only the first 12 chars become the baseline, so anything after them is ignored.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                // The fields keep their old values; only the empty flag makes the build return "".
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // A baseline of "#" never equals a built record, so IsChanged returns true.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // An empty or deleted event builds as "", which differs from any stored record and so
            // counts as a change.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(switchVal));
            // The two text numbers follow, in the same order they were read.
            result.Append(HexStringConverter.IntToOrderChangedHexString(duration, 2));
            result.Append(HexStringConverter.ByteToHexString(textTemp1));
            result.Append(HexStringConverter.ByteToHexString(textTemp2));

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
                // Parsing an empty string marks the event empty and clears the baseline, then the
                // delete flag is cleared.
                ReadSettingString("", false);
                delete = false;
            }
            else
            {
                // The current record becomes the baseline, so IsChanged turns false until a field
                // changes.
                _previousSettingString = BuildSettingString();
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("Event[");
            result.Append("switchVal:");
            result.Append(switchVal);
            result.Append(", duration:");
            result.Append(duration);
            result.Append(", textTemp1:");
            result.Append(textTemp1);
            result.Append(", textTemp2:");
            result.Append(textTemp2);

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
            // Returns the fixed record size even when BuildSettingString gives "".
            return HEX_STRING_LEN;
        }
    }
}
