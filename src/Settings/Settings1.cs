/*
 * Holds one block of device settings as typed fields and converts it to and from a 112-character
 * hex string that starts with "AA". ReadSettingString slices fixed two- or four-character
 * positions into the properties, and BuildSettingString writes them back in the same order, so the
 * two methods must keep the same layout. Each property setter raises a change notification and
 * marks the object as holding data. A snapshot of the last accepted or built string lets IsChanged
 * compare it with a fresh build. Reset either moves that snapshot forward or, when delete is set,
 * empties the block.
 */
using privaLia.Converter;
using privaLia.Global;
using System;
using System.Linq;
using System.Text;


namespace privaLia.Settings
{
    public class Settings1 : BasicNotifyPropertyChanged,ISetting
    {
        /// <summary>
        /// Every property below except delete follows one pattern: store the value, clear _isEmpty
        /// and raise NotifyPropertyChanged with the property's own name, even when the new value
        /// equals the old one. Because any of these setters clears _isEmpty, a single assignment on
        /// an empty object makes BuildSettingString produce a full string from whatever the other
        /// fields hold, defaults included.
        /// </summary>
        public byte kickerName
        {
            get { return _kickerName; }
            set { _kickerName = value; _isEmpty = false; NotifyPropertyChanged("kickerName"); }
        }
        /// <summary>
        /// Apart from maxCash, this is the only int field. In the hex string it takes four
        /// characters, at positions 4 to 7, instead of two, and it is read and written through the
        /// order-changed converter methods rather than the plain byte ones.
        /// </summary>
        public int moneyPrice
        {
            get { return _moneyPrice; }
            set { _moneyPrice = value; _isEmpty = false; NotifyPropertyChanged("moneyPrice"); }
        }
        /// <summary>
        /// goalsMax, skipBackMax, winWait, gameWait and standardGameWait are single bytes at
        /// positions 8, 10, 12, 14 and 16. No range check is applied, so any byte value 0 to 255 is
        /// accepted and written back.
        /// </summary>
        public byte goalsMax
        {
            get { return _goalsMax; }
            set { _goalsMax = value; _isEmpty = false; NotifyPropertyChanged("goalsMax"); }
        }
        public byte skipBackMax
        {
            get { return _skipBackMax; }
            set { _skipBackMax = value; _isEmpty = false; NotifyPropertyChanged("skipBackMax"); }
        }
        public byte winWait
        {
            get { return _winWait; }
            set { _winWait = value; _isEmpty = false; NotifyPropertyChanged("winWait"); }
        }
        public byte gameWait
        {
            get { return _gameWait; }
            set { _gameWait = value; _isEmpty = false; NotifyPropertyChanged("gameWait"); }
        }
        public byte standardGameWait
        {
            get { return _standardGameWait; }
            set { _standardGameWait = value; _isEmpty = false; NotifyPropertyChanged("standardGameWait"); }
        }
        /// <summary>
        /// This value is parsed from and written as one two-character field, at positions 18 to 19,
        /// by TimeSetting itself. BuildSettingString and ToString call HexValue and ToString on it,
        /// so it has to hold an instance whenever they run; the backing field starts with one.
        /// </summary>
        public TimeSetting timeSetting
        {
            get { return _timeSetting; }
            set { _timeSetting = value; _isEmpty = false; NotifyPropertyChanged("timeSetting"); }
        }
        /// <summary>
        /// sec, min, hour and day sit at positions 20, 22, 24 and 26, each one byte written as two
        /// hex characters.
        /// </summary>
        public byte sec
        {
            get { return _sec; }
            set { _sec = value; _isEmpty = false; NotifyPropertyChanged("sec"); }
        }
        public byte min
        {
            get { return _min; }
            set { _min = value; _isEmpty = false; NotifyPropertyChanged("min"); }
        }
        public byte hour
        {
            get { return _hour; }
            set { _hour = value; _isEmpty = false; NotifyPropertyChanged("hour"); }
        }
        public byte day
        {
            get { return _day; }
            set { _day = value; _isEmpty = false; NotifyPropertyChanged("day"); }
        }
        /// <summary>
        /// One byte at positions 28 to 29, the last field before the switchVal group.
        /// </summary>
        public byte timeCalib
        {
            get { return _timeCalib; }
            set { _timeCalib = value; _isEmpty = false; NotifyPropertyChanged("timeCalib"); }
        }
        /// <summary>
        /// switchValBlocked, switchValStandby, switchValPay and switchValGamestart occupy positions
        /// 30, 32, 34 and 36 of the string, in that order.
        /// </summary>
        public byte switchValBlocked
        {
            get { return _switchValBlocked; }
            set { _switchValBlocked = value; _isEmpty = false; NotifyPropertyChanged("switchValBlocked"); }
        }
        public byte switchValStandby
        {
            get { return _switchValStandby; }
            set { _switchValStandby = value; _isEmpty = false; NotifyPropertyChanged("switchValStandby"); }
        }
        public byte switchValPay
        {
            get { return _switchValPay; }
            set { _switchValPay = value; _isEmpty = false; NotifyPropertyChanged("switchValPay"); }
        }
        public byte switchValGamestart
        {
            get { return _switchValGamestart; }
            set { _switchValGamestart = value; _isEmpty = false; NotifyPropertyChanged("switchValGamestart"); }
        }
        /// <summary>
        /// The four statEvent properties follow the same Blocked, Standby, Pay, Gamestart order at
        /// positions 38 to 45.
        /// </summary>
        public byte statEventBlocked
        {
            get { return _statEventBlocked; }
            set { _statEventBlocked = value; _isEmpty = false; NotifyPropertyChanged("statEventBlocked"); }
        }
        public byte statEventStandby
        {
            get { return _statEventStandby; }
            set { _statEventStandby = value; _isEmpty = false; NotifyPropertyChanged("statEventStandby"); }
        }
        public byte statEventPay
        {
            get { return _statEventPay; }
            set { _statEventPay = value; _isEmpty = false; NotifyPropertyChanged("statEventPay"); }
        }
        public byte statEventGamestart
        {
            get { return _statEventGamestart; }
            set { _statEventGamestart = value; _isEmpty = false; NotifyPropertyChanged("statEventGamestart"); }
        }
        /// <summary>
        /// The nine changeEvent properties fill positions 46 to 63, from Blocked through Reset in
        /// declaration order.
        /// </summary>
        public byte changeEventBlocked
        {
            get { return _changeEventBlocked; }
            set { _changeEventBlocked = value; _isEmpty = false; NotifyPropertyChanged("changeEventBlocked"); }
        }
        public byte changeEventStandby
        {
            get { return _changeEventStandby; }
            set { _changeEventStandby = value; _isEmpty = false; NotifyPropertyChanged("changeEventStandby"); }
        }
        public byte changeEventPay
        {
            get { return _changeEventPay; }
            set { _changeEventPay = value; _isEmpty = false; NotifyPropertyChanged("changeEventPay"); }
        }
        public byte changeEventGamestart
        {
            get { return _changeEventGamestart; }
            set { _changeEventGamestart = value; _isEmpty = false; NotifyPropertyChanged("changeEventGamestart"); }
        }
        public byte changeEventStartup
        {
            get { return _changeEventStartup; }
            set { _changeEventStartup = value; _isEmpty = false; NotifyPropertyChanged("changeEventStartup"); }
        }
        public byte changeEventGameChange
        {
            get { return _changeEventGameChange; }
            set { _changeEventGameChange = value; _isEmpty = false; NotifyPropertyChanged("changeEventGameChange"); }
        }
        public byte changeEventSkipbackA
        {
            get { return _changeEventSkipbackA; }
            set { _changeEventSkipbackA = value; _isEmpty = false; NotifyPropertyChanged("changeEventSkipbackA"); }
        }
        public byte changeEventSkipbackB
        {
            get { return _changeEventSkipbackB; }
            set { _changeEventSkipbackB = value; _isEmpty = false; NotifyPropertyChanged("changeEventSkipbackB"); }
        }
        public byte changeEventReset
        {
            get { return _changeEventReset; }
            set { _changeEventReset = value; _isEmpty = false; NotifyPropertyChanged("changeEventReset"); }
        }
        /// <summary>
        /// The textTemp1/textTemp2 pairs for Blocked, Standby, Pay, Gamechange and Time fill
        /// positions 64 to 83, with 1 before 2 within each pair.
        /// </summary>
        public byte textTemp1Blocked
        {
            get { return _textTemp1Blocked; }
            set { _textTemp1Blocked = value; _isEmpty = false; NotifyPropertyChanged("textTemp1Blocked"); }
        }
        public byte textTemp2Blocked
        {
            get { return _textTemp2Blocked; }
            set { _textTemp2Blocked = value; _isEmpty = false; NotifyPropertyChanged("textTemp2Blocked"); }
        }
        public byte textTemp1Standby
        {
            get { return _textTemp1Standby; }
            set { _textTemp1Standby = value; _isEmpty = false; NotifyPropertyChanged("textTemp1Standby"); }
        }
        public byte textTemp2Standby
        {
            get { return _textTemp2Standby; }
            set { _textTemp2Standby = value; _isEmpty = false; NotifyPropertyChanged("textTemp2Standby"); }
        }
        public byte textTemp1Pay
        {
            get { return _textTemp1Pay; }
            set { _textTemp1Pay = value; _isEmpty = false; NotifyPropertyChanged("textTemp1Pay"); }
        }
        public byte textTemp2Pay
        {
            get { return _textTemp2Pay; }
            set { _textTemp2Pay = value; _isEmpty = false; NotifyPropertyChanged("textTemp2Pay"); }
        }
        public byte textTemp1Gamechange
        {
            get { return _textTemp1Gamechange; }
            set { _textTemp1Gamechange = value; _isEmpty = false; NotifyPropertyChanged("textTemp1Gamechange"); }
        }
        public byte textTemp2Gamechange
        {
            get { return _textTemp2Gamechange; }
            set { _textTemp2Gamechange = value; _isEmpty = false; NotifyPropertyChanged("textTemp2Gamechange"); }
        }
        public byte textTemp1Time
        {
            get { return _textTemp1Time; }
            set { _textTemp1Time = value; _isEmpty = false; NotifyPropertyChanged("textTemp1Time"); }
        }
        public byte textTemp2Time
        {
            get { return _textTemp2Time; }
            set { _textTemp2Time = value; _isEmpty = false; NotifyPropertyChanged("textTemp2Time"); }
        }
        /// <summary>
        /// The disp1/disp2 pairs use the same grouping and order as the textTemp pairs, at
        /// positions 84 to 103.
        /// </summary>
        public byte disp1SettingsBlocked
        {
            get { return _disp1SettingsBlocked; }
            set { _disp1SettingsBlocked = value; _isEmpty = false; NotifyPropertyChanged("disp1SettingsBlocked"); }
        }
        public byte disp2SettingsBlocked
        {
            get { return _disp2SettingsBlocked; }
            set { _disp2SettingsBlocked = value; _isEmpty = false; NotifyPropertyChanged("disp2SettingsBlocked"); }
        }
        public byte disp1SettingsStandby
        {
            get { return _disp1SettingsStandby; }
            set { _disp1SettingsStandby = value; _isEmpty = false; NotifyPropertyChanged("disp1SettingsStandby"); }
        }
        public byte disp2SettingsStandby
        {
            get { return _disp2SettingsStandby; }
            set { _disp2SettingsStandby = value; _isEmpty = false; NotifyPropertyChanged("disp2SettingsStandby"); }
        }
        public byte disp1SettingsPay
        {
            get { return _disp1SettingsPay; }
            set { _disp1SettingsPay = value; _isEmpty = false; NotifyPropertyChanged("disp1SettingsPay"); }
        }
        public byte disp2SettingsPay
        {
            get { return _disp2SettingsPay; }
            set { _disp2SettingsPay = value; _isEmpty = false; NotifyPropertyChanged("disp2SettingsPay"); }
        }
        public byte disp1SettingsGamechange
        {
            get { return _disp1SettingsGamechange; }
            set { _disp1SettingsGamechange = value; _isEmpty = false; NotifyPropertyChanged("disp1SettingsGamechange"); }
        }
        public byte disp2SettingsGamechange
        {
            get { return _disp2SettingsGamechange; }
            set { _disp2SettingsGamechange = value; _isEmpty = false; NotifyPropertyChanged("disp2SettingsGamechange"); }
        }
        public byte disp1SettingsTime
        {
            get { return _disp1SettingsTime; }
            set { _disp1SettingsTime = value; _isEmpty = false; NotifyPropertyChanged("disp1SettingsTime"); }
        }
        public byte disp2SettingsTime
        {
            get { return _disp2SettingsTime; }
            set { _disp2SettingsTime = value; _isEmpty = false; NotifyPropertyChanged("disp2SettingsTime"); }
        }
        /// <summary>
        /// One byte at positions 104 to 105, the last plain byte before tracking.
        /// </summary>
        public byte language
        {
            get { return _language; }
            set { _language = value; _isEmpty = false; NotifyPropertyChanged("language"); }
        }
        /// <summary>
        /// Like timeSetting, this is parsed from and encoded by its own type from a two-character
        /// field, here at positions 106 to 107. It must be non-null whenever the string is built or
        /// printed.
        /// </summary>
        public Tracking tracking
        {
            get { return _tracking; }
            set { _tracking = value; _isEmpty = false; NotifyPropertyChanged("tracking"); }
        }
        /// <summary>
        /// This is the last field of the string. It takes four characters at positions 108 to 111,
        /// ending exactly at HEX_STRING_LEN, and is read and written with the same order-changed
        /// helpers as moneyPrice.
        /// </summary>
        public int maxCash
        {
            get { return _maxCash; }
            set { _maxCash = value; _isEmpty = false; NotifyPropertyChanged("maxCash"); }
        }
        /// <summary>
        /// Unlike the other properties, this setter neither clears _isEmpty nor raises a
        /// notification. Setting it to true makes BuildSettingString return an empty string, so on
        /// a loaded object IsChanged turns true. The next Reset then empties the block and turns
        /// the flag off again.
        /// </summary>
        public bool delete
        {
            get { return _delete; }
            set { _delete = value; }
        }

        /// <summary>
        /// These are the backing fields for the properties. They keep their values when
        /// ReadSettingString rejects a string, so only _isEmpty and _delete decide whether they are
        /// emitted.
        /// </summary>
        private byte _kickerName;
        private int _moneyPrice;
        private byte _goalsMax;
        private byte _skipBackMax;
        private byte _winWait;
        private byte _gameWait;
        private byte _standardGameWait;
        /// <summary>
        /// Created up front so BuildSettingString and ToString have an instance to call even before
        /// any string has been read.
        /// </summary>
        private TimeSetting _timeSetting = new TimeSetting();
        private byte _sec;
        private byte _min;
        private byte _hour;
        private byte _day;
        private byte _timeCalib;
        private byte _switchValBlocked;
        private byte _switchValStandby;
        private byte _switchValPay;
        private byte _switchValGamestart;
        private byte _statEventBlocked;
        private byte _statEventStandby;
        private byte _statEventPay;
        private byte _statEventGamestart;
        private byte _changeEventBlocked;
        private byte _changeEventStandby;
        private byte _changeEventPay;
        private byte _changeEventGamestart;
        private byte _changeEventStartup;
        private byte _changeEventGameChange;
        private byte _changeEventSkipbackA;
        private byte _changeEventSkipbackB;
        private byte _changeEventReset;
        private byte _textTemp1Blocked;
        private byte _textTemp2Blocked;
        private byte _textTemp1Standby;
        private byte _textTemp2Standby;
        private byte _textTemp1Pay;
        private byte _textTemp2Pay;
        private byte _textTemp1Gamechange;
        private byte _textTemp2Gamechange;
        private byte _textTemp1Time;
        private byte _textTemp2Time;
        private byte _disp1SettingsBlocked;
        private byte _disp2SettingsBlocked;
        private byte _disp1SettingsStandby;
        private byte _disp2SettingsStandby;
        private byte _disp1SettingsPay;
        private byte _disp2SettingsPay;
        private byte _disp1SettingsGamechange;
        private byte _disp2SettingsGamechange;
        private byte _disp1SettingsTime;
        private byte _disp2SettingsTime;
        private byte _language;
        /// <summary>
        /// Created up front for the same reason as _timeSetting.
        /// </summary>
        private Tracking _tracking = new Tracking();
        private int _maxCash;
        private bool _delete;

        /// <summary>
        /// True until any data is set. While it is true, BuildSettingString returns an empty string
        /// no matter what the fields hold. It starts true, so an object made with the parameterless
        /// constructor builds nothing.
        /// </summary>
        private bool _isEmpty = true;
        /// <summary>
        /// Number of hex characters in one setting block: the two-character "AA" marker, 51
        /// two-character fields and two four-character fields, giving 2 + 102 + 8 = 112.
        /// </summary>
        private const int HEX_STRING_LEN = 112;
        /// <summary>
        /// Snapshot that IsChanged compares against. It holds the first 112 characters of the last
        /// accepted string, the empty string after a rejected one, "#" after a read with
        /// setChanged, or the last build after Reset.
        /// </summary>
        private string _previousSettingString = "";

        /// <summary>
        /// Leaves _isEmpty true, so BuildSettingString returns an empty string until a field is set
        /// or a valid string is read.
        /// </summary>
        public Settings1() { }
        /// <summary>
        /// Parses the string at once. A string that fails the length or marker check gives an empty
        /// object rather than an exception, while a null string throws when its Length is read.
        /// </summary>
        public Settings1(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }
        /// <summary>
        /// Each field is assigned through its property, so a successful read raises one
        /// notification per property and clears _isEmpty along the way; the explicit assignment at
        /// the end restates that.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            // Requires at least 112 characters and an exact, case-sensitive "AA" at the start; for
            // example, a 111-character string or one starting "aa" goes to the else branch.
            // Characters after position 111 are ignored. Each field's position is fixed, so
            // inserting a field means shifting every later offset here and the append order in
            // BuildSettingString.
            if (settingString.Length >= HEX_STRING_LEN && settingString.Substring(0, 2).Equals("AA"))
            {
                //kicker Name
                kickerName = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                //Money price
                moneyPrice = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(4, 4));
                //Goals max
                goalsMax = HexStringConverter.HexStringToByte(settingString.Substring(8, 2));
                //SkipBack max
                skipBackMax = HexStringConverter.HexStringToByte(settingString.Substring(10, 2));
                //winWait
                winWait = HexStringConverter.HexStringToByte(settingString.Substring(12, 2));
                //gameWait
                gameWait = HexStringConverter.HexStringToByte(settingString.Substring(14, 2));
                //standardGameWait
                standardGameWait = HexStringConverter.HexStringToByte(settingString.Substring(16, 2));
                // Hands its two characters to TimeSetting's own constructor, so decoding this
                // field is done there, not here.
                timeSetting = new TimeSetting(settingString.Substring(18, 2));
                sec = HexStringConverter.HexStringToByte(settingString.Substring(20, 2));
                min = HexStringConverter.HexStringToByte(settingString.Substring(22, 2));
                hour = HexStringConverter.HexStringToByte(settingString.Substring(24, 2));
                day = HexStringConverter.HexStringToByte(settingString.Substring(26, 2));
                timeCalib = HexStringConverter.HexStringToByte(settingString.Substring(28, 2));
                switchValBlocked = HexStringConverter.HexStringToByte(settingString.Substring(30, 2));
                switchValStandby = HexStringConverter.HexStringToByte(settingString.Substring(32, 2));
                switchValPay = HexStringConverter.HexStringToByte(settingString.Substring(34, 2));
                switchValGamestart = HexStringConverter.HexStringToByte(settingString.Substring(36, 2));
                statEventBlocked = HexStringConverter.HexStringToByte(settingString.Substring(38, 2));
                statEventStandby = HexStringConverter.HexStringToByte(settingString.Substring(40, 2));
                statEventPay = HexStringConverter.HexStringToByte(settingString.Substring(42, 2));
                statEventGamestart = HexStringConverter.HexStringToByte(settingString.Substring(44, 2));
                changeEventBlocked = HexStringConverter.HexStringToByte(settingString.Substring(46, 2));
                changeEventStandby = HexStringConverter.HexStringToByte(settingString.Substring(48, 2));
                changeEventPay = HexStringConverter.HexStringToByte(settingString.Substring(50, 2));
                changeEventGamestart = HexStringConverter.HexStringToByte(settingString.Substring(52, 2));
                changeEventStartup = HexStringConverter.HexStringToByte(settingString.Substring(54, 2));
                changeEventGameChange = HexStringConverter.HexStringToByte(settingString.Substring(56, 2));
                changeEventSkipbackA = HexStringConverter.HexStringToByte(settingString.Substring(58, 2));
                changeEventSkipbackB = HexStringConverter.HexStringToByte(settingString.Substring(60, 2));
                changeEventReset = HexStringConverter.HexStringToByte(settingString.Substring(62, 2));
                textTemp1Blocked = HexStringConverter.HexStringToByte(settingString.Substring(64, 2));
                textTemp2Blocked = HexStringConverter.HexStringToByte(settingString.Substring(66, 2));
                textTemp1Standby = HexStringConverter.HexStringToByte(settingString.Substring(68, 2));
                textTemp2Standby = HexStringConverter.HexStringToByte(settingString.Substring(70, 2));
                textTemp1Pay = HexStringConverter.HexStringToByte(settingString.Substring(72, 2));
                textTemp2Pay = HexStringConverter.HexStringToByte(settingString.Substring(74, 2));
                textTemp1Gamechange = HexStringConverter.HexStringToByte(settingString.Substring(76, 2));
                textTemp2Gamechange = HexStringConverter.HexStringToByte(settingString.Substring(78, 2));
                textTemp1Time = HexStringConverter.HexStringToByte(settingString.Substring(80, 2));
                textTemp2Time = HexStringConverter.HexStringToByte(settingString.Substring(82, 2));
                disp1SettingsBlocked = HexStringConverter.HexStringToByte(settingString.Substring(84, 2));
                disp2SettingsBlocked = HexStringConverter.HexStringToByte(settingString.Substring(86, 2));
                disp1SettingsStandby = HexStringConverter.HexStringToByte(settingString.Substring(88, 2));
                disp2SettingsStandby = HexStringConverter.HexStringToByte(settingString.Substring(90, 2));
                disp1SettingsPay = HexStringConverter.HexStringToByte(settingString.Substring(92, 2));
                disp2SettingsPay = HexStringConverter.HexStringToByte(settingString.Substring(94, 2));
                disp1SettingsGamechange = HexStringConverter.HexStringToByte(settingString.Substring(96, 2));
                disp2SettingsGamechange = HexStringConverter.HexStringToByte(settingString.Substring(98, 2));
                disp1SettingsTime = HexStringConverter.HexStringToByte(settingString.Substring(100, 2));
                disp2SettingsTime = HexStringConverter.HexStringToByte(settingString.Substring(102, 2));
                language = HexStringConverter.HexStringToByte(settingString.Substring(104, 2));
                // Hands its two characters to the Tracking constructor, matching tracking.HexValue
                // on the build side.
                tracking = new Tracking(settingString.Substring(106, 2));
                maxCash = HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(108, 4));
                // Stores only the first 112 characters, the part that was parsed, so anything
                // after the block takes no part in the IsChanged comparison.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);
                _isEmpty = false;
            }
            else
            {
                // A rejected string leaves every field at its previous value; only the snapshot
                // and _isEmpty change. Since BuildSettingString then returns an empty string too,
                // IsChanged reports false right after, unless setChanged overrides the snapshot
                // below.
                _previousSettingString = "";
                _isEmpty = true;
            }
            // Applied after either branch, so it overrides the snapshot. "#" can never equal a
            // build result, which is either empty or starts with "AA", so IsChanged stays true
            // until Reset or another read without the flag; this also holds for a rejected string.
            if (setChanged)
            {
                _previousSettingString = "#";
            }

        }
        /// <summary>
        /// Rebuilds the block in exactly the order and widths that ReadSettingString parses.
        /// IsChanged uses an exact, case-sensitive string match, so a read followed by a build
        /// counts as unchanged only when the converters write the same hex spelling the input used.
        /// </summary>
        public string BuildSettingString()
        {
            // An empty object and one marked for deletion both produce an empty string.
            // BuildSettingByteArray passes that on to its converter, and IsChanged compares it
            // against the snapshot.
            if (_isEmpty || _delete)
            {
                return "";
            }
            // Starts with the same "AA" marker that ReadSettingString checks, followed by each
            // field at the position the parser reads it from.
            StringBuilder resultString = new StringBuilder("AA");
            //kicker Name
            resultString.Append(HexStringConverter.ByteToHexString(kickerName));
            //Money price
            resultString.Append(HexStringConverter.IntToOrderChangedHexString(moneyPrice, 2));
            //Goals max
            resultString.Append(HexStringConverter.ByteToHexString(goalsMax));
            //SkipBack max
            resultString.Append(HexStringConverter.ByteToHexString(skipBackMax));
            //winWait
            resultString.Append(HexStringConverter.ByteToHexString(winWait));
            //gameWait
            resultString.Append(HexStringConverter.ByteToHexString(gameWait));
            //standardGameWait
            resultString.Append(HexStringConverter.ByteToHexString(standardGameWait));
            // timeSetting and tracking supply their own two-character text through HexValue,
            // mirroring the constructors that parse them.
            resultString.Append(timeSetting.HexValue());
            resultString.Append(HexStringConverter.ByteToHexString(sec));
            resultString.Append(HexStringConverter.ByteToHexString(min));
            resultString.Append(HexStringConverter.ByteToHexString(hour));
            resultString.Append(HexStringConverter.ByteToHexString(day));
            resultString.Append(HexStringConverter.ByteToHexString(timeCalib));
            resultString.Append(HexStringConverter.ByteToHexString(switchValBlocked));
            resultString.Append(HexStringConverter.ByteToHexString(switchValStandby));
            resultString.Append(HexStringConverter.ByteToHexString(switchValPay));
            resultString.Append(HexStringConverter.ByteToHexString(switchValGamestart));
            resultString.Append(HexStringConverter.ByteToHexString(statEventBlocked));
            resultString.Append(HexStringConverter.ByteToHexString(statEventStandby));
            resultString.Append(HexStringConverter.ByteToHexString(statEventPay));
            resultString.Append(HexStringConverter.ByteToHexString(statEventGamestart));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventBlocked));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventStandby));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventPay));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventGamestart));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventStartup));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventGameChange));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventSkipbackA));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventSkipbackB));
            resultString.Append(HexStringConverter.ByteToHexString(changeEventReset));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp1Blocked));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp2Blocked));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp1Standby));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp2Standby));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp1Pay));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp2Pay));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp1Gamechange));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp2Gamechange));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp1Time));
            resultString.Append(HexStringConverter.ByteToHexString(textTemp2Time));
            resultString.Append(HexStringConverter.ByteToHexString(disp1SettingsBlocked));
            resultString.Append(HexStringConverter.ByteToHexString(disp2SettingsBlocked));
            resultString.Append(HexStringConverter.ByteToHexString(disp1SettingsStandby));
            resultString.Append(HexStringConverter.ByteToHexString(disp2SettingsStandby));
            resultString.Append(HexStringConverter.ByteToHexString(disp1SettingsPay));
            resultString.Append(HexStringConverter.ByteToHexString(disp2SettingsPay));
            resultString.Append(HexStringConverter.ByteToHexString(disp1SettingsGamechange));
            resultString.Append(HexStringConverter.ByteToHexString(disp2SettingsGamechange));
            resultString.Append(HexStringConverter.ByteToHexString(disp1SettingsTime));
            resultString.Append(HexStringConverter.ByteToHexString(disp2SettingsTime));
            resultString.Append(HexStringConverter.ByteToHexString(language));
            resultString.Append(tracking.HexValue());
            // maxCash goes last with the same two-byte writer as moneyPrice, filling positions 108
            // to 111 and closing the block at HEX_STRING_LEN characters.
            resultString.Append(HexStringConverter.IntToOrderChangedHexString(maxCash, 2));
            return resultString.ToString();
        }
        public byte[] BuildSettingByteArray()
        {
            // Converts the built hex text into bytes through StringByteArrayConverter, so an empty
            // or deleted object yields whatever that converter returns for an empty string.
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }
        public bool IsChanged()
        {
            // Compares the stored snapshot with a fresh build. For example, after reading a valid
            // string S, the snapshot is the first 112 characters of S; giving goalsMax a new value
            // changes the rebuilt characters at positions 8 to 9, so the strings differ and this
            // returns true. After a rejected read both sides are empty, and it returns false until
            // some property is set.
            return !_previousSettingString.Equals(BuildSettingString());
        }
        public void Reset()
        {
            // When delete is set, reading the empty string takes the rejected branch: the snapshot
            // becomes empty and _isEmpty true, then delete is cleared, so both sides of IsChanged
            // are empty afterwards. Field values are not cleared and reappear in the next build
            // once any property is set.
            if (delete)
            {
                ReadSettingString("");
                delete = false;
                return;
            }
            // Otherwise the current build becomes the new baseline, so IsChanged returns false
            // until a property changes. On an empty object that baseline is the empty string.
            _previousSettingString = BuildSettingString();
        }

        /// <summary>
        /// Lists every field by name in the string's order, including those of an empty or deleted
        /// object, since it reads the properties without checking _isEmpty or delete.
        /// </summary>
        public override string ToString()
        {
            StringBuilder temp = new StringBuilder("Settings1[");
            temp.Append("kickerName:");temp.Append(kickerName);
            temp.Append(", moneyPrice:");temp.Append(moneyPrice);
            temp.Append(", goalsMax:");temp.Append(goalsMax);
            temp.Append(", skipBackMax:");temp.Append(skipBackMax);
            temp.Append(", winWait:");temp.Append(winWait);
            temp.Append(", gameWait:");temp.Append(gameWait);
            temp.Append(", standardGameWait:");temp.Append(standardGameWait);
            temp.Append(", timeSetting:");temp.Append(timeSetting.ToString());
            temp.Append(", sec:");temp.Append(sec);
            temp.Append(", min:");temp.Append(min);
            temp.Append(", hour:");temp.Append(hour);
            temp.Append(", day:");temp.Append(day);
            temp.Append(", timeCalib:");temp.Append(timeCalib);
            temp.Append(", switchValBlocked:");temp.Append(switchValBlocked);
            temp.Append(", switchValStandby:");temp.Append(switchValStandby);
            temp.Append(", switchValPay:");temp.Append(switchValPay);
            temp.Append(", switchValGamestart:");temp.Append(switchValGamestart);
            temp.Append(", statEventBlocked:");temp.Append(statEventBlocked);
            temp.Append(", statEventStandby:");temp.Append(statEventStandby);
            temp.Append(", statEventPay:");temp.Append(statEventPay);
            temp.Append(", statEventGamestart:");temp.Append(statEventGamestart);
            temp.Append(", changeEventBlocked:");temp.Append(changeEventBlocked);
            temp.Append(", changeEventStandby:");temp.Append(changeEventStandby);
            temp.Append(", changeEventPay:");temp.Append(changeEventPay);
            temp.Append(", changeEventGamestart:");temp.Append(changeEventGamestart);
            temp.Append(", changeEventStartup:");temp.Append(changeEventStartup);
            temp.Append(", changeEventGameChange:");temp.Append(changeEventGameChange);
            temp.Append(", changeEventSkipbackA:");temp.Append(changeEventSkipbackA);
            temp.Append(", changeEventSkipbackB:");temp.Append(changeEventSkipbackB);
            temp.Append(", changeEventReset:");temp.Append(changeEventReset);
            temp.Append(", textTemp1Blocked:");temp.Append(textTemp1Blocked);
            temp.Append(", textTemp2Blocked:");temp.Append(textTemp2Blocked);
            temp.Append(", textTemp1Standby:");temp.Append(textTemp1Standby);
            temp.Append(", textTemp2Standby:");temp.Append(textTemp2Standby);
            temp.Append(", textTemp1Pay:");temp.Append(textTemp1Pay);
            temp.Append(", textTemp2Pay:");temp.Append(textTemp2Pay);
            temp.Append(", textTemp1Gamechange:");temp.Append(textTemp1Gamechange);
            temp.Append(", textTemp2Gamechange:");temp.Append(textTemp2Gamechange);
            temp.Append(", textTemp1Time:");temp.Append(textTemp1Time);
            temp.Append(", textTemp2Time:");temp.Append(textTemp2Time);
            temp.Append(", disp1SettingsBlocked:");temp.Append(disp1SettingsBlocked);
            temp.Append(", disp2SettingsBlocked:");temp.Append(disp2SettingsBlocked);
            temp.Append(", disp1SettingsStandby:");temp.Append(disp1SettingsStandby);
            temp.Append(", disp2SettingsStandby:");temp.Append(disp2SettingsStandby);
            temp.Append(", disp1SettingsPay:");temp.Append(disp1SettingsPay);
            temp.Append(", disp2SettingsPay:");temp.Append(disp2SettingsPay);
            temp.Append(", disp1SettingsGamechange:");temp.Append(disp1SettingsGamechange);
            temp.Append(", disp2SettingsGamechange:");temp.Append(disp2SettingsGamechange);
            temp.Append(", disp1SettingsTime:");temp.Append(disp1SettingsTime);
            temp.Append(", disp2SettingsTime:");temp.Append(disp2SettingsTime);
            temp.Append(", language:");temp.Append(language);
            temp.Append(", tracking:");temp.Append(tracking.ToString());
            temp.Append(", maxCash:");temp.Append(maxCash);
            temp.Append("]");
            return temp.ToString();
        }

        /// <summary>
        /// Reports whether the object currently holds no data, which is also when
        /// BuildSettingString returns an empty string, deletion aside.
        /// </summary>
        public bool IsEmpty()
        {
            return _isEmpty;
        }

        /// <summary>
        /// Returns the delete flag; despite the name, it only reads the flag and deletes nothing.
        /// </summary>
        public bool Delete()
        {
            return _delete;
        }

        /// <summary>
        /// Returns the fixed 112-character block length that ReadSettingString requires and
        /// BuildSettingString is laid out to fill.
        /// </summary>
        public int GetHexStringLength()
        {
            return HEX_STRING_LEN;
        }
    }
}
