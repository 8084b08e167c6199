using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace privaLia.Converter
{
    /// <summary>
    /// Wandelt einen bool in eine Schriftfarbe. Parameter: "RRGGBB-RRGGBB[-RRGGBB...]".
    /// true = erste Farbe, false = die übrigen Farben, abwechselnd jede Sekunde
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] colors = ((string)parameter).Split('-');
            int index = 0;
            if (!(value is bool isTrue && isTrue) && colors.Length > 1)
            {
                index = 1 + DateTime.Now.Second % (colors.Length - 1);
            }
            return new SolidColorBrush(HexToColorConverter.convertToColor(colors[index]));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
