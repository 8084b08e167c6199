/*
 * Averages a list of HSV colors. Hue is treated as a position on a 0–255 circle, while saturation
 * and value are plain means.
 */
using privaLia.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace privaLia.Utils {
    public class ColorUtils {
        /**
         * Durchschnittswert der angegebenen Farben ermitteln
         */
        public static ColorHSV GetAverageColor(List<ColorHSV> colors) {
            // A null or empty list returns null rather than a color.
            if(colors == null || colors.Count<1) {
                return null;
            }
            Complex accAvgs = new Complex(0, 0);
            for (int i = 0; i < colors.Count(); i++) {
                // Each hue becomes a unit vector at angle H/256·2π, so values on both sides of the
                // wrap point average correctly. For example, hues 250 and 10 average to 2, not
                // 130.
                accAvgs = Complex.Add(accAvgs, Complex.FromPolarCoordinates(1, colors[i].H / 256d * 2 * Math.PI));
            }
            double averageHue = accAvgs.Phase / 2 / Math.PI * 256;
            if (averageHue < 0) {
                averageHue += 256;
            }
            // The modulo maps a hue that rounds up to 256 back to 0.
            byte hue = Convert.ToByte(Math.Round(averageHue) % 256);
            byte saturation = Convert.ToByte(colors.Sum(x => x.S) / colors.Count);
            byte value = Convert.ToByte(colors.Sum(x => x.V) / colors.Count);
            return new ColorHSV(hue, saturation, value);
        }
    }
}
