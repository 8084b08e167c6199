/*
 * Converts a table's settings into a Profile and back. ToProfile writes the kicker number and
 * settings0 to settings2 as single values, and each setting array as a list property with one hex
 * string per element in index order. FromProfile reads the same properties back by position
 * through FromProperty, TakeSymbol and Values. Every write goes through Take, which reads a value
 * into its element only when the value is non-empty and differs from what the element currently
 * builds. FromProfile never reads kickerNo or settings0, so a profile cannot change those.
 */
using privaLia.Export;
using System.Collections.Generic;

namespace privaLia.Settings
{
    /// <summary>
    /// A table's settings as a profile file: one line per record type, the records as the table sends them
    /// </summary>
    public class SoccerTableToProfileMapper
    {
        public static Profile ToProfile(SoccerTable table)
        {
            // The profile is named after the table, so table 7 gives "kicker7".
            Profile profile = new Profile("kicker" + table.kickerNo);
            profile.addProperty("kickerNo", table.kickerNo);
            profile.addProperty("settings0", table.settings0.BuildSettingString());
            profile.addProperty("settings1", table.settings1.BuildSettingString());
            profile.addProperty("settings2", table.settings2.BuildSettingString());
            profile.addProperty(ToProperty("events", table.eventArray));
            profile.addProperty(ToProperty("switchStatus", table.switchStatusArray.switchStatusList));
            profile.addProperty(ToProperty("moneyTimes", table.moneyTimeArray));
            profile.addProperty(ToProperty("gameParamsA", table.gameParamsAArray));
            profile.addProperty(ToProperty("gameParamsB", table.gameParamsBArray));
            profile.addProperty(ToProperty("subGameParams", table.subGameParamsArray));
            profile.addProperty(ToProperty("dotDisps", table.dotDispArray));
            profile.addProperty(ToProperty("texts", table.displayTextArray.displayTexts));
            profile.addProperty(ToProperty("replacerTexts", table.displayReplacerTextArray.displayTexts));
            // The custom symbols are flattened into one list: each user symbol's symbols in order
            // first, then hansSymbols. FromProfile walks the same order with one running index, so
            // changing the order here breaks the round trip.
            List<CustomSymbol> customSymbols = new List<CustomSymbol>();
            foreach (UserSymbol userSymbol in table.userSymbols.AsList())
            {
                customSymbols.AddRange(userSymbol.customSymbols);
            }
            customSymbols.AddRange(table.hansSymbols.AsList());
            profile.addProperty(ToProperty("customSymbols", customSymbols.ToArray()));
            return profile;
        }

        /// <summary>
        /// Take the profile's settings into the table; records that differ are marked to be written to the table.
        /// Settings0 (table number, counters, lock) and the cashless credit stay the table's own.
        /// </summary>
        public static void FromProfile(Profile profile, SoccerTable table)
        {
            // settings1 is read from the profile only if the profile's string differs from the one
            // the table builds now, so an unchanged record is not read again.
            Take(profile.getPropertyValue("settings1", ""), table.settings1.BuildSettingString(), hex => table.settings1.ReadSettingString(hex, true));
            // The cashless credit is saved before settings2 is read and written back afterwards,
            // so the profile's value never replaces the table's. transferMoney is then cleared
            // whatever the profile held.
            int moneyCashless = table.settings2.moneyCashless;
            Take(profile.getPropertyValue("settings2", ""), table.settings2.BuildSettingString(), hex => table.settings2.ReadSettingString(hex, true));
            table.settings2.moneyCashless = moneyCashless;
            table.settings2.setting.transferMoney = false;
            FromProperty(profile, "events", table.eventArray);
            // Values returns null when the profile has no switchStatus property. The loop then
            // does nothing, and it stops at the shorter of the profile list and the table array,
            // so elements past either end stay as they are.
            List<string> switchStatus = Values(profile, "switchStatus");
            for (int i = 0; switchStatus != null && i < switchStatus.Count && i < table.switchStatusArray.Size(); i++)
            {
                SwitchStatus element = table.switchStatusArray.GetElement(i);
                Take(switchStatus[i], element.BuildSettingString(), hex => element.ReadSettingString(hex, true));
            }
            FromProperty(profile, "moneyTimes", table.moneyTimeArray);
            FromProperty(profile, "gameParamsA", table.gameParamsAArray);
            FromProperty(profile, "gameParamsB", table.gameParamsBArray);
            FromProperty(profile, "subGameParams", table.subGameParamsArray);
            FromProperty(profile, "dotDisps", table.dotDispArray);
            FromProperty(profile, "texts", table.displayTextArray);
            FromProperty(profile, "replacerTexts", table.displayReplacerTextArray);
            List<string> symbols = Values(profile, "customSymbols");
            // n keeps counting across both loops, so hansSymbols continue at the index after the
            // last user-symbol symbol, the same position ToProfile gave them.
            int n = 0;
            foreach (UserSymbol userSymbol in table.userSymbols.AsList())
            {
                foreach (CustomSymbol customSymbol in userSymbol.customSymbols)
                {
                    TakeSymbol(symbols, n++, customSymbol);
                }
            }
            foreach (CustomSymbol customSymbol in table.hansSymbols.AsList())
            {
                TakeSymbol(symbols, n++, customSymbol);
            }
        }

        /// <summary>
        /// An empty hex string is stored as null. Take skips both null and empty values, so such an
        /// element is left unchanged when the profile is read back.
        /// </summary>
        private static Property ToProperty(string name, IEnumerable<ISetting> settings)
        {
            List<string> values = new List<string>();
            foreach (ISetting setting in settings)
            {
                string hex = setting.BuildSettingString();
                values.Add(hex.Equals("") ? null : hex); // an empty first value would be lost in the file
            }
            return new Property(name, values);
        }

        /// <summary>
        /// The array's elements are copied into a list in index order so that the IEnumerable
        /// overload can build the property.
        /// </summary>
        private static Property ToProperty<T>(string name, SettingArray<T> array) where T : class, IReadableSetting, new()
        {
            List<ISetting> settings = new List<ISetting>();
            for (int i = 0; i < array.Size(); i++)
            {
                settings.Add(array.GetElement(i));
            }
            return ToProperty(name, settings);
        }

        private static void FromProperty<T>(Profile profile, string name, SettingArray<T> array) where T : class, IReadableSetting, new()
        {
            List<string> values = Values(profile, name);
            for (int i = 0; values != null && i < values.Count && i < array.Size(); i++)
            {
                T element = array.GetElement(i);
                Take(values[i], element.BuildSettingString(), hex => element.ReadSettingString(hex, true));
            }
        }

        /// <summary>
        /// Display texts need their own overload because they are read with the three-argument
        /// ReadSettingString; otherwise this works like the generic FromProperty.
        /// </summary>
        private static void FromProperty(Profile profile, string name, DisplayTextArray array)
        {
            List<string> values = Values(profile, name);
            for (int i = 0; values != null && i < values.Count && i < array.Size(); i++)
            {
                DisplayText element = array.GetElement(i);
                Take(values[i], element.BuildSettingString(), hex => element.ReadSettingString(hex, true, true));
            }
        }

        /// <summary>
        /// If the profile holds fewer symbols than the table, or none, the symbols past the end
        /// keep their current pixels.
        /// </summary>
        private static void TakeSymbol(List<string> symbols, int index, CustomSymbol customSymbol)
        {
            if (symbols != null && index < symbols.Count)
            {
                Take(symbols[index], customSymbol.BuildSettingString(), hex => customSymbol.ReadPixelString(hex, true));
            }
        }

        /// <summary>
        /// Returns null for a missing property, and every caller checks for null before indexing.
        /// </summary>
        private static List<string> Values(Profile profile, string name)
        {
            Property property = profile.getProperty(name);
            return property == null ? null : property.propValues;
        }

        /// <summary>
        /// With hex null or "", or hex equal to current, nothing is read. For example, "0A" against
        /// current "0B" calls read("0A").
        /// </summary>
        private static void Take(string hex, string current, System.Action<string> read)
        {
            if (!string.IsNullOrEmpty(hex) && !hex.Equals(current))
            {
                read(hex);
            }
        }
    }
}
