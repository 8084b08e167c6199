/*
 * Converts a table's settings into a RemoteControlElement and back. fillRemoteControl reads names,
 * HSV colors (converted to RGB components) and blacklight values from the table. writeRemoteValues
 * converts the element's RGB values back to HSV, writes names, colors and blacklights into the
 * same table, and then calls UpdateValues. Both methods swap every A/B pair together when switched
 * is true, so an element filled from a table and written back puts each value on its original
 * side.
 */
using System;
using privaLia.Converter;
using NodaTime;
using privaLia.Global;

namespace privaLia.RemoteControl
{
    public class RemoteControlSoccerTableMapper
    {
        /// <summary>
        /// The password is not read from the table; the caller supplies it. erstellt and bearbeitet
        /// come from two separate InstantNow calls.
        /// </summary>
        public static RemoteControlElement fillRemoteControl(Settings.SoccerTable table, String password)
        {
            RemoteControlElement element = new RemoteControlElement();
            // firmwareId comes from the table's kickerNo, and tableName from kickerNameString.
            element.firmwareId = table.kickerNo;
            element.tableName = table.kickerNameString;
            element.password = password;
            element.switched = table.settings2.setting.switched;
            // Example with switched false: a table colorFieldA that converts to RGB (255, 0, 0)
            // lands in colorAr, colorAg and colorAb as 255, 0 and 0.
            if (element.switched == false)
            {
                element.playernameA = table.gameValues.playerNameAString;
                element.playernameB = table.gameValues.playerNameBString;
                element.colorAr = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).R;
                element.colorAg = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).G;
                element.colorAb = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).B;
                element.colorBr = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).R;
                element.colorBg = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).G;
                element.colorBb = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).B;
                element.colorBallAr = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).R;
                element.colorBallAg = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).G;
                element.colorBallAb = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).B;
                element.colorBallBr = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).R;
                element.colorBallBg = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).G;
                element.colorBallBb = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).B;
                element.blacklightA = table.settings2.blackLightBrightnessA;
                element.blacklightB = table.settings2.blackLightBrightnessB;
            }
            else
            {
                // In the swapped case, table side B fills the element's A fields and side A fills
                // the B fields, for names, field colors, return-box colors and blacklights alike.
                // For example, a colorFieldA of (255, 0, 0) ends up in colorBr, colorBg and
                // colorBb.
                element.playernameA = table.gameValues.playerNameBString;
                element.playernameB = table.gameValues.playerNameAString;
                element.colorAr = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).R;
                element.colorAg = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).G;
                element.colorAb = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldB).B;
                element.colorBr = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).R;
                element.colorBg = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).G;
                element.colorBb = RgbHsvConverter.HSVToRGB(table.settings2.colorFieldA).B;
                element.colorBallAr = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).R;
                element.colorBallAg = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).G;
                element.colorBallAb = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxB).B;
                element.colorBallBr = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).R;
                element.colorBallBg = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).G;
                element.colorBallBb = RgbHsvConverter.HSVToRGB(table.settings2.colorReturnBoxA).B;
                element.blacklightA = table.settings2.blackLightBrightnessB;
                element.blacklightB = table.settings2.blackLightBrightnessA;
            }
            element.erstellt = DateUtils.InstantNow();
            element.bearbeitet = DateUtils.InstantNow();

            return element;
        }

        /// <summary>
        /// Mutates the passed table and returns that same instance. Player names go to the display
        /// text entries looked up by settings2.playerNameA and playerNameB, not to gameValues.
        /// </summary>
        public static Settings.SoccerTable writeRemoteValues(Settings.SoccerTable table, RemoteControlElement element)
        {
            ColorRGB color = new ColorRGB();
            if (element.switched == false)
            {
                table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = element.playernameA;
                table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = element.playernameB;
                // The (byte) casts keep only the low 8 bits in the default unchecked context, so
                // components outside 0 to 255 wrap: 300 becomes 44 and -1 becomes 255.
                color.R = (byte)(element.colorAr);
                color.G = (byte)(element.colorAg);
                color.B = (byte)(element.colorAb);
                table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)(element.colorBr);
                color.G = (byte)(element.colorBg);
                color.B = (byte)(element.colorBb);
                table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)(element.colorBallAr);
                color.G = (byte)(element.colorBallAg);
                color.B = (byte)(element.colorBallAb);
                table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)(element.colorBallBr);
                color.G = (byte)(element.colorBallBg);
                color.B = (byte)(element.colorBallBb);
                table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);
                table.settings2.blackLightBrightnessA = (byte)element.blacklightA;
                table.settings2.blackLightBrightnessB = (byte)element.blacklightB;
            }
            else
            {
                // Undoes the swap made in fillRemoteControl. The element's B fields go back to the
                // table's A side, so the red colorFieldA from the example above returns to
                // colorFieldA.
                table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = element.playernameB;
                table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = element.playernameA;
                color.R = (byte)element.colorBr;
                color.G = (byte)element.colorBg;
                color.B = (byte)element.colorBb;
                table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)element.colorAr;
                color.G = (byte)element.colorAg;
                color.B = (byte)element.colorAb;
                table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)element.colorBallBr;
                color.G = (byte)element.colorBallBg;
                color.B = (byte)element.colorBallBb;
                table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);
                color.R = (byte)element.colorBallAr;
                color.G = (byte)element.colorBallAg;
                color.B = (byte)element.colorBallAb;
                table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);
                table.settings2.blackLightBrightnessA = (byte)element.blacklightB;
                table.settings2.blackLightBrightnessB = (byte)element.blacklightA;
            }
            // The table's switched flag takes the element's value after the colors are written, so
            // a later fillRemoteControl swaps in line with what was just stored.
            table.settings2.setting.switched = element.switched;
            // UpdateValues runs last, once every field above is in place.
            table.UpdateValues();

            return table;
        }
    }
}
