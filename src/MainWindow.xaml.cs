/*
 * Main window of the table tool. It polls the USB connections every two seconds, reads the
 * connected tables in the background and passes each menu or button action to the shared
 * TableCommander, which is also the window's data context. Hardware work such as reading, saving,
 * exporting and firmware updates goes through RunTableJob, which runs one job at a time on a pool
 * thread and then returns to the UI thread. While a job is pending, its counter stops the poll
 * timer from starting another read. After each read, AfterRead requests global settings once per
 * kicker number and, on the first read only, may start the monitor.
 */
using log4net;
using Microsoft.Win32;
using privaLia.AppTournament;
using privaLia.Export;
using privaLia.Global;
using privaLia.IncomeReport;
using privaLia.Settings;
using privaLia.Sound;
using privaLia.Tournament;
using privaLia.Utils;
using privaLia.WebServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace privaLia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The logger is registered under the App type, so entries from this window appear under
        /// that logger's name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        /// <summary>
        /// Dialogs opened here receive this commander by ref, and the window binds to it through
        /// its DataContext.
        /// </summary>
        public TableCommander tblCommander;
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so the tick handler, the start of RunTableJob
        /// and the job follow-ups all touch reading and firstRead from that one thread.
        /// </summary>
        private DispatcherTimer usbTimer = new DispatcherTimer();
        private int reading = 0; // table jobs started and not yet done; they run one after another
        /// <summary>
        /// Held for the whole of a job, so a save or firmware update started during a read waits
        /// until the read has finished.
        /// </summary>
        private readonly object tableJobLock = new object();
        /// <summary>
        /// Stays true until AfterRead has handled the first completed read, and until then every
        /// tick reads the tables.
        /// </summary>
        private bool firstRead = true;
        /// <summary>
        /// Makes the tournament resume check run at most once per window.
        /// </summary>
        private bool tournamentChecked = false;
        /// <summary>
        /// Holds the kicker numbers whose global settings have already been requested; HashSet.Add
        /// returns false for a repeat, which limits each number to one request.
        /// </summary>
        private HashSet<int> globalSettingsFetched = new HashSet<int>();

        public MainWindow(GlobalSettings globalSettings)
        {
            InitializeComponent();
            tblCommander = new TableCommander(globalSettings);
            tblCommander.mainWindow = this;
            tblCommander.moneyTimePanel = moneyTimePanel;
            DataContext = tblCommander;
            // The load panel binds to the loadValues object itself rather than to the commander,
            // so it has to be rebound when that object is replaced (see miReset_Click).
            spLoad.DataContext = tblCommander.loadValues;

            usbTimer.Interval = TimeSpan.FromSeconds(2);
            usbTimer.Tick += UsbTimer_Tick;
            usbTimer.Start();
            // Runs a first poll at once instead of waiting two seconds for the first tick.
            UsbTimer_Tick(null, null);
        }

        // ################
        // ## USB
        // ################

        private void UsbTimer_Tick(object sender, EventArgs e)
        {
            // Skips the poll while any table job is still pending or while loadValues.loadLock is
            // set.
            if (reading > 0 || tblCommander.loadValues.loadLock)
                return;

            // a running tournament is resumed once the connected tables' game values have been read
            if (!firstRead && !tournamentChecked && tblCommander.tables
                .Where(t => t.connectionStat == SoccerTable.CONNECTION_STAT.CONNECTED).All(t => !t.gameValues.firstRead))
            {
                // All returns true on an empty sequence, so with no connected table the check runs
                // on the first tick after the first read. The flag is set first so later ticks
                // never repeat the check.
                tournamentChecked = true;
                new TournamentErrorStarter(tblCommander).CheckForTournamentErrors();
            }

            // Both USB device lists are refreshed on the shared connection before ImportTables,
            // and the count taken before the import shows whether the number of tables changed.
            tblCommander.usbKicker.RefreshList(tblCommander.usbCon);
            tblCommander.usbBoot.RefreshList(tblCommander.usbCon);
            int count = tblCommander.tables.Count;
            tblCommander.ImportTables();
            // After the first read, a tick ends here without reading when the table count is
            // unchanged and no table is connected. For example, with 2 tables before and after and
            // neither connected, nothing is read.
            if (!firstRead && count == tblCommander.tables.Count
                && !tblCommander.tables.Any(t => t.connectionStat == SoccerTable.CONNECTION_STAT.CONNECTED))
                return;

            // AfterRead follows on the UI thread, and reading stays above zero until then, so
            // ticks in between return early.
            RunTableJob(() => tblCommander.ReadTables(), AfterRead);
        }

        /// <summary>
        /// Follow-up to each read, run on the UI thread once the read job has ended.
        /// </summary>
        private void AfterRead()
        {
            // Loops over a copy of the table list.
            foreach (SoccerTable table in tblCommander.tables.ToList())
            {
                // Kicker number 0 is skipped. Any other number is recorded before its fetch
                // starts, so later reads don't request it again whatever the outcome.
                if (table.kickerNo > 0 && globalSettingsFetched.Add(table.kickerNo))
                {
                    // The lambda captures this int rather than the table, so it uses the number as
                    // it was at this point.
                    int firmwareId = table.kickerNo;
                    // Fire-and-forget on the thread pool; AfterRead does not wait for it.
                    Task.Run(() => GlobalSettingsWebService.GetAndApplyGlobalSettings(firmwareId, tblCommander.globalSettings,
                        tblCommander.globalSettings.webTimeout, tblCommander.globalSettings.logTime));
                }
            }
            if (firstRead)
            {
                // Clearing it here also enables the tournament check and the no-change skip in
                // UsbTimer_Tick.
                firstRead = false;
                // With automaticMonitorStart the monitor starts once after startup, and
                // monitorFastStart chooses between a direct start and the settings window.
                if (tblCommander.globalSettings.automaticMonitorStart)
                    StartMonitor(tblCommander.globalSettings.monitorFastStart);
            }
        }

        /// <summary>
        /// Runs a USB job off the UI thread, then the given follow-up on it
        /// </summary>
        private void RunTableJob(Action job, Action done = null)
        {
            // Incremented on the caller's thread, which is the UI thread for every caller here,
            // before the task starts, so the next tick already sees the pending job.
            reading++;
            Task.Run(() =>
            {
                // Only one job holds the lock at a time, so jobs started close together run one
                // after another.
                lock (tableJobLock)
                {
                    try
                    {
                        job();
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and swallowed, so the follow-up still runs and
                        // reading is still decremented.
                        log.Error("Fehler bei der Tischverbindung", ex);
                    }
                }
            }).ContinueWith(t => Dispatcher.BeginInvoke((Action)(() =>
            {
                // BeginInvoke moves this back to the UI thread after the job has ended, whether it
                // succeeded or threw. A null done is skipped.
                reading--;
                done?.Invoke();
            })));
        }

        /// <summary>
        /// Returns the selected table, or shows the no-table note and returns null; every caller
        /// stops on null.
        /// </summary>
        private SoccerTable GetTableOrNote()
        {
            SoccerTable table = tblCommander.GetSelectedTable();
            if (table == null)
                Translator.ShowNote("notableconnection");
            return table;
        }

        // ################
        // ## Table
        // ################

        private void spSettings_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Any edit in the settings panel marks the selected table's interface as changed.
            SetInterfaceChanged();
            SettingInterface settingInterface = spSettings.DataContext as SettingInterface;
            // Only edits from tbGameParamNo go further, and only when the panel's context is a
            // SettingInterface.
            if (e.TargetObject == tbGameParamNo && settingInterface != null)
                settingInterface.UpdateGameParamNo((byte)settingInterface.gameParamNo); // show the goals of the chosen game mode
        }

        private void moneyTimePanel_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SetInterfaceChanged();
        }

        private void moneyTimePanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old boxes are removed first. New boxes are built only when the new context is a
            // SettingInterface whose list has a panel, so a null context leaves the panel empty.
            moneyTimePanel.Children.Clear();
            SettingInterface settingInterface = e.NewValue as SettingInterface;
            if (settingInterface != null && settingInterface.moneyTimeContextList.hasPanel)
                settingInterface.moneyTimeContextList.ShowBoxes();
        }

        /// <summary>
        /// Does nothing when no table is selected.
        /// </summary>
        private void SetInterfaceChanged()
        {
            SoccerTable table = tblCommander.GetSelectedTable();
            if (table != null)
                table.settingInterface.isChanged = true;
        }

        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected table and a confirmation; the save then runs as a table job with no
            // follow-up.
            if (GetTableOrNote() != null && Translator.ShowConfirmation("confirmsave"))
                RunTableJob(() => tblCommander.SaveTable());
        }

        private void miReRead_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() != null)
                RunTableJob(() => tblCommander.ReReadTable());
        }

        private void miCopy_Click(object sender, RoutedEventArgs e)
        {
            tblCommander.Copy();
        }

        private void miPaste_Click(object sender, RoutedEventArgs e)
        {
            // Paste asks only for confirmation; it doesn't check here for a selected table.
            if (Translator.ShowConfirmation("pastetablesettings"))
                tblCommander.Paste();
        }

        private void miExport_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Translator.Get("importexport.settingspackages") + " (*.hhh)|*.hhh";
            // The suggested file name is the table name passed through makeValidFilename.
            dlg.FileName = ProfileImportExport.makeValidFilename(table.kickerNameString);
            // The export runs only after OK, and as a table job, so it waits for any read in
            // progress.
            if (dlg.ShowDialog() == true)
                RunTableJob(() => tblCommander.ExportToFile(dlg.FileName));
        }

        private void miImport_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() == null)
                return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Translator.Get("header.settingsimport");
            dlg.Filter = Translator.Get("importexport.settingspackages") + " (*.hhh)|*.hhh|" + Translator.Get("importexport.allfiles") + " (*.*)|*.*";
            if (dlg.ShowDialog() != true)
                return;
            // A null profile stops the import and shows the corrupt-file note. The import itself
            // runs on the UI thread, not as a table job.
            Profile profile = ProfileImportExport.importFile(dlg.FileName);
            if (profile == null)
            {
                Translator.ShowNote("filecorrupt");
                return;
            }
            tblCommander.ImportFromFile(profile);
        }

        private void btLogin_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() == null)
                return;
            // The level comes from the text box and must parse as an integer before any login is
            // attempted.
            if (!int.TryParse(tbLevel.Text, out int level))
            {
                Translator.ShowNote("isnotnumeric");
                return;
            }
            tblCommander.Login(level, pbPassword.Password);
            // Both role flags are recomputed from the commander after each login attempt.
            tblCommander.isDevLoggedIn = TableCommanderUtils.IsDevLoggedIn(tblCommander);
            tblCommander.isAdminLoggedIn = TableCommanderUtils.IsAdminLoggedIn(tblCommander);
            // The password box is cleared whatever the outcome.
            pbPassword.Clear();
        }

        private void btChangePassword_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() == null)
                return;
            if (!int.TryParse(tbLevel.Text, out int level))
            {
                Translator.ShowNote("isnotnumeric");
                return;
            }
            // Both new-password entries must match before ChangePW is called, and the three boxes
            // are cleared only after the call.
            if (pbPasswordNew.Password != pbPasswordNew2.Password)
            {
                Translator.ShowNote("passwordsnotequal");
                return;
            }
            tblCommander.ChangePW(level, pbPassword.Password, pbPasswordNew.Password);
            pbPassword.Clear();
            pbPasswordNew.Clear();
            pbPasswordNew2.Clear();
        }

        private void miSyncTime_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() != null)
                tblCommander.SynchronizeTime();
        }

        private void miTransferMoney_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() != null)
                tblCommander.TransferMoney();
        }

        private void miReset_Click(object sender, RoutedEventArgs e)
        {
            if (GetTableOrNote() != null && Translator.ShowConfirmation("areusure"))
            {
                tblCommander.Reset();
                // The panel is rebound after the reset so it shows the commander's current
                // loadValues object.
                spLoad.DataContext = tblCommander.loadValues;
            }
        }

        private void miMoneyStatistics_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null && tblCommander.SendMoneyStatistics(table))
                Translator.ShowNote("financedatasent");
        }

        private void miIncomeReport_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            IncomeReportElement element = new IncomeReportElement
            {
                kickerID = table.kickerNo,
                firmwareId = table.firmwareProp.id.ToString(),
                dateTime = DateTime.Now,
                moneyCash = table.settings0.moneySumCash,
                moneyCashless = table.settings0.moneySumCashless,
                moneyCreditCash = table.settings0.moneyCurCash,
                moneyCreditCashless = table.settings0.moneyCurCashless,
                gamesTotal = table.settings0.gamesTotal,
                gamesSinceReset = table.settings0.gamesSum
            };
            // The key is generated from the finished element, so it must come after every field is
            // set.
            element.key = IncomeReportKeyGenerator.GenerateKey(element);
            Translator.ShowBox(table.kickerNameString, element.key);
        }

        private void miFirmware_Click(object sender, RoutedEventArgs e)
        {
            FirmwareImport dlg = new FirmwareImport(ref tblCommander);
            if (dlg.ShowDialog() == true)
            {
                // The firmware data chosen in the dialog is handed to the boot connection before
                // the update job starts.
                tblCommander.usbBoot.ProgramString = dlg.dataList;
                RunTableJob(() => tblCommander.FirmwareUpdate());
            }
        }

        private void miHistoryCsv_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            try
            {
                // The export's return value goes into the success note. Any exception is logged
                // and shown as an error note instead.
                Translator.ShowNote("gamehistory.exportsuccess", ExcelExport.ExportToCSV(table.gameValues.gameStatisticsList));
            }
            catch (Exception ex)
            {
                log.Error("Export der Spielhistorie fehlgeschlagen", ex);
                Translator.ShowNote("gamehistory.exporterror");
            }
        }

        private void miHistoryExcel_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null)
                ExcelExport.ExportToExcel(table.gameValues.gameStatisticsList);
        }

        private void miSignEditor_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            // One editor opens per user symbol, numbered from 1 in its title. Closing a dialog
            // without OK stops the loop, and symbols already saved stay saved.
            for (byte i = 0; i < table.userSymbols.Size(); i++)
            {
                UserSymbol userSymbol = table.userSymbols.GetElement(i);
                SignEditor dlg = new SignEditor(Translator.Get("header.signeditor") + " " + (i + 1), userSymbol);
                if (dlg.ShowDialog() != true)
                    break;
                // Each custom symbol of an edited user symbol is saved as TYPE_CUSTOMSIGN under
                // its own number. When GetUserSymbol returns false, nothing is sent.
                if (dlg.GetUserSymbol(userSymbol))
                {
                    foreach (CustomSymbol customSymbol in userSymbol.customSymbols)
                        tblCommander.SaveSetting(table, USBCommand.TYPE.TYPE_CUSTOMSIGN, customSymbol.number, customSymbol);
                }
            }
        }

        private void miAppTournament_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null)
            {
                // The commander's flag chooses between deactivation and activation; it is flipped
                // afterwards, and then the global settings are saved.
                if (tblCommander.isAppTournamentActivated)
                    AppTournamentGame.DeactivateTournament(table, tblCommander);
                else
                    AppTournamentGame.ActivateTournament(table, tblCommander);
                tblCommander.isAppTournamentActivated = !tblCommander.isAppTournamentActivated;
                GlobalSettingsImportExport.Save(tblCommander.globalSettings);
            }
        }

        private void btColorA_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null)
                PickColor(table, table.settingInterface.basicColor);
        }

        private void btColorB_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null)
                PickColor(table, table.settingInterface.secondColor);
        }

        private void PickColor(SoccerTable table, UserControls.ColorSelectContext color)
        {
            // The dialog opens at the current color as converted by SetToHSV. After it closes, the
            // color is read back from resultColor and the table is marked changed.
            ColorPicker dlg = new ColorPicker(color.SetToHSV());
            dlg.ShowDialog();
            color.GetFromHSV(dlg.resultColor);
            table.settingInterface.isChanged = true;
        }

        // ################
        // ## Windows
        // ################

        private void miGeneralSettings_Click(object sender, RoutedEventArgs e)
        {
            new GeneralSettings(ref tblCommander).ShowDialog();
            // The dialog is modal, so the global settings are saved only after it has closed.
            GlobalSettingsImportExport.Save(tblCommander.globalSettings);
        }

        private void miMonitor_Click(object sender, RoutedEventArgs e)
        {
            StartMonitor(false);
        }

        /// <summary>
        /// Opens the monitor settings, or with fastStart starts the monitor straight away with the saved skin and tables
        /// </summary>
        private void StartMonitor(bool fastStart)
        {
            // The settings window is always created. With fastStart it starts the monitor from the
            // saved selection and is closed without being shown, so no save-on-close handler is
            // attached.
            MonitorWindowSettings window = new MonitorWindowSettings(ref tblCommander);
            if (fastStart)
            {
                window.StartWithSavedSelection();
                window.Close();
                return;
            }
            // The window is non-modal and saves the global settings when it closes.
            window.Closed += (s, a) => GlobalSettingsImportExport.Save(tblCommander.globalSettings);
            window.Show();
        }

        private void miSoundSettings_Click(object sender, RoutedEventArgs e)
        {
            SoundSettings window = new SoundSettings(ref tblCommander);
            // Saves the global settings once this non-modal window closes.
            window.Closed += (s, a) => GlobalSettingsImportExport.Save(tblCommander.globalSettings);
            window.Show();
        }

        private void miSoundFastSwitch_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table != null)
                new SoundPackageFastSwitch(table, ref tblCommander).Show();
        }

        private void miTournament_Click(object sender, RoutedEventArgs e)
        {
            // A running tournament opens its monitor; otherwise the start window opens.
            if (tblCommander.hasTournament)
                new TournamentMonitor(tblCommander).Show();
            else
                new TournamentStart(ref tblCommander).Show();
        }

        // ################
        // ## Web
        // ################

        private void miErrorReport_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            // A result of "ERROR" from ShowInput ends the action without sending.
            string report = Translator.ShowInput("errorreport.user", 1000);
            if (report.Equals("ERROR"))
                return;
            // Sends on the UI thread with the configured web timeout, and the note reports whether
            // it was sent.
            if (new ErrorReportWebService().SendReport(table, report, tblCommander.globalSettings.webTimeout, tblCommander.globalSettings.logTime))
                Translator.ShowNote("errorreport.sent");
            else
                Translator.ShowNote("errorreport.notsent");
        }

        private void miDataContribution_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            int timeout = tblCommander.globalSettings.webTimeout;
            bool logTime = tblCommander.globalSettings.logTime;
            // These are two separate posts, each with its own note, and the second runs whatever
            // the first returned.
            Translator.ShowNote(GameDetailsWebService.PostGameDetails(table.kickerNo, timeout, logTime) ? "datacontribution.sent" : "datacontribution.limit");
            Translator.ShowNote(GameDetailsWebService.PostSoftwareUsage(table.kickerNo, timeout, logTime) ? "softwareuse.sent" : "softwareuse.notsent");
        }

        private void miLevel2Key_Click(object sender, RoutedEventArgs e)
        {
            SoccerTable table = GetTableOrNote();
            if (table == null)
                return;
            // An existing password file for this kicker is overwritten only after confirmation.
            if (FolderHelper.Level2SecurityPasswordStore.HasPasswordFile(table.kickerNo) && !Translator.ShowConfirmation("areusure"))
                return;
            string key = Level2SecurityKeyGenerator.Generate();
            FolderHelper.Level2SecurityPasswordStore.Save(table.kickerNo, key);
            // The note shows the active text or the error text, depending on whether the store
            // reports a loaded password for the kicker after the save. The new key is shown in
            // both cases.
            Translator.ShowBox(Translator.Get("level2key"), Translator.Get(FolderHelper.Level2SecurityPasswordStore.HasLoadedPassword(table.kickerNo)
                ? "level2key_active" : "level2key_error") + Environment.NewLine + key);
        }

        private void miAppFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenAppFolder();
        }

        private void miSoundFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenSoundPackageFolder();
        }

        private void miHistoryFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenHistoryFolder();
        }

        private void miLogFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenLogFolder();
        }

        private void miRecoverFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderHelper.OpenRecoverFolder();
        }

        private void miAbout_Click(object sender, RoutedEventArgs e)
        {
            new WelcomeWindow(true, false).ShowDialog();
        }
    }
}
