/*
 * Holds one currency's display and scaling rules as a bindable object; CurrencyConverter divides
 * stored integer amounts by factor, so factor 100 means two fractional digits, and digits is the
 * base-10 logarithm of factor. Each property setter raises a change notification, and factor and
 * maxPrice also raise one for the derived maxSliderValue. The constructor and CopyFrom write the
 * backing fields directly, so they raise no notifications.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Windows.Controls;

namespace privaLia
{
	    public class Currency : Global.BasicNotifyPropertyChanged
	    {
		    private int _id = 0;
		    private string _name = "";
		    private string _currencyCode = "";
		    private string _currencySymbol = "";
		    private string _displaySymbol = "";
		    private double _factor = 1;
		    private int _maxPrice = 0;
		    private bool _symbolInFront = false;
		    private char _separator = ',';

		    public int id
		    {
			    get { return _id; }
			    set { _id = value; NotifyPropertyChanged(); }
		    }

		    public string name
		    {
			    get { return _name; }
			    set { _name = value; NotifyPropertyChanged(); }
		    }

		    public string currencyCode
		    {
			    get { return _currencyCode; }
			    set { _currencyCode = value; NotifyPropertyChanged(); }
		    }

		    public string currencySymbol
		    {
			    get { return _currencySymbol; }
			    set { _currencySymbol = value; NotifyPropertyChanged(); }
		    }

		    public string displaySymbol
		    {
			    // An empty display symbol falls back to currencySymbol: EUR shows "€", while THB
			    // shows its explicit "THB".
			    get { return _displaySymbol == "" ? _currencySymbol : _displaySymbol; }
			    set { _displaySymbol = value; NotifyPropertyChanged(); }
		    }

		    public double factor
		    {
			    get { return _factor; }
			    set 
			    { 
				    _factor = value;
				    NotifyPropertyChanged();
				    NotifyPropertyChanged(nameof(maxSliderValue));
			    }
		    }

		    public int digits
		    {
			    // Rounds log10(factor) to the nearest integer: factor 100 gives 2, factor 10 gives
			    // 1, and factor 1 gives 0.
			    get { return Convert.ToInt32(Math.Log10(_factor)); }
			    set 
			    { 
				    // Writing digits replaces factor with 10^digits, so digits = 2 sets factor
				    // 100.
				    _factor = Math.Pow(10, value);
				    NotifyPropertyChanged();
			    }
		    }

		    public int maxPrice
		    {
			    get { return _maxPrice; }
			    set 
			    { 
				    _maxPrice = value;
				    NotifyPropertyChanged();
				    NotifyPropertyChanged(nameof(maxSliderValue));
			    }
		    }

		    public int maxSliderValue
		    {
			    // Upper slider bound in scaled units is maxPrice times factor, so EUR with
			    // maxPrice 3 and factor 100 gives 300.
			    get { return Convert.ToInt32(_maxPrice * factor); }
		    }

		    public bool symbolInFront
		    {
			    get { return _symbolInFront; }
			    set { _symbolInFront = value; NotifyPropertyChanged(); }
		    }

		    public char separator
		    {
			    get { return _separator; }
			    set { _separator = value; NotifyPropertyChanged(); }
		    }

		    /// <summary>
		    /// Arguments are stored as given. displaySymbol defaults to empty, so its getter falls
		    /// back to currencySymbol.
		    /// </summary>
		    public Currency(
			    string name, 
			    int id,
			    string currencyCode,
			    string currencySymbol, 
			    double factor, 
			    int maxPrice, 
			    bool symbolInFront, 
			    char separator, 
			    string displaySymbol = "")
		    {
			    this._name = name;
			    this._id = id;
			    this._currencyCode = currencyCode;
			    this._currencySymbol = currencySymbol;
			    this._factor = factor;
			    this._maxPrice = maxPrice;
			    this._separator = separator;
			    this._displaySymbol = displaySymbol;
			    this._symbolInFront = symbolInFront;
		    }

		    public Currency()
		    {
		    }

		    public void CopyFrom(Currency currency)
		    {
			    // A null source is ignored and this instance keeps its values.
			    if (currency == null) return;
			    
			    this._name = currency.name;
			    this._id = currency.id;
			    this._currencyCode = currency.currencyCode;
			    this._currencySymbol = currency.currencySymbol;
			    this._factor = currency.factor;
			    this._maxPrice = currency.maxPrice;
			    this._separator = currency.separator;
			    // Reads through the displaySymbol getter, so a source with an empty display symbol
			    // has its currencySymbol copied into _displaySymbol here.
			    this._displaySymbol = currency.displaySymbol;
			    this._symbolInFront = currency.symbolInFront;
		    }

		    /// <summary>
		    /// Builds a short label such as "1: Euro, EUR, €", which CurrencyTable.getStringList
		    /// uses.
		    /// </summary>
		    public string ListString()
		    {
			    var builder = new StringBuilder("");
			    builder.Append(id);
			    builder.Append(": ");
			    builder.Append(name);
			    builder.Append(", ");
			    builder.Append(currencyCode);
			    builder.Append(", ");
			    builder.Append(currencySymbol);
			    return builder.ToString();
		    }

		    /// <summary>
		    /// Lists all fields plus the derived digits, with displaySymbol shown after its
		    /// fallback.
		    /// </summary>
		    public override string ToString()
		    {
			    var builder = new StringBuilder("Currency[");
			    builder.Append("id:");builder.Append(id);
			    builder.Append(", name:");builder.Append(name);
			    builder.Append(", currencyCode:");builder.Append(currencyCode);
			    builder.Append(", currencySymbol:");builder.Append(currencySymbol);
			    builder.Append(", displaySymbol:");builder.Append(displaySymbol);
			    builder.Append(", factor:");builder.Append(factor);
			    builder.Append(", digits:");builder.Append(digits);
			    builder.Append(", symbolInFront:");builder.Append(symbolInFront);
			    builder.Append(", separator:");builder.Append(separator);
			    builder.Append("]");
			    return builder.ToString();
		    }
	    }
}
