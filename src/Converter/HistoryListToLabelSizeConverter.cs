/*
 * One-way WPF converter that shortens a history text to its first lines and turns null into an
 * empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace privaLia.Converter
{
    /// <summary>
    /// Kürzt die Historie (eine Zeile je Spiel) auf die im Parameter angegebene Anzahl Zeilen
    /// </summary>
    public class HistoryListToLabelSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            // Empty lines are dropped before counting. With parameter 3, the text "a\n\nb\nc\nd"
            // gives "a", "b" and "c" joined by the platform newline.
            string[] lines = ((string)value).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(Environment.NewLine, lines.Take(System.Convert.ToInt32(parameter)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
