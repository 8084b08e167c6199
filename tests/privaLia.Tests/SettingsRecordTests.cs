/*
 * Tests the table setting records that travel as hex strings starting with AA. Each record type
 * reads a string and builds it back unchanged, and edits set the changed flag until Reset. Display
 * texts turn placeholders into bytes and back. Whole tables round-trip through a profile file, and
 * the setting interface merges copied settings. Game statistics, game values and live-match
 * updates feed the table's display state. Most tables are made with CONNECTION_STAT.IMPORTED, and
 * the last uses the (int, bool) constructor.
 */
using privaLia.Converter;
using privaLia.Export;
using privaLia.Global;
using privaLia.LiveMatch;
using privaLia.Settings;
using privaLia.Settings.GameStatistics;
using System;
using System.IO;
using Xunit;

namespace privaLia.Tests
{
    public class SettingsRecordTests
    {
        private static ISetting Read(string type, string hex)
        {
            // Finds the type by name in the assembly holding SoccerTable and calls its (string,
            // bool) constructor with false. Every type listed in the theory needs that
            // constructor.
            return (ISetting)Activator.CreateInstance(typeof(SoccerTable).Assembly.GetType("privaLia.Settings." + type), hex, false);
        }

        [Theory]
        [InlineData("Event", "AA0332000A0B")]
        [InlineData("SafetySettings", "AA0001020905FF")]
        [InlineData("SwitchStatus", "AA0F1400")]
        [InlineData("MoneyTimeValue", "AA011F1200160096FF")]
        [InlineData("GameParamsA", "AA010207020305000001016400" + "0B243B0007070981")]
        [InlineData("GameParamsB", "AA0A0B")]
        [InlineData("SubGameParams", "AA0304070100FF")]
        [InlineData("DotDisp", "AA8005")]
        [InlineData("Settings2", "AA00FFFF10FFFF00FFFF10FFFF0A0A05067305F401")]
        public void RecordReadAsTheTableSendsItIsBuiltBackTheSame(string type, string hex)
        {
            ISetting setting = Read(type, hex);

            // Reading and then building must give the exact same hex. A freshly read record counts
            // as neither changed nor empty.
            Assert.Equal(hex, setting.BuildSettingString());
            Assert.False(setting.IsChanged());
            Assert.False(setting.IsEmpty());
        }

        [Fact]
        public void EditMarksRecordChangedAndResetMarksItSent()
        {
            GameParamsA gameParams = new GameParamsA("AA010207020305000001016400" + "0B243B0007070981");
            // Setting a field marks the record changed. Reset clears the flag but keeps the new
            // value, which shows as "09" in the two hex characters at offset 6.
            gameParams.goalsWin = 9;
            Assert.True(gameParams.IsChanged());
            gameParams.Reset();
            Assert.False(gameParams.IsChanged());
            Assert.Equal("09", gameParams.BuildSettingString().Substring(6, 2));

            Settings2 settings2 = new Settings2("AA00FFFF10FFFF00FFFF10FFFF0A0A05067305F401");
            // After both edits, the four hex characters at offset 34 read "7201", where the read
            // string had "7305".
            settings2.setting.switched = false;
            settings2.gameParamNo.value = 2;
            Assert.True(settings2.IsChanged());
            Assert.Equal("7201", settings2.BuildSettingString().Substring(34, 4));

            // With true as the second constructor argument, the record is already marked changed.
            Assert.True(new SubGameParams("AA0304070100FF", true).IsChanged());
            // A string not starting with AA is not taken, and the record then builds an empty
            // string.
            Assert.Equal("", new Event("BB0332000A0B").BuildSettingString());
        }

        [Fact]
        public void DisplayTextWithPlaceholdersBecomesTheTablesBytesAndBack()
        {
            DisplayText text = new DisplayText("", true, true);
            text.clearText = "Hi € [TABLENAME] [U1] [16]";

            // The byte after AA is the count of bytes that follow. Here that is 0E, for the 14
            // bytes produced from the text and its bracketed placeholders.
            string hex = text.BuildSettingString();

            Assert.Equal("AA0E" + "486920" + "A0" + "20" + "FE01" + "20" + "00010203" + "20" + "10", hex);
            // The four-argument constructor with false reads the bytes back into the same clear
            // text, placeholders included.
            Assert.Equal("Hi € [TABLENAME] [U1] [16]", new DisplayText(hex, true, true, false).clearText);
        }

        [Fact]
        public void SettingsExportedToAFileAreImportedIntoAnotherTable()
        {
            SoccerTable source = new SoccerTable(7, new GlobalSettings(), SoccerTable.CONNECTION_STAT.IMPORTED);
            // settings0 is filled here as AA07 plus 102 zeros, yet the target's settings0 is still
            // empty after the import.
            source.settings0.ReadSettingString("AA07000000" + new string('0', 102));
            source.settings2.ReadSettingString("AA00FFFF10FFFF00FFFF10FFFF0A0A050673050000");
            source.gameParamsAArray.SetHexString(3, "AA010207020305000001016400" + "0B243B0007070981");
            source.moneyTimeArray.SetHexString(0, "AA011F1200160096FF");
            source.displayTextArray.SetHexString(5, "AA0348616E");
            source.hansSymbols.GetElement(1).ReadPixelString("AA02417F");
            string file = Path.Combine(Path.GetTempPath(), "privaLia-" + Guid.NewGuid() + ".hhh");
            LoadValues loadValues = new LoadValues();
            // The export goes to a temporary .hhh file. The same loadValues is passed on to the
            // import into a table with another number.
            source.ExportToFile(file, ref loadValues);

            SoccerTable target = new SoccerTable(8, new GlobalSettings(), SoccerTable.CONNECTION_STAT.IMPORTED);
            target.ImportFromFile(ProfileImportExport.importFile(file), ref loadValues);
            File.Delete(file);

            Assert.Equal(source.settings2.BuildSettingString(), target.settings2.BuildSettingString());
            Assert.Equal(source.gameParamsAArray.GetElement(3).BuildSettingString(), target.gameParamsAArray.GetElement(3).BuildSettingString());
            Assert.Equal(source.moneyTimeArray.GetElement(0).BuildSettingString(), target.moneyTimeArray.GetElement(0).BuildSettingString());
            // Display text 5, read from AA0348616E, arrives on the target as the clear text "Han".
            Assert.Equal("Han", target.displayTextArray.GetCleartext(5));
            Assert.Equal("AA02417F", target.hansSymbols.GetElement(1).BuildSettingString());
            // Records taken over from the file count as changed on the target.
            Assert.True(target.gameParamsAArray.GetElement(3).IsChanged());
            Assert.True(target.settings0.IsEmpty());
        }

        private static SoccerTable ReadTable(int kickerNo, int moneyPrice)
        {
            SoccerTable table = new SoccerTable(kickerNo, new GlobalSettings(), SoccerTable.CONNECTION_STAT.IMPORTED);
            // settings1 is AA plus 110 zeros with moneyPrice set, and Reset makes that value count
            // as unchanged. SetInterface runs last so table.settingInterface is built from these
            // values.
            table.settings1.ReadSettingString("AA" + new string('0', 110));
            table.settings1.moneyPrice = moneyPrice;
            table.settings1.Reset();
            table.settings2.ReadSettingString("AA00FFFF10FFFF00FFFF10FFFF0A0A050673050000");
            table.SetInterface();
            return table;
        }

        [Fact]
        public void SavingTheInterfaceKeepsWhatWasWrittenMeanwhileAndPasteBringsTheCopiedSettings()
        {
            SoccerTable table = ReadTable(7, 100);
            SoccerTable copied = ReadTable(8, 250);
            table.settings1.moneyPrice = 0; // written to the table after it was read, e.g. by the app tournament
            table.settings1.Reset();

            // Writing back the interface built before moneyPrice became 0 must not restore 100.
            // The value stays 0 and the record is not marked changed.
            table.settingInterface.WriteToTable(ref table);
            Assert.Equal(0, table.settings1.moneyPrice);
            Assert.False(table.settings1.IsChanged());

            // A separate interface read from the other table acts as a clipboard. Writing it
            // copies 250 into this table and marks settings1 changed.
            SettingInterface clipboard = new SettingInterface();
            clipboard.ReadFromTable(copied);
            clipboard.WriteToTable(ref table);
            Assert.Equal(250, table.settings1.moneyPrice);
            Assert.True(table.settings1.IsChanged());
        }

        [Fact]
        public void GameHistoryKeepsTeamNamesThatContainTemplateWords()
        {
            GameStatisticsElement game = new GameStatisticsElement(1) { playerNameA = "MINERS", playerNameB = "TEAM DAY", scoreA = 6, scoreB = 4 };

            // Names such as MINERS and TEAM DAY pass through the history template unchanged.
            // Scores and minutes are padded to two digits.
            Assert.Equal("MINERS vs. TEAM DAY - 06 : 04 (00 min)", game.GetString(HistoryStringTypes.HISTORY_SHORT));
        }

        [Fact]
        public void SymbolDeclaredWiderThanItsDataIsReadAndClearedHistoryIsShownEmpty()
        {
            // The length byte 05 claims more data than follows. The two data bytes present are
            // read, and the rebuilt record carries length 02.
            Assert.Equal("AA02417F", new CustomSymbol(0, "AA05417F").BuildSettingString());

            GameStatisticsList list = new GameStatisticsList();
            list.AddElement(new GameStatisticsElement(1) { playerNameA = "A", playerNameB = "B", scoreA = 6 });
            list.Clear();
            // After Clear, the short history text is empty rather than still showing the last
            // game.
            Assert.Equal("", list.historyShortString);
        }

        // series A at char 4, cash credit at 22 (2 bytes little-endian), game status GAME at 50
        private static string GameValuesRead(int seriesA, int cash)
        {
            // The result is 120 hex characters: 4 + 2 for the series + 16 + 4 for the cash + 24 +
            // 2 for the status + 68.
            return "0000" + seriesA.ToString("X2") + new string('0', 16) + HexStringConverter.IntToOrderChangedHexString(cash, 2)
                + new string('0', 24) + "05" + new string('0', 68);
        }

        [Fact]
        public void CreditIsAPaymentOnlyOnceAndALowerSeriesIsARevert()
        {
            GameValues values = new GameValues(1, false, false) { scoreSource = GameValues.SCORE_SOURCE.SERIES };
            values.ReadSettingString(GameValuesRead(2, 100));
            // Reading the unchanged credit of 100 a second time leaves isMoneyPaid false.
            values.ReadSettingString(GameValuesRead(2, 100));
            Assert.False(values.isMoneyPaid);

            // Series A falling from 2 to 1 sets isScoreRevert.
            values.ReadSettingString(GameValuesRead(1, 100));
            Assert.True(values.isScoreRevert);
        }

        [Fact]
        public void LiveMatchAppliedWithUpdateFromWebShowsScoresNamesAndColours()
        {
            SoccerTable table = new SoccerTable(42, false);

            // With switched set, the sides are swapped on the table. playerNameAString, scoreA and
            // colorFieldA take "Blue", 5 and 0000FF from the B fields, and the B side takes the A
            // values.
            table.UpdateFromWeb(new LiveMatchElement { firmwareId = 42, tableName = "Bar", gameId = 1, gameName = "Standard",
                playernameA = "Red", playernameB = "Blue", scoreA = 3, scoreB = 5, colorA = "FF0000", colorB = "0000FF",
                currencyCode = "EUR", switched = true });

            Assert.Equal("Bar", table.kickerNameString);
            Assert.Equal("Standard", table.gameParamString);
            Assert.Equal("Blue", table.playerNameAString);
            Assert.Equal("Red", table.playerNameBString);
            Assert.Equal(5, table.gameValues.scoreA);
            Assert.Equal(3, table.gameValues.scoreB);
            Assert.Equal(255, table.settings2.colorFieldA.RGBValue().B);
            Assert.Equal(0, table.settings2.colorFieldA.RGBValue().R);
            Assert.True(table.settings2.setting.switched);
        }
    }
}
