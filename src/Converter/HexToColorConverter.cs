/*
 * Parses "#RRGGBB"-style hex text into a ColorRGB, a ColorHSV or a WPF Color, and formats colours
 * back into hex text without a '#'. HexConverter handles each two-digit pair.
 */
namespace privaLia.Converter
{
    using System;
    using System.Text;
    using System.Windows.Media;

    public class HexToColorConverter
    {
        public static ColorRGB convertToColorRGB(string hexString)
        {
            // Returns black for null input, or for text shorter than six characters once every '#'
            // has been removed.
            ColorRGB color = new ColorRGB(0, 0, 0);

            if (hexString != null)
            {
                hexString = hexString.Replace("#", "");
                if (hexString.Length >= 6)
                {
                    // Reads only the first six characters, as the RR, GG and BB pairs; "#FF8000AA"
                    // uses FF, 80 and 00 and ignores AA.
                    color.R = HexConverter.HexToDecimalByte(hexString.Substring(0, 2));
                    color.G = HexConverter.HexToDecimalByte(hexString.Substring(2, 2));
                    color.B = HexConverter.HexToDecimalByte(hexString.Substring(4, 2));
                }
            }

            return color;
        }

        public static ColorHSV convertToColorHSV(string hexString)
        {
            return RgbHsvConverter.RGBToHSV(convertToColorRGB(hexString));
        }

        public static Color convertToColor(string hexString)
        {
            ColorRGB color = convertToColorRGB(hexString);

            return System.Windows.Media.Color.FromRgb(color.R, color.G, color.B);
        }

        public static string convertToHexString(Color color)
        {
            StringBuilder builder = new StringBuilder();

            // The alpha channel of the Color is not written.
            builder.Append(HexConverter.DecimalToHex(color.R));
            builder.Append(HexConverter.DecimalToHex(color.G));
            builder.Append(HexConverter.DecimalToHex(color.B));

            return builder.ToString();
        }

        public static string convertToHexString(ColorRGB color)
        {
            if (color == null)
                return "000000";

            StringBuilder builder = new StringBuilder();

            builder.Append(HexConverter.DecimalToHex(color.R));
            builder.Append(HexConverter.DecimalToHex(color.G));
            builder.Append(HexConverter.DecimalToHex(color.B));

            return builder.ToString();
        }

        public static string convertToHexString(ColorHSV color)
        {
            // A null HSV is not caught here. HSVToRGB replaces it with the default ColorHSV, so
            // the result is the hex text of red, not "000000".
            return convertToHexString(RgbHsvConverter.HSVToRGB(color));
        }

    }
}
