using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Game mode byte of Settings2 (bits 0-3: number of the game mode, bit 7: the table shall switch to it);
    /// the other bits are kept as read
    /// </summary>
    public class GameParamNo : BasicNotifyPropertyChanged
    {
        private byte _value;

        public int value
        {
            // The game mode number is the low nibble, in the range 0-15.
            get { return _value & 0x0F; }
            // Only the low four bits are replaced and the input is masked, so 18 stores 2. The
            // upper bits are preserved.
            set { _value = (byte)((_value & 0xF0) | (value & 0x0F)); NotifyPropertyChanged("value"); }
        }
        public bool write
        {
            get { return (_value & 0x80) != 0; }
            // This sets or clears bit 7 only.
            set { _value = (byte)(value ? _value | 0x80 : _value & ~0x80); NotifyPropertyChanged("write"); }
        }

        public GameParamNo()
        {
        }

        public GameParamNo(string hexValue)
        {
            // The whole byte is kept, so bits 4-6 are written back unchanged through HexValue.
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder("GameParamNo[");
            result.Append("value:"); result.Append(value);
            result.Append(", write:"); result.Append(write);
            result.Append("]");
            return result.ToString();
        }
    }
}
