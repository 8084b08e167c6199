/*
 * Wraps one clock-control byte and exposes its four low bits as bool properties; each setter sets
 * or clears only its bit and raises a notification, so bits 4 to 7 read by the hex constructor are
 * returned unchanged by HexValue.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Clock control byte of Settings1 (bit 0: battery enabled, 1: oscillator start, 2: square wave output, 3: new time set); the other bits are kept as read
    /// </summary>
    public class TimeSetting : BasicNotifyPropertyChanged
    {
        /// <summary>
        /// Starts at 0 with the parameterless constructor, so all four flags begin false.
        /// </summary>
        private byte _value;

        public bool batEn
        {
            get { return (_value & 0x01) != 0; }
            // The byte cast is needed because | and & with the int mask give int; example: 0x02
            // with batEn set true becomes 0x03.
            set { _value = (byte)(value ? _value | 0x01 : _value & ~0x01); NotifyPropertyChanged("batEn"); }
        }
        public bool st
        {
            get { return (_value & 0x02) != 0; }
            set { _value = (byte)(value ? _value | 0x02 : _value & ~0x02); NotifyPropertyChanged("st"); }
        }
        public bool sqwe
        {
            get { return (_value & 0x04) != 0; }
            set { _value = (byte)(value ? _value | 0x04 : _value & ~0x04); NotifyPropertyChanged("sqwe"); }
        }
        public bool newTime
        {
            get { return (_value & 0x08) != 0; }
            set { _value = (byte)(value ? _value | 0x08 : _value & ~0x08); NotifyPropertyChanged("newTime"); }
        }

        public TimeSetting()
        {
        }

        public TimeSetting(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        /// <summary>
        /// Only the four named bits are shown; HexValue gives the whole byte.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("TimeSetting[");
            result.Append("batEn:"); result.Append(batEn);
            result.Append(", st:"); result.Append(st);
            result.Append(", sqwe:"); result.Append(sqwe);
            result.Append(", newTime:"); result.Append(newTime);
            result.Append("]");
            return result.ToString();
        }
    }
}
