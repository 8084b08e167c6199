/*
 * Translates between a SoccerTable and the two web-interface elements. fillUserElement reads the
 * table's game values and settings into an outgoing UserPostElement. writeUserValues applies an
 * incoming UserGetElement's names, colors and blacklight levels to the table and then calls
 * UpdateValues. Both methods use the switched flag to cross the A and B sides, so a value sent
 * under one flag comes back onto the same side under that flag.
 */
using privaLia.Converter;
using privaLia.Settings;
using privaLia.Utils;
using privaLia.WebServices;
using System;

namespace privaLia.UserWebInterface
{
    public class UserWebInterfaceSoccerTableMapper
    {
        /// <summary>
        /// Fills a UserWebInterface element for a defined SoccerTable
        /// </summary>
        public static UserPostElement fillUserElement(SoccerTable table)
        {
            // Game and subgame data, table identity and the timestamps are the same whichever way
            // the sides are set. Only the paired A/B fields below depend on switched.
            UserPostElement element = new UserPostElement();
            element.firmwareId = table.kickerNo;
            element.tableName = table.kickerNameString;
            element.gameId = table.gameValues.gameParamNo;
            element.gameName = table.gameParamString;
            element.subgameId = table.gameValues.subgameParamNo;
            element.subgameName = table.subgameParamString;
            element.gameStatus = table.gameValues.gameStatus;
            element.gameDescription = table.gameParamManualString;
            element.subgameDescription = table.subgameParamManualString;
            element.gameMaxGoals = table.winGoals;
            element.erstellt = DateUtils.InstantNow();
            element.bearbeitet = DateUtils.InstantNow();
            // This is the table's own switched setting. It decides whether the paired values are
            // copied straight across or crossed.
            element.switched = table.settings2.setting.switched;


            // In the not-switched branch, each A field takes side A's value. For example, a table
            // scoreA of 3 and scoreB of 1 give element scoreA 3 and scoreB 1. With switched true,
            // the else branch sends scoreA 1 and scoreB 3.
            if (element.switched == false)
            {
                element.playernameA = table.gameValues.playerNameAString;
                element.playernameB = table.gameValues.playerNameBString;
                element.scoreA = Convert.ToInt32(table.gameValues.scoreA);
                element.scoreB = Convert.ToInt32(table.gameValues.scoreB);
                element.matchesA = table.gameValues.playerAMatches;
                element.matchesB = table.gameValues.playerBMatches;

                // The field colors are sent as hex strings built from their RGB values, not as
                // separate channels.
                element.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());
                element.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());

                element.randomSymbolA = table.gameValues.randomTextA;
                element.randomSymbolB = table.gameValues.randomTextB;
            }
            else
            {
                // Every pair is crossed here: names, scores, matches, field colors and random
                // symbols each take the other side's value.
                element.playernameA = table.gameValues.playerNameBString;
                element.playernameB = table.gameValues.playerNameAString;
                element.scoreA = Convert.ToInt32(table.gameValues.scoreB);
                element.scoreB = Convert.ToInt32(table.gameValues.scoreA);
                element.matchesA = table.gameValues.playerBMatches;
                element.matchesB = table.gameValues.playerAMatches;

                element.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());
                element.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());

                element.randomSymbolA = table.gameValues.randomTextB;
                element.randomSymbolB = table.gameValues.randomTextA;
            }
            return element;

        }

        /// <summary>
        /// Writes the changed Values of a UserWebInterfaceElement to a defined table
        /// </summary>
        public static SoccerTable writeUserValues(SoccerTable table, UserGetElement element)
        {
            // A single ColorRGB is reused for all four conversions. Each RGBToHSV call comes right
            // after its three channels are set.
            ColorRGB color = new ColorRGB();

            // switched false writes A values to the A settings. switched true crosses them, which
            // undoes the crossing fillUserElement applies, so a round trip with the same flag
            // leaves every value on its original side.
            if (element.switched == false)
            {
                // Names go into the display-text entries that the player-name settings point to,
                // not into gameValues.
                table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = element.playernameA;
                table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = element.playernameB;

                // The Byte casts keep only the low 8 bits of each int channel, so out-of-range
                // input wraps instead of failing.
                color.R = (Byte)element.colorAr;
                color.G = (Byte)element.colorAg;
                color.B = (Byte)element.colorAb;
                table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorBr;
                color.G = (Byte)element.colorBg;
                color.B = (Byte)element.colorBb;
                table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorBallAr;
                color.G = (Byte)element.colorBallAg;
                color.B = (Byte)element.colorBallAb;
                // The incoming ball colors become the return box colors in the settings.
                table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorBallBr;
                color.G = (Byte)element.colorBallBg;
                color.B = (Byte)element.colorBallBb;
                table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);

                table.settings2.blackLightBrightnessA = (Byte)element.blacklightA;
                table.settings2.blackLightBrightnessB = (Byte)element.blacklightB;
            }
            else
            {
                table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = element.playernameB;
                table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = element.playernameA;

                // Side B's field and ball colors and blacklight level go to the A settings here,
                // and side A's go to the B settings.
                color.R = (Byte)element.colorBr;
                color.G = (Byte)element.colorBg;
                color.B = (Byte)element.colorBb;
                table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorAr;
                color.G = (Byte)element.colorAg;
                color.B = (Byte)element.colorAb;
                table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorBallBr;
                color.G = (Byte)element.colorBallBg;
                color.B = (Byte)element.colorBallBb;
                table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);

                color.R = (Byte)element.colorBallAr;
                color.G = (Byte)element.colorBallAg;
                color.B = (Byte)element.colorBallAb;
                table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);

                table.settings2.blackLightBrightnessA = (Byte)element.blacklightB;
                table.settings2.blackLightBrightnessB = (Byte)element.blacklightA;
            }

            // The flag is stored after either branch, so the table records the incoming side
            // assignment. UpdateValues runs last, after every setting is written. The same table
            // instance is returned.
            table.settings2.setting.switched = element.switched;
            table.UpdateValues();
            return table;
        }




    }
}
