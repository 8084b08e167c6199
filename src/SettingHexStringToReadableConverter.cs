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

            string hex = System.Convert.ToString(values[2]);

            switch (command)
            {
                case 0:
                    Event eventTest = new Event(hex, false);
                    return eventTest.ToString();
                case 1:
                    DisplayText textTest = new DisplayText(hex, true, true, false);
                    return textTest.ToString();
                case 2:
                    switch (subCommand)
                    {
                        case SETTINGS_SUBSETCOMMAND0:
                            Settings0 test0 = new Settings0(hex, false);
                            return test0.ToString();
                        case SETTINGS_SUBSETCOMMAND1:
                            Settings1 test1 = new Settings1(hex, false);
                            return test1.ToString();
                        case SETTINGS_SUBSETCOMMAND2:
                            Settings2 test2 = new Settings2(hex, false);
                            return test2.ToString();
                    }
                    return "";
                case 3:
                    SafetySettings test3 = new SafetySettings(hex, false);
                    return test3.ToString();
                case 5:
                    SwitchStatus test5 = new SwitchStatus(hex, false);
                    return test5.ToString();
                case 6:
                    MoneyTimeValue test6 = new MoneyTimeValue(hex, false);
                    return test6.ToString();
                case 7:
                    GameParamsA test7 = new GameParamsA(hex, false);
                    return test7.ToString();
                case 8:
                    GameParamsB test8 = new GameParamsB(hex, false);
                    return test8.ToString();
                case 9:
                    SubGameParams test9 = new SubGameParams(hex, false);
                    return test9.ToString();
                case 10:
                    DotDisp test10 = new DotDisp(hex, false);
                    return test10.ToString();
                case 11:
                    DisplayText textTest11 = new DisplayText(hex, true, false, false);
                    return textTest11.ToString();
                case 12:
                    CustomSymbol test12 = new CustomSymbol(0, hex, false);
                    return test12.ToString();
            }

            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
