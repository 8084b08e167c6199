/*
 * Checks the currency lookup table and amount formatting. Lookups by id or by code return the same
 * shared Currency instances held in the list. Anything unknown resolves to CurrencyTable.EUR.
 * CurrencyConverter.IntToCurrencyString renders an integer amount with each currency's own symbol
 * position and separator.
 */
using Xunit;

namespace privaLia.Tests
{
    public class CurrencyTableTests
    {
        // Settings0 decodes the currency from the table's id byte: each id finds its own entry
        [Fact]
        public void EveryIdFindsItsCurrency()
        {
            foreach (Currency currency in CurrencyTable.getList())
            {
                // Assert.Same rather than Equal, so both lookups must hand back the very instance
                // that getList holds.
                Assert.Same(currency, CurrencyTable.getById(currency.id));
                Assert.Same(currency, CurrencyTable.getByCurrencyCode(currency.currencyCode));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(22)]
        [InlineData(255)]
        public void UnknownIdFallsBackToEuro(int id)
        {
            Assert.Same(CurrencyTable.EUR, CurrencyTable.getById(id));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("XYZ")]
        [InlineData("usd")]
        public void UnknownCodeFallsBackToEuro(string code)
        {
            // Matching is case-sensitive: "usd" falls back to euro, just as null, the empty string
            // and an unlisted code do.
            Assert.Same(CurrencyTable.EUR, CurrencyTable.getByCurrencyCode(code));
        }

        [Theory]
        [InlineData("EUR", 350, "3,50 €")]
        [InlineData("USD", 1999, "$ 19.99")]
        [InlineData("JPY", 500, "¥ 500")]
        [InlineData("NOK", 35, "kr 3,50")]
        [InlineData("CZK", 0, "0,00 Kč")]
        public void AmountIsShownInTheCurrencysStyle(string code, int value, string expected)
        {
            // The integer is scaled per currency. 350 EUR shows as "3,50 €" and 1999 USD as "$
            // 19.99". 35 NOK also shows as "kr 3,50", and 500 JPY as "¥ 500" with no fraction.
            Assert.Equal(expected, CurrencyConverter.IntToCurrencyString(value, CurrencyTable.getByCurrencyCode(code)));
        }

        [Fact]
        public void AmountWithoutCurrencyIsShownInEuro()
        {
            // A null currency is formatted as euro, so 100 gives "1,00 €".
            Assert.Equal("1,00 €", CurrencyConverter.IntToCurrencyString(100, null));
        }
    }
}
