/*
 * Manages the USB-connected tables and the tables mirrored from a live-match web service, keeping
 * both in observable collections for the UI. ImportTables matches the lists reported by usbKicker
 * and usbBoot against tables. ReadTable pulls every setting block through getSettingString, and
 * SaveTable and SaveSetting push changed blocks back through updateSetting. A System.Timers timer
 * polls game values for each local table, plays sounds and writes back settings2 and the
 * player-name texts. Every fifth tick it starts a background web pass that handles statistics,
 * live match, remote control, the user and app-tournament interfaces, and the web tables. The
 * shared loadValues.loadLock flag makes the timer and the API methods stand aside during long USB
 * work, and each table's busy flag keeps the polling loops off that table while it is being
 * written or read.
 */
using privaLia.AppTournament;
using privaLia.CashlessPayment;
using privaLia.Converter;
using privaLia.Export;
using privaLia.LiveMatch;
using privaLia.MoneyStatistics;
using privaLia.RemoteControl;
using privaLia.Recover;
using privaLia.Settings;
using privaLia.Sound;
using privaLia.Sperrung;
using privaLia.Tournament;
using privaLia.UserWebInterface;
using privaLia.Utils;
using privaLia.WebServices;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace privaLia.Global {
    /// <summary>
    /// Properties raise change notifications by name through NotifyPropertyChanged for UI binding.
    /// The timer handler and the web pass run on thread-pool threads, not on the UI thread.
    /// </summary>
    public class TableCommander : BasicNotifyPropertyChanged

    {

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A web pass starts when webupdatingCount has reached 4, and the ticks that see 0, 1, 2
        /// and 3 only increment it. A pass therefore runs on every fifth main tick, for example
        /// every 5 seconds with a 1000 ms timer interval.
        /// </summary>
        public const int TIMER_LOOPS = 4;
        /// <summary>
        /// Upper bound on web-update tasks running at once, enforced with Interlocked on
        /// _webUpdateRunningCount in UpdateTimerEvent.
        /// </summary>
        public const int MAX_WEBTHREADS = 15;
        public int webupdatingCount;

        private GlobalSettings _globalSettings = new GlobalSettings();
        private USBCon _usbCon = new USBCon();
        private USBKicker _usbKicker = new USBKicker();
        private USBBoot _usbBoot = new USBBoot();
        private ObservableCollection<SoccerTable> _tables = new ObservableCollection<SoccerTable>();
        private ObservableCollection<SoccerTable> _webTables = new ObservableCollection<SoccerTable>();
        /// <summary>
        /// Money increases per kickerNo that are still being collected before they are matched
        /// against the terminal free-play settings. Only the timer handler touches this dictionary,
        /// while it holds timeCheck.
        /// </summary>
        private Dictionary<int, PendingTerminalFreeGamePayment> _pendingTerminalFreeGamePayments = new Dictionary<int, PendingTerminalFreeGamePayment>();
        private System.Timers.Timer _updateTimer;
        private SoundPlayerHandler _soundPlayerHandler;
        private TournamentGame _tournament;
        private bool _hasSelectedTable;
        private Panel _moneyTimePanel;
        private Window _mainWindow;
        private bool _multiTableSounds;
        private bool _isDevLoggedIn;
        private bool _isAdminLoggedIn;
        private bool _isAppTournamentActivated = false;
        private CashlessPaymentCommander cpCommander;
        /// <summary>
        /// Guards the automatic and manual statistics sends, so uniqueRequestId and the per-table
        /// game counts change together.
        /// </summary>
        private readonly object _moneyStatisticsLock = new object();
        /// <summary>
        /// gamesTotal of the last successfully sent statistics element per kickerNo. A missing
        /// entry reads as 0, so a table's first games count as new.
        /// </summary>
        private readonly Dictionary<int, int> _lastMoneyStatisticsGameCountByTable = new Dictionary<int, int>();
        private readonly object _remoteUpdatingLock = new object();
        /// <summary>
        /// Counts eligible web passes per kickerNo between remote-control polls. Guarded by
        /// _remoteUpdatingLock, together with _remotePollInProgress.
        /// </summary>
        private readonly Dictionary<int, int> _remoteUpdateCounterByTable = new Dictionary<int, int>();
        /// <summary>
        /// kickerNos whose remote-control poll is running. This stops two concurrent web passes
        /// from polling the same table.
        /// </summary>
        private readonly HashSet<int> _remotePollInProgress = new HashSet<int>();
        /// <summary>
        /// Number of web-update tasks started and not yet finished.
        /// </summary>
        private int _webUpdateRunningCount;

        /// <summary>
        /// Shared progress-bar state. Its loadLock flag is set for the duration of long USB
        /// operations, and the timer and the API methods return early while it is set.
        /// </summary>
        public LoadValues loadValues = new LoadValues();

        /// <summary>
        /// -1 means nothing is selected. The selectedIndex setter keeps hasSelectedTable in step
        /// with it.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _isEmpty = true;

        /// <summary>
        /// Holds a snapshot of one table's settings between Copy and Paste. hasContent tells Paste
        /// whether anything was copied.
        /// </summary>
        private SettingInterface _clipboard = new SettingInterface();

        /// <summary>
        /// Taken with Monitor.TryEnter in UpdateTimerEvent, so a tick that arrives while the
        /// previous one is still running is dropped instead of queued.
        /// </summary>
        private object timeCheck = new object();
        private object webTimeCheck = new object();

        private DateTime deathCounterResetDate = new DateTime(2000, 1, 1);

        private LiveMatchWebService _liveMatchWebService = new LiveMatchWebService();
        public MoneyStatisticsWebService moneyStatisticsWebService = new MoneyStatisticsWebService();
        private UserWebService _userWebService = new UserWebService();
        private AppTournWebService _appTournWebService = new AppTournWebService();

        /// <summary>
        /// The order of steps matters. PopulateSoundPackages creates soundPlayerHandler, which is
        /// needed by the welcome sound and by AddWebTable during PopulateWebTables. The timer is
        /// started last, so no tick sees a half-built commander. timerInterval is read through
        /// Nullable.Value, which throws if it is unset.
        /// </summary>
        public TableCommander(GlobalSettings settings) {
            globalSettings = settings;

            PopulateSoundPackages();

            // A null setting counts as switched off.
            if (globalSettings.soundWelcomeActivate != null) {
                if (globalSettings.soundWelcomeActivate.Value) {
                    soundPlayerHandler.PlayWelcomeSound();
                }
            }

            // Makes one blocking live-match request for each table setting that is not local.
            PopulateWebTables();

            cpCommander = new CashlessPaymentCommander(this);

            // AutoReset keeps the timer firing at a fixed interval whether or not the previous
            // tick has finished. Overlap is handled inside UpdateTimerEvent.
            _updateTimer = new System.Timers.Timer(globalSettings.timerInterval.Value);
            _updateTimer.Elapsed += UpdateTimerEvent;
            _updateTimer.AutoReset = true;
            _updateTimer.Enabled = true;
        }

        ~TableCommander() {
            _updateTimer.Stop();
            _updateTimer.Dispose();
        }

        /// <summary>
        /// Prevents further ticks; a tick or web pass already running is not interrupted.
        /// </summary>
        public void StopTimer() {
            _updateTimer.Stop();
        }

        public ObservableCollection<SoccerTable> tables { get => _tables; set { _tables = value; NotifyPropertyChanged("tables"); } }

        public ObservableCollection<SoccerTable> webTables { get => _webTables; set { _webTables = value; NotifyPropertyChanged("webTables"); } }

        public USBCon usbCon { get => _usbCon; set => _usbCon = value; }

        public USBKicker usbKicker { get => _usbKicker; set => _usbKicker = value; }

        public USBBoot usbBoot { get => _usbBoot; set => _usbBoot = value; }

        public GlobalSettings globalSettings { get => _globalSettings; set => _globalSettings = value; }

        /// <summary>
        /// Raises "tables" and "webTables" instead of its own name, so bindings on the two
        /// collections are re-evaluated when the sound handler is replaced.
        /// </summary>
        public SoundPlayerHandler soundPlayerHandler { 
            get => _soundPlayerHandler; 
            set { _soundPlayerHandler = value;
                NotifyPropertyChanged("tables");
                NotifyPropertyChanged("webTables");
            }
        }

        public TournamentGame tournament { get => _tournament; set => _tournament = value; }

        /// <summary>
        /// Derived from tournament, whose setter raises no notification, so bindings on this
        /// property are not refreshed automatically.
        /// </summary>
        public bool hasTournament { 
            get
            {
                return _tournament != null;
            }
        }

        public Panel moneyTimePanel { get => _moneyTimePanel; set => _moneyTimePanel = value; }

        public Window mainWindow { get => _mainWindow; set => _mainWindow = value; }

        public SettingInterface clipboard { 
            get => _clipboard;
            set {
                _clipboard = value;
                NotifyPropertyChanged("clipboard");
            }
        }

        public LiveMatchWebService liveMatchWebservice
        {
            get => _liveMatchWebService;
        }

        public bool isEmpty {
            get => _isEmpty;
            set {
                _isEmpty = value;
                NotifyPropertyChanged("isEmpty");
            }
        }

        public bool hasSelectedTable {
            get => _hasSelectedTable;
            set {
                _hasSelectedTable = value;
                NotifyPropertyChanged("hasSelectedTable");
            }
        }

        /// <summary>
        /// Only a real change does anything. Any negative index clears hasSelectedTable, and 0 or
        /// more sets it. For example, setting -1 after 2 makes hasSelectedTable false.
        /// </summary>
        public int selectedIndex {
            get => _selectedIndex;
            set {
                if (_selectedIndex != value) {
                    _selectedIndex = value;
                    hasSelectedTable = _selectedIndex >= 0 ? true : false;
                    NotifyPropertyChanged("selectedIndex");
                }
            }
        }

        public bool isDevLoggedIn { get => _isDevLoggedIn;
            set {
                _isDevLoggedIn = value;
                NotifyPropertyChanged("isDevLoggedIn");
            }
        }

        public bool isAdminLoggedIn
        {
            get => _isAdminLoggedIn;
            set
            {
                _isAdminLoggedIn = value;
                NotifyPropertyChanged("isAdminLoggedIn");
            }
        }

        public bool isAppTournamentActivated
        {
            get => _isAppTournamentActivated;
            set
            {
                _isAppTournamentActivated = value;
                NotifyPropertyChanged("isAppTournamentActivated");
            }
        }

        /// <summary>
        /// Writes every block of the selected table to the device in a fixed order. updateSetting
        /// skips unchanged blocks but still advances the bar once per call, so loadbarValMax
        /// (HexStringCount) must equal the number of calls below plus the safety step. loadLock
        /// holds the timer off, and busy keeps the web pass off this table.
        /// </summary>
        public void SaveTable() {
            SoccerTable updateTable = GetSelectedTable();
            if (updateTable == null)
                return;

            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;

                // Copies pending edits from the settings UI into the table's blocks first, so the
                // loops below see them as changed.
                if (updateTable.settingInterface.isChanged) {
                    updateTable.settingInterface.WriteToTable(ref updateTable);
                    log.Info("Einstellungen wurden geändert: " + updateTable.ToString());
                }

                loadValues.loadbarValMax = updateTable.HexStringCount();
                loadValues.loadMsg = updateTable.kickerNameString + " speichern...";
                int kid = updateTable.kickerNo;
                updateTable.busy = true;
                try {
                    for (byte i = 0; i < updateTable.eventArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_EVENT, i, updateTable.eventArray.GetElement(i), ref loadValues);

                    updateSetting(kid, USBCommand.TYPE.TYPE_SETTINGS, 0, updateTable.settings0, ref loadValues);
                    updateSetting(kid, USBCommand.TYPE.TYPE_SETTINGS, 1, updateTable.settings1, ref loadValues);
                    updateSetting(kid, USBCommand.TYPE.TYPE_SETTINGS, 2, updateTable.settings2, ref loadValues);
                    // The safety block is not written here. It is still counted in HexStringCount
                    // (ReadTable reads it at this point), so the bar is advanced by hand to stay
                    // aligned.
                    loadValues.IncValue(); //skip safety

                    for (byte i = 0; i < updateTable.switchStatusArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_SWITCH, i, updateTable.switchStatusArray.GetElement(i), ref loadValues);

                    for (byte i = 0; i < updateTable.moneyTimeArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_MONEYTIME, i, updateTable.moneyTimeArray.GetElement(i), ref loadValues);

                    for (byte i = 0; i < updateTable.gameParamsAArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_GAMEPARAM_A, i, updateTable.gameParamsAArray.GetElement(i), ref loadValues);

                    for (byte i = 0; i < updateTable.gameParamsBArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_GAMEPARAM_B, i, updateTable.gameParamsBArray.GetElement(i), ref loadValues);

                    // Runs just before the sub-game parameter loop, so whatever it adjusts is
                    // included when those parameters are sent.
                    updateTable.GoldenGoalValueToPartyGameWinValue(false);
                    for (byte i = 0; i < updateTable.subGameParamsArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_SUBGAMEPARAM, i, updateTable.subGameParamsArray.GetElement(i), ref loadValues);
                    
                    for (byte i = 0; i < updateTable.dotDispArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_DISPSETTING, i, updateTable.dotDispArray.GetElement(i), ref loadValues);

                    for (byte i = 0; i < updateTable.displayTextArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_TEXT, i, updateTable.displayTextArray.GetElement(i), ref loadValues);

                    // Each user symbol holds several custom symbols. Each one is sent under its
                    // own number field, not under the loop index.
                    for (byte i = 0; i < updateTable.userSymbols.Size(); i++) {
                        UserSymbol userSymbol = updateTable.userSymbols.GetElement(i);
                        CustomSymbol[] customSymbols = userSymbol.customSymbols;
                        for (byte e = 0; e < userSymbol.Size(); e++) {
                            CustomSymbol customSymbol = customSymbols[e];
                            updateSetting(kid, USBCommand.TYPE.TYPE_CUSTOMSIGN, customSymbol.number, customSymbol, ref loadValues);
                        }
                    }

                    // Sent with the same command type as the user symbols; the symbol's own number
                    // tells them apart on the device.
                    for (byte i = 0; i < updateTable.hansSymbols.Size(); i++) {
                        CustomSymbol customSymbol = updateTable.hansSymbols.GetElement(i);
                        updateSetting(kid, USBCommand.TYPE.TYPE_CUSTOMSIGN, customSymbol.number, customSymbol, ref loadValues);
                    }

                    for (byte i = 0; i < updateTable.displayReplacerTextArray.Size(); i++)
                        updateSetting(kid, USBCommand.TYPE.TYPE_TEXTTEMP, i, updateTable.displayReplacerTextArray.GetElement(i), ref loadValues);
                } finally {
                    // Cleared even when a USB write throws, so the polling loops resume on this
                    // table.
                    updateTable.busy = false;
                }

                // Reached only if every write returned normally. Change flags are cleared, and the
                // view is rebuilt from the values just sent.
                updateTable.ResetFlags();
                updateTable.UpdateValues();
                updateTable.SetInterface();
            } finally {
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }

        }

        /// <summary>
        /// Forces the write even when settings0 reports no change. Reset and the automatic
        /// lock-count update rely on this.
        /// </summary>
        public void SaveSettings0(SoccerTable updateTable) {
            SaveSetting(updateTable, USBCommand.TYPE.TYPE_SETTINGS, 0, updateTable.settings0, true);
        }

        public void SaveSettings1(SoccerTable updateTable) {
            SaveSetting(updateTable, USBCommand.TYPE.TYPE_SETTINGS, 1, updateTable.settings1);
        }

        /// <summary>
        /// gameParamNo.write is set before the block is built. After sending, the cashless amount
        /// and the transfer flag are cleared in memory, so later sends of settings2 carry zero and
        /// false instead of repeating them.
        /// </summary>
        public void SaveSettings2(SoccerTable updateTable, bool gameParamNoWrite) {
            updateTable.settings2.gameParamNo.write = gameParamNoWrite;
            SaveSetting(updateTable, USBCommand.TYPE.TYPE_SETTINGS, 2, updateTable.settings2);
            updateTable.settings2.moneyCashless = 0;
            updateTable.settings2.setting.transferMoney = false;
        }

        /// <summary>
        /// The overload used by the timer and the web pass, which never set the
        /// game-parameter-number write flag.
        /// </summary>
        public void SaveSettings2(SoccerTable updateTable) {
            SaveSettings2(updateTable, false);
        }

        /// <summary>
        /// number serves both as the index into displayTextArray and as the setting number of the
        /// USB command.
        /// </summary>
        public void SaveDisplayText(SoccerTable updateTable, byte number) {
            SaveSetting(updateTable, USBCommand.TYPE.TYPE_TEXT, number, updateTable.displayTextArray.GetElement(number));
        }

        // Used for Updating Data provided by the App Tournament Software
        public void SaveAppTournamentData(SoccerTable updateTable, bool settings1, bool settings2, bool gameParam,
            bool texts, bool gameParamNoWrite = false) {
            LoadValues loadValue = new LoadValues();
            bool forceChange = true;
            if (updateTable == null) {
                return;
            }
            if (!updateTable.busy) {
                updateTable.busy = true;

                try {
                    int kid = updateTable.kickerNo;
                    if (gameParam) {
                        updateSetting(kid, USBCommand.TYPE.TYPE_GAMEPARAM_A, 5, updateTable.gameParamsAArray.GetElement(5), ref loadValue, forceChange);
                        updateSetting(kid, USBCommand.TYPE.TYPE_GAMEPARAM_B, 5, updateTable.gameParamsBArray.GetElement(5), ref loadValue, forceChange);
                    }
                    if (texts) {
                        updateSetting(kid, USBCommand.TYPE.TYPE_TEXT, 60, updateTable.displayTextArray.GetElement(60), ref loadValue, forceChange);
                        updateSetting(kid, USBCommand.TYPE.TYPE_TEXT, 61, updateTable.displayTextArray.GetElement(61), ref loadValue, forceChange);
                    }
                    if (settings1) {
                        updateSetting(kid, USBCommand.TYPE.TYPE_SETTINGS, 1, updateTable.settings1, ref loadValue, forceChange);
                    }
                    if (settings2) {
                        updateTable.settings2.gameParamNo.write = gameParamNoWrite;
                        updateSetting(kid, USBCommand.TYPE.TYPE_SETTINGS, 2, updateTable.settings2, ref loadValue, forceChange);
                    }
                }
                finally {
                    updateTable.busy = false;
                }
            }
        }

        /// <summary>
        /// Sends nothing unless tracking is enabled in settings0 or settings1. Under the lock it
        /// decides between a keep-alive send (24 hours or more since the service last sent for any
        /// table) and a normal send. A normal send needs new games for this table and more than 20
        /// seconds since the last send. Example: 40 games recorded, gamesTotal 42, last send 30 s
        /// ago, so it sends; 15 s ago, it waits.
        /// </summary>
        private void UpdateMoneyStatistics(SoccerTable table) {
            if (!table.settings0.tracking.sendBasicData && !table.settings1.tracking.sendBasicData) {
                return;
            }

            lock (_moneyStatisticsLock) {
                TimeSpan timeSinceLastUpdate = DateTime.Now - moneyStatisticsWebService.lastSent;
                _lastMoneyStatisticsGameCountByTable.TryGetValue(table.kickerNo, out int lastSentGameCount);

                bool hasNewGames = lastSentGameCount < table.gameValues.gamesTotal;
                bool needsAlive = timeSinceLastUpdate.TotalHours >= 24;

                if (!needsAlive) {
                    if (!hasNewGames || timeSinceLastUpdate.TotalSeconds <= 20) {
                        return;
                    }
                }

                // Uses the current uniqueRequestId, which is only replaced after a successful
                // send, so a retry after a failed post carries the same id.
                MoneyStatisticsElement element = MoneyStatisticsSoccerTableMapper.GetMoneyStatisticsElement(table, uniqueRequestId);
                bool wasSent = false;
                if (needsAlive) {
                    log.Info("Lebenszeichen nach 24 Stunden ohne Spiel");
                    wasSent = moneyStatisticsWebService.PostMoneyStatistics(element, globalSettings.webTimeout, globalSettings.logTime);
                }
                else if (MoneyStatisticsUtils.hasGames(element)) {
                    wasSent = moneyStatisticsWebService.PostMoneyStatistics(element, globalSettings.webTimeout, globalSettings.logTime);
                }

                // Only a successful post records the sent game count, draws a new request id and
                // clears the table's statistics counters.
                if (wasSent) {
                    _lastMoneyStatisticsGameCountByTable[table.kickerNo] = element.gamesTotal;
                    uniqueRequestId = MoneyStatisticsUniqueIdGenerator.createUniqueId();

                    table.ResetMoneyStatistics();
                }
            }
        }

        /// <summary>
        /// Manual send that skips the time and new-game checks. It uses its own fresh request id,
        /// and on success it updates the same shared state as UpdateMoneyStatistics. It returns
        /// false on a null table or a failed post and leaves all state untouched.
        /// </summary>
        public bool SendMoneyStatistics(SoccerTable table) {
            if (table == null) {
                return false;
            }

            lock (_moneyStatisticsLock) {
                string requestId = MoneyStatisticsUniqueIdGenerator.createUniqueId();
                MoneyStatisticsElement element = MoneyStatisticsSoccerTableMapper.GetMoneyStatisticsElement(table, requestId);
                bool wasSent = moneyStatisticsWebService.PostMoneyStatistics(element, globalSettings.webTimeout, globalSettings.logTime);
                if (!wasSent) {
                    return false;
                }

                _lastMoneyStatisticsGameCountByTable[table.kickerNo] = element.gamesTotal;
                uniqueRequestId = MoneyStatisticsUniqueIdGenerator.createUniqueId();
                table.ResetMoneyStatistics();

                return true;
            }
        }

        /// <summary>
        /// Returns true for roughly one in ten eligible web passes per table, and only if no poll
        /// for that table is running. HashSet.Add returns false for an id already present. The
        /// counter is reset even then, so a blocked poll waits another ten passes. A caller that
        /// gets true must call CompleteRemoteControlPoll.
        /// </summary>
        private bool ShouldPollRemoteControl(SoccerTable table) {
            bool isEligibleForRemoteControl =
                table.remoteStreaming
                && table.remoteControlInitialized
                && table.gameValues.gameParamNo != 5;

            lock (_remoteUpdatingLock) {
                if (!isEligibleForRemoteControl) {
                    // Dropping the counter restarts the count from zero once the table becomes
                    // eligible again.
                    _remoteUpdateCounterByTable.Remove(table.kickerNo);
                    return false;
                }

                // TryGetValue leaves counter at 0 for a table without an entry, so the first
                // eligible pass stores 1.
                _remoteUpdateCounterByTable.TryGetValue(table.kickerNo, out var counter);
                counter += 1;

                if (counter >= 10) {
                    _remoteUpdateCounterByTable[table.kickerNo] = 0;
                    return _remotePollInProgress.Add(table.kickerNo);
                }

                _remoteUpdateCounterByTable[table.kickerNo] = counter;
                return false;
            }
        }

        /// <summary>
        /// Reconciles tables with the two USB device lists by mark and sweep. Every table is marked
        /// REMOVED. A device that is found re-marks its table, and one that is not found becomes a
        /// new table. Whatever is still REMOVED is deleted at the end. Returns the resulting
        /// selectedIndex.
        /// </summary>
        public int ImportTables() {

            // mark all tables for removal
            foreach (SoccerTable table in tables) {
                table.connectionStat = SoccerTable.CONNECTION_STAT.REMOVED;
            }

            //add newly appeared connected kickers
            for (int i = 0; i < usbKicker.USBHIDList.Count; i++) {
                bool exists = false;
                for (int e = 0; e < tables.Count; e++) {
                    // Device numbers are uint, so kickerNo is cast for the comparison. The inner
                    // loop does not break, so every table with that number is kept.
                    if (usbKicker.USBHIDList[i].Number.Equals((uint)tables[e].kickerNo)) {
                        tables[e].connectionStat = SoccerTable.CONNECTION_STAT.IMPORTED; //mark for keep
                        exists = true;
                    }
                }
                if (!exists) {

                    SoccerTable newTable = new SoccerTable(
                        (int)usbKicker.USBHIDList[i].Number,
                        globalSettings,
                        SoccerTable.CONNECTION_STAT.CONNECTED);

                    //tableSettings
                    TableSettingElement tableSetting = globalSettings.getTableSettings(
                        newTable.kickerNo
                        );

                    // The table setting is flagged local. When automatic monitor skin change is on
                    // and a special sound package exists, that package wins over the stored
                    // package name.
                    if(tableSetting != null) {
                        tableSetting.isLocal = true;
                        if (globalSettings.automaticMonitorSkinChange
                            && FileHelper.getSpecialSoundPackage(globalSettings) != null) {
                            newTable.soundPackage = FileHelper.getSpecialSoundPackage(globalSettings);

                        } else {
                            newTable.soundPackage = _soundPlayerHandler.getSoundPackageByPath(tableSetting.soundPackageName);
                        }
                        
                    }

                    // Hands the shared money-time panel and main window to the new table's
                    // settings interface.
                    newTable.settingInterface.moneyTimeContextList.moneyTimePanel = moneyTimePanel;
                    newTable.settingInterface.moneyTimeContextList.mainWindow = mainWindow;

                    tables.Add(newTable);
                    // The first table added while nothing is selected becomes the selection.
                    if(selectedIndex < 0) {
                        selectedIndex = tables.Count - 1;
                    }

                    // remove related webTable
                    foreach (SoccerTable webTable in _webTables) {
                        if (webTable.kickerNo.Equals(newTable.kickerNo)) {
                            break;
                        }
                    }
                    // A table that now appears over USB is dropped from the web list, so it is not
                    // shown twice.
                    RemoveWebTableById(newTable.kickerNo);
                    
                    

                }
            }

            // Devices in boot mode get a bare table in BOOT state, with no table setting or sound
            // package applied.
            for (int i = 0; i < usbBoot.USBHIDList.Count; i++) {
                bool exists = false;
                for (int e = 0; e < tables.Count; e++) {
                    if (usbBoot.USBHIDList[i].Number.Equals((uint)tables[e].kickerNo)) {
                        tables[e].connectionStat = SoccerTable.CONNECTION_STAT.BOOT; //mark for keep
                        exists = true;
                    }
                }
                if (!exists) {

                    SoccerTable newTable = new SoccerTable(
                        (int)usbBoot.USBHIDList[i].Number,
                        globalSettings,
                        SoccerTable.CONNECTION_STAT.BOOT);

                    tables.Add(newTable);
                    if (selectedIndex < 0) {
                        selectedIndex = tables.Count - 1;
                    }
                }
            }

            //remove disappeared kickers
            for (int i = tables.Count - 1; i >= 0; i--) {
                if (tables[i].connectionStat.Equals(SoccerTable.CONNECTION_STAT.REMOVED)) {
                    tables.RemoveAt(i);
                    if(tables.Count > 0 && selectedIndex < 0) {
                        selectedIndex = 0;
                    }
                    if (selectedIndex >= tables.Count) {
                        selectedIndex = tables.Count - 1;
                    }
                }
            }
            // empty-check
            isEmpty = tables.Count == 0 ? true : false;


            return selectedIndex;
        }

        /// <summary>
        /// Fully reads only tables in CONNECTED state, which are the ones newly created by
        /// ImportTables, because ReadTable marks a table IMPORTED when done. Tables in BOOT state
        /// get only their version read, on every call.
        /// </summary>
        public void ReadTables() {
            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;
                try {
                    foreach (SoccerTable table in tables) {
                        if (table.connectionStat.Equals(SoccerTable.CONNECTION_STAT.CONNECTED))
                            ReadTable(table.kickerNo, ref loadValues);
                        else if (table.connectionStat.Equals(SoccerTable.CONNECTION_STAT.BOOT))
                            ReadBootTable(table.kickerNo);
                    }
                    isDevLoggedIn = TableCommanderUtils.IsDevLoggedIn(this);
                    isAdminLoggedIn = TableCommanderUtils.IsAdminLoggedIn(this);
                    
                    
                } catch (InvalidOperationException e) {
                    log.Error("Kicker während des Ladevorgangs entfernt:", e);
                }
            } finally {
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }

            // Runs after loadLock has been released.
            CheckForTimeWarning();
        }

        /// <summary>
        /// Compares the selected table's clock with the PC clock, folding the difference into ±12
        /// hours so a midnight wrap is not counted. Example: PC 23:58 and table 00:03 give -23:55,
        /// plus 24 hours, which is +5 minutes and no warning. A gap of 10 minutes or more shows the
        /// note on the UI thread.
        /// </summary>
        private void CheckForTimeWarning() {
            SoccerTable checkTable = GetSelectedTable();
            if (!globalSettings.suppressTimeWarning
                    && checkTable != null
                    && checkTable.connectionStat.Equals(SoccerTable.CONNECTION_STAT.CONNECTED)) {

                DateTime pcNow = DateTime.Now;
                TimeSpan checkTimeSpan = new DateTime(pcNow.Year, pcNow.Month, pcNow.Day, checkTable.gameValues.hour, checkTable.gameValues.min, checkTable.gameValues.sec) - pcNow;

                if (checkTimeSpan > TimeSpan.FromHours(12))
                    checkTimeSpan -= TimeSpan.FromHours(24);
                else if (checkTimeSpan < TimeSpan.FromHours(-12))
                    checkTimeSpan += TimeSpan.FromHours(24);

                if (Math.Abs(checkTimeSpan.TotalMinutes) >= 10)
                    mainWindow.Dispatcher.BeginInvoke((Action)(() => Translator.ShowNote("wrongtime", checkTable.kickerNo.ToString())));
            }
        }

        /// <summary>
        /// Re-reads the selected table whatever its connection state, then refreshes the login
        /// flags.
        /// </summary>
        public void ReReadTable() {
            SoccerTable table = GetSelectedTable();
            if (table == null)
                return;

            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;
                ReadTable(table.kickerNo, ref loadValues);
                isDevLoggedIn = TableCommanderUtils.IsDevLoggedIn(this);
                isAdminLoggedIn = TableCommanderUtils.IsAdminLoggedIn(this);
                
            } finally {
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }
        }

        /// <summary>
        /// &amp;= does not short-circuit, so Update runs even when LoadFile returned false. The
        /// result is true only if both succeeded. StartUpdate and the lock are cleared in the
        /// finally block even if either call throws.
        /// </summary>
        public bool FirmwareUpdate() {
            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;
                bool ret = usbBoot.LoadFile();
                ret &= usbBoot.Update(ref loadValues);
                usbBoot.Reset();
                return ret;
            } finally {
                usbBoot.StartUpdate = false;
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }
            
        }

        /// <summary>
        /// Wraps the table's own export in the shared progress bar and loadLock.
        /// </summary>
        public void ExportToFile(string filename) {
            SoccerTable table = GetSelectedTable();
            if (table == null)
                return;

            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;

                table.ExportToFile(filename, ref loadValues);

            } finally {
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }

        }

        /// <summary>
        /// Imports into the selected table only; the values still have to be written with
        /// SaveTable.
        /// </summary>
        public void ImportFromFile(Profile importProfile) {
            SoccerTable table = GetSelectedTable();
            if (table == null)
                return;

            loadValues.loadLock = true;
            try {
                loadValues.loadbarVal = 0;
                loadValues.loadbarVisible = true;

                table.ImportFromFile(importProfile, ref loadValues);

            } finally {
                loadValues.loadbarVisible = false;
                loadValues.loadLock = false;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the index is out of range, for example right
        /// after the last table was removed.
        /// </summary>
        public SoccerTable GetSelectedTable() {
            if (tables != null && selectedIndex >= 0 && selectedIndex < tables.Count) {
                return tables[selectedIndex];
            }
            return null;
        }

        /// <summary>
        /// Returns null for any index outside 0..Count-1.
        /// </summary>
        public SoccerTable GetLocalTable(int index) {
            if (index >= tables.Count || index < 0) {
                return null;
            }
            return tables[index];
        }

        public SoccerTable GetWebTable(int index) {
            if (index >= webTables.Count || index < 0) {
                return null;
            }
            return webTables[index];
        }

        /// <summary>
        /// Removes only the first match. The loop breaks right after Remove, so the enumeration is
        /// not continued over the changed collection.
        /// </summary>
        public void RemoveWebTableById(int tableId) {
            foreach(SoccerTable table in webTables) {
                if (table.kickerNo.Equals(tableId)) {
                    webTables.Remove(table);
                    break;
                }
            }
            NotifyPropertyChanged("webTables");
        }

        /// <summary>
        /// Rejects null and kickerNo 0. The matching table setting is flagged non-local even when
        /// the table is then not added because it already exists locally.
        /// </summary>
        public void AddWebTable(SoccerTable table) {
            if (table == null || table.kickerNo == 0) {
                return;
            }

            // table settings
            TableSettingElement tableSetting = globalSettings.getTableSettings(
                        table.kickerNo
                        );

            if (tableSetting != null) {
                tableSetting.isLocal = false;
                if (globalSettings.automaticMonitorSkinChange
                    && FileHelper.getSpecialSoundPackage(globalSettings) != null) {
                    table.soundPackage = FileHelper.getSpecialSoundPackage(globalSettings);

                } else {
                    table.soundPackage = _soundPlayerHandler.getSoundPackageByPath(tableSetting.soundPackageName);
                }
            }

            if (!TableCommanderUtils.TableExists(this, table.kickerNo, true, false)) { // check if table is added locally already
                table.isWebTable = true;
                webTables.Add(table);
                NotifyPropertyChanged("webTables");
            }
        }

        public SoccerTable GetTableByFirmwareId(int firmwareId) {
            return TableCommanderUtils.GetTableByFirmwareId(this, firmwareId);  
        }

        public SoccerTable GetTableByName(string tableName) {
            return TableCommanderUtils.GetTableByName(this, tableName);  
        }

        /// <summary>
        /// Logs in on the selected table; returns false when nothing is selected.
        /// </summary>
        public bool Login(int usersafetylevel, String password) {
            return Login(GetSelectedTable(), usersafetylevel, password);
        }

        /// <summary>
        /// The device replies with the level actually reached, and success means it equals the
        /// requested level. loadLock is restored to its previous value instead of false, so a login
        /// nested inside a locked operation (ReadTable, then setAutoDeathCount, then
        /// LoginAndAutoChange) does not release the outer lock.
        /// </summary>
        private bool Login(SoccerTable table, int usersafetylevel, String password) {
            if (table == null)
                return false;

            bool loadLockBackup = loadValues.loadLock;
            loadValues.loadLock = true;
            try {
                table.safetyLevel = changeLevel(table.kickerNo, usersafetylevel, password);
                table.UpdateValues();
                table.safetyBools.SetBools(table, globalSettings);
                return table.safetyLevel == usersafetylevel;
            } finally {
                loadValues.loadLock = loadLockBackup;
            }
        }

        /// <summary>
        /// Same lock handling as Login. Success means the device reports the requested level after
        /// the change.
        /// </summary>
        public bool ChangePW(int usersafetylevel, string password, string passwordNew) {
            SoccerTable table = GetSelectedTable();
            if (table == null)
                return false;

            bool loadLockBackup = loadValues.loadLock;
            loadValues.loadLock = true;
            try {
                return changePassword(table.kickerNo, usersafetylevel, password, passwordNew) == usersafetylevel;
            } finally {
                loadValues.loadLock = loadLockBackup;
            }
        }

        //Method for API => No Login-Procedure needed
        public void SynchronizeTime(SoccerTable table = null) {
            // Does nothing while a long USB operation holds loadLock.
            if (loadValues.loadLock)
                return;

            if (table == null) {
                table = GetSelectedTable();
            }
            if (table == null)
                return;

            // auto settings
            table.settings1.timeSetting.batEn = true;       // alte Daten laden
            table.settings1.timeSetting.st = true;          // letzte 
            table.settings1.timeSetting.sqwe = true;        // Ausgabe
            table.settings1.timeSetting.newTime = true;     // neue Daten
            // One DateTime.Now snapshot feeds all fields, so seconds, minutes and hour come from
            // the same instant.
            DateTime now = DateTime.Now;
            table.settings1.sec = Convert.ToByte(now.Second);
            table.settings1.min = Convert.ToByte(now.Minute);
            table.settings1.hour = Convert.ToByte(now.Hour);
            table.settings1.day = SystemWeekDayToTableDay(now.DayOfWeek);
            // The time fields only go to the device if settings1 reports itself changed after
            // these assignments.
            SaveSettings1(table);

            log.Info("Uhrzeit wurde neu gestellt auf " + now.Hour + ":" + now.Minute + ":" + now.Second);
        }

        //Method for API => No Login-Procedure needed
        public void TransferMoney(SoccerTable table = null) {
            // loadLock is checked only when no table is passed. ReadTable, which holds the lock,
            // can then still call this with its table for automatic cash-back.
            if (table == null) {
                if (loadValues.loadLock)
                    return;

                table = GetSelectedTable();
            }
            if (table == null)
                return;

            table.settings2.setting.transferMoney = true;
            SaveSettings2(table);
        }

        //Method for API => No Login-Procedure needed
        public void Reset() {
            if (loadValues.loadLock)
                return;

            SoccerTable table = GetSelectedTable();
            if (table == null)
                return;

            loadValues = new LoadValues();
            ReadSettings0(table, ref loadValues);
            table.settings0.gamesSum = 0;
            table.settings0.moneySumCash = 0;
            table.settings0.moneySumCashless = 0;
            SaveSettings0(table);
        }

        /// <summary>
        /// Takes a snapshot of the selected table's settings interface; nothing is copied without a
        /// selection.
        /// </summary>
        public void Copy() {
            SoccerTable table = GetSelectedTable();
            if (table != null) {
                clipboard.ReadFromTable(table);
                clipboard.hasContent = true;
            }
        }

        /// <summary>
        /// Writes the clipboard into the selected table and marks it changed, so the next SaveTable
        /// sends it to the device.
        /// </summary>
        public void Paste() {
            if (clipboard != null && clipboard.hasContent) {
                SoccerTable table = GetSelectedTable();
                if (table == null)
                    return;
                clipboard.WriteToTable(ref table);
                table.SetInterface();
                table.settingInterface.isChanged = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It skips the whole tick while loadLock is set, and drops
        /// it when the previous tick still holds timeCheck. For each table that is not busy it
        /// reads game values, updates the UI and sounds, writes back settings2 and the player-name
        /// texts, and checks the clock. The web-pass counter is advanced only after the monitor has
        /// been released.
        /// </summary>
        private void UpdateTimerEvent(object source, System.Timers.ElapsedEventArgs e) {
            if (loadValues.loadLock)
                return;

            if (System.Threading.Monitor.TryEnter(timeCheck, 0)) {
                try {
                    _multiTableSounds = TableCommanderUtils.CheckIfMultitableSounds(this);
                    try {
                        foreach (SoccerTable table in tables) {
                            if (table.busy)
                                continue;

                            // The cash total before the read is needed only for terminal free
                            // play. Example: 1200 + 0 before and 1700 + 0 after gives an increase
                            // of 500.
                            long moneyTotalBefore = globalSettings.hasTerminalFreePlaySettings
                                ? table.gameValues.moneySumCash + table.gameValues.moneyCurCash
                                : 0;
                            table.gameValues.ReadSettingString(getGameVal(table.kickerNo));
                            // Skipped on a table's first read, because the "before" total was
                            // taken before any real values had been read.
                            if (globalSettings.hasTerminalFreePlaySettings && !table.gameValues.firstRead) {
                                long moneyTotalAfter = table.gameValues.moneySumCash + table.gameValues.moneyCurCash;
                                long moneyIncrease = moneyTotalAfter - moneyTotalBefore;
                                UpdateTerminalFreeGames(table, moneyIncrease);
                            }
                            table.UpdateValues();
                            if (table.gameValues.isColorChanged) {
                                table.settingInterface.UpdateColors(table.gameValues.colorFieldA, table.gameValues.colorFieldB);
                            }
                            if (table.gameValues.isGameParamNoChanged) {
                                table.settingInterface.UpdateGameParamNo(table.gameValues.gameParamNo);
                            }
                            if (table.settings2.isPlayerNamesChanged) {
                                table.settingInterface.UpdatePlayerNames(table.playerNameAString, table.playerNameBString);
                                table.settings2.isPlayerNamesChanged = false;
                            }
                            // The first read only clears the flag, so the state found at connect
                            // time does not trigger sounds.
                            if (!table.gameValues.firstRead) {
                                _soundPlayerHandler.CheckSounds(table, globalSettings, _multiTableSounds);
                            } else {
                                table.gameValues.firstRead = false;
                            }
                            // Writes settings2 only when something set it changed, for example the
                            // transfer flag.
                            SaveSettings2(table);

                            SaveDisplayText(table, table.settings2.playerNameA);
                            SaveDisplayText(table, table.settings2.playerNameB);

                            AutoSynchronizeTime(table);
                        }
                    } catch (InvalidOperationException ex) {
                        // can occur if the kicker is detatched while reading values
                        log.Error("Fehler in Timer Update lokaler Tische, möglicherweise Kicker ausgestöpselt.", ex);
                        // Leaves the method entirely. The sound check, tournament and usage log
                        // are skipped, and the web-pass counter does not advance for this tick.
                        // The finally block still releases timeCheck.
                        return;
                    }

                    _soundPlayerHandler.CheckIfSoundStillNeeded(globalSettings, IsAnyTableWebUpdating(), tables.Count > 0);

                    if (tournament != null)
                        tournament.UpdateTournament(this);

                    WriteSoftwareUsageLog();
                } catch(Exception ex) {
                    log.Error("Fehler im Main Timer", ex);
                } finally {
                    System.Threading.Monitor.Exit(timeCheck);
                }
                // Reserves a slot with Interlocked.Increment and hands it back if the cap is
                // exceeded. The counter is reset either way, so a skipped web pass waits a full
                // cycle.
                if (webupdatingCount >= TIMER_LOOPS) {
                    if (Interlocked.Increment(ref _webUpdateRunningCount) <= MAX_WEBTHREADS) {
                        System.Threading.Tasks.Task.Run(() => {
                            try {
                                WebUpdateTimerEvent();
                            } catch (Exception ex) {
                                log.Error("Fehler im WebUpdate", ex);
                            } finally {
                                Interlocked.Decrement(ref _webUpdateRunningCount);
                            }
                        });
                    } else {
                        Interlocked.Decrement(ref _webUpdateRunningCount);
                        log.Warn("WebUpdate übersprungen, maximale parallele Updates erreicht");
                    }

                    webupdatingCount = 0;
                }
                else {
                    webupdatingCount++;
                }
            }
        }

        /// <summary>
        /// Looks for a setting whose booked amount equals the increase exactly; the first match
        /// wins. Example: settings for 500 (1 play) and 1000 (3 plays) with an increase of 1000
        /// credit 3 free games. An amount matching no setting credits nothing.
        /// </summary>
        private void AddTerminalFreeGames(SoccerTable table, long moneyIncrease) {
            if (moneyIncrease <= 0) {
                return;
            }

            foreach (TerminalFreePlaySetting terminalFreePlaySetting in globalSettings.terminalFreePlaySettings) {
                if (terminalFreePlaySetting.bookedAmount == moneyIncrease) {
                    table.freeGames += terminalFreePlaySetting.freePlays;
                    table.freeGamesSinceStart += terminalFreePlaySetting.freePlays;
                    log.Info($"Terminal-Freispiele gutgeschrieben: {terminalFreePlaySetting.freePlays} Freispiele für {moneyIncrease} an Kicker {table.kickerNo}.");
                    return;
                }
            }
        }

        /// <summary>
        /// Sums cash increases for a table into one pending payment, starting a 4-second window at
        /// the first increase. On a later tick, once the window has passed, the total is matched
        /// and cleared. Example: 200 at t=0 and 300 at t=1 give 500, credited on the first tick at
        /// t≥4. The window is closed before this tick's increase is added, so that increase opens a
        /// new window.
        /// </summary>
        private void UpdateTerminalFreeGames(SoccerTable table, long moneyIncrease) {
            DateTime now = DateTime.Now;
            PendingTerminalFreeGamePayment pendingPayment;
            bool hasPendingPayment = _pendingTerminalFreeGamePayments.TryGetValue(table.kickerNo, out pendingPayment);

            if (hasPendingPayment) {
                if ((now - pendingPayment.startedAt).TotalSeconds >= 4) {
                    AddTerminalFreeGames(table, pendingPayment.amount);
                    _pendingTerminalFreeGamePayments.Remove(table.kickerNo);
                    hasPendingPayment = false;
                }
            }

            if (moneyIncrease > 0) {
                if (!hasPendingPayment) {
                    pendingPayment = new PendingTerminalFreeGamePayment {
                        startedAt = now
                    };
                    _pendingTerminalFreeGamePayments[table.kickerNo] = pendingPayment;
                }
                pendingPayment.amount += moneyIncrease;
            }
        }
        /// <summary>
        /// Makes the usage log run once per hour. It is set during minute 30 and cleared in the
        /// first tick after minute 30. An hour with no tick in minute 30 gets no entry.
        /// </summary>
        bool softwareUseLoggerBlocker = false;
        private void WriteSoftwareUsageLog() {
            DateTime now = DateTime.Now;
            if (now.Minute == 30 && !softwareUseLoggerBlocker) {
                softwareUseLoggerBlocker = true;
                foreach (SoccerTable table in _tables) {
                    if (softwareUseHandler.AddKey(table.kickerNo, DateTime.Now, table.gameValues.gamesTotal)) { //Message Not Needed
                        log.Info("STATUS OK");
                    } else { log.Info("STATUS OK."); }
                }
            } else if (now.Minute > 30 && softwareUseLoggerBlocker) {
                softwareUseLoggerBlocker = false;
            }

        }

        /// <summary>
        /// Records kickerNo, time and gamesTotal for each local table in WriteSoftwareUsageLog.
        /// </summary>
        SoftwareUseLogger.SoftwareUseHandler softwareUseHandler = new SoftwareUseLogger.SoftwareUseHandler();

        /// <summary>
        /// Request id for the next automatic statistics send. Both send paths replace it after a
        /// successful post.
        /// </summary>
        string uniqueRequestId = MoneyStatisticsUniqueIdGenerator.createUniqueId();
        /// <summary>
        /// Runs as a background task, possibly at the same time as the main tick and other web
        /// passes. Shared state is kept behind _moneyStatisticsLock and _remoteUpdatingLock. For
        /// each local table that is not busy it sends statistics and the live match, handles remote
        /// control, cashless payment and the two web interfaces, then writes back settings2 and the
        /// name texts. Afterwards it refreshes the web tables.
        /// </summary>
        private void WebUpdateTimerEvent() {
            try {
                try {
                    foreach (SoccerTable table in tables) {
                        if (table.busy)
                            continue;

                        UpdateMoneyStatistics(table);

                        if (table.liveMatchStreaming) { // don't stream on test-boot
                            LiveMatchElement liveMatch = LiveMatchSoccerTableMapper.getLiveMatch(table, globalSettings.monitorInfoText);
                            _liveMatchWebService.PostLiveMatch(liveMatch, globalSettings.webTimeout, false);
                        } 

                        // Registers the table with the remote-control service once; the flag is
                        // set after the call without checking any reply.
                        if (table.remoteStreaming && !table.remoteControlInitialized) {
                            RemoteControlWebservice.SetRemoteControl(RemoteControlSoccerTableMapper.fillRemoteControl(table, globalSettings.GetRemotePasswordByFirmwareId(table.kickerNo)), globalSettings.webTimeout, globalSettings.logTime);
                            table.remoteControlInitialized = true;
                        }

                        // The finally block releases the in-progress mark even if the request or
                        // the update throws, so later polls are not blocked.
                        if (ShouldPollRemoteControl(table)) {
                            try {
                                RemoteControlElement remoteControl = RemoteControlWebservice.GetRemoteControl(table.kickerNo);
                                if (remoteControl.id != 0) {
                                    // Applies only data that differs from the last remote state.
                                    // This one player name switches the easter-egg sound on
                                    // instead of updating the table.
                                    if (table.remoteOld == null || !remoteControl.Equals(table.remoteOld)) {
                                        if (remoteControl.playernameA == "EasterEggPlayer") {
                                            _soundPlayerHandler.SwitchEasterEggOn(table.kickerNo);
                                        } else {
                                            table.UpdateRemote(remoteControl);
                                            table.UpdateValues();
                                            table.settingInterface.UpdateFromRemote(table);
                                        }
                                    }
                                }
                            } finally {
                                CompleteRemoteControlPoll(table.kickerNo);
                            }
                        }

                        // cashless payment
                        if (table.cashlessPayment) {
                            cpCommander.Update(table);
                        }

                        // userWebInterface
                        if (globalSettings.userWebInterface && globalSettings.userWebInterfaceOut) {
                            try {
                                UserPostElement localElement = UserWebInterfaceSoccerTableMapper.fillUserElement(table);
                                _userWebService.PostUserData(localElement, globalSettings.userWebInterfaceOutURL, globalSettings.webTimeout, false);
                            } catch (Exception) {
                                log.Error("UserInterface Post gescheitert");
                            }
                        }
                        // Incoming user data is ignored while remote control is streaming or game
                        // parameter number 5 is active, so the two remote sources never both
                        // change the table.
                        if (globalSettings.userWebInterface && globalSettings.userWebInterfaceIn && !table.remoteStreaming && table.gameValues.gameParamNo != 5) {
                            try {
                                UserGetElement remoteElement = _userWebService.GetUserData(table.kickerNo, globalSettings.userWebInterfaceInURL, false);
                                if (remoteElement.id != 0) {
                                    if (table.userGetElementOld == null || !remoteElement.Equals(table.userGetElementOld)) {
                                        table.UpdateUserGetElement(remoteElement);
                                        table.UpdateValues();
                                        table.settingInterface.UpdateFromRemote(table);
                                    }       
                                }
                            } catch (Exception) {
                                log.Error("UserInterface Get gescheitert");
                            }
                        }

                        // appTournWebInterface
                        if (globalSettings.appTournWebInterface && globalSettings.appTournWebInterfaceOut) {
                            try {
                                AppTournPostElement localElement = AppTournWebInterfaceSoccerTableMapper.fillUserElement(table);
                                _appTournWebService.PostAppTournData(localElement, globalSettings.appTournWebInterfaceOutURL, globalSettings.webTimeout, false);
                            } catch (Exception) {
                                log.Error("App-Tournament-Interface Post gescheitert");
                            }
                        }
                        // Like the user interface, incoming app-tournament data is ignored while
                        // remote control is streaming.
                        if (globalSettings.appTournWebInterface && globalSettings.appTournWebInterfaceIn && !table.remoteStreaming) {
                            try {
                                AppTournGetElement remoteElement = _appTournWebService.GetAppTournData(table.kickerNo, globalSettings.appTournWebInterfaceInURL, false);
                                log.Error("App-Tournament-Interface: Json heruntergeladen und gewandelt");
                                if (remoteElement.id != 0) {
                                    if (table.appTournGetElementOld == null || !remoteElement.Equals(table.appTournGetElementOld)) {
                                        table.UpdateAppTournGetElement(remoteElement,this);
                                        table.UpdateValues();
                                        table.settingInterface.UpdateFromRemote(table);
                                    }
                                }
                            } catch (Exception ex) {
                                log.Error("App-Tournament-Interface Get gescheitert");
                                log.Error(ex.Message);
                                log.Error(ex.InnerException);
                            }
                        }

                        // Sends whatever the steps above changed, plus the kicker name and both
                        // player names.
                        SaveSettings2(table);
                        SaveDisplayText(table, table.settings1.kickerName);
                        SaveDisplayText(table, table.settings2.playerNameA);
                        SaveDisplayText(table, table.settings2.playerNameB);
                    }
                } catch (InvalidOperationException ex) {
                    // can occur if the kicker is detatched while reading values
                    log.Error("Fehler in Web Timer Update lokaler Tische, möglicherweise Kicker ausgestöpselt.", ex);
                }

                // The sound check runs before UpdateFromWeb, so it evaluates the values stored by
                // the previous pass.
                for (int i = 0; i < webTables.Count; i++) {
                    if (webTables[i].webUpdating) {
                        LiveMatchElement liveMatch = _liveMatchWebService.GetLiveMatch(webTables[i].kickerNo, globalSettings.logTime);
                        if (!webTables[i].gameValues.firstRead) {
                            _soundPlayerHandler.CheckSounds(webTables[i], globalSettings, _multiTableSounds);
                        } else {
                            webTables[i].gameValues.firstRead = false;
                        }

                        // A null reply or firmwareId 0 counts as no data, and the table keeps its
                        // values.
                        if (liveMatch != null && liveMatch.firmwareId != 0) {
                            webTables[i].UpdateFromWeb(liveMatch);
                        }
                    }
                }
            } catch (Exception ex) {
                log.Error("Fehler im Web Main Timer", ex);
            }
        }

        /// <summary>
        /// Counterpart to ShouldPollRemoteControl returning true; frees the table for its next
        /// poll.
        /// </summary>
        private void CompleteRemoteControlPoll(int tableId) {
            lock (_remoteUpdatingLock) {
                _remotePollInProgress.Remove(tableId);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when deathCount is already 300 or more, tracking is
        /// off in both settings blocks, or the server is not reachable. A server value is applied
        /// only if the security check passed and the token is valid; otherwise, without a change
        /// request, 800 is set. The current value is reported back, and settings0 is written under
        /// a temporary level-9 login.
        /// </summary>
        public bool setAutoDeathCount(SoccerTable table) {
            if(table.settings0.deathCount >= 300
                || (!table.settings0.tracking.sendBasicData && !table.settings1.tracking.sendBasicData)
                || !InternetHelper.CheckFastForServerConnection()) {
                return false;
            }

            bool levelSecurityFailed;
            SperrElement sperrElement = SperrWebService.GetRemoteControl(table.kickerNo, out levelSecurityFailed);
            if (levelSecurityFailed) {
                log.Warn("Sperrungsdaten wurden wegen fehlgeschlagener Level-2-Sicherheitsprüfung verworfen; der Kicker bleibt unverändert.");
                return false;
            }

            if (sperrElement != null && sperrElement.doChange) {
                if (!SperrungPasswordGenerator.isPasswordValid(sperrElement)) {
                    log.Warn("Sperrungsdaten wurden wegen ungültigem Sperrungstoken verworfen; der Kicker bleibt unverändert.");
                    return false;
                }

                // changeValue is read through Nullable.Value, which throws if the server sent a
                // change request without a value.
                table.settings0.deathCount = sperrElement.changeValue.Value;
            }
            else {
                //Restart-Zeug
                table.settings0.deathCount = 800;
            }

            // Rückmeldung an Webserver
            SperrWebService.SetSperrungCurrentValue(table, globalSettings.webTimeout, globalSettings.logTime);   // Webupdate count down

            if (table.settings0.IsChanged()) {
                LoginAndAutoChange(SaveSettings0, table);
            }

            return true;
        }

        /// <summary>
        /// Lets the sound handler know whether any web table still needs sound, even when no local
        /// table exists.
        /// </summary>
        private bool IsAnyTableWebUpdating() {
            for (int i = 0; i < webTables.Count; i++) {
                if (webTables[i].webUpdating) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances the progress bar on every call, including skipped ones, which keeps SaveTable's
        /// bar aligned. A write is sent only for changed, delete-flagged or forced settings. Reset
        /// runs before the bytes are built. The 20 ms pause separates consecutive USB writes, so
        /// ten changed blocks take at least 200 ms. Returns whether a write was sent.
        /// </summary>
        private bool updateSetting(int tableId, USBCommand.TYPE type, byte number, ISetting setting, ref LoadValues loadValues, bool forceChange = false) {
            loadValues.IncValue();

            if (!setting.IsChanged() && !setting.Delete() && !forceChange) {
                // not changed
                return false;
            }

            setting.Reset();
            USBCommand cmd = new USBCommand(tableId, type, number, setting.BuildSettingByteArray());
            usbKicker.DataSet(cmd);
            Thread.Sleep(20);

            return true; // changed
        }

        /// <summary>
        /// A throwaway LoadValues keeps single writes out of the shared progress bar; a null table
        /// is ignored.
        /// </summary>
        public void SaveSetting(SoccerTable updateTable, USBCommand.TYPE type, byte number, ISetting setting, bool forceChange = false) {
            LoadValues loadValue = new LoadValues();
            if (updateTable == null)
                return;

            int tableId = updateTable.kickerNo;

            updateSetting(tableId, type, number, setting, ref loadValue, forceChange);
        }

        /// <summary>
        /// A read request is a command with no payload. The reply bytes are converted to the string
        /// form that ReadSettingString and SetHexString parse.
        /// </summary>
        private string getSettingString(int tableId, USBCommand.TYPE type, byte number, ref LoadValues loadValues) {
            loadValues.IncValue();
            USBCommand cmd = new USBCommand(tableId, type, number, null);
            return StringByteArrayConverter.ByteArrayToString(usbKicker.DataGet(cmd));
        }

        private byte[] dispInfoGet(int tableId) {
            return usbKicker.DispInfoGet(tableId);
        }

        private int changeLevel(int tableId, int level, String password) {
            byte[] passBytes = StringByteArrayConverter.StringToByteArray(password);
            return usbKicker.SafetySet(tableId, level, passBytes);
        }
        private int changePassword(int tableId, int level, string password, string passwordNew) {
            byte[] passBytes = StringByteArrayConverter.StringToByteArray(password);
            byte[] passNewBytes = StringByteArrayConverter.StringToByteArray(passwordNew);
            return usbKicker.PasswordSet(tableId, level, passBytes, passNewBytes);
        }

        /// <summary>
        /// A null reply becomes an empty string, which is still passed to
        /// gameValues.ReadSettingString.
        /// </summary>
        private string getGameVal(int tableId) {
            byte[] b = usbKicker.GameValGet(tableId);
            if (b == null)
                return "";
            return StringByteArrayConverter.ByteArrayToString(b);
        }

        //---------------------------------------
        // web Tables
        //--------------------------------------

        private void PopulateWebTables() {
            // Adds a web table only when the reply's firmwareId equals the requested id, so empty
            // or mismatched replies are ignored.
            foreach (TableSettingElement tableSetting in globalSettings.tableSettingElements) {
                if (!tableSetting.isLocal) {
                    LiveMatchElement match = _liveMatchWebService.GetLiveMatch(tableSetting.tableId, globalSettings.logTime);
                    if (match != null && match.firmwareId == tableSetting.tableId) {
                        AddWebTable(LiveMatchSoccerTableMapper.getSoccerTable(match, _globalSettings.logGameHistory));
                    }
                }
            }
        }

        /// <summary>
        /// Going through the property raises the collection notifications, so bindings pick up the
        /// new handler.
        /// </summary>
        public void PopulateSoundPackages() {
            soundPlayerHandler = new SoundPlayerHandler(FileHelper.getSoundPackages(), globalSettings);
        }

        //---------------------------------------
        // Reading stuff from tables
        //--------------------------------------

        private void ReadTable(int tableId, ref LoadValues loadValues) {
            USBVersion version = usbKicker.VersionGet(tableId);
            SoccerTable table = GetTableByFirmwareId(tableId);
            // The placeholder NAME is replaced by the kicker name from the version reply, or
            // removed when there is none. A language containing "de" selects the German text.
            string lang = "Loading NAME...";
            if (_globalSettings.language.Contains("de")) {
                lang = "Lade NAME...";
            }
            loadValues.loadbarVal = 0;
            loadValues.loadbarValMax = table.HexStringCount();
            if (version != null) {
                loadValues.loadMsg = lang.Replace("NAME", version.KickerName);
            } else {
                loadValues.loadMsg = lang.Replace("NAME", "");
            }

            table.busy = true;
            try {
                ReadEvents(table, ref loadValues);
                ReadDisplayReplacerTexts(table, ref loadValues);
                ReadSettings0(table, ref loadValues);

                ReadSettings1(table, ref loadValues);
                ReadSettings2(table, ref loadValues);
                ReadSafety(table, ref loadValues);
                ReadSwitchStatus(table, ref loadValues);
                ReadMoneyTimes(table, ref loadValues);
                ReadGameParamsA(table, ref loadValues);
                ReadGameParamsB(table, ref loadValues);
                ReadSubGameParams(table, ref loadValues);
                ReadDotDispSettings(table, ref loadValues);
                ReadDisplayTexts(table, ref loadValues);
                ReadUserSymbols(table, ref loadValues);
                ReadHansSymbols(table, ref loadValues);

                table.safetyLevel = changeLevel(table.kickerNo, 255, "0000"); //set safety level to guest

                if (version != null) {
                    table.firmwareProp.type = version.ProgType;
                    table.firmwareProp.id = version.ProgID;
                    table.firmwareProp.version = version.ProgVersion;
                }

                byte[] dispInfo = dispInfoGet(tableId); //This request is only available in App-Version >= 3.0.0
                // A reply of 20 or more bytes is split: display A imports from the full array, and
                // display B from the 10 bytes starting at offset 10.
                if (dispInfo != null && dispInfo.Length >= 20) {
                    table.dispAProp.ImportFromByteArray(dispInfo);
                    byte[] dispBInfo = new byte[10];
                    Array.Copy(dispInfo, 10, dispBInfo, 0, dispBInfo.Length);
                    table.dispBProp.ImportFromByteArray(dispBInfo);
                }

                table.UpdateValues();
                table.SetInterface();
                table.safetyBools.SetBools(table, globalSettings); // needs 2BSettings 

                // Marks the table as read, so the next ReadTables leaves it alone.
                table.connectionStat = SoccerTable.CONNECTION_STAT.IMPORTED;
                bool recover = false;
                if (globalSettings.recoverFunction) {
                    // A table numbered 0 opens the recovery window on the UI thread and skips the
                    // automatic lock-count update; other tables refresh their recovery file.
                    if (table.kickerNo == 0) {
                        recover = true;
                        mainWindow.Dispatcher.BeginInvoke(
                            (Action)(() => {
                                RecoverWindow window = new RecoverWindow(this, table);
                                window.Show();
                            })
                            );
                    } else {
                        RecoverHelper.UpdateRecoveryFile(table);
                    }
                }

                if (!recover) {
                    setAutoDeathCount(table);
                }

                // A lock count of 0 opens the unlock window and returns early, skipping standard
                // colors and cash-back. The finally block still clears busy.
                if (table.settings0.deathCount == 0 && !recover) {
                    mainWindow.Dispatcher.BeginInvoke(
                        (Action)(() => {
                            UnlockWindow window = new UnlockWindow(this, table);
                            window.Show();
                        })
                        );
                    return;
                }

                //Automatisch durchführen, Standard-Farben:
                if (globalSettings.automaticStandardColors && globalSettings.standardColorA.Length > 3) {
                    try {
                        ColorHSV colorHSVA = HexToColorConverter.convertToColorHSV(globalSettings.standardColorA);
                        ColorHSV colorHSVB = HexToColorConverter.convertToColorHSV(globalSettings.standardColorB);
                        SettingInterface settingInterface = table.settingInterface;
                        settingInterface.UpdateColors(colorHSVA, colorHSVB);
                        table.settings2.colorFieldA = settingInterface.basicColor.SetToHSV();
                        table.settings2.colorReturnBoxA = settingInterface.basicColor.SetToHSV();
                        table.settings2.colorFieldB = settingInterface.secondColor.SetToHSV();
                        table.settings2.colorReturnBoxB = settingInterface.secondColor.SetToHSV();
                        SaveSettings2(table);
                    } catch (Exception ex) {
                        log.Error("Automatische Einstellung der Standardfarbe gescheitert. Inkorrekte Farbwerte in settings-Datei?", ex);
                    }
                }
                if (globalSettings.automaticCashBack) {
                    // Passing the table lets TransferMoney bypass the loadLock check, since this
                    // method runs while the lock is held.
                    TransferMoney(table);
                }
            } finally {
                table.busy = false;
            }
        }

        /// <summary>
        /// Tables in boot mode only get their firmware properties and safety flags; there is no
        /// progress bar and no busy flag.
        /// </summary>
        private void ReadBootTable(int tableId) {
            USBVersion version = usbKicker.VersionGet(tableId);
            SoccerTable table = GetTableByFirmwareId(tableId);

            if (version != null) {
                table.firmwareProp.type = version.ProgType;
                table.firmwareProp.id = version.ProgID;
                table.firmwareProp.version = version.ProgVersion;
            }


            table.safetyBools.SetBools(table, globalSettings); // needs 2BSettings 
        }

        // resolve system day of week to clock byte for day of week
        // Monday=0, Tuesday=1, Wednesday=2, Thursday=3, Friday=4, Saturday=5, Sunday=6
        private Byte SystemWeekDayToTableDay(DayOfWeek dayOfWeek) {
            // DayOfWeek counts Sunday as 0. Adding 6 and subtracting 7 once gives Sunday 0→6,
            // Monday 1→7→0 and Saturday 6→12→5.
            Byte daySelect = Convert.ToByte((int)dayOfWeek + 6);
            if (daySelect >= 7)
                daySelect -= 7;
            return daySelect;
        }

        /// <summary>
        /// Only when automatic sync is on, the table is in standby or at game start, and the guest
        /// level is active. The check is made at most once per hour per table, and that time is
        /// recorded even when no sync follows. A drift of 5 minutes or more triggers a login and a
        /// sync.
        /// </summary>
        private void AutoSynchronizeTime(SoccerTable table) {
            if (table == null
                || !globalSettings.automaticTimeSync
                || !table.gameValues.isInStandbyOrGamestart
                || !table.safetyBools.isGuest) {
                return;
            }

            // limit check to once per hour per table
            DateTime now = DateTime.Now;
            DateTime lastCheck;
            if (_lastTimeSyncCheckByTable.TryGetValue(table.kickerNo, out lastCheck) && now - lastCheck < TimeSpan.FromHours(1)) {
                return;
            }
            _lastTimeSyncCheckByTable[table.kickerNo] = now;

            TimeSpan timeDiff = now - table.gameValues.tableTime;
            if (Math.Abs(timeDiff.TotalMinutes) >= 5) {
                LoginAndAutoSyncTime(table);
            }
        }

        /// <summary>
        /// Last time-sync check per kickerNo. It is used only from the timer handler, under
        /// timeCheck.
        /// </summary>
        private readonly Dictionary<int, DateTime> _lastTimeSyncCheckByTable = new Dictionary<int, DateTime>();

        public bool LoginAndAutoSyncTime(SoccerTable table) {
            return LoginAndAutoChange(SynchronizeTime, table);
        }

        /// <summary>
        /// Works on the selected table; returns false when nothing is selected.
        /// </summary>
        public bool LoginAndAutoSyncTime() {
            return LoginAndAutoSyncTime(GetSelectedTable());
        }

        /// <summary>
        /// Runs the delegate only after a level-9 login succeeds and returns false otherwise. The
        /// finally block logs back in at level 0 even if the delegate throws.
        /// </summary>
        public bool LoginAndAutoChange(DelAutoChange delAutoChange, SoccerTable table) {

            if (!Login(table, 9, "LEVEL9_PASSWORD")) {
                return false;
            }

            try {
                delAutoChange(table);
            } finally {
                Login(table, 0, "0000");
            }

            return true;
        }

        // ############
        // ## Events ##
        // ############

        private void ReadEvents(SoccerTable table, ref LoadValues loadValues) {
            // One read per event slot; the slot index is also the setting number.
            for (byte i = 0; i < table.eventArray.Size(); i++)
                table.eventArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_EVENT, i, ref loadValues));
        }

        // ################
        // ## Display Replacers
        // ################
        private void ReadDisplayReplacerTexts(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.displayReplacerTextArray.Size(); i++)
                table.displayReplacerTextArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_TEXTTEMP, i, ref loadValues));
        }

        // ##########
        // ## Settings 0
        // ##########

        private void ReadSettings0(SoccerTable table, ref LoadValues loadValues) {
            // The same single read is used by Reset to refresh settings0 before the totals are
            // cleared.
            table.settings0.ReadSettingString(getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SETTINGS, 0, ref loadValues));
        }

        // ##########
        // ## Settings 1
        // ##########

        private void ReadSettings1(SoccerTable table, ref LoadValues loadValues) {
            table.settings1.ReadSettingString(getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SETTINGS, 1, ref loadValues));
        }

        // ##########
        // ## Settings 2
        // ##########

        private void ReadSettings2(SoccerTable table, ref LoadValues loadValues) {
            table.settings2.ReadSettingString(getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SETTINGS, 2, ref loadValues));
        }

        // ##########
        // ## Safety
        // ##########

        private void ReadSafety(SoccerTable table, ref LoadValues loadValues) {
            // Read as one block with number 0. SaveTable does not write it back and only advances
            // the bar in its place.
            table.safetySettings.ReadSettingString(getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SAFETY_ALL, 0, ref loadValues));
        }

        // ###############
        // ## SwitchStatus
        // ###############

        private void ReadSwitchStatus(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.switchStatusArray.Size(); i++)
                table.switchStatusArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SWITCH, i, ref loadValues));
        }

        // ############
        // ## MoneyTime
        // ############

        private void ReadMoneyTimes(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.moneyTimeArray.Size(); i++)
                table.moneyTimeArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_MONEYTIME, i, ref loadValues));
        }

        // ################
        // ## GameParam A
        // ################

        private void ReadGameParamsA(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.gameParamsAArray.Size(); i++)
                table.gameParamsAArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_GAMEPARAM_A, i, ref loadValues));
        }

        // ################
        // ## GameParam B
        // ################

        private void ReadGameParamsB(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.gameParamsBArray.Size(); i++)
                table.gameParamsBArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_GAMEPARAM_B, i, ref loadValues));
        }

        // ##################
        // ## SubGameParam (addtional values for some Parameter)
        // ##################

        private void ReadSubGameParams(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.subGameParamsArray.Size(); i++)
                table.subGameParamsArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_SUBGAMEPARAM, i, ref loadValues));
        }

        // ################
        // ## Dot Display Settings
        // ################
        private void ReadDotDispSettings(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.dotDispArray.Size(); i++)
                table.dotDispArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_DISPSETTING, i, ref loadValues));

        }

        // ################
        // ## Display Texts
        // ################

        private void ReadDisplayTexts(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.displayTextArray.Size(); i++)
                table.displayTextArray.SetHexString(i, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_TEXT, i, ref loadValues));
        }

        // ################
        // ## User Symbols
        // ################

        private void ReadUserSymbols(SoccerTable table, ref LoadValues loadValues) {
            // Symbol numbers continue across user symbols: StartNumber() + i × Size() + e.
            // Example: with a start of 40 and four symbols each, user symbol 2, entry 1 reads
            // number 49. The byte cast wraps any sum above 255.
            for (byte i = 0; i < table.userSymbols.Size(); i++) {
                UserSymbol userSymbol = new UserSymbol(i, 0);
                CustomSymbol[] customSymbols = new CustomSymbol[userSymbol.Size()];
                for (byte e = 0; e < userSymbol.Size(); e++) {
                    byte symbolNumber = (byte)(table.userSymbols.StartNumber() + i * userSymbol.Size() + e);
                    customSymbols[e] = new CustomSymbol(symbolNumber, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_CUSTOMSIGN, symbolNumber, ref loadValues));
                }
                userSymbol.customSymbols = customSymbols;
                table.userSymbols.SetElement(i, userSymbol);
            }
        }

        // ################
        // ## Hans Symbols
        // ################

        private void ReadHansSymbols(SoccerTable table, ref LoadValues loadValues) {
            for (byte i = 0; i < table.hansSymbols.Size(); i++) {
                // Hans symbols are numbered consecutively from their own start number.
                byte symbolNumber = (byte)(table.hansSymbols.StartNumber() + i);
                table.hansSymbols.SetElement(i, new CustomSymbol(symbolNumber, getSettingString(table.kickerNo, USBCommand.TYPE.TYPE_CUSTOMSIGN, symbolNumber, ref loadValues)));
            }
        }

        /// <summary>
        /// Signature expected by LoginAndAutoChange; SaveSettings0 and SynchronizeTime are passed
        /// as method groups.
        /// </summary>
        public delegate void DelAutoChange(SoccerTable table);

        /// <summary>
        /// A cash increase still being collected for one table, with the start of its 4-second
        /// window.
        /// </summary>
        private class PendingTerminalFreeGamePayment {
            public long amount;
            public DateTime startedAt;
        }
    }
}
