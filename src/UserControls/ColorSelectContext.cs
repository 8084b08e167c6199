/*
 * Holds one colour as three bindable bytes. Each setter stores its value and raises
 * PropertyChanged with the property's name; GetFromHSV copies a ColorHSV in, raising three
 * notifications (H, then S, then V), and SetToHSV returns a new ColorHSV built from the current
 * values.
 */
using privaLia.Converter;
using privaLia.Global;

namespace privaLia.UserControls
{
    /// <summary>
    /// The colour a ColorSelect control edits, as hue, saturation and brightness (0-255 each)
    /// </summary>
    public class ColorSelectContext : BasicNotifyPropertyChanged
    {
        private byte _H;
        public byte H { get { return _H; } set { _H = value; NotifyPropertyChanged("H"); } }
        private byte _S;
        public byte S { get { return _S; } set { _S = value; NotifyPropertyChanged("S"); } }
        private byte _V;
        public byte V { get { return _V; } set { _V = value; NotifyPropertyChanged("V"); } }

        public void GetFromHSV(ColorHSV color)
        {
            H = color.H;
            S = color.S;
            V = color.V;
        }

        public ColorHSV SetToHSV()
        {
            return new ColorHSV(H, S, V);
        }
    }
}
