/*
 * Holds one money time block as hex text, using the same cycle as the game mode blocks.
 * ReadSettingString cuts an AA-prefixed string into fields, BuildSettingString joins them back,
 * and IsChanged compares that build with the text last read or accepted by Reset. Equality and
 * hash code are both taken from the built string, so two instances are equal exactly when they
 * build the same text.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Money time rule of the table (type MONEYTIME): a price for a time window on some weekdays;
    /// priceInCent 0 is a free game, 65535 blocks the table
    /// </summary>
    public class MoneyTimeValue : BasicNotifyPropertyChanged, IReadableSetting
    {
        /// <summary>
        /// AA (2), enabled (2), weekdays (2), four time bytes (8) and a two-byte price (4):
        /// 2+2+2+8+4 = 18 characters.
        /// </summary>
        private const int HEX_STRING_LEN = 18;//AA 00 00 00 00 00 00 0000

        #region Properties
        private bool _enabled;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                _isEmpty = false;
                NotifyPropertyChanged("enabled");
            }
        }
        /// <summary>
        /// Read from and written to one byte (two hex characters) by BoolArrayConverter; the
        /// default array holds 8 entries, one per bit. Changing an entry in place raises no
        /// notification.
        /// </summary>
        private bool[] _weekdays = new bool[8];
        public bool[] weekdays
        {
            get { return _weekdays; }
            set
            {
                _weekdays = value;
                _isEmpty = false;
                NotifyPropertyChanged("weekdays");
            }
        }
        private byte _fromHour;
        public byte fromHour
        {
            get { return _fromHour; }
            set
            {
                _fromHour = value;
                _isEmpty = false;
                NotifyPropertyChanged("fromHour");
            }
        }
        private byte _fromMinute;
        public byte fromMinute
        {
            get { return _fromMinute; }
            set
            {
                _fromMinute = value;
                _isEmpty = false;
                NotifyPropertyChanged("fromMinute");
            }
        }
        private byte _toHour;
        public byte toHour
        {
            get { return _toHour; }
            set
            {
                _toHour = value;
                _isEmpty = false;
                NotifyPropertyChanged("toHour");
            }
        }
        private byte _toMinute;
        public byte toMinute
        {
            get { return _toMinute; }
            set
            {
                _toMinute = value;
                _isEmpty = false;
                NotifyPropertyChanged("toMinute");
            }
        }
        /// <summary>
        /// Written as two bytes, so the range the block can carry is 0 to 65535.
        /// </summary>
        private int _priceInCent;
        public int priceInCent
        {
            get { return _priceInCent; }
            set
            {
                _priceInCent = value;
                _isEmpty = false;
                NotifyPropertyChanged("priceInCent");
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

        public MoneyTimeValue()
        {
        }

        /// <summary>
        /// Setting enabled through the property marks the block non-empty with an empty baseline,
        /// so IsChanged is true until Reset.
        /// </summary>
        public MoneyTimeValue(bool enabled)
        {
            this.enabled = enabled;
        }

        public MoneyTimeValue(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// A non-null string is needed. Text shorter than 18 characters or lacking the
        /// case-sensitive AA prefix empties the block and its baseline without touching the fields.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // Any nonzero byte reads as true and is built back as 1. A read byte value of 2
                // therefore gives a build that differs from the baseline, and IsChanged is true
                // until Reset.
                enabled = HexStringConverter.HexStringToByte(settingString.Substring(2, 2)) != 0;
                weekdays = BoolArrayConverter.HexStringToBoolArray(settingString.Substring(4, 2));
                fromHour = HexStringConverter.HexStringToByte(settingString.Substring(6, 2));
                fromMinute = HexStringConverter.HexStringToByte(settingString.Substring(8, 2));
                toHour = HexStringConverter.HexStringToByte(settingString.Substring(10, 2));
                toMinute = HexStringConverter.HexStringToByte(settingString.Substring(12, 2));
                priceInCent = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(14, 4));
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                _previousSettingString = "";
                _isEmpty = true;
            }
            // # matches no build, which forces IsChanged to true until Reset.
            if (setChanged)
            {
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // An empty or deleted block builds as an empty string, and IsChanged, Equals and
            // GetHashCode all use this result.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString((byte)(enabled ? 1 : 0)));
            result.Append(BoolArrayConverter.BoolArrayToHexString(weekdays));
            result.Append(HexStringConverter.ByteToHexString(fromHour));
            result.Append(HexStringConverter.ByteToHexString(fromMinute));
            result.Append(HexStringConverter.ByteToHexString(toHour));
            result.Append(HexStringConverter.ByteToHexString(toMinute));
            result.Append(HexStringConverter.IntToOrderChangedHexString(priceInCent, 2));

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
        /// A pending deletion empties the block and clears delete; otherwise the current build
        /// becomes the baseline. Either way, IsChanged is false afterwards.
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
            StringBuilder result = new StringBuilder("MoneyTimeValue[");
            result.Append("enabled:");
            result.Append(enabled);
            result.Append(", weekdays:");
            result.Append(BoolArrayConverter.BoolArrayToHexString(weekdays));
            result.Append(", fromHour:");
            result.Append(fromHour);
            result.Append(", fromMinute:");
            result.Append(fromMinute);
            result.Append(", toHour:");
            result.Append(toHour);
            result.Append(", toMinute:");
            result.Append(toMinute);
            result.Append(", priceInCent:");
            result.Append(priceInCent);

            result.Append("]");
            return result.ToString();
        }


        /// <summary>
        /// Compares built texts, so a deleted instance equals an empty one but differs from an
        /// undeleted copy with the same fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            MoneyTimeValue item = obj as MoneyTimeValue;
            if (item == null)
            {
                return false;
            }
            return BuildSettingString().Equals(item.BuildSettingString());
        }

        /// <summary>
        /// Hashes the built text to stay consistent with Equals; the hash changes whenever a field,
        /// delete or the empty state changes.
        /// </summary>
        public override int GetHashCode()
        {
            return BuildSettingString().GetHashCode();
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
