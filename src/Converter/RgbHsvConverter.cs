/*
 * Converts between byte-scaled HSV and RGB, with hue 0..255 spanning the whole colour circle.
 * HSVToRGB uses the six-sector hexcone formula, HSVToRGBSine uses the same sectors with
 * sine-shaped blends, and RGBToHSV inverts the hexcone form. The ref overloads wrap the object
 * versions. Null input is replaced by a default colour: red for HSV and black for RGB.
 */
namespace privaLia.Converter
{
    using System;

    public class RgbHsvConverter
    {
        public static ColorRGB HSVToRGB(ColorHSV hsv)
        {
            if (hsv == null)
                hsv = new ColorHSV();

            double rh, gs, bv;
            rh = gs = bv = 0;

            // All channels are scaled to 0..1; c is the chroma and x is the hue in sixths, from 0
            // to 6.
            double h = hsv.H / 255.0; 
            double s = hsv.S / 255.0; 
            double v = hsv.V / 255.0;
            double c = v * s; 
            double x = h * 6.0;
            double z, tmpVal;

            // z is the second channel that rises or falls within a sector. H 43 with S and V 255
            // gives x ≈ 1.012 (sector 1) and z ≈ 0.988, so the result is (252,255,0).
            z = c * (1.0 - Math.Abs((x % 2.0) - 1.0));

            // The default case covers sector 0 and also x = 6 from H 255. There z is 0, so H 255
            // lands back on red, the same as H 0.
            switch (Math.Floor(x))
            {
                case 1:
                    rh = z;
                    gs = c;
                    bv = 0.0;
                    break;
                case 2:
                    rh = 0.0;
                    gs = c;
                    bv = z;
                    break;
                case 3:
                    rh = 0.0;
                    gs = z;
                    bv = c;
                    break;
                case 4:
                    rh = z;
                    gs = 0.0;
                    bv = c;
                    break;
                case 5:
                    rh = c;
                    gs = 0.0;
                    bv = z;
                    break;
                default:
                    rh = c;
                    gs = z;
                    bv = 0.0;
                    break;
            }

            // Adding v - c lifts every channel to the minimum, so greys (S 0) come out as (V,V,V).
            tmpVal = v - c;
            rh += tmpVal;
            gs += tmpVal;
            bv += tmpVal;

            // Each channel stays within 0..v, so the byte cast cannot overflow. Math.Round rounds
            // a .5 to the even neighbour.
            return new ColorRGB((byte)Math.Round(rh * 255.0), (byte)Math.Round(gs * 255.0), (byte)Math.Round(bv * 255.0));
        }

        public static void HSVToRGB(byte h, byte s, byte v, ref byte r, ref byte g, ref byte b)
        {
            ColorRGB color = HSVToRGB(new ColorHSV(h, s, v));

            r = color.R;
            g = color.G;
            b = color.B;
        }

        public static ColorRGB HSVToRGBSine(ColorHSV hsv)
        {
            if (hsv == null)
                hsv = new ColorHSV();

            double rh, gs, bv;
            rh = gs = bv = 0;

            double h = hsv.H / 255.0;
            double s = hsv.S / 255.0;
            double v = hsv.V / 255.0;
            double c = v * s;
            double x = h * 6.0;
            double z, yz, tmpVal;

            // z and yz always sum to c. At x = 1, 3 and 5 they meet at c/2, where the linear form
            // puts both channels at c, so blended hues come out darker. H 43 with S and V 255
            // gives (125,130,0). Before scaling, the channel sum stays at 3v - 2c for every hue.
            z = c * 0.5 * (1.0 - Math.Sin(Math.PI * Math.Abs((x % 2.0) - 1.0) / 2.0));
            yz = c * 0.5 * (1.0 + Math.Sin(Math.PI * Math.Abs((x % 2.0) - 1.0) / 2.0));

            switch (Math.Floor(x))
            {
                case 1:
                    rh = z;
                    gs = yz;
                    bv = 0.0;
                    break;
                case 2:
                    rh = 0.0;
                    gs = yz;
                    bv = z;
                    break;
                case 3:
                    rh = 0.0;
                    gs = z;
                    bv = yz;
                    break;
                case 4:
                    rh = z;
                    gs = 0.0;
                    bv = yz;
                    break;
                case 5:
                    rh = yz;
                    gs = 0.0;
                    bv = z;
                    break;
                default:
                    rh = yz;
                    gs = z;
                    bv = 0.0;
                    break;
            }

            tmpVal = v - c;
            rh += tmpVal;
            gs += tmpVal;
            bv += tmpVal;

            return new ColorRGB((byte)Math.Round(rh * 255.0), (byte)Math.Round(gs * 255.0), (byte)Math.Round(bv * 255.0));
        }

        public static ColorHSV RGBToHSV(ColorRGB rgb)
        {
            if (rgb == null)
                rgb = new ColorRGB();

            double h = 0;
            double s = 0;
            double v = 0;

            double r = rgb.R / 255.0;
            double g = rgb.G / 255.0;
            double b = rgb.B / 255.0;
            double maxVal = Math.Max(r, Math.Max(g, b));
            double minVal = Math.Min(r, Math.Min(g, b));

            if (maxVal == minVal)
            {
                // Greys, including black and white, get hue 0.
                h = 0;
            }
            else if (maxVal == r)
            {
                // When red is the maximum and blue exceeds green, this is negative, and adding 6
                // wraps it into the range 5..6.
                h = (g - b) / (maxVal - minVal);
            }
            else if (maxVal == g)
            {
                h = 2 + (b - r) / (maxVal - minVal);
            }
            else
            {
                h = 4 + (r - g) / (maxVal - minVal);
            }

            if (h < 0)
            {
                h += 6;
            }

            h = h / 6.0;

            if (maxVal == 0)
            {
                // Black has no saturation, and this branch keeps the next line from dividing by
                // zero.
                s = 0;
            }
            else
            {
                s = (maxVal - minVal) / maxVal;
            }

            v = maxVal;

            // Hue is quantised to 256 steps, so round trips can drift: (255,128,0) gives H 21,
            // which converts back to (255,126,0).
            return new ColorHSV((byte)Math.Round(h * 255.0), (byte)Math.Round(s * 255.0), (byte)Math.Round(v * 255.0));
        }

        public static void RGBToHSV(byte r, byte g, byte b, ref byte h, ref byte s, ref byte v)
        {
            ColorHSV hsv = RGBToHSV(new ColorRGB(r, g, b));

            h = hsv.H;
            s = hsv.S;
            v = hsv.V;
        }
    }
}
