using privaLia.Converter;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// A user's own display sign, made of several custom symbols side by side; placeholder "[Un]" in texts
    /// </summary>
    public class UserSymbol : IReplacer
    {
        public const int SIZE = 4;

        private byte _index;
        private CustomSymbol[] _customSymbols;
        public CustomSymbol[] customSymbols { get { return _customSymbols; } set { _customSymbols = value; } }

        /// <param name="index">number of the user symbol</param>
        /// <param name="startNumber">number of its first custom symbol</param>
        public UserSymbol(byte index, int startNumber)
        {
            _index = index;
            _customSymbols = new CustomSymbol[SIZE];
            for (int i = 0; i < SIZE; i++)
            {
                _customSymbols[i] = new CustomSymbol((byte)(startNumber + i));
            }
        }

        public int Size()
        {
            return SIZE;
        }

        public string Placeholder()
        {
            return "[U" + (_index + 1) + "]";
        }

        public string HexSearchString()
        {
            return HexStringConverter.StringToHexString(Placeholder());
        }

        public string HexReplaceString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CustomSymbol customSymbol in _customSymbols)
            {
                sb.Append(customSymbol.HexReplaceString());
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return "UserSymbol[" + Placeholder() + ", Value:" + HexReplaceString() + "]";
        }
    }
}
