/*
 * Holds a colour as hue, saturation and value, each a byte from 0 to 255, so the hue covers the
 * full colour circle in 256 steps. Each property set raises a change notification, and the colour
 * converts to RGB or a WPF Color through RgbHsvConverter.
 */
namespace privaLia.Converter
{
    using System;
    using System.Text;
    using Global;
    using System.Windows.Media;

    public class ColorHSV : BasicNotifyPropertyChanged
    {
        /// <summary>
        /// The defaults H 0, S 255, V 255 convert to pure red, (255,0,0).
        /// </summary>
        private byte _h = 0;
        private byte _s = 255;
        private byte _v = 255;

        public ColorHSV()
        {
        }

        /// <summary>
        /// Assigns the fields directly, so this constructor raises no change notification.
        /// </summary>
        public ColorHSV(byte h, byte s, byte v)
        {
            _h = h;
            _s = s;
            _v = v;
        }

        public byte H
        {
            get => _h;

            set
            {
                _h = value;
                NotifyPropertyChanged("H");
            }
        }

        public byte S
        {
            get => _s;

            set
            {
                _s = value;
                NotifyPropertyChanged("S");
            }
        }

        public byte V
        {
            get => _v;

            set
            {
                _v = value;
                NotifyPropertyChanged("V");
            }
        }

        public bool Equals(ColorHSV hsv)
        {
            return hsv != null && H == hsv.H && S == hsv.S && V == hsv.V;
        }

        /// <summary>
        /// Goes through the setters, so three notifications are raised. A null source throws.
        /// </summary>
        public void CopyFrom(ColorHSV hsv)
        {
            this.H = hsv.H;
            this.S = hsv.S;
            this.V = hsv.V;
        }

        public ColorRGB RGBValue()
        {
            return RgbHsvConverter.HSVToRGB(this);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("ColorHSV[");
            builder.Append("H:");
            builder.Append(H);
            builder.Append(",S:");
            builder.Append(S);
            builder.Append(",V:");
            builder.Append(V);
            builder.Append("]");

            return builder.ToString();
        }

        public Color ToColor()
        {
            return RgbHsvConverter.HSVToRGB(this).ToColor();
        }

        /// <summary>
        /// An object that is not a ColorHSV becomes null through as, so it compares false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return Equals(obj as ColorHSV);
        }

        /// <summary>
        /// Hashes the mutable channels, so an instance used as a dictionary key must not be changed
        /// afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1669544729;
            hashCode = hashCode * -1521134295 + _h.GetHashCode();
            hashCode = hashCode * -1521134295 + _s.GetHashCode();
            hashCode = hashCode * -1521134295 + _v.GetHashCode();
            return hashCode;
        }
    }
}
