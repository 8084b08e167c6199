/*
 * Wraps one tracking byte with its lowest bit exposed as sendBasicData; the setter changes only
 * that bit, so the seven other bits from the hex constructor come back unchanged from HexValue.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Tracking byte of Settings0/1 (bit 0: send basic data to the server); the other bits are kept as read
    /// </summary>
    public class Tracking : BasicNotifyPropertyChanged
    {
        private byte _value;

        public bool sendBasicData
        {
            get { return (_value & 0x01) != 0; }
            // Example: 0x81 with sendBasicData set false becomes 0x80; the cast is needed because
            // the masked result is int.
            set { _value = (byte)(value ? _value | 0x01 : _value & ~0x01); NotifyPropertyChanged("sendBasicData"); }
        }

        public Tracking()
        {
        }

        public Tracking(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder("Tracking[");
            result.Append("sendBasicData:"); result.Append(sendBasicData);
            result.Append("]");
            return result.ToString();
        }
    }
}
