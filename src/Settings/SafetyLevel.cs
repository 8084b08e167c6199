/*
 * Wraps one access level byte read from hex text and written back by HexValue; the hex constructor
 * sets it without a notification.
 */
using privaLia.Converter;
using privaLia.Global;

namespace privaLia.Settings
{
    /// <summary>
    /// Access level byte of SafetySettings
    /// </summary>
    public class SafetyLevel : BasicNotifyPropertyChanged
    {
        private byte _value;

        public int level
        {
            get { return _value; }
            // The int is cast to byte, so in the default unchecked context 256 stores 0 and 300
            // stores 44.
            set { _value = (byte)value; NotifyPropertyChanged("level"); }
        }

        public SafetyLevel()
        {
        }

        public SafetyLevel(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            return "SafetyLevel[level:" + level + "]";
        }
    }
}
