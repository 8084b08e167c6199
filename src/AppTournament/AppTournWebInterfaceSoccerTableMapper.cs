using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings;
using System;

namespace privaLia.AppTournament
{
    /// <summary>
    /// Translates between the table's A/B sides and the cloud elements, swapping sides when the
    /// table is switched.
    /// </summary>
    public class AppTournWebInterfaceSoccerTableMapper
    {
        /// <summary>
        /// id and gameTime are never set, so they stay 0.
        /// </summary>
        public static AppTournPostElement fillUserElement(SoccerTable table) // input new server match element with updates
        {                                                                    // return new match element
            AppTournPostElement element = new AppTournPostElement();
            element.firmwareId = table.kickerNo;

            // Set Table name
            element.tableName = table.kickerNameString;

            // Set Game ID
            element.gameId = table.gameValues.gameParamNo;

            // Set Game Name
            element.gameName = table.gameParamString;

            // Set SubGame ID
            element.subgameId = table.gameValues.subgameParamNo;

            // Set SubGame Name
            element.subgameName = table.subgameParamString;

            // Game Status
            element.gameStatus = table.gameValues.gameStatus;

            // Game Description
            element.gameDescription = table.gameParamManualString;

            // Subgame description
            element.subgameDescription = table.subgameParamManualString;

            // Max. Goals to win
            element.gameMaxGoals = table.winGoals;

            // Creation Date / Update Date
            element.erstellt = DateUtils.InstantNow();
            // InstantNow is called twice, so the two timestamps can differ slightly. Neither one
            // affects equality.
            element.bearbeitet = DateUtils.InstantNow();

            // Read before the branches because it decides which physical side becomes player A in
            // the element.
            element.switched = table.settings2.setting.switched;

            // Field Variables
            if (!element.switched)
            {
                // Player A
                element.playernameA = table.gameValues.playerNameAString;
                // Player B
                element.playernameB = table.gameValues.playerNameBString;
                // Score A
                element.scoreA = Convert.ToInt32(table.gameValues.scoreA);
                // Score B
                element.scoreB = Convert.ToInt32(table.gameValues.scoreB);
                // Number of Matches that Player A has won
                element.matchesA = table.gameValues.playerAMatches;
                // Number of Matches that Player B has won
                element.matchesB = table.gameValues.playerBMatches;

                // Color of Player A
                element.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());
                // Color of Player B
                element.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());
                // Identifier for Player A's random numbers
                element.randomSymbolA = table.gameValues.randomTextA;
                // Identifier for Player B's random numbers
                element.randomSymbolB = table.gameValues.randomTextB;
            }
            else
            {
                // Player A
                element.playernameA = table.gameValues.playerNameBString;
                // Player B
                element.playernameB = table.gameValues.playerNameAString;
                // Score A
                element.scoreA = Convert.ToInt32(table.gameValues.scoreB);
                // Score B
                element.scoreB = Convert.ToInt32(table.gameValues.scoreA);
                // Number of Matches that Player A has won
                element.matchesA = table.gameValues.playerBMatches;
                // Number of Matches that Player B has won
                element.matchesB = table.gameValues.playerAMatches;

                // Color of Player A
                element.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());
                // Color of Player B
                element.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());
                // Identifier for Player A's random numbers
                element.randomSymbolA = table.gameValues.randomTextB;
                // Identifier for Player B's random numbers
                element.randomSymbolB = table.gameValues.randomTextA;
            }

            return element;
        }

        /// <summary>
        /// Mutates the given table and returns that same instance. tournStatusOld is the status the
        /// caller saw previously. UpdateValues runs even when element.id is 0.
        /// </summary>
        public static SoccerTable writeUserValues(SoccerTable table, TableCommander tblCommander, AppTournGetElement element, int tournStatusOld)
        {
            // An id of 0 skips names, colours and lighting, and it also blocks tournament start
            // and end below.
            if (element.id != 0)
            {
                // Table Name
                table.displayTextArray.GetElement(table.settings1.kickerName).clearText = element.tableName;

                // One instance is reused for all four colours. R, G and B are all overwritten
                // before each conversion.
                ColorRGB color = new ColorRGB();
                // This mirrors the swap in fillUserElement, so a value sent for player A returns
                // to the same physical side.
                if (!element.switched)
                {
                    // Player A
                    table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = StringConverter.SanitizeString(element.playernameA);
                    // Player B
                    table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = StringConverter.SanitizeString(element.playernameB);

                    // Colors of Player A
                    color.R = (byte)element.colorAr;
                    // Casting to byte wraps values outside 0..255.
                    color.G = (byte)element.colorAg;
                    color.B = (byte)element.colorAb;
                    table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);

                    // Colors of Player B
                    color.R = (byte)element.colorBr;
                    color.G = (byte)element.colorBg;
                    color.B = (byte)element.colorBb;
                    table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);

                    // Return ball of Player A
                    color.R = (byte)element.colorBallAr;
                    color.G = (byte)element.colorBallAg;
                    color.B = (byte)element.colorBallAb;
                    table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);

                    // Return ball of Player B
                    color.R = (byte)element.colorBallBr;
                    color.G = (byte)element.colorBallBg;
                    color.B = (byte)element.colorBallBb;
                    table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);

                    // BlueLight Side A
                    table.settings2.blackLightBrightnessA = (byte)element.blacklightA;
                    // BlueLight Side B
                    table.settings2.blackLightBrightnessB = (byte)element.blacklightB;
                }
                else
                {
                    // Player A
                    table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = StringConverter.SanitizeString(element.playernameB);
                    // Player B
                    table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = StringConverter.SanitizeString(element.playernameA);

                    // Colors of Player A
                    color.R = (byte)element.colorBr;
                    color.G = (byte)element.colorBg;
                    color.B = (byte)element.colorBb;
                    table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(color);

                    // Colors of Player B
                    color.R = (byte)element.colorAr;
                    color.G = (byte)element.colorAg;
                    color.B = (byte)element.colorAb;
                    table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(color);

                    // Return ball of Player A
                    color.R = (byte)element.colorBallBr;
                    color.G = (byte)element.colorBallBg;
                    color.B = (byte)element.colorBallBb;
                    table.settings2.colorReturnBoxA = RgbHsvConverter.RGBToHSV(color);

                    // Return ball of Player B
                    color.R = (byte)element.colorBallAr;
                    color.G = (byte)element.colorBallAg;
                    color.B = (byte)element.colorBallAb;
                    table.settings2.colorReturnBoxB = RgbHsvConverter.RGBToHSV(color);

                    // BlueLight Side A
                    table.settings2.blackLightBrightnessA = (byte)element.blacklightB;
                    // BlueLight Side B
                    table.settings2.blackLightBrightnessB = (byte)element.blacklightA;
                }
                // Stored after the values so that the next fillUserElement uses the same side
                // mapping.
                table.settings2.setting.switched = element.switched;
            }

            // Start and end fire only on a change, so repeated polls with the same status do
            // nothing.
            if (element.tournStatus != tournStatusOld)
            {
                // Start Tournament
                if (element.tournStatus == (int)AppTournGetElement.TOURN_STATUS.GAME && tournStatusOld <= (int)AppTournGetElement.TOURN_STATUS.ACTIVE && element.id != 0)
                {
                    // Fires for 0→2 or 1→2. The transition 2→2 never reaches this point.
                    AppTournamentGame.StartTournament(table, tblCommander, element);
                }
                // End Tournament
                if (element.tournStatus <= (int)AppTournGetElement.TOURN_STATUS.ACTIVE && tournStatusOld == (int)AppTournGetElement.TOURN_STATUS.GAME && element.id != 0)
                {
                    // Fires for 2→1 or 2→0, and also for 2 to any negative value. This branch and
                    // the start branch are mutually exclusive.
                    AppTournamentGame.EndTournament(table, tblCommander);
                }
            }

            table.UpdateValues();

            return table;
        }
    }
}
