/*
 * Wraps one flag byte read from hex text. Two boolean properties each read and flip a single bit,
 * and HexValue writes the whole byte back, so bits other than 0 and 1 go out exactly as they were
 * read.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Setting byte of GameParamsA (bit 0: hidden, 1: reset with goal); the other bits are kept as read
    /// </summary>
    public class GameParamSetting : BasicNotifyPropertyChanged
    {
        private byte _value;

        public bool hidden
        {
            get { return (_value & 0x01) != 0; }
            // Sets or clears only bit 0 and keeps the rest; for example 0xF4 becomes 0xF5 when
            // hidden is set to true, and 0xF4 again when it is cleared.
            set { _value = (byte)(value ? _value | 0x01 : _value & ~0x01); NotifyPropertyChanged("hidden"); }
        }
        public bool resetWithGoal
        {
            get { return (_value & 0x02) != 0; }
            set { _value = (byte)(value ? _value | 0x02 : _value & ~0x02); NotifyPropertyChanged("resetWithGoal"); }
        }

        public GameParamSetting()
        {
        }

        public GameParamSetting(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder("GameParamSetting[");
            result.Append("hidden:"); result.Append(hidden);
            result.Append(", resetWithGoal:"); result.Append(resetWithGoal);
            result.Append("]");
            return result.ToString();
        }
    }
}
