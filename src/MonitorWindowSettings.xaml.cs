/*
 * Settings window for the monitor display: changes to graphics quality, skin and table selection
 * are written straight into tblCommander.globalSettings, and the start button opens one or more
 * monitor windows. The selection in both table lists is stored as a Property on every selection
 * change. It is restored by the Loaded handlers from the selection captured in the constructor.
 * btStart_Click turns the selection into at most four table ids. It opens a single-table window
 * for one id, a multi-table window for several, or a multi-table window plus a single window when
 * none is selected. StartWithSavedSelection replays the restore and the start without user input.
 */
using privaLia.Export;
using privaLia.Global;
using privaLia.Monitor;
using privaLia.Settings;
using privaLia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;

namespace privaLia
{
    /// <summary>
    /// Interaktionslogik für MonitorWindowSettings.xaml
    /// </summary>
    public partial class MonitorWindowSettings : Window
    {
        private TableCommander tblCommander;
        private ObservableCollection<MonitorPackage> _monitorPackages;
        /// <summary>
        /// Captured in the constructor. The selection handlers assign a new Property to
        /// globalSettings.monitorTableSelection, so this field keeps the earlier selection that the
        /// Loaded handlers restore.
        /// </summary>
        private Property savedTableSelection;

        public MonitorWindowSettings(ref TableCommander tblCommander)
        {
            this.InitializeComponent();
            this.tblCommander = tblCommander;
            savedTableSelection = tblCommander.globalSettings.monitorTableSelection;
            DataContext = tblCommander;

            cbShowGameModePrompt.Content = Translator.Get("monitorsettings_showgamemodeprompt",tblCommander.globalSettings.langCulture);
            lbGraphicsQuality.Content = Translator.Get("monitorsettings_graphicsquality",tblCommander.globalSettings.langCulture);
            rbGraphicsReduced.Content = Translator.Get("monitorsettings_graphics_reduced",tblCommander.globalSettings.langCulture);
            rbGraphicsStandard.Content = Translator.Get("monitorsettings_graphics_standard",tblCommander.globalSettings.langCulture);
            rbGraphicsMaximum.Content = Translator.Get("monitorsettings_graphics_maximum",tblCommander.globalSettings.langCulture);
            // Any value other than "reduced" or "maximum", null included, falls to the default
            // branch and checks the standard button.
            switch (tblCommander.globalSettings.monitorGraphicsQuality)
            {
                case "reduced":
                    rbGraphicsReduced.IsChecked = true;
                    break;
                case "maximum":
                    rbGraphicsMaximum.IsChecked = true;
                    break;
                default:
                    rbGraphicsStandard.IsChecked = true;
                    break;
            }

            //Tablelistbox
            lbTables.DataContext = tblCommander;

            // online tables
            lbOnlineTables.DataContext = tblCommander;

            //hyperLink
            hyperLink.NavigateUri = new Uri(Translator.Get("monitorsettings.link"));

            if (tblCommander.isAdminLoggedIn)
            {
                //show admin parts
                lbIdleScreen.Visibility = Visibility.Visible;
                tbIdleScreen.Visibility = Visibility.Visible;
                btManualSettings.Visibility = Visibility.Visible;
            }

            if (tblCommander.isDevLoggedIn)
            {
                btSetLogoWidth.Visibility = Visibility.Visible;
            }

            populateSkinListBox();
        }

        /// <summary>
        /// Shared handler for the three quality buttons that maps the sender back to the stored
        /// string; a sender that is none of them leaves the setting unchanged.
        /// </summary>
        private void GraphicsQuality_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.RadioButton rb = sender as System.Windows.Controls.RadioButton;
            if (rb == rbGraphicsReduced)
            {
                tblCommander.globalSettings.monitorGraphicsQuality = "reduced";
            }
            else if (rb == rbGraphicsStandard)
            {
                tblCommander.globalSettings.monitorGraphicsQuality = "standard";
            }
            else if (rb == rbGraphicsMaximum)
            {
                tblCommander.globalSettings.monitorGraphicsQuality = "maximum";
            }
        }

        /// <summary>
        /// Rereads the packages from disk on every call, which is how the refresh button picks up
        /// new skins; a missing folder shows a note and continues with an empty list.
        /// </summary>
        private void populateSkinListBox()
        {
            _monitorPackages = FileHelper.getMonitorPackages();
            if (_monitorPackages == null)
            {
                Translator.ShowNote("foldermissing", "screens");
                _monitorPackages = new ObservableCollection<MonitorPackage>();
            }

            //add dummy (this has to be the first entry)
            _monitorPackages.Insert(0, new MonitorPackage("-"));
            //set data into listview
            lbSkins.ItemsSource = _monitorPackages;
            // Tracks whether the saved skin matched a package, so the fallback below runs only
            // when none did.
            bool selectionSet = false;
            //select chosen skin
            foreach (MonitorPackage item in _monitorPackages)
            {
                // Compares the saved skin path with each package's filePath after null-checking
                // both; the first match is selected and ends the loop.
                if (tblCommander.globalSettings.monitorSkin != null && item.filePath != null && tblCommander.globalSettings.monitorSkin.Equals(item.filePath))
                {
                    lbSkins.SelectedItem = item;
                    selectionSet = true;
                    break;
                }
            }

            // When there is no match or no saved skin, the "-" entry at index 0 is selected, and
            // btStart_Click replaces it with the default package.
            if (!selectionSet)
                lbSkins.SelectedItem = _monitorPackages[0];
        }

        private void btStart_Click(object sender, RoutedEventArgs e)
        {
            MonitorPackage chosenSkin = new MonitorPackage();

            // An empty selection or the "-" placeholder falls back to MonitorPackageDefault; any
            // other selected package is used as it is.
            if (lbSkins.SelectedIndex != -1 && lbSkins.SelectedItem != null && !((MonitorPackage)lbSkins.SelectedItem).name.Equals("-"))
                chosenSkin = ((MonitorPackage)lbSkins.SelectedItem);
            else
                chosenSkin = MonitorPackageDefault.getDefaultMonitorPackage();


            // Local tables are taken before online ones, and ids stop being added at four. For
            // example, three local and two online selections give the three local ids plus the
            // first online id.
            List<int> selectedTableIds = new List<int>();
            foreach (TableListboxElement table in lbTables.SelectedItems)
            {
                if (selectedTableIds.Count < 4)
                    selectedTableIds.Add(table.tableId);
            }
            foreach (TableListboxElement online_table in lbOnlineTables.SelectedItems)
            {
                if (selectedTableIds.Count < 4)
                {
                    // Only online tables that fit within the limit and are found by firmware id
                    // get webUpdating set; this happens before the existence check further down.
                    SoccerTable onlineSoccerTable = tblCommander.GetTableByFirmwareId(online_table.tableId);
                    if (onlineSoccerTable != null)
                        onlineSoccerTable.webUpdating = true;
                    selectedTableIds.Add(online_table.tableId);
                }
            }
            // With several ids, a single id without a table cancels the whole start with a note,
            // and no window opens.
            if (selectedTableIds.Count > 1)
            {
                //are they existing
                foreach (int tableId in selectedTableIds)
                {
                    if (tblCommander.GetTableByFirmwareId(tableId) == null)
                    {
                        Translator.ShowNote("chosentablenotexisting");
                        return;
                    }
                }

                //start
                MonitorWindowMultiple monitorSystemMultiple = new MonitorWindowMultiple(chosenSkin, selectedTableIds, ref tblCommander);
                monitorSystemMultiple.Show();
            }
            else if (selectedTableIds.Count == 1)
            {
                // A lone id is checked the same way and shows the same note when no table has that
                // firmware id.
                if (tblCommander.GetTableByFirmwareId(selectedTableIds[0]) != null)
                {
                    MonitorWindowSingle monitorSystemSingle = new MonitorWindowSingle(chosenSkin, selectedTableIds[0], ref tblCommander);
                    monitorSystemSingle.Show();
                }
                else
                    Translator.ShowNote("chosentablenotexisting");
            }
            else
            {
                // With no table selected, the multi-table window receives an empty id list and the
                // single window receives -1 as its table id, and both are shown.
                MonitorWindowMultiple monitorSystemMatrix = new MonitorWindowMultiple(chosenSkin, new List<int>(), ref tblCommander);
                monitorSystemMatrix.Show();

                MonitorWindowSingle monitorSystemInfo = new MonitorWindowSingle(chosenSkin, -1, ref tblCommander);
                monitorSystemInfo.Show();
            }
        }

        /// <summary>
        /// Starts the monitor as the Start button does, with the skin and table selection saved in the settings
        /// </summary>
        public void StartWithSavedSelection()
        {
            // Both Loaded handlers ignore their arguments, so null is passed. They have to run
            // first so that the two lists hold the saved selection that btStart_Click reads.
            lbTables_Loaded(null, null);
            lbOnlineTables_Loaded(null, null);
            btStart_Click(null, null);
        }

        private void btOnlineTable_Click(object sender, RoutedEventArgs e)
        {
            WebTables WebTablesDialog = new WebTables(ref tblCommander);
            WebTablesDialog.ShowDialog();
        }

        /// <summary>
        /// Double-clicking clears the whole list, so the user can get back to an empty selection,
        /// which btStart_Click treats as the no-table case.
        /// </summary>
        private void lbTables_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            lbTables.UnselectAll();
        }

        private void lbOnlineTables_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            lbOnlineTables.UnselectAll();
        }

        private void lbSkins_SelChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (lbSkins.SelectedItem != null)
            {
                // Stores the selected package's filePath as the saved skin; a cleared selection
                // stores null.
                this.tblCommander.globalSettings.monitorSkin = ((MonitorPackage)lbSkins.SelectedItem).filePath;
            }
            else
            {
                this.tblCommander.globalSettings.monitorSkin = null;
            }
        }

        private void btOnlineScore_Click(object sender, RoutedEventArgs e)
        {
            // The URL comes from the clicked button's Tag, so each button carries its own target.
            Process.Start((string)((System.Windows.Controls.Button)sender).Tag);
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The URI is handed to the shell, and the event is marked handled to stop further
            // routing.
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        private void btOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenMonitorPackageFolder();
        }

        private void btRefreshSkinList_Click(object sender, RoutedEventArgs e)
        {
            populateSkinListBox();
        }

        private void lbOnlineTables_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Does the same as lbTables_SelectionChanged: it stores the combined selection of both
            // lists and then updates the three checkboxes.
            this.tblCommander.globalSettings.monitorTableSelection = getTableSelectionProperty();
            SetCbSwitchSidesEnabled();
            SetCbShowGameTimeEnabled();
            SetCbShowIdlePictureEnabled();
        }

        private void SetCbSwitchSidesEnabled()
        {
            // Switching sides is offered only while at most one table is selected across both
            // lists.
            if (lbOnlineTables.SelectedItems.Count + lbTables.SelectedItems.Count > 1)
            {
                cbSwitchSides.IsEnabled = false;
            }
            else
            {
                cbSwitchSides.IsEnabled = true;
            }
        }

        private void SetCbShowGameTimeEnabled()
        {
            // Game time needs no online table and at most one local table. For example, one online
            // table alone disables it, while one local table keeps it enabled.
            if (lbOnlineTables.SelectedItems.Count == 0 && lbTables.SelectedItems.Count <= 1)
            {
                cbShowGameTime.IsEnabled = true;
            }
            else
            {
                cbShowGameTime.IsEnabled = false;
            }
        }

        private void SetCbShowIdlePictureEnabled()
        {
            // Same rule as for switching sides: more than one selected table in total disables the
            // idle picture.
            if (lbOnlineTables.SelectedItems.Count + lbTables.SelectedItems.Count > 1)
            {
                cbIdlePicture.IsEnabled = false;
            }
            else
            {
                cbIdlePicture.IsEnabled = true;
            }
        }

        private void lbTables_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.tblCommander.globalSettings.monitorTableSelection = getTableSelectionProperty();
            SetCbSwitchSidesEnabled();
            SetCbShowGameTimeEnabled();
            SetCbShowIdlePictureEnabled();
        }

        private Property getTableSelectionProperty()
        {
            // Builds a new Property on each call that holds every selected id as a string, local
            // ids first, so the saved selection always mirrors both lists.
            Property result = new Property("monitor-tableSelection");
            foreach (TableListboxElement table in lbTables.SelectedItems)
            {
                result.AddValue(Convert.ToString(table.tableId));
            }
            foreach (TableListboxElement table_online in lbOnlineTables.SelectedItems)
            {
                result.AddValue(Convert.ToString(table_online.tableId));
            }
            return result;
        }

        private void lbTables_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (TableListboxElement item in lbTables.Items)
            {
                // Ids are compared as strings, which matches how getTableSelectionProperty stores
                // them.
                if (savedTableSelection.ContainsValue(Convert.ToString(item.tableId)))
                {
                    lbTables.SelectedItems.Add(item);
                }
            }
        }

        private void lbOnlineTables_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (TableListboxElement item in lbOnlineTables.Items)
            {
                if (savedTableSelection.ContainsValue(Convert.ToString(item.tableId)))
                {
                    lbOnlineTables.SelectedItems.Add(item);
                }
            }
        }

        private void btSetLogoWidth_Click(object sender, RoutedEventArgs e)
        {
            // The current width is passed to ShowInput as its preset text; a result of "ERROR" or
            // one that is not an integer leaves the setting unchanged.
            string result = Translator.ShowInput("idlelogowidth", 3, "", tblCommander.globalSettings.monitorIdleVideoLogoWidth.Value.ToString());
            int wert;
            bool nummer = int.TryParse(result, out wert);
            if (!result.Equals("ERROR") && nummer)
            {
                tblCommander.globalSettings.monitorIdleVideoLogoWidth = wert;
            }
        }

        private void btManualSettings_Click(object sender, RoutedEventArgs e)
        {
            // Opened with Show rather than ShowDialog, so the settings window stays usable while
            // the dialog is open.
            ManualSettings dlg = new ManualSettings(ref this.tblCommander);
            dlg.Show();
        }
    }



}
