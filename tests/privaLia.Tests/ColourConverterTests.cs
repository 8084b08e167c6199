/*
 * Checks the converter helpers with fixed values: RGB to HSV and back, hex colour strings to RGB,
 * little-endian hex for integers, hex to and from bits, bytes and text, and joining and splitting
 * lists with a separator. Hue, saturation and value are bytes on a 0 to 255 scale throughout, so a
 * round trip is exact only for the pure colours listed; mixed colours are checked within a range.
 */
using privaLia.Converter;
using System.Collections.Generic;
using Xunit;

namespace privaLia.Tests
{
    // the colour and hex conversions that the settings records and the web mappers use
    public class ColourConverterTests
    {
        // LiveMatch: web colour "#RRGGBB" -> table HSV -> RGB sent back
        [Theory]
        [InlineData("FF0000")]
        [InlineData("00FF00")]
        [InlineData("0000FF")]
        [InlineData("FFFFFF")]
        [InlineData("000000")]
        [InlineData("808080")]
        public void WebColourSurvivesTheTablesHsv(string hex)
        {
            ColorRGB rgb = HexToColorConverter.convertToColorRGB("#" + hex);
            // ColorRGB is compared by value, so each of these six colours must come back exactly
            // after passing through the byte-sized HSV.
            Assert.Equal(rgb, RgbHsvConverter.RGBToHSV(rgb).RGBValue());
        }

        /// <summary>
        /// Hue 255 wraps to the same red as hue 0; saturation 0 gives grey at the brightness value
        /// (200, 200, 200), and value 0 gives black whatever the hue.
        /// </summary>
        [Theory]
        [InlineData(0, 255, 255, 255, 0, 0)]
        [InlineData(85, 255, 255, 0, 255, 0)]
        [InlineData(170, 255, 255, 0, 0, 255)]
        [InlineData(255, 255, 255, 255, 0, 0)]
        [InlineData(100, 0, 200, 200, 200, 200)]
        [InlineData(100, 255, 0, 0, 0, 0)]
        public void HsvToRgb(byte h, byte s, byte v, byte r, byte g, byte b)
        {
            Assert.Equal(new ColorRGB(r, g, b), RgbHsvConverter.HSVToRGB(new ColorHSV(h, s, v)));
        }

        [Fact]
        public void MixedColourComesBackClose()
        {
            ColorRGB orange = new ColorRGB(255, 128, 0);
            ColorRGB back = RgbHsvConverter.HSVToRGB(RgbHsvConverter.RGBToHSV(orange));
            Assert.Equal(255, back.R);
            // Green is allowed a few steps either way because the hue is rounded to a byte on the
            // way there and back.
            Assert.InRange(back.G, 124, 132);
            Assert.Equal(0, back.B);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("#FFF")]
        public void ShortOrMissingHexIsBlack(string hex)
        {
            // Null, empty and the three-digit short form all yield black rather than an exception.
            Assert.Equal(new ColorRGB(0, 0, 0), HexToColorConverter.convertToColorRGB(hex));
        }

        // the table's hex strings: numbers are stored little-endian
        [Theory]
        [InlineData(0, "00000000")]
        [InlineData(0x12345678, "78563412")]
        [InlineData(300, "2C010000")]
        public void IntIsWrittenLittleEndianAndReadBack(int value, string hex)
        {
            // 300 is 0x0000012C; written lowest byte first this gives "2C010000", and reading it
            // back reverses the order again.
            Assert.Equal(hex, HexStringConverter.IntToOrderChangedHexString(value));
            Assert.Equal(value, HexStringConverter.OrderChangedHexStringToInt(hex));
        }

        [Fact]
        public void NegativeIntIsWrittenAsZero()
        {
            Assert.Equal("00000000", HexStringConverter.IntToOrderChangedHexString(-5));
        }

        [Theory]
        [InlineData("FF", 255)]
        [InlineData("", 0)]
        [InlineData(null, 0)]
        public void HexStringToByte(string hex, byte expected)
        {
            Assert.Equal(expected, HexStringConverter.HexStringToByte(hex));
        }

        [Fact]
        public void HsvColourRoundTripsThroughHex()
        {
            ColorHSV hsv = new ColorHSV(10, 200, 255);
            string hex = HexStringConverter.ColorHSVtoHexString(hsv);
            Assert.Equal("0AC8FF", hex);
            Assert.Equal(hsv, HexStringConverter.HexStringToColorHSV(hex));
            // A four-character string lacks the third byte of the colour, so the result is null.
            Assert.Null(HexStringConverter.HexStringToColorHSV("0AC8"));
        }

        [Fact]
        public void BitsAndTextRoundTripThroughHex()
        {
            Assert.Equal("1000000100000011", HexStringConverter.HexStringToBitString("8103"));
            // The input has 19 bits; the three bits beyond the last whole byte are dropped.
            Assert.Equal("8103", HexStringConverter.BitStringToHexString("1000000100000011111"));
            Assert.Equal("4B69636B", HexStringConverter.StringToHexString("Kick"));
            // The odd trailing hex digit is ignored, so only whole pairs become characters.
            Assert.Equal("Kick", HexStringConverter.HexStringToString("4B69636B0"));
            Assert.Equal("00000101", BitStringConverter.ByteToBitString(5));
        }

        [Fact]
        public void RedWithMoreBlueThanGreenHasAHueBelowFullCircle()
        {
            // This colour is red with blue above green, so its hue falls just short of the full
            // circle at 234 instead of wrapping to 0.
            Assert.Equal(234, RgbHsvConverter.RGBToHSV(new ColorRGB(255, 0, 128)).H);
        }

        [Fact]
        public void ListWithLeadingEmptyEntriesKeepsItsPositions()
        {
            // Two leading empty entries give two leading separators, and splitting keeps them as
            // empty strings in their original positions.
            string joined = StringConverter.ListToArrayString(new List<string> { "", "", "x" }, "#");
            Assert.Equal("##x", joined);
            Assert.Equal(new List<string> { "", "", "x" }, StringConverter.ArrayStringToList(joined, '#'));
        }
    }
}
