/*
 * Tests saving, loading and JSON import of GlobalSettings through GlobalSettingsImportExport. The
 * constructor swaps a fresh temp folder into the static FolderHelper.SOFTWARESETTINGS_FOLDER, and
 * Dispose deletes it and restores the old value. Save and Load therefore work in that folder only.
 * Whole settings objects are compared through their ExportToJson output, which covers every
 * exported field at once. The list helpers on GlobalSettings are exercised alongside: table
 * settings by id, remote passwords by firmware id, and the monitor selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using privaLia.Export;
using privaLia.Global;
using privaLia.Utils;
using Xunit;

namespace privaLia.Tests
{
    public class GlobalSettingsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the folder in use
        /// before it is replaced.
        /// </summary>
        private readonly string folder = FolderHelper.SOFTWARESETTINGS_FOLDER;
        private readonly GlobalSettingsImportExport io = new GlobalSettingsImportExport();

        public GlobalSettingsTests()
        {
            // A GUID-named folder is not created here. DefaultsSavedAndLoadedAreEqual never
            // creates it, so Save has to create it for the Assert.True to hold.
            FolderHelper.SOFTWARESETTINGS_FOLDER = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            // The folder exists only if a test wrote into it.
            if (Directory.Exists(FolderHelper.SOFTWARESETTINGS_FOLDER))
                Directory.Delete(FolderHelper.SOFTWARESETTINGS_FOLDER, true);
            FolderHelper.SOFTWARESETTINGS_FOLDER = folder;
        }

        [Fact]
        public void DefaultsSavedAndLoadedAreEqual()
        {
            GlobalSettings settings = GlobalSettingsDefault.getDefaultSettings();
            settings.AddTableSettingsElement(new TableSettingElement(4711, false, null));
            settings.AddTableSettingsElement(new TableSettingElement(123456789, true, "sounds/standard.spk"));
            settings.terminalFreePlaySettings.Add(new TerminalFreePlaySetting { bookedAmount = 500, freePlays = 3, currency = CurrencyTable.CHF });
            settings.remotePasswords.Add(new Property("4711", "geheim"));
            settings.monitorTableSelection.AddValue("4711");

            Assert.True(GlobalSettingsImportExport.Save(settings));
            GlobalSettings loaded = GlobalSettingsImportExport.Load();

            // Equal exports could both be missing data, so the counts below confirm that the lists
            // came back. The 10 remote colour items come from the defaults, since the test adds
            // none.
            Assert.Equal(io.ExportToJson(settings), io.ExportToJson(loaded));
            Assert.Equal(2, loaded.tableSettingElements.Count);
            Assert.Equal(10, loaded.remoteColorItems.Count);
            // The password was added under the string key "4711" and is found again by the integer
            // firmware id 4711.
            Assert.Equal("geheim", loaded.GetRemotePasswordByFirmwareId(4711));
            Assert.True(loaded.monitorTableSelection.ContainsValue("4711"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("{ \"paymentType\": ")]
        public void MissingOrBrokenFileGivesDefaults(string content)
        {
            // null means no settings file at all. The other case writes a truncated JSON document.
            // Both must load as exactly the defaults.
            if (content != null)
            {
                Directory.CreateDirectory(FolderHelper.SOFTWARESETTINGS_FOLDER);
                File.WriteAllText(GlobalSettingsImportExport.SettingsFile, content);
            }

            Assert.Equal(io.ExportToJson(GlobalSettingsDefault.getDefaultSettings()), io.ExportToJson(GlobalSettingsImportExport.Load()));
        }

        [Fact]
        public void ImportViaJsonSetsOnlyTheGivenKeys()
        {
            GlobalSettings current = GlobalSettingsDefault.getDefaultSettings();
            current.AddTableSettingsElement(new TableSettingElement(1, true, "a.spk"));
            current.terminalFreePlaySettings.Add(new TerminalFreePlaySetting { bookedAmount = 200, freePlays = 1 });
            List<string> changed = new List<string>();
            current.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The lists in the JSON replace the current ones: table 1 and the 200 free-play entry
            // are absent from the expected result. The securityToken given here is not set on
            // expected, so it must not appear in the export afterwards. soundHelloMin: null sets
            // that key to null.
            io.ImportViaJson("{ \"securityToken\": \"abc\", \"paymentType\": \"card\", \"monitorGraphicsQuality\": \"reduced\", \"soundHelloMin\": null,"
                + " \"tableSettingElements\": [ { \"tableId\": 9, \"isLocal\": false } ],"
                + " \"terminalFreePlaySettings\": [ { \"bookedAmount\": 100, \"freePlays\": 2, \"currency\": { \"currencyCode\": \"USD\", \"factor\": 100 } } ] }", current);

            GlobalSettings expected = GlobalSettingsDefault.getDefaultSettings();
            expected.paymentType = "card";
            expected.monitorGraphicsQuality = "reduced";
            expected.soundHelloMin = null;
            expected.AddTableSettingsElement(new TableSettingElement(9, false, null));
            expected.terminalFreePlaySettings.Add(new TerminalFreePlaySetting { bookedAmount = 100, freePlays = 2, currency = new Currency { currencyCode = "USD", factor = 100 } });
            Assert.Equal(io.ExportToJson(expected), io.ExportToJson(current));
            // The import raises PropertyChanged, and this checks at least the
            // monitorGraphicsQuality key.
            Assert.Contains("monitorGraphicsQuality", changed);
            // After importing a USD currency object, the shared EUR table entry still has the code
            // EUR.
            Assert.Equal("EUR", CurrencyTable.EUR.currencyCode);
        }

        [Theory]
        [InlineData(123456789, "b.spk")]
        [InlineData(555, null)]
        public void TableSettingsById(int tableId, string soundPackageName)
        {
            GlobalSettings settings = GlobalSettingsDefault.getDefaultSettings();
            settings.AddTableSettingsElement(new TableSettingElement(4711, false, "a.spk"));
            settings.AddTableSettingsElement(new TableSettingElement(123456789, true, "b.spk"));

            // An unknown id, 555 here, gives null, so the ?. yields null as the expected package
            // name.
            Assert.Equal(soundPackageName, settings.getTableSettings(tableId)?.soundPackageName);
            // Removing one id leaves the other entry, 4711, in place.
            settings.RemoveTableSettingsElementById(123456789);
            Assert.Null(settings.getTableSettings(123456789));
            Assert.NotNull(settings.getTableSettings(4711));
        }
    }
}
