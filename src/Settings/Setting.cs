/*
 * Wraps one settings byte and exposes its four low bits as bool properties; each setter changes
 * only its own bit and raises a change notification, so the upper four bits read by the hex
 * constructor come back unchanged from HexValue.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Setting byte of Settings2 (bit 0/1: switch 1/2 locked, 2: sides switched, 3: transfer money); the other bits are kept as read
    /// </summary>
    public class Setting : BasicNotifyPropertyChanged
    {
        /// <summary>
        /// Holds every bit of the byte; the parameterless constructor leaves it 0, so all four
        /// flags start false.
        /// </summary>
        private byte _value;

        public bool switch1Lock
        {
            get { return (_value & 0x01) != 0; }
            // Setting ORs the mask in and clearing ANDs with its complement; the byte cast is
            // needed because both operators yield int. Example: 0x0D with switch1Lock set false
            // becomes 0x0C.
            set { _value = (byte)(value ? _value | 0x01 : _value & ~0x01); NotifyPropertyChanged("switch1Lock"); }
        }
        public bool switch2Lock
        {
            get { return (_value & 0x02) != 0; }
            set { _value = (byte)(value ? _value | 0x02 : _value & ~0x02); NotifyPropertyChanged("switch2Lock"); }
        }
        public bool switched
        {
            get { return (_value & 0x04) != 0; }
            set { _value = (byte)(value ? _value | 0x04 : _value & ~0x04); NotifyPropertyChanged("switched"); }
        }
        public bool transferMoney
        {
            get { return (_value & 0x08) != 0; }
            set { _value = (byte)(value ? _value | 0x08 : _value & ~0x08); NotifyPropertyChanged("transferMoney"); }
        }

        public Setting()
        {
        }

        public Setting(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder("Setting[");
            result.Append("switch1Lock:"); result.Append(switch1Lock);
            result.Append(", switch2Lock:"); result.Append(switch2Lock);
            result.Append(", switched:"); result.Append(switched);
            result.Append(", transferMoney:"); result.Append(transferMoney);
            result.Append("]");
            return result.ToString();
        }
    }
}
