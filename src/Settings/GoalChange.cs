/*
 * Wraps one full byte read from and written as hex text. val exposes all eight bits without
 * masking and raises a notification on set, while the hex constructor sets the byte silently.
 */
using privaLia.Converter;
using privaLia.Global;

namespace privaLia.Settings
{
    /// <summary>
    /// Goal change byte of SubGameParams: by how much a goal changes a score
    /// </summary>
    public class GoalChange : BasicNotifyPropertyChanged
    {
        private byte _value;

        public byte val
        {
            get { return _value; }
            set { _value = value; NotifyPropertyChanged("val"); }
        }

        public GoalChange()
        {
        }

        public GoalChange(string hexValue)
        {
            _value = HexStringConverter.HexStringToByte(hexValue);
        }

        public string HexValue()
        {
            return HexStringConverter.ByteToHexString(_value);
        }

        public override string ToString()
        {
            return "GoalChange[val:" + val + "]";
        }
    }
}
