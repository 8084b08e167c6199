/*
 * Checks the password and key helpers against inputs whose right output is known, using no
 * network. Each test builds one element and either compares the generated password with a fixed
 * string or checks that a given password is accepted or refused. The income report key is also
 * decoded from Base64, edited and encoded again, to show that changed, mistyped or cut-off keys
 * are refused.
 */
using System;
using privaLia.CashlessPayment;
using privaLia.GameDetails;
using privaLia.IncomeReport;
using privaLia.MoneyStatistics;
using Xunit;

namespace privaLia.Tests
{
    // the passwords the web services put into their URLs are checked by the server with the same rule:
    // the expected values are worked out by hand from that rule
    public class WebPasswordTests
    {
        [Fact]
        public void GameDetailsPassword()
        {
            GameDetailsElement element = new GameDetailsElement { firmwareId = 12, erstellt = 1700000000, bearbeitet = 1700000305 };
            // "84" + "17" + "1735" (zeros dropped from the timestamps) + byte sum * 4
            Assert.Equal("ODQgFrL6IeRbPbyg", GameDetailsPasswordGenerator.generate(element));
            // Check must accept the very value that generate produced for the same element.
            Assert.True(GameDetailsPasswordGenerator.Check("ODQgFrL6IeRbPbyg", element));
        }

        [Fact]
        public void MoneyStatisticsPassword()
        {
            // bearbeitet is 0 here, unlike the other elements in this class.
            MoneyStatisticsElement element = new MoneyStatisticsElement
            {
                firmwareId = 12, gamesTotal = 30, moneyCash = 250, moneyCashless = 4, erstellt = 1700000000, bearbeitet = 0
            };
            Assert.Equal("ODQxMDAwMTcwMTgxMg", MoneyStatisticsPasswordGenerator.generate(element));
        }

        [Theory]
        [InlineData("NTEyMW9wZW43MTUwMjAyNC0wMS0wMjE3ME5Ua3dPQQ", true)]
        [InlineData("NTEyMW9wZW43MTUwMjAyNC0wMS0wMjE3ME5Ua3dPQg", false)]
        [InlineData(null, false)]
        public void CashlessElementFromServerIsChecked(string password, bool valid)
        {
            CashlessPaymentElement element = new CashlessPaymentElement
            {
                id = 5, kickerFirmwareId = 12, activated = true, status = "open", transactionnumber = 7, money = 150,
                lastWebsiteMoneyUpdate = "2024-01-02", lastSoftwareMoneyUpdate = null, erstellt = 1700000000, bearbeitet = 0,
                password = password
            };
            Assert.Equal(valid, CashlessPaymentPasswordGenerator.Check(element));
        }

        [Fact]
        public void NoElementGivesNoPassword()
        {
            // A null element gives an empty password and a failed check, not an exception.
            Assert.Equal("", GameDetailsPasswordGenerator.generate(null));
            Assert.Equal("", MoneyStatisticsPasswordGenerator.generate(null));
            Assert.False(CashlessPaymentPasswordGenerator.Check(null));
        }

        /// <summary>
        /// Builds a new element on each call, so the values compared after reading a key back have
        /// not been changed.
        /// </summary>
        private static IncomeReportElement Report()
        {
            return new IncomeReportElement
            {
                kickerID = 3, firmwareId = "A1B2", dateTime = new DateTime(2024, 5, 17, 21, 45, 0),
                moneyCash = 12050, moneyCashless = 300, moneyCreditCash = 40, moneyCreditCashless = 0,
                gamesTotal = 9876, gamesSinceReset = 55
            };
        }

        [Fact]
        public void IncomeReportKeyReadsBack()
        {
            string key = IncomeReportKeyGenerator.GenerateKey(Report());

            Assert.True(IncomeReportKeyGenerator.ValidateKey(key));
            IncomeReportElement read = IncomeReportKeyGenerator.ReadKey(key);
            IncomeReportElement report = Report();
            // Every field, including the date and time to the minute, has to come back from the
            // key unchanged.
            Assert.Equal(report.kickerID, read.kickerID);
            Assert.Equal(report.firmwareId, read.firmwareId);
            Assert.Equal(report.dateTime, read.dateTime);
            Assert.Equal(report.moneyCash, read.moneyCash);
            Assert.Equal(report.moneyCashless, read.moneyCashless);
            Assert.Equal(report.moneyCreditCash, read.moneyCreditCash);
            Assert.Equal(report.moneyCreditCashless, read.moneyCreditCashless);
            Assert.Equal(report.gamesTotal, read.gamesTotal);
            Assert.Equal(report.gamesSinceReset, read.gamesSinceReset);
        }

        [Fact]
        public void ChangedIncomeReportKeyIsRejected()
        {
            // The key is Base64 over UTF-8 text whose fields are separated by '#'. Changing the
            // cash amount inside it must break the key's check.
            string plain = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(IncomeReportKeyGenerator.GenerateKey(Report())));
            string forged = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(plain.Replace("#12050#", "#92050#")));

            Assert.False(IncomeReportKeyGenerator.ValidateKey(forged));
            Assert.False(IncomeReportKeyGenerator.ValidateKey(""));
            // ReadKey gives null for null instead of throwing.
            Assert.Null(IncomeReportKeyGenerator.ReadKey(null));
        }

        [Theory]
        [InlineData("3#A1B2#17.05.2024 21:45#12050")]
        [InlineData("3#A1B2#17.05.2024 21:45#viel#300#40#0#9876#55")]
        public void MistypedIncomeReportKeyIsRejected(string payload)
        {
            // "#0" is added as a last field to both payloads before encoding.
            string key = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(payload + "#0"));

            Assert.False(IncomeReportKeyGenerator.ValidateKey(key));
            // Cutting the last character off the Base64 key must be refused as well.
            Assert.False(IncomeReportKeyGenerator.ValidateKey(key.Substring(0, key.Length - 1)));
        }
    }
}
