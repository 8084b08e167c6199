/*
 * Runs the web service clients against a local MakerWebServer that is started anew for each test.
 * The constructor points the static server URL at it, so every service sends its requests there.
 * Each test then either places a JSON object on the server for a firmware id, or posts data and
 * reads back what the server received or holds. Everything runs in one xUnit collection, so these
 * tests do not run at the same time while they share the static URL.
 */
using privaLia.CashlessPayment;
using privaLia.Converter;
using privaLia.LiveMatch;
using privaLia.MoneyStatistics;
using privaLia.RemoteControl;
using privaLia.Settings;
using privaLia.Sperrung;
using privaLia.UserWebInterface;
using privaLia.Utils;
using privaLia.WebServices;
using System;
using System.IO;
using WebServer;
using Xunit;

namespace privaLia.Tests
{
    [Collection("maker server")]
    public class WebServicesTests : IDisposable
    {
        private readonly MakerWebServer server = new MakerWebServer();

        public WebServicesTests()
        {
            // Static, so every service created in the test uses this server.
            GeneralWebService.serverUrl = server.BaseUrl;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void LiveMatchPostedForATableIsReadBack()
        {
            LiveMatchElement match = new LiveMatchElement { firmwareId = 100200300, playernameA = "Anna", playernameB = "Ben", scoreA = 3, scoreB = 5, colorA = "FF0000", colorB = "0000FF" };
            new LiveMatchWebService().PostLiveMatch(match, 2000);

            SoccerTable webTable = LiveMatchSoccerTableMapper.getSoccerTable(new LiveMatchWebService().GetLiveMatch(100200300), false);

            // The live match post puts the password from PasswordGenerator at the end of its URL.
            Assert.Equal(PasswordGenerator.generate(), server.ReceivedAt("livematch/set")[0].UrlTail);
            Assert.Equal(100200300, webTable.kickerNo);
            Assert.Equal("Anna", webTable.playerNameAString);
            Assert.Equal("Ben", webTable.playerNameBString);
            Assert.Equal(3, webTable.gameValues.playerAGoals);
            Assert.Equal(5, webTable.gameValues.playerBGoals);
            // The hex colour "FF0000" is mapped to the table's field colour as RGB (255, 0, 0).
            Assert.Equal(new ColorRGB(255, 0, 0), webTable.settings2.colorFieldA.RGBValue());
        }

        [Fact]
        public void LiveMatchesEqualApartFromIdAndTimesAreOneSetEntry()
        {
            LiveMatchElement sent = new LiveMatchElement { firmwareId = 100200300, playernameA = "Anna", erstellt = 1700000000 };
            // This differs from sent only in id, gameTime and both timestamps, so equality and the
            // hash code must leave those out for the set to hold one entry.
            LiveMatchElement again = new LiveMatchElement { id = 4, firmwareId = 100200300, playernameA = "Anna", gameTime = 12, erstellt = 1700000020, bearbeitet = 1700000020 };

            Assert.Equal(sent, again);
            Assert.Single(new System.Collections.Generic.HashSet<LiveMatchElement> { sent, again });
        }

        [Fact]
        public void RemoteControlFromTheServerIsAppliedToTheTable()
        {
            // switched is true, so the values for A and B are expected on the opposite sides of
            // the table.
            RemoteControlElement held = new RemoteControlElement { id = 1, firmwareId = 100200300, playernameA = "Anna", playernameB = "Ben", colorAr = 255, colorBb = 255, blacklightA = 10, blacklightB = 90, switched = true };
            server.Put("remotecontrol", 100200300, Newtonsoft.Json.JsonConvert.SerializeObject(held));
            SoccerTable table = new SoccerTable(100200300, false);
            table.settings2.playerNameA = 5;
            table.settings2.playerNameB = 6;

            RemoteControlSoccerTableMapper.writeRemoteValues(table, RemoteControlWebservice.GetRemoteControl(100200300));

            // Swapped sides: name, colour and black light of A land on side B, and the other way
            // round. colorAr 255 becomes red on field B, and colorBb 255 becomes blue on field A.
            Assert.Equal("Ben", table.playerNameAString);
            Assert.Equal("Anna", table.playerNameBString);
            Assert.Equal(new ColorRGB(0, 0, 255), table.settings2.colorFieldA.RGBValue());
            Assert.Equal(new ColorRGB(255, 0, 0), table.settings2.colorFieldB.RGBValue());
            Assert.Equal(90, table.settings2.blackLightBrightnessA);
            Assert.Equal(10, table.settings2.blackLightBrightnessB);
            Assert.True(table.settings2.setting.switched);
        }

        [Fact]
        public void MoneyStatisticsArePostedWithTheirPassword()
        {
            MoneyStatisticsElement statistics = new MoneyStatisticsElement { firmwareId = 100200300, uniqueRequestId = "abc", moneyCash = 250, moneyCashless = 100, gamesTotal = 42, erstellt = 1700000000, bearbeitet = 1700000000 };
            MoneyStatisticsWebService service = new MoneyStatisticsWebService();

            try
            {
                service.PostMoneyStatistics(statistics, 2000);
            }
            catch (TypeInitializationException)
            {
                // the success log line names App (a WPF type, missing here); the post has been sent before it
            }
            // The same element sent a second time returns false, and the server below holds only
            // one request.
            Assert.False(service.PostMoneyStatistics(statistics, 2000));

            var received = Assert.Single(server.ReceivedAt("moneystatistics/set"));
            // The URL of the request ends with the element's own money statistics password.
            Assert.Equal(MoneyStatisticsPasswordGenerator.generate(statistics), received.UrlTail);
            Assert.Contains("\"gamesTotal\":42", received.Body);
        }

        [Fact]
        public void ErrorReportIsSentWithTheTableProfile()
        {
            SoccerTable table = new SoccerTable(100200300, false);

            Assert.True(new ErrorReportWebService().SendReport(table, "Anzeige flackert", 2000));
            // A report with this text returns false and is not sent; the server below holds only
            // the first report.
            Assert.False(new ErrorReportWebService().SendReport(table, "#ERROR#", 2000));

            string report = Assert.Single(server.ReceivedAt("fehlerbericht/set")).Body;
            Assert.Contains("\"firmwareId\":100200300", report);
            Assert.Contains("Anzeige flackert", report);
            // The report body carries the table's profile, including its settings2 block.
            Assert.Contains("settings2", report);
        }

        [Fact]
        public void UserWebInterfaceExchangesDataWithItsServer()
        {
            server.Put("user", 100200300, Newtonsoft.Json.JsonConvert.SerializeObject(new UserGetElement { id = 1, firmwareId = 100200300, playernameA = "Anna" }));
            UserWebService service = new UserWebService();

            // The post goes to the "userout" slot, not to the "user" slot the GET reads, so the
            // held object and the post stay apart.
            service.PostUserData(new UserPostElement { firmwareId = 100200300, scoreA = 2 }, server.BaseUrl + "/user", 2000);

            Assert.Equal("Anna", service.GetUserData(100200300, server.BaseUrl + "/user").playernameA);
            Assert.Contains("\"scoreA\":2", server.Held("userout", 100200300));
        }

        [Fact]
        public void OnlineCheckFindsTheServer()
        {
            // Both online checks go to the test server through the static URL.
            Assert.True(InternetHelper.CheckFastForServerConnection());
            Assert.True(InternetHelper.CheckForServerConnection(false));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CashlessPaymentIsTakenOnlyWithItsPassword(bool rightPassword)
        {
            CashlessPaymentElement payment = new CashlessPaymentElement { id = 7, kickerFirmwareId = 100200300, activated = true, status = "newmoney", transactionnumber = 3, money = 200, currencyCode = "EUR", erstellt = 1700000000, bearbeitet = 1700000100 };
            // The payment reaches the client only if its password matches what the generator makes
            // for the same fields.
            payment.password = rightPassword ? CashlessPaymentPasswordGenerator.generate(payment) : "falsch";
            server.Put("cashlesspayment", 100200300, Newtonsoft.Json.JsonConvert.SerializeObject(payment));

            CashlessPaymentElement read = CashlessPaymentWebService.GetCashlessPaymentMoney(100200300, 2000);

            // A payment with a wrong password comes back as null.
            Assert.Equal(rightPassword, read != null);
        }

        [Fact]
        public void LockIsNeverChanged()
        {
            SperrElement fromServer = SperrWebService.GetRemoteControl(100200300, out bool levelSecurityFailed);
            Assert.False(levelSecurityFailed);
            // The lock element read from the server must not pass the password check, and the
            // level check must not fail.
            Assert.False(SperrungPasswordGenerator.isPasswordValid(fromServer));

            SoccerTable table = new SoccerTable(100200300, false);
            // deathCount on the table is sent as currentValue.
            table.settings0.deathCount = 800;
            Assert.True(SperrWebService.SetSperrungCurrentValue(table, 2000));
            Assert.Contains("\"currentValue\":800", server.Held("sperrung", 100200300));
        }

        [Fact]
        public void FirmwareListAndFilesAreFetched()
        {
            // The server serves firmware files from a fresh temporary folder, one .hfw file per
            // version.
            server.FirmwareFolder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(server.FirmwareFolder, "2.9.hfw"), ":020000040000FA\n:00000001FF\n");
            File.WriteAllText(Path.Combine(server.FirmwareFolder, "2.10.hfw"), ":020000041D00DD\n:00000001FF\n");
            server.SoftwareVersion = "4.9";

            // "2.9" comes before "2.10", which is numeric order; plain string order would put
            // "2.10" first.
            Assert.Equal(new[] { "2.9", "2.10" }, FirmwareUpdateWebservice.GetFirmwareVersions(2000));
            Assert.Equal(new[] { ":020000040000FA", ":00000001FF" }, FirmwareUpdateWebservice.GetFirmwareList("2.9"));
            // The latest firmware is 2.10, so its first line is expected here.
            Assert.Equal(":020000041D00DD", FirmwareUpdateWebservice.GetLatestFirmwareList()[0]);
            // A version the server does not have gives null.
            Assert.Null(FirmwareUpdateWebservice.GetFirmwareList("1.0"));
            Assert.Equal("4.9", FirmwareUpdateWebservice.GetLatestSoftwareVersion(2000));
            Directory.Delete(server.FirmwareFolder, true);
        }
    }
}
