/*
 * Tests the web-facing work driven through TableCommander against a local MakerWebServer. It
 * covers cashless payments credited to a table and then deleted on the server, refusal of a
 * payment in a foreign currency, and lock requests. It also checks that a table is restored after
 * an app tournament game. GeneralWebService.serverUrl is a static that each test points at its own
 * server. The collection attribute keeps xUnit from running these tests in parallel with others of
 * the same collection.
 */
using privaLia.AppTournament;
using privaLia.CashlessPayment;
using privaLia.Global;
using privaLia.Settings;
using privaLia.WebServices;
using System;
using System.Runtime.CompilerServices;
using WebServer;
using Xunit;

namespace privaLia.Tests
{
    // The web parts that TableCommander drives. Its constructor starts sounds and timers, so the tests take an
    // object without running it and give it only the settings these parts read.
    [Collection("maker server")]
    public class TableCommanderWebTests : IDisposable
    {
        private readonly MakerWebServer server = new MakerWebServer();
        private readonly TableCommander tblCommander = (TableCommander)RuntimeHelpers.GetUninitializedObject(typeof(TableCommander));

        public TableCommanderWebTests()
        {
            // Keeps any finalizer from running on the object whose constructor never ran.
            GC.SuppressFinalize(tblCommander);
            tblCommander.globalSettings = GlobalSettingsDefault.getDefaultSettings();
            // Sends every web service call of this test to this test's server.
            GeneralWebService.serverUrl = server.BaseUrl;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private void PutPayment(string currencyCode, int kickerNo = 100200300, int transactionNumber = 3)
        {
            CashlessPaymentElement payment = new CashlessPaymentElement { id = 7, kickerFirmwareId = kickerNo, activated = true, status = "newmoney", transactionnumber = transactionNumber, money = 200, currencyCode = currencyCode, erstellt = 1700000000, bearbeitet = 1700000100 };
            // The password is generated from the payment's other fields, so it is set only after
            // they are filled.
            payment.password = CashlessPaymentPasswordGenerator.generate(payment);
            // The server holds the payment as JSON under the resource name and the kicker number.
            server.Put("cashlesspayment", kickerNo, Newtonsoft.Json.JsonConvert.SerializeObject(payment));
        }

        private static SoccerTable EuroTable(int kickerNo = 100200300)
        {
            SoccerTable table = new SoccerTable(kickerNo, false);
            table.settings0.currency = CurrencyTable.EUR;
            return table;
        }

        [Fact]
        public void CashlessPaymentIsCreditedAndThenDeletedOnTheServer()
        {
            PutPayment("EUR");
            SoccerTable table = EuroTable();
            CashlessPaymentCommander commander = new CashlessPaymentCommander(tblCommander);

            commander.Update(table);
            // The first Update credits the 200 to moneyCashless and leaves the payment on the
            // server.
            Assert.Equal(200, table.settings2.moneyCashless);
            Assert.NotNull(server.Held("cashlesspayment", 100200300));

            // Once the table reports the 200 as its current cashless money, the next Update
            // deletes the payment on the server.
            table.gameValues.moneyCurCashless = 200;
            commander.Update(table);
            Assert.Null(server.Held("cashlesspayment", 100200300));
        }

        [Fact]
        public void CashlessPaymentsOfTwoTablesAreKeptApart()
        {
            PutPayment("EUR", 100200301, 5);
            PutPayment("EUR");
            SoccerTable first = EuroTable(100200301);
            SoccerTable second = EuroTable();
            // The first table already has a cashless sum of 500. After its two Updates,
            // interleaved with the second table's, its own payment is still held on the server.
            first.gameValues.moneySumCashless = 500;
            CashlessPaymentCommander commander = new CashlessPaymentCommander(tblCommander);

            commander.Update(first);
            commander.Update(second);
            commander.Update(first);

            Assert.Equal(200, second.settings2.moneyCashless);
            Assert.NotNull(server.Held("cashlesspayment", 100200301));
        }

        [Fact]
        public void CashlessPaymentInAnotherCurrencyIsRefused()
        {
            PutPayment("CHF");
            SoccerTable table = EuroTable();

            new CashlessPaymentCommander(tblCommander).Update(table);

            // A CHF payment for a euro table credits nothing, and no request reaches the delete
            // path.
            Assert.Equal(0, table.settings2.moneyCashless);
            Assert.Empty(server.ReceivedAt("cashlesspayment/deletemoney"));
        }

        [Theory]
        [InlineData(250)]
        [InlineData(0)]
        public void LockRequestLeavesARunDownCounterAsItIs(int deathCount)
        {
            SoccerTable table = new SoccerTable(100200300, false);
            table.settings0.tracking.sendBasicData = true;
            table.settings0.deathCount = deathCount;

            // With basic-data tracking on, the call returns false for both 250 and 0. It leaves
            // the counter as it was and posts nothing to sperrung/set.
            Assert.False(tblCommander.setAutoDeathCount(table));

            Assert.Equal(deathCount, table.settings0.deathCount);
            Assert.Empty(server.ReceivedAt("sperrung/set"));
        }

        [Fact]
        public void EndOfAnAppTournamentGameRestoresTheTable()
        {
            SoccerTable table = new SoccerTable(100200300, false);
            table.busy = true;
            table.displayTextArray.GetElement(60).clearText = "Eigener Text";
            // Element 5 of both game parameter arrays is built before the tournament, so the
            // restored records can be compared string for string.
            string gameParamsA = table.gameParamsAArray.GetElement(5).BuildSettingString();
            string gameParamsB = table.gameParamsBArray.GetElement(5).BuildSettingString();

            // StartTournament writes the game name into display text 60 and sets the fake game
            // parameter number to the tournament's gameId, 2.
            AppTournamentGame.StartTournament(table, tblCommander, new AppTournGetElement { id = 1, gameId = 2, gameMaxGoals = 6, gameName = "Cup" });
            Assert.Equal("Cup", table.displayTextArray.GetElement(60).clearText);
            Assert.Equal(2, table.tournamentFakeGameParamNo);

            // EndTournament puts back the own text and both element-5 records, and sets the fake
            // number back to 0.
            AppTournamentGame.EndTournament(table, tblCommander);

            Assert.Equal("Eigener Text", table.displayTextArray.GetElement(60).clearText);
            Assert.Equal(gameParamsA, table.gameParamsAArray.GetElement(5).BuildSettingString());
            Assert.Equal(gameParamsB, table.gameParamsBArray.GetElement(5).BuildSettingString());
            Assert.Equal(0, table.tournamentFakeGameParamNo);
        }
    }
}
