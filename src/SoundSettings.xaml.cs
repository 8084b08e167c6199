/*
 * Lets the user switch sounds, set volumes and pick a sound package per table, with the window
 * bound to the global settings and every label translated for the chosen culture. The package list
 * comes from the package files plus a leading "-" entry, and each local and web table gets a combo
 * box. Once a combo has loaded, each selection is written to its table and to the stored table
 * settings at once, so the OK button only closes the window.
 */
using privaLia.Global;
using privaLia.Settings;
using privaLia.Sound;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace privaLia
{
    /// <summary>
    /// Sound on/off switches, volumes and the sound package of each table
    /// </summary>
    public partial class SoundSettings : Window
    {
        private TableCommander tblCommander;

        public SoundSettings(ref TableCommander tblCommander)
        {
            this.InitializeComponent();
            this.tblCommander = tblCommander;
            DataContext = tblCommander.globalSettings;

            var culture = tblCommander.globalSettings.langCulture;
            Title = Translator.Get("header.sound", culture);
            cbActivate.Content = Translator.Get("sound.activate", culture);
            cbWelcome.Content = Translator.Get("sound.welcome", culture);
            cbGameChange.Content = Translator.Get("sound.gamechange", culture);
            cbPay.Content = Translator.Get("sound.pay", culture);
            cbExplanations.Content = Translator.Get("sound.explanations", culture);
            cbBackground.Content = Translator.Get("sound.background", culture);
            cbAtmosphere.Content = Translator.Get("sound.atmosphere", culture);
            cbHello.Content = Translator.Get("sound.hello", culture);
            lbHelloMin.Content = Translator.Get("sound.min", culture);
            cbMp3Folder.Content = Translator.Get("sound.foldermusic", culture);
            lbVolume.Content = Translator.Get("soundsettings.volume", culture);
            lbVolumeBackground.Content = Translator.Get("soundsettings.background", culture);
            lbVolumeForeground.Content = Translator.Get("soundsettings.foreground", culture);
            lbTables.Content = Translator.Get("sound.assignprofiles", culture);

            // "-" plays no sounds at the table
            soundPackages = FileHelper.getSoundPackages() ?? new ObservableCollection<SoundPackage>();
            // Index 0 is where cbPackage_Loaded falls back to; this entry has no filePath, and
            // that is how a selection of it is recognised.
            soundPackages.Insert(0, new SoundPackage { name = "-" });
            // Local tables first, then web tables; the combo handlers cast each combo's Tag to the
            // SoccerTable it belongs to.
            icTables.ItemsSource = tblCommander.tables.Concat(tblCommander.webTables).ToList();
        }

        public ObservableCollection<SoundPackage> soundPackages { get; }

        private void cbPackage_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            var table = (SoccerTable)comboBox.Tag;
            // A table without a package compares null with null and so lands on "-"; a table whose
            // package file is no longer listed also falls back to "-".
            comboBox.SelectedItem = soundPackages.FirstOrDefault(p => p.filePath == table.soundPackage?.filePath) ?? soundPackages[0];
            // Subscribing only after SelectedItem is set keeps the initial selection from being
            // written back, and removing first prevents a second subscription when Loaded fires
            // again.
            comboBox.SelectionChanged -= cbPackage_SelectionChanged;
            comboBox.SelectionChanged += cbPackage_SelectionChanged;
        }

        private void cbPackage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var table = (SoccerTable)((ComboBox)sender).Tag;
            var package = (SoundPackage)((ComboBox)sender).SelectedItem;
            if (package == null)
            {
                return;
            }
            table.soundPackage = package.filePath == null ? null : package;
            // A null useMp3Folder counts as false, so the running background sound is stopped
            // unless music comes from the MP3 folder.
            if (!tblCommander.globalSettings.useMp3Folder.GetValueOrDefault())
            {
                tblCommander.soundPlayerHandler.StopBackgroundSound();
            }

            // the table keeps its package at the next start
            var tableSetting = tblCommander.globalSettings.getTableSettings(table.kickerNo);
            // For "-" the stored name is null; a table with no settings element yet gets a new
            // one, whose second argument is true for a table that is not a web table.
            if (tableSetting == null)
            {
                tblCommander.globalSettings.AddTableSettingsElement(new TableSettingElement(table.kickerNo, !table.isWebTable, package.filePath));
            }
            else
            {
                tableSetting.soundPackageName = package.filePath;
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
