using System;
using System.IO;
using privaLia.Export;
using privaLia.Global;
using privaLia.Utils;
using Xunit;

namespace privaLia.Tests
{
    public class GlobalSettingsTests
    {
        [Fact]
        public void DefaultsSavedAndLoadedAreEqual()
        {
            string folder = FolderHelper.SOFTWARESETTINGS_FOLDER;
            FolderHelper.SOFTWARESETTINGS_FOLDER = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                GlobalSettings settings = GlobalSettingsDefault.getDefaultSettings();
                settings.AddTableSettingsElement(new TableSettingElement(4711, false, null));
                settings.AddTableSettingsElement(new TableSettingElement(123456789, true, "sounds/standard.spk"));
                settings.terminalFreePlaySettings.Add(new TerminalFreePlaySetting { bookedAmount = 500, freePlays = 3, currency = CurrencyTable.CHF });
                settings.remotePasswords.Add(new Property("4711", "geheim"));

                Assert.True(GlobalSettingsImportExport.Save(settings));
                GlobalSettings loaded = GlobalSettingsImportExport.Load();

                GlobalSettingsImportExport io = new GlobalSettingsImportExport();
                Assert.Equal(io.ExportToJson(settings), io.ExportToJson(loaded));
                Assert.Equal("sounds/standard.spk", loaded.getTableSettings(123456789).soundPackageName);
                Assert.Equal("FF8000", loaded.remoteColorItems[6].colorHex);
                Assert.Equal("geheim", loaded.GetRemotePasswordByFirmwareId(4711));
                Assert.Equal("EUR", CurrencyTable.EUR.currencyCode);
            }
            finally
            {
                if (Directory.Exists(FolderHelper.SOFTWARESETTINGS_FOLDER))
                    Directory.Delete(FolderHelper.SOFTWARESETTINGS_FOLDER, true);
                FolderHelper.SOFTWARESETTINGS_FOLDER = folder;
            }
        }
    }
}
