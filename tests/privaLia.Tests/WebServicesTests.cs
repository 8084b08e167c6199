using privaLia.CashlessPayment;
using privaLia.LiveMatch;
using privaLia.MoneyStatistics;
using privaLia.Sperrung;
using privaLia.Utils;
using privaLia.WebServices;
using System;
using System.IO;
using WebServer;
using Xunit;

namespace privaLia.Tests
{
    public class WebServicesTests : IDisposable
    {
        private readonly MakerWebServer server = new MakerWebServer();

        public WebServicesTests()
        {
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

            LiveMatchElement read = new LiveMatchWebService().GetLiveMatch(100200300);

            Assert.Equal(match, read);
            Assert.Equal(PasswordGenerator.generate(), server.ReceivedAt("livematch/set")[0].UrlTail);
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
            Assert.False(service.PostMoneyStatistics(statistics, 2000));

            var received = Assert.Single(server.ReceivedAt("moneystatistics/set"));
            Assert.Equal(MoneyStatisticsPasswordGenerator.generate(statistics), received.UrlTail);
            Assert.Contains("\"gamesTotal\":42", received.Body);
        }

        [Fact]
        public void OnlineCheckFindsTheServer()
        {
            Assert.True(InternetHelper.CheckFastForServerConnection());
            Assert.True(InternetHelper.CheckForServerConnection(false));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CashlessPaymentIsTakenOnlyWithItsPassword(bool rightPassword)
        {
            CashlessPaymentElement payment = new CashlessPaymentElement { id = 7, kickerFirmwareId = 100200300, activated = true, status = "newmoney", transactionnumber = 3, money = 200, currencyCode = "EUR", erstellt = 1700000000, bearbeitet = 1700000100 };
            payment.password = rightPassword ? CashlessPaymentPasswordGenerator.generate(payment) : "falsch";
            server.Put("cashlesspayment", 100200300, Newtonsoft.Json.JsonConvert.SerializeObject(payment));

            CashlessPaymentElement read = CashlessPaymentWebService.GetCashlessPaymentMoney(100200300, 2000);

            Assert.Equal(rightPassword, read != null);
        }

        [Fact]
        public void DeletedCashlessPaymentIsGoneFromTheServer()
        {
            CashlessPaymentElement payment = new CashlessPaymentElement { id = 7, kickerFirmwareId = 100200300, activated = true, status = "moneyontable", transactionnumber = 3, money = 200, currencyCode = "EUR" };
            server.Put("cashlesspayment", 100200300, Newtonsoft.Json.JsonConvert.SerializeObject(payment));

            Assert.True(CashlessPaymentWebService.DeleteCashlessPaymentMoney(payment, 2000));

            Assert.Null(server.Held("cashlesspayment", 100200300));
            Assert.Equal(CashlessPaymentPasswordGenerator.generate(payment), server.ReceivedAt("cashlesspayment/deletemoney")[0].UrlTail);
        }

        [Fact]
        public void LockChangeWithAWrongTokenIsRefused()
        {
            Assert.False(SperrungPasswordGenerator.isPasswordValid(new SperrElement { firmwareId = 100200300, doChange = true, changeValue = 0, token = "falsch" }));
        }

        [Fact]
        public void FirmwareListAndFilesAreFetched()
        {
            server.FirmwareFolder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(server.FirmwareFolder, "2.9.hfw"), ":020000040000FA\n:00000001FF\n");
            File.WriteAllText(Path.Combine(server.FirmwareFolder, "2.10.hfw"), ":020000041D00DD\n:00000001FF\n");
            server.SoftwareVersion = "4.9";

            Assert.Equal(new[] { "2.9", "2.10" }, FirmwareUpdateWebservice.GetFirmwareVersions(2000));
            Assert.Equal(new[] { ":020000040000FA", ":00000001FF" }, FirmwareUpdateWebservice.GetFirmwareList("2.9"));
            Assert.Equal(":020000041D00DD", FirmwareUpdateWebservice.GetLatestFirmwareList()[0]);
            Assert.Null(FirmwareUpdateWebservice.GetFirmwareList("1.0"));
            Assert.Equal("4.9", FirmwareUpdateWebservice.GetLatestSoftwareVersion(2000));
            Directory.Delete(server.FirmwareFolder, true);
        }
    }
}
