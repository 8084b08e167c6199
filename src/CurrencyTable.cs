/*
 * Defines the supported currencies as shared static instances and looks them up by list position
 * or by code, falling back to EUR when nothing matches. getList builds a new list on each call,
 * but it holds the same instances, so a change made through an entry's setters is seen by every
 * user of that field.
 */
using System.Collections.Generic;

namespace privaLia
{
	    public class CurrencyTable
	    {
		    /// <summary>
		    /// Arguments are name, id, code, symbol, factor, maxPrice, symbolInFront, separator and
		    /// an optional displaySymbol. For EUR, amounts are stored times 100 and the slider
		    /// maximum is 3 × 100 = 300.
		    /// </summary>
		    public static Currency EUR = new Currency("Euro", 1, "EUR", "€", 100, 3, false, ',');
		    public static Currency USD = new Currency("US-Dollar", 2, "USD", "$", 100, 3, true, '.');
		    public static Currency GBP = new Currency("Pound Sterling", 3, "GBP", "£", 100, 3, true, '.');
		    public static Currency BRL = new Currency("Brazilian Real", 4, "BRL", "R$", 100, 20, true, ',');
		    public static Currency CAD = new Currency("Canadian Dollar", 5, "CAD", "$", 100, 5, true, '.');
		    public static Currency THB = new Currency("Thai Baht", 6, "THB", "฿", 1, 100, false, '.', "THB");
		    public static Currency JPY = new Currency("Japanese Yen", 7, "JPY", "¥", 1, 400, true, '.');
		    public static Currency DKK = new Currency("Danish Krone", 8, "DKK", "kr", 100, 20, true, ',');
		    public static Currency CHF = new Currency("Swiss Franc", 9, "CHF", "CHF", 100, 3, true, ',');
		    public static Currency NOK = new Currency("Norwegian  Krone", 10, "NOK", "kr", 10, 30, true, ',');
		    public static Currency SEK = new Currency("Swedish   Krona", 11, "SEK", "kr", 10, 30, false, ',');
		    public static Currency AUD = new Currency("Australian Dollar", 12, "AUD", "$", 100, 5, true, '.');
		    public static Currency MXN = new Currency("Mexican Peso", 13, "MXN", "$", 10, 100, true, '.');
		    public static Currency RUB = new Currency("Russian Ruble", 14, "RUB", "₽", 1, 300, false, ',', "pyó");
		    public static Currency SGD = new Currency("Singapore Dollar ", 15, "SGD", "$", 100, 5, true, '.');
		    public static Currency CZK = new Currency("Czech Koruna", 16, "CZK", "Kč", 10, 100, false, ',');
		    public static Currency HKD = new Currency("Hong Kong Dollar", 17, "HKD", "$", 10, 30, true, '.');
		    public static Currency ILS = new Currency("Israeli New Shekel", 18, "ILS", "₪", 100, 10, true, '.', "ILS");
		    public static Currency TWD = new Currency("New Taiwan Dollar", 19, "TWD", "$", 10, 100, true, '.');
		    public static Currency NZD = new Currency("New Zealand Dollar", 20, "NZD", "$", 100, 5, true, '.');
		    public static Currency PLN = new Currency("Polish Zloty", 21, "PLN", "zl", 100, 15, false, ',');

		    public static List<Currency> getList()
		    {
			    // The order must match ids 1 to 21, because getById indexes this list with id - 1.
			    return new List<Currency>
			    {
				    EUR,
				    USD,
				    GBP,
				    BRL,
				    CAD,
				    THB,
				    JPY,
				    DKK,
				    CHF,
				    NOK,
				    SEK,
				    AUD,
				    MXN,
				    RUB,
				    SGD,
				    CZK,
				    HKD,
				    ILS,
				    TWD,
				    NZD,
				    PLN
			    };
		    }

		    /// <summary>
		    /// Returns one label per entry in getList order, each built by Currency.ListString.
		    /// </summary>
		    public static List<string> getStringList()
		    {
			    var strings = new List<string>();
			    foreach (var cur in getList())
			    {
				    strings.Add(cur.ListString());
			    }
			    return strings;
		    }

		    public static Currency getById(int id)
		    {
			    var currencies = getList();
			    // Out-of-range ids, including 0 and negatives, return the first entry. Id 7 reads
			    // index 6, which is JPY.
			    if (id >= 1 && id <= currencies.Count)
			    {
				    return currencies[id - 1];
			    }
			    return currencies[0]; // Default to EUR
		    }

		    public static Currency getByCurrencyCode(string code)
		    {
			    if (string.IsNullOrEmpty(code)) return EUR;
			    
			    foreach (var currency in getList())
			    {
				    // The comparison is exact and case-sensitive, so "eur" matches nothing and
				    // falls back to EUR, the same as a null, empty or unknown code.
				    if (currency.currencyCode.Equals(code))
				    {
					    return currency;
				    }
			    }
			    return EUR; // Default
		    }
	    }
}
