using privaLia.Global;
using System;
using System.Windows.Data;

namespace privaLia
{
    /// <summary>
    /// Konvertiert einen Slider-Wert in einen string
    /// hat dieser den wert 0, wird der parameter als text zurückgegeben bzw. "-", falls parameter keine Länge hat
    /// </summary>
    public class SliderValueConverter : IValueConverter
    {
        /// <summary>
        /// Positive values come back as int unchanged. Zero, negative and null give the translated
        /// parameter, or "-" when no parameter is set. Any other non-null value must be a boxed
        /// int.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string getTextValue = parameter == null ? "" : (string)parameter;
            if (value == null)
            {
                value = 0;
            }
            int val = (int)value;
            if (val > 0)
            {
                return val;
            }
            if (getTextValue.Equals(""))
            {
                return "-";
            }
            return Translator.Get(getTextValue);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Anything that is not a boxed int, such as the "-" placeholder, becomes 0.
                return (int)value;
            }
            catch
            {
                return 0;
            }
        }
    }
}
