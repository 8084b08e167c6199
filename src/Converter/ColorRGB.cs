/*
 * A plain mutable RGB colour with byte channels that defaults to black. Unlike ColorHSV, its
 * setters raise no notifications.
 */
namespace privaLia.Converter
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Media;

    public class ColorRGB
    {
        private byte _r = 0;
        private byte _g = 0;
        private byte _b = 0;

        public ColorRGB()
        {
        }

        public ColorRGB(byte r, byte g, byte b)
        {
            _r = r;
            _g = g;
            _b = b;
        }

        public byte R
        {
            get => _r;

            set => _r = value;
        }

        public byte G
        {
            get => _g;

            set => _g = value;
        }

        public byte B
        {
            get => _b;

            set => _b = value;
        }

        public bool Equals(ColorRGB rgb)
        {
            return rgb != null && (R == rgb.R && G == rgb.G && B == rgb.B);
        }

        public override bool Equals(object obj)
        {
            // Null, or any object that is not a ColorRGB, becomes null through as and compares
            // false.
            return Equals(obj as ColorRGB);
        }

        public override int GetHashCode()
        {
            // Built from the same channels that Equals compares, so equal colours hash alike.
            // Changing a channel changes the hash.
            int hashCode = 1400246043;
            hashCode = hashCode * -1521134295 + _r.GetHashCode();
            hashCode = hashCode * -1521134295 + _g.GetHashCode();
            hashCode = hashCode * -1521134295 + _b.GetHashCode();
            return hashCode;
        }

        public Color ToColor()
        {
            // FromRgb sets alpha to 255, so the resulting Color is always opaque.
            return System.Windows.Media.Color.FromRgb(this._r, this._g, this._b);
        }

        public override string ToString()
        {
            // For example, red gives "ColorRGB[R:255,G:0,B:0]".
            StringBuilder builder = new StringBuilder("ColorRGB[");
            builder.Append("R:");
            builder.Append(this.R);
            builder.Append(",G:");
            builder.Append(this.G);
            builder.Append(",B:");
            builder.Append(this.B);
            builder.Append("]");

            return builder.ToString();
        }
    }
}
