/*
 * Converts between a SoccerTable and a LiveMatchElement in both directions. getLiveMatch copies
 * table values, display strings and settings into a new element, swapping every A/B pair when the
 * table's switched setting is on. updateSoccerTable writes an element into a table: it puts every
 * text into fixed display slots 0 to 6, points the table's name references at those slots, and
 * finally calls UpdateValues. getSoccerTable builds a new table and passes it through the same
 * update. Both directions swap on the same flag, so an element read from a table and written back
 * puts each player's values on the side they came from.
 */
using privaLia.Converter;
using privaLia.Settings;

namespace privaLia.LiveMatch {
    public class LiveMatchSoccerTableMapper {

        /// <summary>
        /// info is copied through unchanged, while id and gameTime keep their default values.
        /// </summary>
        public static LiveMatchElement getLiveMatch(SoccerTable table, string info) {

            LiveMatchElement liveMatch = new LiveMatchElement();
            liveMatch.firmwareId = table.kickerNo;
            liveMatch.tableName = table.kickerNameString;
            liveMatch.gameId = table.gameValues.gameParamNo;
            liveMatch.gameName = table.gameParamString;
            liveMatch.subgameId = table.gameValues.subgameParamNo;
            liveMatch.subgameName = table.subgameParamString;
            liveMatch.gameStatus = table.gameValues.gameStatus;
            liveMatch.gameDescription = table.gameParamManualString;
            liveMatch.subgameDescription = table.subgameParamManualString;
            liveMatch.gameMaxGoals = table.winGoals;
            liveMatch.info = info;
            // credit is read from moneyCur here, whereas updateSoccerTable writes it to
            // moneyCurCash.
            liveMatch.credit = table.gameValues.moneyCur;
            liveMatch.gamePrice = table.gameValues.moneyPrice;
            liveMatch.currencyCode = table.settings0.currency.currencyCode;
            liveMatch.currencyFactor = table.settings0.currency.factor;
            // we don't have time unit in game
            liveMatch.erstellt = DateUtils.InstantNow();
            // erstellt and bearbeitet come from two separate InstantNow calls.
            liveMatch.bearbeitet = DateUtils.InstantNow();

            // Example: with switched true and table scores 3 for A and 5 for B, the element gets
            // scoreA 5 and scoreB 3. Names, matches, colors and random symbols are swapped the
            // same way.
            liveMatch.switched = table.settings2.setting.switched;
            if (!liveMatch.switched) {
                liveMatch.playernameA = table.gameValues.playerNameAString;
                liveMatch.playernameB = table.gameValues.playerNameBString;
                liveMatch.scoreA = System.Convert.ToInt32(table.gameValues.scoreA);
                liveMatch.scoreB = System.Convert.ToInt32(table.gameValues.scoreB);
                liveMatch.matchesA = table.gameValues.playerAMatches;
                liveMatch.matchesB = table.gameValues.playerBMatches;
                // Colors are stored as hex strings built from the RGB value of the table's color
                // fields.
                liveMatch.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());
                liveMatch.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());
                liveMatch.randomSymbolA = table.gameValues.randomTextA;
                liveMatch.randomSymbolB = table.gameValues.randomTextB;
            } else {
                liveMatch.playernameA = table.gameValues.playerNameBString;
                liveMatch.playernameB = table.gameValues.playerNameAString;
                liveMatch.scoreA = System.Convert.ToInt32(table.gameValues.scoreB);
                liveMatch.scoreB = System.Convert.ToInt32(table.gameValues.scoreA);
                liveMatch.matchesA = table.gameValues.playerBMatches;
                liveMatch.matchesB = table.gameValues.playerAMatches;
                liveMatch.colorA = HexToColorConverter.convertToHexString(table.settings2.colorFieldB.RGBValue());
                liveMatch.colorB = HexToColorConverter.convertToHexString(table.settings2.colorFieldA.RGBValue());
                liveMatch.randomSymbolA = table.gameValues.randomTextB;
                liveMatch.randomSymbolB = table.gameValues.randomTextA;
            }
            return liveMatch;
        }

        /// <summary>
        /// Creates a table for the element's firmwareId with the given logging flag, then fills it
        /// through updateSoccerTable, so both entry points share one mapping.
        /// </summary>
        public static SoccerTable getSoccerTable(LiveMatchElement match, bool? loggingEnabled) {
            SoccerTable table = new SoccerTable(match.firmwareId, loggingEnabled);
            return updateSoccerTable(table, match);
        }
        /// <summary>
        /// Writes the element into the given table and returns that same instance. gameId and
        /// subgameId are used both as byte values and as indexes into the parameter arrays, so they
        /// must fall within those arrays. Convert.ToByte throws OverflowException for values
        /// outside 0..255, before any indexing happens. Other numbers go through plain (byte)
        /// casts, which in the default unchecked context keep only the low 8 bits; for example, a
        /// score of 300 becomes 44.
        /// </summary>
        public static SoccerTable updateSoccerTable(SoccerTable table, LiveMatchElement match) {
            table.kickerNo = match.firmwareId;
            // Slot layout: 0 table name, 1 game name, 2 game description, 3 subgame name, 4
            // subgame description, 5 and 6 the names for table sides A and B. Each name or manual
            // field stores a slot index, not the text itself.
            table.settings1.kickerName = 0; //table 0-> display 0 
            table.displayTextArray.displayTexts[0].clearText = match.tableName;
            table.gameValues.gameParamNo = System.Convert.ToByte(match.gameId);
            // Only the parameter entry for the current gameId is pointed at slots 1 and 2; entries
            // for other games keep their previous references.
            table.gameParamsAArray.gameParams[match.gameId].name = 1; //name
            table.displayTextArray.displayTexts[1].clearText = match.gameName;
            table.gameParamsAArray.gameParams[match.gameId].manual = 2; //url
            table.displayTextArray.displayTexts[2].clearText = match.gameDescription;
            table.gameValues.subgameParamNo = System.Convert.ToByte(match.subgameId);
            table.subGameParamsArray.subGameParams[match.subgameId].name = 3; //name
            table.displayTextArray.displayTexts[3].clearText = match.subgameName;
            table.subGameParamsArray.subGameParams[match.subgameId].manual = 4; //url
            table.displayTextArray.displayTexts[4].clearText = match.subgameDescription;
            table.gameValues.gameStatus = (byte)match.gameStatus;

            // goalsWin and goalsSeries both take gameMaxGoals and goalsDiff is reset to 0, so the
            // element's single max-goals value drives both limits.
            table.gameParamsAArray.gameParams[match.gameId].goalsWin = (byte)match.gameMaxGoals;
            table.gameParamsAArray.gameParams[match.gameId].goalsDiff = 0;
            table.gameParamsAArray.gameParams[match.gameId].goalsSeries = (byte)match.gameMaxGoals;

            // Mirrors the swap in getLiveMatch: with switched true, the element's B values go to
            // the table's A side, which restores the table's own order.
            if (!match.switched) {
                table.settings2.playerNameA = 5;  //display A
                table.displayTextArray.displayTexts[5].clearText = match.playernameA;
                table.settings2.playerNameB = 6;  //display B
                table.displayTextArray.displayTexts[6].clearText = match.playernameB;
                // The element has one score per side, so that score fills both the goals counter
                // and the series counter.
                table.gameValues.playerAGoals = (byte)match.scoreA;
                table.gameValues.playerBGoals = (byte)match.scoreB;
                table.gameValues.playerASeries = (byte)match.scoreA;
                table.gameValues.playerBSeries = (byte)match.scoreB;
                table.gameValues.playerAMatches = (byte)match.matchesA;
                table.gameValues.playerBMatches = (byte)match.matchesB;
                table.gameValues.randomTextA = (byte)match.randomSymbolA;
                table.gameValues.randomTextB = (byte)match.randomSymbolB;
                // A null color keeps the table's current color field. A non-null value is parsed
                // from hex to RGB and then converted to HSV.
                if (match.colorA != null) {
                    table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(HexToColorConverter.convertToColorRGB(match.colorA));
                }
                if (match.colorB != null) {
                    table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(HexToColorConverter.convertToColorRGB(match.colorB));
                }
            } else {
                table.settings2.playerNameA = 5;  //display A
                table.displayTextArray.displayTexts[5].clearText = match.playernameB;
                table.settings2.playerNameB = 6;  //display B
                table.displayTextArray.displayTexts[6].clearText = match.playernameA;
                table.gameValues.playerAGoals = (byte)match.scoreB;
                table.gameValues.playerBGoals = (byte)match.scoreA;
                table.gameValues.playerASeries = (byte)match.scoreB;
                table.gameValues.playerBSeries = (byte)match.scoreA;
                table.gameValues.playerAMatches = (byte)match.matchesB;
                table.gameValues.playerBMatches = (byte)match.matchesA;
                table.gameValues.randomTextA = (byte)match.randomSymbolB;
                table.gameValues.randomTextB = (byte)match.randomSymbolA;
                if (match.colorB != null) {
                    table.settings2.colorFieldA = RgbHsvConverter.RGBToHSV(HexToColorConverter.convertToColorRGB(match.colorB));
                }
                if (match.colorA != null) {
                    table.settings2.colorFieldB = RgbHsvConverter.RGBToHSV(HexToColorConverter.convertToColorRGB(match.colorA));
                }
            }
            // Storing the flag means a later getLiveMatch on this table swaps the sides again.
            table.settings2.setting.switched = match.switched;
            table.gameValues.moneyCurCash = match.credit;
            table.gameValues.moneyPrice = match.gamePrice;
            // The currency is looked up from CurrencyTable by its code, so the element's
            // currencyFactor plays no part here.
            table.settings0.currency = CurrencyTable.getByCurrencyCode(match.currencyCode);
            // Runs once, after every field above has been written.
            table.UpdateValues();
            return table;
        }
    }

}
