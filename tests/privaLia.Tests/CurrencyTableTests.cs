using Xunit;

namespace privaLia.Tests
{
    public class CurrencyTableTests
    {
        [Fact]
        public void EuroIsKnown()
        {
            Assert.Equal("EUR", CurrencyTable.EUR.currencyCode);
        }
    }
}
