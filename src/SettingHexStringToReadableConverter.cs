/*
 * Multi-binding converter that turns a settings record into readable text. values[0] is the
 * command number, values[1] the sub-command and values[2] the hex payload. The command selects
 * which settings type parses the payload, and that type's ToString supplies the text. Missing,
 * empty or non-numeric command fields and unknown commands all produce an empty string, and the
 * conversion works one way only.
 */
using privaLia.Settings;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace privaLia
{
    class SettingHexStringToReadableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            const int SETTINGS_SUBSETCOMMAND0 = 0;
            const int SETTINGS_SUBSETCOMMAND1 = 1;
            const int SETTINGS_SUBSETCOMMAND2 = 2;

            if (values == null)
            {
                return "";
            }
            // All three values are required; with fewer, no text is produced.
            if (values.Count() < 3)
            {
                return "";
            }

            if ((string)values[0] == "" || (string)values[1] == "")
            {
                return "";
            }

            int command = 0;
            if (!Int32.TryParse(System.Convert.ToString(values[0]), out command))
            {
                return "";
            }

            int subCommand = 0;
            if (!Int32.TryParse(System.Convert.ToString(values[1]), out subCommand))
            {
                return "";
            }

            // The payload is passed on as text, and the selected type does the parsing.
            string hex = System.Convert.ToString(values[2]);

            switch (command)
            {
                case 0:
                    return new Event(hex, false).ToString();
                case 1:
                    return new DisplayText(hex, true, true, false).ToString();
                // Only command 2 reads the sub-command, choosing Settings0, Settings1 or
                // Settings2. Any other sub-command gives an empty string.
                case 2:
                    switch (subCommand)
                    {
                        case SETTINGS_SUBSETCOMMAND0:
                            return new Settings0(hex, false).ToString();
                        case SETTINGS_SUBSETCOMMAND1:
                            return new Settings1(hex, false).ToString();
                        case SETTINGS_SUBSETCOMMAND2:
                            return new Settings2(hex, false).ToString();
                    }
                    return "";
                // Command 4 has no case and falls through to the empty string at the end.
                case 3:
                    return new SafetySettings(hex, false).ToString();
                case 5:
                    return new SwitchStatus(hex, false).ToString();
                case 6:
                    return new MoneyTimeValue(hex, false).ToString();
                case 7:
                    return new GameParamsA(hex, false).ToString();
                case 8:
                    return new GameParamsB(hex, false).ToString();
                case 9:
                    return new SubGameParams(hex, false).ToString();
                // Commands 1 and 11 both build a DisplayText and differ only in its third
                // argument.
                case 10:
                    return new DotDisp(hex, false).ToString();
                case 11:
                    return new DisplayText(hex, true, false, false).ToString();
                case 12:
                    return new CustomSymbol(0, hex, false).ToString();
            }

            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must not write back to their sources.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
