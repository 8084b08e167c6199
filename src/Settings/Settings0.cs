/*
 * Mirrors one fixed-layout settings record of a kicker device, read from and written back as a
 * 112-character hex string that starts with "AA". ReadSettingString decodes field by field through
 * HexStringConverter, RGBOrder, Tracking and CurrencyTable, and BuildSettingString encodes the
 * properties in the same order. Change tracking rests on _previousSettingString, the last string
 * read or accepted by Reset, which IsChanged compares with a freshly built string. The _isEmpty
 * and delete flags both make BuildSettingString return "".
 */
using privaLia.Converter;
using privaLia.Global;
using System;
using System.Text;

namespace privaLia.Settings
{
    /**
     *  Settings for Kicker
     */
    public class Settings0 : BasicNotifyPropertyChanged, ISetting
    {
        /// <summary>
        /// Counted in hex characters, so the record is 56 bytes; shorter strings are treated as
        /// empty and longer ones are cut to this length when stored as the comparison baseline.
        /// </summary>
        private const int HEX_STRING_LEN = 112;

        public enum LANGUAGE : byte
        {
            GERMAN = 0,
            ENGLISH
        }

        /// <summary>
        /// The values match the cases mapped by kickerTypeString.
        /// </summary>
        public enum KICKER_TYPE : byte
        {
            PUBLIC = 0,
            PRIVATE
        }

        /// <summary>
        /// Setters of the device fields clear _isEmpty, so assigning any of them, even with its
        /// current value, makes BuildSettingString produce a full record. Because ReadSettingString
        /// assigns through these setters, a successful read raises one notification per field.
        /// </summary>
        public int kickerNo
        {
            get { return _kickerNo; }
            set { _kickerNo = value; _isEmpty = false; NotifyPropertyChanged("kickerNo"); }
        }
        private int _kickerNo;
        public int moneySumCash
        {
            get { return _moneySumCash; }
            set { _moneySumCash = value; _isEmpty = false; NotifyPropertyChanged("moneySumCash"); }
        }
        private int _moneySumCash;
        public int gamesSum
        {
            get { return _gamesSum; }
            set { _gamesSum = value; _isEmpty = false; NotifyPropertyChanged("gamesSum"); }
        }
        private int _gamesSum;
        public int gamesTotal
        {
            get { return _gamesTotal; }
            set { _gamesTotal = value; _isEmpty = false; NotifyPropertyChanged("gamesTotal"); }
        }
        private int _gamesTotal;
        public byte goal1VoltThres
        {
            get { return _goal1VoltThres; }
            set { _goal1VoltThres = value; _isEmpty = false; NotifyPropertyChanged("goal1VoltThres"); }
        }
        private byte _goal1VoltThres;
        public byte goal2VoltThres
        {
            get { return _goal2VoltThres; }
            set { _goal2VoltThres = value; _isEmpty = false; NotifyPropertyChanged("goal2VoltThres"); }
        }
        private byte _goal2VoltThres;
        public byte goal1WaitMin
        {
            get { return _goal1WaitMin; }
            set { _goal1WaitMin = value; _isEmpty = false; NotifyPropertyChanged("goal1WaitMin"); }
        }
        private byte _goal1WaitMin;
        public byte goal2WaitMin
        {
            get { return _goal2WaitMin; }
            set { _goal2WaitMin = value; _isEmpty = false; NotifyPropertyChanged("goal2WaitMin"); }
        }
        private byte _goal2WaitMin;
        public byte goal1WaitMax
        {
            get { return _goal1WaitMax; }
            set { _goal1WaitMax = value; _isEmpty = false; NotifyPropertyChanged("goal1WaitMax"); }
        }
        private byte _goal1WaitMax;
        public byte goal2WaitMax
        {
            get { return _goal2WaitMax; }
            set { _goal2WaitMax = value; _isEmpty = false; NotifyPropertyChanged("goal2WaitMax"); }
        }
        private byte _goal2WaitMax;
        public byte kickerType
        {
            get { return _kickerType; }
            // Also notifies kickerTypeString, which is computed from this value and has no setter.
            set { _kickerType = value; _isEmpty = false; NotifyPropertyChanged("kickerType"); NotifyPropertyChanged("kickerTypeString"); }
        }
        private byte _kickerType;
        /// <summary>
        /// rgbOrderA and rgbOrderB share one byte of the record, as do the two return-box orders;
        /// reading decodes each byte twice with a different goal flag and writing packs each pair
        /// back into one byte.
        /// </summary>
        public RGBOrder rgbOrderA
        {
            get { return _rgbOrderA; }
            set { _rgbOrderA = value; _isEmpty = false; NotifyPropertyChanged("rgbOrderA"); }
        }
        private RGBOrder _rgbOrderA = new RGBOrder();
        public RGBOrder rgbOrderB
        {
            get { return _rgbOrderB; }
            set { _rgbOrderB = value; _isEmpty = false; NotifyPropertyChanged("rgbOrderB"); }
        }
        private RGBOrder _rgbOrderB = new RGBOrder();
        public RGBOrder rgbOrderReturnBoxA
        {
            get { return _rgbOrderReturnBoxA; }
            set { _rgbOrderReturnBoxA = value; _isEmpty = false; NotifyPropertyChanged("rgbOrderReturnBoxA"); }
        }
        private RGBOrder _rgbOrderReturnBoxA = new RGBOrder();
        public RGBOrder rgbOrderReturnBoxB
        {
            get { return _rgbOrderReturnBoxB; }
            set { _rgbOrderReturnBoxB = value; _isEmpty = false; NotifyPropertyChanged("rgbOrderReturnBoxB"); }
        }
        private RGBOrder _rgbOrderReturnBoxB = new RGBOrder();
        public byte kickerDeviceName
        {
            get { return _kickerDeviceName; }
            set { _kickerDeviceName = value; _isEmpty = false; NotifyPropertyChanged("kickerDeviceName"); }
        }
        private byte _kickerDeviceName;
        public int moneySumCashless
        {
            get { return _moneySumCashless; }
            set { _moneySumCashless = value; _isEmpty = false; NotifyPropertyChanged("moneySumCashless"); }
        }
        private int _moneySumCashless;
        public int moneyCurCash
        {
            get { return _moneyCurCash; }
            set { _moneyCurCash = value; _isEmpty = false; NotifyPropertyChanged("moneyCurCash"); }
        }
        private int _moneyCurCash;
        public int moneyCurCashless
        {
            get { return _moneyCurCashless; }
            set { _moneyCurCashless = value; _isEmpty = false; NotifyPropertyChanged("moneyCurCashless"); }
        }
        private int _moneyCurCashless;
        public Tracking tracking
        {
            get { return _tracking; }
            set { _tracking = value; _isEmpty = false; NotifyPropertyChanged("tracking"); }
        }
        private Tracking _tracking = new Tracking();
        public Currency currency
        {
            get { return _currency; }
            set { _currency = value; _isEmpty = false; NotifyPropertyChanged("currency"); }
        }
        /// <summary>
        /// Stays CurrencyTable.EUR until a record is read; only the currency id is decoded, while
        /// factor and digits are always written from the table entry.
        /// </summary>
        private Currency _currency = CurrencyTable.EUR;
        /// <summary>
        /// The channel setters leave _isEmpty unchanged, so setting only channel values on an empty
        /// object still builds "".
        /// </summary>
        public byte channel1Low
        {
            get { return _channel1Low; }
            set { _channel1Low = value; NotifyPropertyChanged("channel1Low"); }
        }
        private byte _channel1Low;
        public byte channel2Low
        {
            get { return _channel2Low; }
            set { _channel2Low = value; NotifyPropertyChanged("channel2Low"); }
        }
        private byte _channel2Low;
        public byte channel3Low
        {
            get { return _channel3Low; }
            set { _channel3Low = value; NotifyPropertyChanged("channel3Low"); }
        }
        private byte _channel3Low;
        public byte channel4Low
        {
            get { return _channel4Low; }
            set { _channel4Low = value; NotifyPropertyChanged("channel4Low"); }
        }
        private byte _channel4Low;
        public byte channel5Low
        {
            get { return _channel5Low; }
            set { _channel5Low = value; NotifyPropertyChanged("channel5Low"); }
        }
        private byte _channel5Low;
        public byte channel6Low
        {
            get { return _channel6Low; }
            set { _channel6Low = value; NotifyPropertyChanged("channel6Low"); }
        }
        private byte _channel6Low;
        public int deathCount
        {
            get { return _deathCount; }
            set { _deathCount = value; _isEmpty = false; NotifyPropertyChanged("deathCount"); }
        }
        private int _deathCount;
        public int detWait
        {
            get { return _detWait; }
            set { _detWait = value; _isEmpty = false; NotifyPropertyChanged("detWait"); }
        }
        private int _detWait;
        public byte channel1High
        {
            get { return _channel1High; }
            set { _channel1High = value; NotifyPropertyChanged("channel1High"); }
        }
        private byte _channel1High;
        public byte channel2High
        {
            get { return _channel2High; }
            set { _channel2High = value; NotifyPropertyChanged("channel2High"); }
        }
        private byte _channel2High;
        public byte channel3High
        {
            get { return _channel3High; }
            set { _channel3High = value; NotifyPropertyChanged("channel3High"); }
        }
        private byte _channel3High;
        public byte channel4High
        {
            get { return _channel4High; }
            set { _channel4High = value; NotifyPropertyChanged("channel4High"); }
        }
        private byte _channel4High;
        public byte channel5High
        {
            get { return _channel5High; }
            set { _channel5High = value; NotifyPropertyChanged("channel5High"); }
        }
        private byte _channel5High;
        public byte channel6High
        {
            get { return _channel6High; }
            set { _channel6High = value; NotifyPropertyChanged("channel6High"); }
        }
        private byte _channel6High;
        /// <summary>
        /// A plain flag without notification; while true BuildSettingString returns "", and Reset
        /// then turns the object empty.
        /// </summary>
        public bool delete { get { return _delete; } set { _delete = value; } }
        private bool _delete = false;
        /// <summary>
        /// Starts true, so a new object builds "" and reports no change. Once a device field is set
        /// it builds a full record, which differs from the "" baseline, so IsChanged turns true.
        /// </summary>
        private bool _isEmpty = true;
        /// <summary>
        /// Comparison baseline for IsChanged: the first 112 characters of the last valid string
        /// read, "" after an invalid one, "#" when a change is forced, or the built string after
        /// Reset.
        /// </summary>
        private string _previousSettingString = "";

        /// <summary>
        /// Maps 0 to "Public", 1 to "Private" and any other byte, e.g. 5, to "-".
        /// </summary>
        public string kickerTypeString
        {
            get
            {
                switch (kickerType)
                {
                    case 0:
                        return "Public";
                    case 1:
                        return "Private";
                    default:
                        return "-";
                }
            }
        }

        public Settings0()
        {
        }

        /// <summary>
        /// Same as ReadSettingString; settingString must not be null, since its Length is read
        /// first.
        /// </summary>
        public Settings0(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// Converts the hex string from BuildSettingString into bytes; for an empty or deleted
        /// record that input is "".
        /// </summary>
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        /// <summary>
        /// Accepts only strings of at least 112 characters that begin with "AA"; anything else,
        /// including "", leaves every property as it was and only marks the object empty.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN && settingString.Substring(0, 2) == "AA")
            {
                bool GOAL1 = true;
                bool GOAL2 = false;
                // Offsets count hex characters, two per byte: each 4-byte value takes 8, so
                // kickerNo spans 2..9, moneySumCash 10..17, gamesSum 18..25 and gamesTotal 26..33.
                kickerNo = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(2, 8));
                moneySumCash = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(10, 8));
                gamesSum = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(18, 8));
                gamesTotal = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(26, 8));

                // Single bytes follow from offset 34 in two-character steps, ending with
                // kickerType at 46..47.
                goal1VoltThres = HexStringConverter.HexStringToByte(settingString.Substring(34, 2));
                goal2VoltThres = HexStringConverter.HexStringToByte(settingString.Substring(36, 2));
                goal1WaitMin = HexStringConverter.HexStringToByte(settingString.Substring(38, 2));
                goal2WaitMin = HexStringConverter.HexStringToByte(settingString.Substring(40, 2));
                goal1WaitMax = HexStringConverter.HexStringToByte(settingString.Substring(42, 2));
                goal2WaitMax = HexStringConverter.HexStringToByte(settingString.Substring(44, 2));
                kickerType = HexStringConverter.HexStringToByte(settingString.Substring(46, 2));
                // The same byte at 48 is decoded twice; the GOAL1 or GOAL2 flag selects which
                // order ByteToRGBOrder returns. Offset 50 is handled the same way for the return
                // boxes.
                rgbOrderA = RGBOrder.ByteToRGBOrder(HexStringConverter.HexStringToByte(settingString.Substring(48, 2)), GOAL1);
                rgbOrderB = RGBOrder.ByteToRGBOrder(HexStringConverter.HexStringToByte(settingString.Substring(48, 2)), GOAL2);
                rgbOrderReturnBoxA = RGBOrder.ByteToRGBOrder(HexStringConverter.HexStringToByte(settingString.Substring(50, 2)), GOAL1);
                rgbOrderReturnBoxB = RGBOrder.ByteToRGBOrder(HexStringConverter.HexStringToByte(settingString.Substring(50, 2)), GOAL2);
                kickerDeviceName = HexStringConverter.HexStringToByte(settingString.Substring(52, 2));
                moneySumCashless = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(54, 8));
                // Two-byte values, four characters each at 62 and 66, unlike the four-byte
                // moneySumCashless at 54..61.
                moneyCurCash = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(62, 4));
                moneyCurCashless = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(66, 4));
                tracking = new Tracking(settingString.Substring(70, 2));
                // Only the id at 72..73 is read; characters 74..79 are skipped, because factor and
                // digits come from the CurrencyTable entry.
                currency = CurrencyTable.getById(HexStringConverter.HexStringToByte(settingString.Substring(72, 2)));

                // Channel lows fill 80..91, two two-byte counters 92..99, and channel highs
                // 100..111, the last byte of the record.
                channel1Low = HexStringConverter.HexStringToByte(settingString.Substring(80, 2));
                channel2Low = HexStringConverter.HexStringToByte(settingString.Substring(82, 2));
                channel3Low = HexStringConverter.HexStringToByte(settingString.Substring(84, 2));
                channel4Low = HexStringConverter.HexStringToByte(settingString.Substring(86, 2));
                channel5Low = HexStringConverter.HexStringToByte(settingString.Substring(88, 2));
                channel6Low = HexStringConverter.HexStringToByte(settingString.Substring(90, 2));
                deathCount = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(92, 4));
                detWait = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(96, 4));
                channel1High = HexStringConverter.HexStringToByte(settingString.Substring(100, 2));
                channel2High = HexStringConverter.HexStringToByte(settingString.Substring(102, 2));
                channel3High = HexStringConverter.HexStringToByte(settingString.Substring(104, 2));
                channel4High = HexStringConverter.HexStringToByte(settingString.Substring(106, 2));
                channel5High = HexStringConverter.HexStringToByte(settingString.Substring(108, 2));
                channel6High = HexStringConverter.HexStringToByte(settingString.Substring(110, 2));

                // Storing only the first 112 characters lets a longer input still match the
                // rebuilt string when nothing was edited.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);
                _isEmpty = false;
            }
            else
            {
                // The old property values remain; only the baseline and the empty flag change, so
                // BuildSettingString now returns "".
                _previousSettingString = "";
                _isEmpty = true;
            }

            // Achtung, damit wird der Vergleich "IsChanged()" immer true liefern ...
            if (setChanged)
            {
                // "#" can never equal a built string, which is either "" or starts with "AA", so
                // the record counts as changed until Reset replaces the baseline.
                _previousSettingString = "#";
            }
        }

        /// <summary>
        /// Appends fields in the same order ReadSettingString reads them; the two must stay in
        /// step, because changing the width or position of one field shifts every field after it.
        /// </summary>
        public string BuildSettingString()
        {
            if (_isEmpty || _delete)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder("AA");

            sb.Append(HexStringConverter.IntToOrderChangedHexString(kickerNo));
            sb.Append(HexStringConverter.IntToOrderChangedHexString(moneySumCash));

            sb.Append(HexStringConverter.IntToOrderChangedHexString(gamesSum));
            sb.Append(HexStringConverter.IntToOrderChangedHexString(gamesTotal));

            sb.Append(HexStringConverter.ByteToHexString(goal1VoltThres));
            sb.Append(HexStringConverter.ByteToHexString(goal2VoltThres));

            sb.Append(HexStringConverter.ByteToHexString(goal1WaitMin));
            sb.Append(HexStringConverter.ByteToHexString(goal2WaitMin));
            sb.Append(HexStringConverter.ByteToHexString(goal1WaitMax));
            sb.Append(HexStringConverter.ByteToHexString(goal2WaitMax));

            sb.Append(HexStringConverter.ByteToHexString(kickerType));

            // Each pair is packed into one byte, matching the single bytes read at 48 and 50.
            sb.Append(RGBOrder.DoubleRGBOrderToHexString(rgbOrderA, rgbOrderB));
            sb.Append(RGBOrder.DoubleRGBOrderToHexString(rgbOrderReturnBoxA, rgbOrderReturnBoxB));

            sb.Append(HexStringConverter.ByteToHexString(kickerDeviceName));

            sb.Append(HexStringConverter.IntToOrderChangedHexString(moneySumCashless));
            // Size 2 matches the four hex characters read at 62 and 66.
            sb.Append(HexStringConverter.IntToOrderChangedHexString(moneyCurCash, 2));
            sb.Append(HexStringConverter.IntToOrderChangedHexString(moneyCurCashless, 2));

            sb.Append(tracking.HexValue());

            // Id, factor and digits take one, two and one bytes, filling characters 72..79. Since
            // only the id is read back, IsChanged stays false after a read only when the table's
            // factor and digits give the same characters as the string read.
            sb.Append(HexStringConverter.IntToOrderChangedHexString(currency.id, sizeof(byte)));
            sb.Append(HexStringConverter.IntToOrderChangedHexString(Convert.ToInt32(currency.factor), sizeof(short)));
            sb.Append(HexStringConverter.IntToOrderChangedHexString(currency.digits, sizeof(byte)));

            sb.Append(HexStringConverter.ByteToHexString(channel1Low));
            sb.Append(HexStringConverter.ByteToHexString(channel2Low));
            sb.Append(HexStringConverter.ByteToHexString(channel3Low));
            sb.Append(HexStringConverter.ByteToHexString(channel4Low));
            sb.Append(HexStringConverter.ByteToHexString(channel5Low));
            sb.Append(HexStringConverter.ByteToHexString(channel6Low));

            // sizeof(short) is 2, matching the four-character slices read at 92 and 96.
            sb.Append(HexStringConverter.IntToOrderChangedHexString(deathCount, sizeof(short)));

            sb.Append(HexStringConverter.IntToOrderChangedHexString(detWait, sizeof(short)));

            sb.Append(HexStringConverter.ByteToHexString(channel1High));
            sb.Append(HexStringConverter.ByteToHexString(channel2High));
            sb.Append(HexStringConverter.ByteToHexString(channel3High));
            sb.Append(HexStringConverter.ByteToHexString(channel4High));
            sb.Append(HexStringConverter.ByteToHexString(channel5High));
            sb.Append(HexStringConverter.ByteToHexString(channel6High));

            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the whole string on every call. After reading a record, setting kickerNo to a
        /// new value changes characters 2..9, so this returns true; setting it back returns false.
        /// Setting delete on a read record gives "" against the baseline, so it returns true.
        /// </summary>
        public bool IsChanged()
        {
            return !_previousSettingString.Equals(BuildSettingString());
        }

        /// <summary>
        /// If delete is set, reading "" makes the object empty and clears the baseline, then the
        /// flag is cleared. Otherwise the built string becomes the baseline, so IsChanged returns
        /// false until the next edit.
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

        public bool IsEmpty()
        {
            return _isEmpty;
        }

        /// <summary>
        /// Returns the same flag as the delete property.
        /// </summary>
        public bool Delete()
        {
            return _delete;
        }

        /// <summary>
        /// Lists every field, including those of an empty object, so after an invalid read it shows
        /// the values kept from before.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Settings0[");
            sb.Append("kickerNo:"); sb.Append(kickerNo);
            sb.Append(", moneySumCash:"); sb.Append(moneySumCash);
            sb.Append(", gamesSum:"); sb.Append(gamesSum);
            sb.Append(", gamesTotal:"); sb.Append(gamesTotal);
            sb.Append(", goal1VoltThres:"); sb.Append(goal1VoltThres);
            sb.Append(", goal2VoltThres:"); sb.Append(goal2VoltThres);
            sb.Append(", goal1WaitMin:"); sb.Append(goal1WaitMin);
            sb.Append(", goal2WaitMin:"); sb.Append(goal2WaitMin);
            sb.Append(", goal1WaitMax:"); sb.Append(goal1WaitMax);
            sb.Append(", goal2WaitMax:"); sb.Append(goal2WaitMax);
            sb.Append(", kickerType:"); sb.Append(kickerType);
            sb.Append(", rgbOrderA:"); sb.Append(rgbOrderA.ToString());
            sb.Append(", rgbOrderB:"); sb.Append(rgbOrderB.ToString());
            sb.Append(", rgbOrderReturnBoxA:"); sb.Append(rgbOrderReturnBoxA.ToString());
            sb.Append(", rgbOrderReturnBoxB:"); sb.Append(rgbOrderReturnBoxB.ToString());
            sb.Append(", kickerDeviceName:"); sb.Append(kickerDeviceName);
            sb.Append(", moneySumCashless:"); sb.Append(moneySumCashless);
            sb.Append(", moneyCurCash:"); sb.Append(moneyCurCash);
            sb.Append(", moneyCurCashless:"); sb.Append(moneyCurCashless);
            sb.Append(", tracking:"); sb.Append(tracking.ToString());
            sb.Append(", currency:"); sb.Append(currency.ToString());
            sb.Append(", channel1Low:"); sb.Append(channel1Low);
            sb.Append(", channel2Low:"); sb.Append(channel2Low);
            sb.Append(", channel3Low:"); sb.Append(channel3Low);
            sb.Append(", channel4Low:"); sb.Append(channel4Low);
            sb.Append(", channel5Low:"); sb.Append(channel5Low);
            sb.Append(", channel6Low:"); sb.Append(channel6Low);
            sb.Append(", deathCount:"); sb.Append(deathCount);
            sb.Append(", detWait:"); sb.Append(detWait);
            sb.Append(", channel1High:"); sb.Append(channel1High);
            sb.Append(", channel2High:"); sb.Append(channel2High);
            sb.Append(", channel3High:"); sb.Append(channel3High);
            sb.Append(", channel4High:"); sb.Append(channel4High);
            sb.Append(", channel5High:"); sb.Append(channel5High);
            sb.Append(", channel6High:"); sb.Append(channel6High);
            sb.Append("]");

            return sb.ToString();
        }

        /// <summary>
        /// The length is in hex characters, not bytes.
        /// </summary>
        public int GetHexStringLength()
        {
            return HEX_STRING_LEN;
        }
    }
}
