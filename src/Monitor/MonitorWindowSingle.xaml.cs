/*
 * Shows the live state of one table in a WPF window: score numbers or bars, player colors, game
 * mode symbols, history, money or tournament text, and an idle screen, with goal, win, draw,
 * final, payment and particle effects on top. The constructor resolves the table through
 * TableCommander by firmware id, styles every control from a MonitorPackage (or the default
 * package), and sets up the particle system. A one-second updateTimer then drives UpdateEvent,
 * which re-resolves the table, refreshes the blocked overlay, checks the connection, switches the
 * idle screen and hides the cursor. Score changes flow through lbScoreA_TargetUpdated into
 * MainChangeEffectsAndColors and the symbol methods. GameValues PropertyChanged events drive the
 * payment pulse and the game-mode prompt. Several animation id counters let Completed callbacks
 * detect that a newer animation or a hide call has replaced theirs, and both close paths
 * unsubscribe from the table and the settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using privaLia.Converter;
using privaLia.Global;
using privaLia.RemoteControl;
using privaLia.Settings;
using log4net;
using Newtonsoft.Json;
using ParticlesDemo;
using privaLia.Utils;
using System.Windows.Threading;
using privaLia.Controls;
using QRCoder;

namespace privaLia.Monitor
{
    /// <summary>
    /// Interaktionslogik für MonitorWindowSingle.xaml
    /// </summary>
    public partial class MonitorWindowSingle : Window
    {
        /// <summary>
        /// Runs the game-mode prompt for a fixed period: ShowGameModePrompt restarts it and its
        /// Tick hides the prompt again, so the prompt stays up for
        /// GAME_MODE_PROMPT_DURATION_SECONDS (10 s) after the latest show.
        /// </summary>
        private readonly DispatcherTimer _gameModePromptTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(GAME_MODE_PROMPT_DURATION_SECONDS)
        };

        /// <summary>
        /// Drives OnFrame for the win particles when the frame rate is limited; its Tick handler is
        /// attached once in InitializeWinEffect and its Interval is set again on every
        /// StartWinEffectLoop. With unlimited frame rate, CompositionTarget.Rendering is used
        /// instead.
        /// </summary>
        DispatcherTimer frameTimer = new DispatcherTimer();
        /// <summary>
        /// Main one-second loop that calls UpdateEvent; it is stopped both by CloseEverything and
        /// by the Closed handler.
        /// </summary>
        DispatcherTimer updateTimer = new DispatcherTimer();
        TableCommander tblCommander = null;
        /// <summary>
        /// Firmware id passed to GetTableByFirmwareId; the value -1 marks the example window, which
        /// has no table and shows placeholder content.
        /// </summary>
        int soccerTableNo = 0;
        MonitorPackage _monitorPackage = new MonitorPackage();
        public MonitorPackage monitorPackage
        {
            get { return _monitorPackage; }
            set { _monitorPackage = value; }
        }
        /// <summary>
        /// Currently attached table. When UpdateSoccerTable swaps it, the gameValues
        /// PropertyChanged subscription moves with it, and null means no table was found for
        /// soccerTableNo.
        /// </summary>
        SoccerTable _soccerTable = null;
        /// <summary>
        /// Fallback rate for the win-effect timer when the quality setting reports 0, and the
        /// desired frame rate that ApplyAnimationFrameRate puts on WPF animations unless the
        /// quality allows unlimited frames.
        /// </summary>
        private const int ANIMATION_FRAME_RATE = 30;

        public SoccerTable soccerTable
        {
            get { return _soccerTable; }
            set { _soccerTable = value; }
        }
        /// <summary>
        /// Time the last drink symbol was shown; ShowDrinkSymbol clears the symbol once more than 5
        /// seconds have passed since then.
        /// </summary>
        private DateTime _drinkSymbolTime = DateTime.Now;
        /// <summary>
        /// Forces the first game symbol to show; ShowGameSymbol clears it after its first success.
        /// </summary>
        private bool _firstDisplay = true;
        /// <summary>
        /// Game number whose symbol is on screen; ShowGameSymbolInStandardGame and
        /// ShowGameSymbolInSpecialGame compare it with gameParamNo to decide whether to show the
        /// symbol again.
        /// </summary>
        private byte _currentGameParamNo = 22;

        // PARTICLES
        ParticleSystemManager _pm;
        private Random _rand;
        private int _currentTick;
        /// <summary>
        /// Seconds since the previous OnFrame call, taken from Environment.TickCount milliseconds.
        /// </summary>
        private double _elapsed;
        /// <summary>
        /// _frameCount, _frameRate and _frameCountTime count frames per accumulated second inside
        /// OnFrame; _frameRate takes the count each time a full second has summed up.
        /// </summary>
        private int _frameCount;
        private int _frameRate;
        private double _frameCountTime;
        /// <summary>
        /// Fractional particles carried from frame to frame, so a rate such as 20 per second still
        /// spawns the right number even when one frame's share is below one.
        /// </summary>
        private double _spawnAccumulator;
        private MonitorGraphicsQuality _graphicsQuality;
        /// <summary>
        /// True while OnFrame is hooked to CompositionTarget.Rendering; together with
        /// frameTimer.IsEnabled it tells whether the win loop is running in either mode.
        /// </summary>
        private bool _winRendering;
        /// <summary>
        /// Counts spawned particles in unlimited mode so every second one is mirrored through the
        /// origin.
        /// </summary>
        private int _winParticleSequence;
        /// <summary>
        /// Set by the Closed handler so graphics-setting callbacks that were queued before closing
        /// do nothing.
        /// </summary>
        private bool _graphicsWindowClosed;
        private int _lastTick;
        /// <summary>
        /// Centre from which OnFrame spawns particles; it moves on a circle of radius
        /// effectWinRadius.
        /// </summary>
        private Point3D _spawnPoint;
        /// <summary>
        /// Running time in seconds since the win effect started; OnFrame uses it as the angle in
        /// radians for the spawn point, and winEffectHandling resets it when the loop is not
        /// running.
        /// </summary>
        private double _totalElapsed;
        private System.Windows.Media.Color _winColor;
        /// <summary>
        /// Gate for the game-start video: playGameActionVideo clears it whenever any action video
        /// starts and gamestartVideo_MediaEnded sets it again, so a start video cannot start while
        /// another action video is playing.
        /// </summary>
        private bool _gamestartVideoAllowed;
        private const int SYMBOL_DISPLAY_DURATION = 22;
        /// <summary>
        /// Subgame number whose symbol is on screen; ShowMinigameSymbol sets it to 200 when the
        /// subgame status ends, so the next subgame symbol shows again.
        /// </summary>
        private byte _currentMinigameNo;
        /// <summary>
        /// Whether a symbol image is currently shown; when false, the game symbol checks allow the
        /// symbol to be shown again.
        /// </summary>
        private bool _symbolVisible;
        /// <summary>
        /// _playerAinFinal and _playerBinFinal record that the endless final color animation is
        /// running on that score brush, so finalEffectHandling starts it once;
        /// SetStandardPlayerColors and winEffectHandling clear them.
        /// </summary>
        private bool _playerAinFinal;
        private bool _playerBinFinal;
        /// <summary>
        /// Side whose score rose last; UpdateGoalArrow uses it to show an arrow on the other side
        /// when the game becomes active again.
        /// </summary>
        private char? _lastGoalSide;
        /// <summary>
        /// Whether the previous UpdateGoalArrow call saw an active game; the switch from false to
        /// true triggers the arrow for _lastGoalSide.
        /// </summary>
        private bool _wasGameUnlocked;
        /// <summary>
        /// Bumped on every StartGoalArrow and HideGoalArrows; the bobbing Completed handler
        /// compares its captured id so an older animation cannot hide a newer arrow.
        /// </summary>
        private int _goalArrowAnimationId;
        /// <summary>
        /// Bumped by HideRematchPrompt whenever the rematch prompt is cleared.
        /// </summary>
        private int _rematchAnimationId;

        /// <summary>
        /// Updated by doWebCheckForAppTournament every 10 seconds while the app tournament is
        /// active.
        /// </summary>
        private bool appTournamentConnection = true; // false, wenn App-Turnier-Modus aktiviert ist und keine Verbindung zum Internet besteht

        /// <summary>
        /// Class logger for errors that are always written, such as failed video or image loads.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger
            (MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Separate "monitor" logger for detailed traces; every write is guarded by
        /// _monitorLogging, taken from the logMonitor setting in the constructor.
        /// </summary>
        private static readonly ILog monitorLog = LogManager.GetLogger("monitor");
        private bool _monitorLogging = false;

        /// <summary>
        /// Time of the last observed game-mode change; the change prompt is offered only when the
        /// previous change lies at least GAME_MODE_PROMPT_IDLE_SECONDS back.
        /// </summary>
        private DateTime _lastGameModeChange = DateTime.Now;

        /// <summary>
        /// Example: if the mode changed 140 s ago and changes again, the prompt shows; if it
        /// changed 60 s ago, the prompt is hidden and the timer starts over from now.
        /// </summary>
        private const int GAME_MODE_PROMPT_IDLE_SECONDS = 130;
        private const int GAME_MODE_PROMPT_DURATION_SECONDS = 10;
        /// <summary>
        /// Last gameParamNo the change handler acted on, so repeated events with the same number do
        /// nothing.
        /// </summary>
        private byte _lastObservedGameParamNo;
        /// <summary>
        /// The four money baselines hold the last seen sums and current balances; any of them
        /// rising means a payment, while drops only lower the baseline.
        /// </summary>
        private int _lastObservedMoneySumCash;
        private int _lastObservedMoneySumCashless;
        private int _lastObservedMoneyCurCash;
        private int _lastObservedMoneyCurCashless;
        /// <summary>
        /// Bumped by ShowMoneyPaidEffect and HideMoneyPaidEffect so a pulse's Completed handler
        /// only hides the frame when no newer pulse or hide has happened.
        /// </summary>
        private int _moneyPaidEffectAnimationId;

        /// <summary>
        /// Set true only at the end of a constructor run that gets past the table check, and false
        /// in CloseEverything; queued dispatcher work and lbScoreA_TargetUpdated return early while
        /// it is false.
        /// </summary>
        private bool isOpen = false;
        /// <summary>
        /// These four flags mirror the package's weather overlays so ChangeIdleVisibility can hide
        /// them for the idle screen and show them again afterwards.
        /// </summary>
        private bool isSnowing = false;
        private bool isFireworks = false;
        private bool isFog = false;
        private bool isConfetti = false;

        /// <summary>
        /// Per-window cache used for all symbol, logo and background image loads.
        /// </summary>
        ImageCache imageCache = new ImageCache();

        // Benutzereingabe und Überprüfungen
        System.DateTime _lastMouseMove = System.DateTime.Now;
        /// <summary>
        /// Time of the last detected activity; ChangeIdleVisibility compares it with a
        /// standby-dependent threshold to show or hide the idle screen.
        /// </summary>
        System.DateTime _lastAction = System.DateTime.Now;
        /// <summary>
        /// _lastWebCheck and _lastTableCheck start at DateTime's default value, so the first
        /// UpdateEvent runs both checks at once.
        /// </summary>
        System.DateTime _lastWebCheck;
        DateTime _lastTableCheck;

        // Beispiel-Monitor, wird ein Pseudowert geliefert mit den Infos eines beispielhaften Kickertischs
        bool _isExample = false;

        /// <summary>
        /// Konstruktor Monitor für einen Tisch
        /// </summary>
        /// <param name="package"></param>
        /// <param name="soccerTableNo"></param>
        /// <param name="tblCommander"></param>
        public MonitorWindowSingle(MonitorPackage package, int soccerTableNo, ref TableCommander tblCommander)
        {
            // Must run first so the named controls exist before the timers and styling below touch
            // them.
            InitializeComponent();

            // The prompt timer only fires after ShowGameModePrompt has started it.
            _gameModePromptTimer.Tick += GameModePromptTimer_Tick;

            // Timer für Update-Aufrufe
            updateTimer.Tick += new EventHandler(UpdateEvent);
            // The update loop starts before the table lookup, so it is already running if the
            // constructor returns early below and keeps polling for the table.
            updateTimer.Interval = TimeSpan.FromSeconds(1);
            updateTimer.Start();

            // A missing logMonitor setting counts as false.
            _monitorLogging = tblCommander.globalSettings.logMonitor.GetValueOrDefault();
            _gamestartVideoAllowed = true;

            if (_monitorLogging)
            {
                monitorLog.Info(@"---Neues Monitorfenster ---------------------------------------------------");
            }

            // Both fields are needed by UpdateSoccerTable, GenerateQrCode and StyleWindow, so they
            // are stored before those calls.
            this.soccerTableNo = soccerTableNo;
            this.tblCommander = tblCommander;
            // Quality is read before StyleWindow because the animations started while styling call
            // ApplyAnimationFrameRate, and InitializeWinEffect reads WinFrameRate.
            _graphicsQuality = MonitorGraphicsQuality.FromSetting(tblCommander.globalSettings.monitorGraphicsQuality);

            // DataContext des Fensters
            this.DataContext = tblCommander;

            // DataContext für bestimmte Felder
            lbTablename.DataContext = this;
            // lbInfo binds against the global settings, while lbTablename binds against this
            // window.
            lbInfo.DataContext = this.tblCommander.globalSettings;

            // Fenster schließen auf ESC
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // Builds the idle-screen QR image from the table number; it does nothing when the QR
            // setting is explicitly false.
            GenerateQrCode(soccerTableNo);

            // Attaches the table, subscribes to its value changes and sets the score data
            // contexts, or shows the connection-lost label when none is found.
            UpdateSoccerTable();

            // For a real table number that cannot be found, the constructor stops here: the window
            // is not styled, isOpen stays false and the Closed handler is not attached.
            if (soccerTable == null && soccerTableNo != -1)
            {
                return;
            }

            // StyleWindow (kommt bei Änderung der Properties im Editor)
            if (package != null && package.name != null)
            {
                // A package without a name counts as missing; the second StyleWindow argument
                // switches on the example layout for table number -1.
                monitorPackage = package;
                StyleWindow(package, (soccerTableNo == -1));
            }
            else
            {
                //Defaultpackage mit Werten filllen (kommt beim Erststart)
                monitorPackage = MonitorPackageDefault.getDefaultMonitorPackage();
                StyleWindow(MonitorPackageDefault.getDefaultMonitorPackage(), (soccerTableNo == -1));
            }

            // Runs after the package is set because it reads effectWinColor and adds the particle
            // model to WorldModels.
            InitializeWinEffect();

            // Each enabled weather overlay is shown and its flag recorded for later idle-screen
            // switching.
            if (monitorPackage.isSnowing)
            {
                snowControl.Visibility = Visibility.Visible;
                isSnowing = true;
            }

            if (monitorPackage.isFireworks)
            {
                fireworksControl.Visibility = Visibility.Visible;
                isFireworks = true;
            }

            if (monitorPackage.isFog)
            {
                fogControl.Visibility = Visibility.Visible;
                isFog = true;
            }

            if (monitorPackage.isConfetti)
            {
                confettiControl.Visibility = Visibility.Visible;
                isConfetti = true;
            }

            // Comes after the weather flags because it decides fog visibility from isFog.
            ApplyGraphicsQuality();
            // Removed again in GraphicsWindow_Closed.
            tblCommander.globalSettings.PropertyChanged += GraphicsSettings_PropertyChanged;
            Closed += GraphicsWindow_Closed;

            isOpen = true;

            // Only a video idle screen is loaded here; an image idle screen is set as a brush in
            // StyleWindow.
            if (tblCommander.globalSettings.monitorIdleScreen != null && tblCommander.globalSettings.monitorIdleScreen != "" && FileHelper.isVideo(tblCommander.globalSettings.monitorIdleScreen))
            {
                try
                {
                    //MonitorIdleScreen Pausenvideo
                    idleVideo.Source = new Uri(FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen);
                }
                catch (Exception)
                {
                    log.Error(@"Pausenvideo konnte nicht geladen werden: " + FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen);
                }
            }
        }

        /// <summary>
        /// Re-reads the quality from the settings and pushes it onto the four weather controls; fog
        /// is then visible, hidden behind an active idle screen, or collapsed when the quality
        /// disables it.
        /// </summary>
        private void ApplyGraphicsQuality()
        {
            _graphicsQuality = MonitorGraphicsQuality.FromSetting(tblCommander.globalSettings.monitorGraphicsQuality);
            _graphicsQuality.ApplyTo(snowControl, confettiControl, fireworksControl, fogControl);

            if (isFog)
            {
                // The idle screen counts as active when either the picture or the video grid is
                // visible.
                bool idleScreenVisible = lbIdlePicture.Visibility == Visibility.Visible || idleVideoGrid.Visibility == Visibility.Visible;
                fogControl.Visibility = _graphicsQuality.FogEnabled
                    ? (idleScreenVisible ? Visibility.Hidden : Visibility.Visible)
                    : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Reacts only to monitorGraphicsQuality changes; it rebuilds the win loop and the rematch
        /// animation so the new frame-rate mode takes effect.
        /// </summary>
        private void GraphicsSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(GlobalSettings.monitorGraphicsQuality))
            {
                return;
            }

            // PropertyChanged may arrive off the UI thread; the call is requeued on the dispatcher
            // and runs all checks again there.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => GraphicsSettings_PropertyChanged(sender, e)));
                return;
            }

            // A change queued before the window closed must not restart loops on a closed window.
            if (_graphicsWindowClosed)
            {
                return;
            }

            // Nothing is rebuilt when FromSetting returns the very same object that is already in
            // use.
            if (ReferenceEquals(_graphicsQuality, MonitorGraphicsQuality.FromSetting(tblCommander.globalSettings.monitorGraphicsQuality)))
            {
                return;
            }

            // Read before stopping, because StopWinEffectLoop clears both indicators.
            var wasWinEffectRunning = frameTimer.IsEnabled || _winRendering;

            // The loop is stopped before the new quality is applied so it restarts in the right
            // mode, timer or render callback.
            StopWinEffectLoop();
            ApplyGraphicsQuality();

            if (wasWinEffectRunning)
            {
                // Old particles and the leftover spawn fraction are dropped so the restarted loop
                // begins from an empty system.
                _pm.Clear();
                _spawnAccumulator = 0;
                StartWinEffectLoop();
            }

            //Falls bereits Rematch gezeichnet wird, auch diese Animation anpassen
            if (rematchA.Visibility == Visibility.Visible)
            {
                ShowRematchPrompt('A');
            }
            else if (rematchB.Visibility == Visibility.Visible)
            {
                ShowRematchPrompt('B');
            }
        }

        /// <summary>
        /// Final cleanup when the window closes by any route: it unsubscribes from settings and
        /// table so they stop calling into this window, and stops the update and win loops.
        /// </summary>
        private void GraphicsWindow_Closed(object sender, EventArgs e)
        {
            _graphicsWindowClosed = true;
            tblCommander.globalSettings.PropertyChanged -= GraphicsSettings_PropertyChanged;
            StopWinEffectLoop();
            updateTimer.Stop();

            if (_soccerTable != null)
            {
                _soccerTable.gameValues.PropertyChanged -= SoccerTableGameValues_PropertyChanged;
            }
        }

        /// <summary>
        /// Hauptschleife
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateEvent(object sender, EventArgs e)
        {
            // Resets score colors to the table's player colors outside win, final and draw states.
            UpdateColors();

            // 1. Tabellenupdate
            if (_lastTableCheck.AddSeconds(2) < System.DateTime.Now)
            {
                UpdateSoccerTable();
                _lastTableCheck = System.DateTime.Now;
            }

            // 2. Sperranzeige aktualisieren
            SetBlockedVisibility();

            // 3. Web-Check und App-Turnier-Kontrolle
            if (_lastWebCheck.AddSeconds(10) < System.DateTime.Now)
            {
                doWebCheckForAppTournament();
                _lastWebCheck = System.DateTime.Now;
            }

            // 4. Idle Schirm
            ChangeIdleVisibility();

            // 5. Cursor hide
            if (_lastMouseMove < System.DateTime.Now.AddSeconds(-10))
            {
                if (Cursor != Cursors.None)
                {
                    Cursor = Cursors.None;
                }
            }
        }

        /// <summary>
        /// Bottom-corner money text, built fresh on every read. With money shown as games, the
        /// count is moneyCur divided by moneyPrice and cut off: 250 and 100 give "2"; a price of 0
        /// leaves the text empty. Otherwise it shows the balance and, unless the price is 65535,
        /// the game price. A price of 65535 appends the blocked text in both modes.
        /// </summary>
        public String moneyStatusString
        {
            get
            {
                if (soccerTable == null)
                {
                    // Without a table there is nothing to show; this also covers the example
                    // window.
                    return "";
                }
                StringBuilder build = new StringBuilder();

                System.Globalization.CultureInfo cultureInfo = tblCommander.globalSettings.langCulture;

                if (tblCommander.globalSettings.monitorShowMoneyAsGames.HasValue && tblCommander.globalSettings.monitorShowMoneyAsGames.Value)
                {
                    if (soccerTable.gameValues.moneyPrice != 0)
                    {
                        build.Append(Translator.Get("monitor.remaininggames", cultureInfo));
                        build.Append(": ");
                        // The division uses doubles and the cast to int drops the fraction, so a
                        // partly paid game is not counted.
                        double gCount = (double)soccerTable.gameValues.moneyCur / (double)soccerTable.gameValues.moneyPrice;
                        build.Append((int)gCount);
                    }
                }
                else
                {
                    build.Append(Translator.Get("monitor.remainingmoney", cultureInfo));
                    build.Append(": ");
                    build.Append(CurrencyConverter.IntToCurrencyString(soccerTable.gameValues.moneyCur, soccerTable.settings0.currency));
                    build.Append(" - ");

                    // Price 65535 skips the price part; the blocked text is appended below
                    // instead.
                    if (soccerTable.gameValues.moneyPrice != 65535)
                    {
                        build.Append(Translator.Get("gameprice", cultureInfo));
                        build.Append(": ");
                        build.Append(CurrencyConverter.IntToCurrencyString(soccerTable.gameValues.moneyPrice, soccerTable.settings0.currency));
                    }
                }

                if (soccerTable.gameValues.moneyPrice == 65535)
                {
                    build.Append(Translator.Get("gamestatus.blocked", cultureInfo));
                }

                return build.ToString();
            }
        }

        /// <summary>
        /// Next-game text for the app tournament: empty when the table or its stored tournament
        /// element or text is missing, otherwise passed through SanitizeString and LimitString with
        /// a limit of 100.
        /// </summary>
        public String appNextGameString
        {
            get
            {
                if (soccerTable == null || soccerTable.appTournGetElementOld == null || soccerTable.appTournGetElementOld.nextGameText == null)
                {
                    return "";
                }

                return StringConverter.LimitString(StringConverter.SanitizeString(soccerTable.appTournGetElementOld.nextGameText), 100);
            }
        }

        /// <summary>
        /// Escape closes the window through the full cleanup path, like the close button.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CloseEverything();
            }
        }

        /// <summary>
        /// Fenster + Events schließen
        /// </summary>
        private void CloseEverything()
        {
            EndWebUpdating();
            _gameModePromptTimer.Stop();

            if (_soccerTable != null)
            {
                _soccerTable.gameValues.PropertyChanged -= SoccerTableGameValues_PropertyChanged;
            }

            HideMoneyPaidEffect();
            videoPlayer.Source = null;
            StopWinEffectLoop();
            updateTimer.Stop();
            isOpen = false;
            lbScoreA.Content = "";
            ImageCache.Clear();
            Close();
        }

        /// <summary>
        /// Looks the table up again by firmware id and only acts when the returned object differs
        /// from the attached one. On a switch, the money and game-mode baselines are copied from
        /// the new table before subscribing, so existing balances are not taken as a payment and
        /// the first mode event is compared with the current mode.
        /// </summary>
        private void UpdateSoccerTable()
        {
            // The example window and a missing commander have no table to resolve.
            if (soccerTableNo == -1 || tblCommander == null)
            {
                return;
            }

            SoccerTable foundTable = tblCommander.GetTableByFirmwareId(soccerTableNo);

            if (!ReferenceEquals(_soccerTable, foundTable))
            {
                if (_soccerTable != null)
                {
                    _soccerTable.gameValues.PropertyChanged -= SoccerTableGameValues_PropertyChanged;
                }

                _soccerTable = foundTable;

                if (_soccerTable != null)
                {
                    _lastObservedGameParamNo = _soccerTable.gameValues.gameParamNo;
                    _lastGameModeChange = System.DateTime.Now;
                    _lastObservedMoneySumCash = _soccerTable.gameValues.moneySumCash;
                    _lastObservedMoneySumCashless = _soccerTable.gameValues.moneySumCashless;
                    _lastObservedMoneyCurCash = _soccerTable.gameValues.moneyCurCash;
                    _lastObservedMoneyCurCashless = _soccerTable.gameValues.moneyCurCashless;
                    _soccerTable.gameValues.PropertyChanged += SoccerTableGameValues_PropertyChanged;
                    SetTableDataContext();

                    // A table that reappears clears the connection-lost label.
                    if (lbConnectionLost.Visibility == Visibility.Visible)
                    {
                        lbConnectionLost.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Losing the table hides the mode prompt and shows the connection-lost label.
                    HideGameModePrompt();
                    lbConnectionLost.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Reacts only to game mode, game status and the four money values of the attached table.
        /// Payment detection runs at once on the raising thread, so each change is compared with
        /// the values just before it; all control updates are queued on the dispatcher. Example:
        /// moneyCurCash rising from 100 to 200 pulses the frame; falling back to 100 only lowers
        /// the baseline.
        /// </summary>
        private void SoccerTableGameValues_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var gameModeChanged = e.PropertyName == nameof(GameValues.gameParamNo);
            var statusChanged = e.PropertyName == nameof(GameValues.gameStatus);
            var moneyValueChanged = e.PropertyName == nameof(GameValues.moneySumCash)
                || e.PropertyName == nameof(GameValues.moneySumCashless)
                || e.PropertyName == nameof(GameValues.moneyCurCash)
                || e.PropertyName == nameof(GameValues.moneyCurCashless);

            if (!gameModeChanged && !statusChanged && !moneyValueChanged)
            {
                return;
            }

            var changedGameValues = sender as GameValues;
            // Events from a table that has since been replaced are ignored.
            if (changedGameValues == null || _soccerTable == null || !ReferenceEquals(changedGameValues, _soccerTable.gameValues))
            {
                return;
            }

            var moneyPaid = false;

            if (moneyValueChanged)
            {
                // A payment is any rise in a cash or cashless sum or current balance.
                moneyPaid = changedGameValues.moneySumCash > _lastObservedMoneySumCash
                    || changedGameValues.moneySumCashless > _lastObservedMoneySumCashless
                    || changedGameValues.moneyCurCash > _lastObservedMoneyCurCash
                    || changedGameValues.moneyCurCashless > _lastObservedMoneyCurCashless;
                _lastObservedMoneySumCash = changedGameValues.moneySumCash;
                _lastObservedMoneySumCashless = changedGameValues.moneySumCashless;
                _lastObservedMoneyCurCash = changedGameValues.moneyCurCash;
                _lastObservedMoneyCurCashless = changedGameValues.moneyCurCashless;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The queued work checks again, since the window may have closed or the table
                // changed before it ran.
                if (!isOpen || _soccerTable == null || !ReferenceEquals(sender, _soccerTable.gameValues))
                {
                    return;
                }

                SetBlockedVisibility();

                // Money events only show the pulse and never touch the mode prompt.
                if (moneyValueChanged)
                {
                    if (moneyPaid)
                    {
                        ShowMoneyPaidEffect();
                    }

                    return;
                }

                // Any status or mode event during a game hides the prompt.
                if (_soccerTable.gameValues.isInGame)
                {
                    HideGameModePrompt();
                    return;
                }

                if (!gameModeChanged)
                {
                    return;
                }

                var newGameParamNo = _soccerTable.gameValues.gameParamNo;

                // Same number as last handled means no real change.
                if (_lastObservedGameParamNo == newGameParamNo)
                {
                    return;
                }

                _lastObservedGameParamNo = newGameParamNo;

                var now = System.DateTime.Now;
                // The prompt needs the setting on and a quiet period of at least
                // GAME_MODE_PROMPT_IDLE_SECONDS since the previous change; the change time is
                // stored either way.
                var shouldOfferGameModeChange = tblCommander.globalSettings.monitorShowGameModePrompt.GetValueOrDefault()
                    && now.Subtract(_lastGameModeChange).TotalSeconds >= GAME_MODE_PROMPT_IDLE_SECONDS;

                _lastGameModeChange = now;

                if (shouldOfferGameModeChange)
                {
                    ShowGameModePrompt();
                }
                else
                {
                    HideGameModePrompt();
                }
            }));
        }

        /// <summary>
        /// Shows the blocked overlay when the table's status equals BLOCKED, collapses it
        /// otherwise, and refreshes the translated message while it is shown.
        /// </summary>
        private void SetBlockedVisibility()
        {
            var blocked = _soccerTable != null && _soccerTable.gameValues.gameStatus == (byte)GameValues.GAME_STATUS.BLOCKED;
            blockedScreen.Visibility = blocked ? Visibility.Visible : Visibility.Collapsed;

            if (blocked)
            {
                lbBlockedMessage.Text = Translator.Get("monitor.kickerBlocked", tblCommander.globalSettings.langCulture);
            }
        }

        /// <summary>
        /// Shows the translated prompt bobbing between -12 and 12 pixels every 0.8 s, reversing
        /// forever; restarting the timer gives every new show the full display time.
        /// </summary>
        private void ShowGameModePrompt()
        {
            lbGameModePrompt.Text = Translator.Get("monitor.gameModeChangePrompt", tblCommander.globalSettings.langCulture);
            gameModePromptBorder.Visibility = Visibility.Visible;

            gameModePromptTransform.BeginAnimation(System.Windows.Media.TranslateTransform.YProperty, new DoubleAnimation(-12, 12, TimeSpan.FromSeconds(0.8))
            {
                AutoReverse = true,
                RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever
            });

            _gameModePromptTimer.Stop();
            _gameModePromptTimer.Start();
        }

        private void GameModePromptTimer_Tick(object sender, EventArgs e)
        {
            HideGameModePrompt();
        }

        /// <summary>
        /// Stops the timer and removes the bobbing animation before collapsing the prompt, so a
        /// later show starts cleanly.
        /// </summary>
        private void HideGameModePrompt()
        {
            _gameModePromptTimer.Stop();
            gameModePromptTransform.BeginAnimation(System.Windows.Media.TranslateTransform.YProperty, null);
            gameModePromptBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Pulses all four frame edges together under one new animation id; only the bottom edge
        /// carries the hide-on-complete handler, so the frame is collapsed once.
        /// </summary>
        private void ShowMoneyPaidEffect()
        {
            var animationId = ++_moneyPaidEffectAnimationId;
            moneyPaidEffect.Visibility = Visibility.Visible;
            BeginMoneyPaidPulse(moneyPaidEffectTop, animationId, hideOnCompleted: false);
            BeginMoneyPaidPulse(moneyPaidEffectBottom, animationId, hideOnCompleted: true);
            BeginMoneyPaidPulse(moneyPaidEffectLeft, animationId, hideOnCompleted: false);
            BeginMoneyPaidPulse(moneyPaidEffectRight, animationId, hideOnCompleted: false);
        }

        /// <summary>
        /// Clears any running opacity animation and starts a pulse 0 → 0.9 over 0.6 s and back,
        /// played once, so about 1.2 s in all. FillBehavior.Stop returns the edge to its base
        /// opacity of 0 afterwards. The Completed handler hides the frame only if no newer pulse or
        /// hide has bumped the id.
        /// </summary>
        private void BeginMoneyPaidPulse(UIElement edge, int animationId, bool hideOnCompleted)
        {
            edge.BeginAnimation(UIElement.OpacityProperty, null);
            edge.Opacity = 0;

            var animation = new DoubleAnimation
            {
                From = 0,
                To = 0.9,
                Duration = TimeSpan.FromSeconds(0.6),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(1),
                FillBehavior = FillBehavior.Stop
            };

            if (hideOnCompleted)
            {
                animation.Completed += (sender, e) =>
                {
                    if (animationId == _moneyPaidEffectAnimationId)
                    {
                        HideMoneyPaidEffect();
                    }
                };
            }

            edge.BeginAnimation(UIElement.OpacityProperty, animation);
        }

        /// <summary>
        /// Bumping the id first makes any pending pulse Completed handler a no-op; opacity is then
        /// cleared on all edges and the frame collapsed.
        /// </summary>
        private void HideMoneyPaidEffect()
        {
            _moneyPaidEffectAnimationId++;
            moneyPaidEffectTop.BeginAnimation(UIElement.OpacityProperty, null);
            moneyPaidEffectBottom.BeginAnimation(UIElement.OpacityProperty, null);
            moneyPaidEffectLeft.BeginAnimation(UIElement.OpacityProperty, null);
            moneyPaidEffectRight.BeginAnimation(UIElement.OpacityProperty, null);
            moneyPaidEffectTop.Opacity = 0;
            moneyPaidEffectBottom.Opacity = 0;
            moneyPaidEffectLeft.Opacity = 0;
            moneyPaidEffectRight.Opacity = 0;
            moneyPaidEffect.Visibility = Visibility.Collapsed;
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            CloseEverything();
        }

        #region ScoreBarEffecte

        /// <summary>
        /// Wraps GetStandardScoreColor in a new brush for each call.
        /// </summary>
        private SolidColorBrush GetStandardScoreColorBrush(char AorB)
        {
            return new SolidColorBrush(GetStandardScoreColor(AorB));
        }
        /// <summary>
        /// Uses the package font color unless player colors are on and a table is attached; then
        /// 'B' gives the table's field B color and any other character gives field A.
        /// </summary>
        private System.Windows.Media.Color GetStandardScoreColor(char AorB)
        {
            System.Windows.Media.Color standardScoreColor;

            if (!monitorPackage.usePlayerColors || soccerTable == null)
            {
                standardScoreColor = HexToColorConverter.convertToColor(monitorPackage.fontColor);
            }
            else
            {
                if (AorB.Equals('B'))
                {
                    standardScoreColor = soccerTable.settings2.colorFieldB.ToColor();
                }
                else
                {
                    standardScoreColor = soccerTable.settings2.colorFieldA.ToColor();
                }
            }
            return standardScoreColor;
        }



        /// <summary>
        /// Central reaction to a table update. With forceUpdate (from styling and from leaving the
        /// idle screen) the bars and colors are redrawn and the state effect is replayed even if
        /// nothing changed; otherwise effects run only when goal effects are on and the status or
        /// score flags report a change. At most one of win, draw, final or game start is handled,
        /// then the goal glow runs for each side whose score changed.
        /// </summary>
        private void MainChangeEffectsAndColors(bool forceUpdate = false)
        {
            if (soccerTable == null)
            {
                return;
            }

            GameValues gv = soccerTable.gameValues;
            // The rematch prompt only belongs to a won game.
            if (!gv.isWin)
            {
                HideRematchPrompt();
            }
            UpdateGoalArrow(gv);

            if ((gv.scoreChanged | forceUpdate))
            {
                SetScoreBarHeights();
            }

            if (forceUpdate)
            {
                SetStandardPlayerColors('C');
            }

            if (forceUpdate || (monitorPackage.effectGoalEnabled && (gv.gameStatusChanged || gv.scoreChanged)))
            {
                if (gv.isWin)
                {
                    winEffectHandling();
                }
                else if (gv.isDraw)
                {
                    drawEffectHandling();
                }
                else if (gv.isFinal)
                {
                    finalEffectHandling();
                }
                else if (gv.isInGame && gv.scoreA == 0 && gv.scoreB == 0 && gv.gameTime < 5 && _gamestartVideoAllowed)
                {
                    gameStartEffectHandling();
                }

                if (gv.scoreAChanged)
                {
                    GoalEffectA();
                }

                if (gv.scoreBChanged)
                {
                    GoalEffectB();
                }
            }
        }

        /// <summary>
        /// Places the goal arrow on the side opposite the side that scored. Arrows are hidden when
        /// the setting is off, or in a game or game over when the mode number is above 2. The
        /// scoring side is recorded before the status check, so a goal scored while play is stopped
        /// still decides the arrow shown when the next game unlocks. Example: A scores, the game
        /// leaves play and arrows hide; on GAMESTART the arrow appears on B.
        /// </summary>
        private void UpdateGoalArrow(GameValues gv)
        {
            if (!tblCommander.globalSettings.monitorShowGoalArrows.GetValueOrDefault())
            {
                HideGoalArrows();
                _wasGameUnlocked = false;
                return;
            }

            if (gv.gameParamNo > 2 && gv.isInGameOrGameOver)
            {
                HideGoalArrows();
                _lastGoalSide = null;
                _wasGameUnlocked = false;
                return;
            }

            if (gv.isScoreAChangedToHigherValue)
            {
                _lastGoalSide = 'A';
            }
            else if (gv.isScoreBChangedToHigherValue)
            {
                _lastGoalSide = 'B';
            }

            // Outside GAMESTART and active play the arrows hide and the unlock state resets, so
            // the next unlock shows the remembered side again.
            if (gv.gameStatus != (byte)GameValues.GAME_STATUS.GAMESTART && !gv.isInGame)
            {
                HideGoalArrows();
                _wasGameUnlocked = false;
                return;
            }

            // On the transition into an active game, the arrow for the last goal is shown once.
            if (!_wasGameUnlocked && _lastGoalSide.HasValue)
            {
                StartGoalArrow(_lastGoalSide.Value == 'A' ? 'B' : 'A');
            }

            // A new goal during play moves the arrow at once.
            if (gv.isScoreAChangedToHigherValue)
            {
                StartGoalArrow('B');
            }
            else if (gv.isScoreBChangedToHigherValue)
            {
                StartGoalArrow('A');
            }

            _wasGameUnlocked = true;
        }

        /// <summary>
        /// Shows the arrow, and the ball if enabled, on one side for 6 seconds; only for package
        /// types 1 and 2. Opacity rises to 1 over 3 s, holds to 5.8 s and drops to 0 at 6 s. The
        /// arrow bobs between -8 and 8 every 0.45 s for 6 s, and the bobbing Completed handler
        /// hides the arrows only if no newer arrow or hide has changed the id.
        /// </summary>
        private void StartGoalArrow(char side)
        {
            // Clears the other side first so only one arrow shows at a time.
            HideGoalArrows();

            if (monitorPackage.type != 1 && monitorPackage.type != 2)
            {
                return;
            }

            var animationId = ++_goalArrowAnimationId;
            var arrow = side == 'A' ? goalArrowA : goalArrowB;
            var arrowTransform = side == 'A' ? goalArrowATransform : goalArrowBTransform;
            var ball = side == 'A' ? goalBallA : goalBallB;

            arrow.Visibility = Visibility.Visible;
            arrow.Opacity = 0;
            ball.Opacity = 0;

            if (monitorPackage.showBall)
            {
                ball.Visibility = Visibility.Visible;
            }

            var opacity = new DoubleAnimationUsingKeyFrames
            {
                Duration = TimeSpan.FromSeconds(6)
            };
            opacity.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.Zero)));
            opacity.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3))));
            opacity.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(5.8))));
            opacity.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(6))));
            arrow.BeginAnimation(UIElement.OpacityProperty, opacity);
            if (monitorPackage.showBall)
            {
                // The ball gets its own clone because the arrow's animation instance is already in
                // use.
                ball.BeginAnimation(UIElement.OpacityProperty, opacity.Clone());
            }

            var bobbing = new DoubleAnimation
            {
                From = -8,
                To = 8,
                Duration = TimeSpan.FromSeconds(0.45),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(TimeSpan.FromSeconds(6))
            };
            bobbing.Completed += (sender, e) =>
            {
                if (animationId == _goalArrowAnimationId)
                {
                    HideGoalArrows();
                }
            };
            ApplyAnimationFrameRate(bobbing);
            ApplyAnimationFrameRate(opacity);

            arrowTransform.BeginAnimation(TranslateTransform.YProperty, bobbing);
        }

        /// <summary>
        /// Bumping the id makes any pending bobbing Completed handler do nothing; arrows and balls
        /// are collapsed and their animations removed.
        /// </summary>
        private void HideGoalArrows()
        {
            _goalArrowAnimationId++;
            goalArrowA.Visibility = Visibility.Collapsed;
            goalArrowB.Visibility = Visibility.Collapsed;
            goalBallA.Visibility = Visibility.Collapsed;
            goalBallB.Visibility = Visibility.Collapsed;
            goalBallA.BeginAnimation(UIElement.OpacityProperty, null);
            goalBallB.BeginAnimation(UIElement.OpacityProperty, null);
            goalArrowATransform.BeginAnimation(TranslateTransform.YProperty, null);
            goalArrowBTransform.BeginAnimation(TranslateTransform.YProperty, null);
        }

        /// <summary>
        /// Ein Video abspielen, wenn gesetzt
        /// </summary>
        private void gameStartEffectHandling()
        {
            if (monitorPackage.gamestartVideo != "")
            {
                playGameActionVideo(MonitorPackageHelper.getGameVideoPathByGameNo(monitorPackage, soccerTable.gameValues.gameParamNo, tblCommander.globalSettings.language));
            }
            else
            {
                string path = FolderHelper.SCREENS_FOLDER + "start.mp4";
                playGameActionVideo(MonitorPackageHelper.getGameVideoPathByGameNo(path, soccerTable.gameValues.gameParamNo, tblCommander.globalSettings.language));
            }
        }

        /// <summary>
        /// Sieg-Partikel-Effekt
        /// </summary>
        private void winEffectHandling()
        {
            // The guard keeps repeated win updates from restarting the loop and resetting the
            // angle.
            if (!frameTimer.IsEnabled && !_winRendering)
            {
                _totalElapsed = 0;
                StartWinEffectLoop();
            }

            System.Windows.Media.SolidColorBrush winColorBrush = new SolidColorBrush(HexToColorConverter.convertToColor(monitorPackage.fontColorWinSingle));

            if (soccerTable.gameValues.isWinA)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"WinA");
                }
                lbScoreA.Foreground = winColorBrush;
                ShowRematchPrompt('B');

                if (monitorPackage.winAVideo != "")
                {
                    playGameActionVideo(monitorPackage.folderPath + monitorPackage.winAVideo);
                }
                else if (!monitorPackage.effectWinEnabled)
                {
                    if (_monitorLogging)
                    {
                        monitorLog.Info(@"Win-Goal-Effekt, keine Partikel");
                    }
                    HexToColorConverter.convertToColor(monitorPackage.effectWinColor);
                }

                _playerAinFinal = false;
                SetStandardPlayerColors('B');
            }
            if (soccerTable.gameValues.isWinB)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"WinB");
                }
                lbScoreB.Foreground = winColorBrush;
                ShowRematchPrompt('A');

                if (monitorPackage.winBVideo != "")
                {
                    playGameActionVideo(monitorPackage.folderPath + monitorPackage.winBVideo);
                }
                else
                {
                    if (!monitorPackage.effectWinEnabled)
                    {
                        if (_monitorLogging)
                        {
                            monitorLog.Info(@"Win-Goal-Effekt, keine Partikel");
                        }
                        HexToColorConverter.convertToColor(monitorPackage.effectWinColor);
                    }
                    PopLabel(lbScoreB);
                }

                _playerBinFinal = false;
                SetStandardPlayerColors('A');
            }
        }

        /// <summary>
        /// Shows the rematch prompt on the given side for package types 1 and 2 when the setting is
        /// on, otherwise hides it. With a static quality it appears at full opacity at once;
        /// otherwise it fades in over 0.4 s and then bobs between -4 and 4 every 0.8 s, reversing
        /// forever.
        /// </summary>
        private void ShowRematchPrompt(char loserSide)
        {
            if (monitorPackage.type != 1 && monitorPackage.type != 2)
            {
                HideRematchPrompt();
                return;
            }

            if (!tblCommander.globalSettings.monitorShowRematch.GetValueOrDefault())
            {
                HideRematchPrompt();
                return;
            }

            // Clears both prompts first so only the requested side is visible.
            HideRematchPrompt();

            var prompt = loserSide == 'A' ? rematchA : rematchB;
            var promptTransform = loserSide == 'A' ? rematchATransform : rematchBTransform;
            prompt.Visibility = Visibility.Visible;

            if (_graphicsQuality.StaticRematch)
            {
                prompt.Opacity = 1;
                return;
            }

            prompt.Opacity = 0;
            prompt.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.4)
            });

            var bobbing = new DoubleAnimation
            {
                From = -4,
                To = 4,
                Duration = TimeSpan.FromSeconds(0.8),
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            };
            ApplyAnimationFrameRate(bobbing);
            promptTransform.BeginAnimation(TranslateTransform.YProperty, bobbing);
        }

        /// <summary>
        /// Removes both prompts and their animations and sets the offsets back to 0, so a later
        /// show starts from the neutral position.
        /// </summary>
        private void HideRematchPrompt()
        {
            _rematchAnimationId++;
            rematchA.Visibility = Visibility.Collapsed;
            rematchB.Visibility = Visibility.Collapsed;
            rematchA.BeginAnimation(UIElement.OpacityProperty, null);
            rematchB.BeginAnimation(UIElement.OpacityProperty, null);
            rematchATransform.BeginAnimation(TranslateTransform.YProperty, null);
            rematchBTransform.BeginAnimation(TranslateTransform.YProperty, null);
            rematchATransform.Y = 0;
            rematchBTransform.Y = 0;
        }

        /// <summary>
        /// Unentschieden-Effekt
        /// </summary>
        private void drawEffectHandling()
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"Draw");
            }
            System.Windows.Media.SolidColorBrush drawColorBrush = new SolidColorBrush(HexToColorConverter.convertToColor(monitorPackage.fontColorDrawSingle));
            lbScoreA.Foreground = drawColorBrush;
            lbScoreB.Foreground = drawColorBrush;

            if (monitorPackage.drawVideo != "")
            {
                playGameActionVideo(monitorPackage.folderPath + monitorPackage.drawVideo);
                return;
            }

            System.Windows.Media.Color drawColor = HexToColorConverter.convertToColor(monitorPackage.effectDrawColor);

            GoalEffectA(drawColor);
            GoalEffectB(drawColor);
        }

        /// <summary>
        /// Finalspiel-Effekt 
        /// </summary>
        private void finalEffectHandling()
        {
            GameValues gv = soccerTable.gameValues;

            lbScoreA.Effect = null;
            lbScoreB.Effect = null;

            if (gv.isFinalA || gv.isFinalAB)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Finale");
                }
                if (!_playerAinFinal)
                {
                    if (_monitorLogging)
                    {
                        monitorLog.Info(@"Finale-Animation starten für Spieler A");
                    }
                    // The animation runs on the brush currently in the label's Foreground;
                    // SetStandardPlayerColors replaces that brush later to end the blink.
                    lbScoreA.Foreground.BeginAnimation(SolidColorBrush.ColorProperty, FinalEffect(GetStandardScoreColorBrush('A').Color));
                    _playerAinFinal = true;
                }
            }
            if (gv.isFinalB || gv.isFinalAB)
            {
                if (!_playerBinFinal)
                {
                    if (_monitorLogging)
                    {
                        monitorLog.Info(@"Finale-Animation starten für Spieler B");
                    }
                    lbScoreB.Foreground.BeginAnimation(SolidColorBrush.ColorProperty, FinalEffect(GetStandardScoreColorBrush('B').Color));
                    _playerBinFinal = true;
                }
            }

            if (gv.isFinalA)
            {
                SetStandardPlayerColors('B');
            }
            if (gv.isFinalB)
            {
                SetStandardPlayerColors('A');
            }

            if (gv.scoreAChanged && monitorPackage.goalAVideo != "" && gv.gameParamNo == 0)
            {
                playGameActionVideo(monitorPackage.folderPath + monitorPackage.goalAVideo);
            }
            else if (gv.scoreBChanged && monitorPackage.goalBVideo != "" && gv.gameParamNo == 0)
            {
                playGameActionVideo(monitorPackage.folderPath + monitorPackage.goalBVideo);
            }
        }

        /// <summary>
        /// Tor-Effekt
        /// </summary>
        private void goalEffectHandling()
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"Tor gefallen");
            }

            SetStandardPlayerColors('C');

            if (soccerTable.gameValues.scoreAChanged)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Tor-Effekt Spieler A");
                }

                if (monitorPackage.goalAVideo != "" && soccerTable.gameValues.gameParamNo == 0)
                {
                    playGameActionVideo(monitorPackage.folderPath + monitorPackage.goalAVideo);
                }
                else
                {
                    GoalEffectA();
                }
            }

            if (soccerTable.gameValues.scoreBChanged)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Tor-Effekt Spieler B");
                }

                if (monitorPackage.goalBVideo != "" && soccerTable.gameValues.gameParamNo == 0)
                {
                    playGameActionVideo(monitorPackage.folderPath + monitorPackage.goalBVideo);
                }
                else
                {
                    GoalEffectB();
                }
            }
        }

        /// <summary>
        /// Plays an action video full-window only if the file exists, and blocks further start
        /// videos until gamestart_MediaEnded; load errors are logged and leave the window as it
        /// was.
        /// </summary>
        private void playGameActionVideo(string videoPath)
        {
            if (File.Exists(videoPath))
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Game-Video wird gespielt, Pfad: " + videoPath);
                }

                try
                {
                    _gamestartVideoAllowed = false;
                    gamestartVideo.LoadedBehavior = MediaState.Manual;
                    gamestartVideo.Stretch = Stretch.Fill;
                    gamestartVideo.Visibility = Visibility.Visible;
                    gamestartVideo.Source = new Uri(videoPath);
                    gamestartVideo.Play();
                }
                catch (Exception e)
                {
                    log.Error(@"Fehler beim Abspielen von Spielstart/Actionvideo, Pfad: " + videoPath, e);
                }
            }
            else
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Game-Video nicht existent, Pfad: " + videoPath);
                }
            }
        }

        #endregion ScoreBarEffecte

        /// <summary>
        /// Setzt die Farben auf die Farben des Kickertischs
        /// </summary>
        private void UpdateColors()
        {
            if (monitorPackage != null && soccerTable != null && monitorPackage.usePlayerColors)
            {
                if (!soccerTable.gameValues.isWin && !soccerTable.gameValues.isFinal && !soccerTable.gameValues.isDraw)
                {
                    if (!(soccerTable.gameValues.gameParamNo == 3 && soccerTable.gameValues.isInGame))
                    {
                        SetStandardPlayerColors('C');
                    }
                }
            }
        }

        #region Partikel

        /// <summary>
        /// Spin-Effekt-Handling
        /// </summary>
        void OnFrame(object sender, EventArgs e)
        {
            // Sollte der Effekt gerade gezeigt werden? 
            if ((soccerTable == null || !monitorPackage.effectWinEnabled || (soccerTable.gameValues.gameStatus != (byte)GameValues.GAME_STATUS.WIN_A && soccerTable.gameValues.gameStatus != (byte)GameValues.GAME_STATUS.WIN_B)))
            {
                //STOP
                if (Particle.Visibility != Visibility.Collapsed)
                {
                    // Particles are cleared only when the layer was showing, so repeated stop
                    // calls do no extra work.
                    Particle.Visibility = Visibility.Collapsed;
                    _pm.Clear();
                    _spawnAccumulator = 0;
                }
                StopWinEffectLoop();
                return; //Nix weiter tun
            }

            // Links oder rechts zeigen?
            if (effectOnRightSide(tblCommander.globalSettings.monitorSwapSides, soccerTable.gameValues.gameStatus))
            {
                // The particle layer sits in grid column 2 or 0, depending on the winner and the
                // swap setting.
                if (!Particle.GetValue(Grid.ColumnProperty).Equals(2))
                {
                    Particle.SetValue(Grid.ColumnProperty, 2);
                }
            }
            else
            {
                if (!Particle.GetValue(Grid.ColumnProperty).Equals(0))
                {
                    Particle.SetValue(Grid.ColumnProperty, 0);
                }
            }

            // ERST JETZT EINBLENDEN
            if (Particle.Visibility != Visibility.Visible)
            {
                Particle.Visibility = Visibility.Visible;
            }

            _currentTick = Environment.TickCount;
            // Example: a tick difference of 33 ms gives 0.033 s.
            _elapsed = (_currentTick - _lastTick) / 1000.0; // TimeDeltaInS
            _totalElapsed += _elapsed;
            _lastTick = _currentTick;

            _frameCount++;
            _frameCountTime += _elapsed;
            // Subtracting 1.0 instead of zeroing keeps the leftover time for the next second.
            if (_frameCountTime >= 1.0)
            {
                _frameCountTime -= 1.0;
                _frameRate = _frameCount;
                _frameCount = 0;
            }

            _pm.Update((float)_elapsed);

            // Spawn increased number of particles
            _spawnAccumulator += _elapsed * _graphicsQuality.WinParticlesPerSecond;
            // Example: 60 particles per second over 0.033 s adds 1.98; one particle spawns and
            // 0.98 carries over.
            var toSpawn = (int)_spawnAccumulator;
            _spawnAccumulator -= toSpawn;

            // Caps spawning after a long frame gap: 10 per frame in unlimited mode, 4 otherwise.
            var maxSpawnPerFrame = _graphicsQuality.UnlimitedFrameRate ? 10 : 4;
            if (toSpawn > maxSpawnPerFrame)
            {
                toSpawn = maxSpawnPerFrame;
            }

            for (var i = 0; i < toSpawn; i++)
            {
                var spawnPoint = _spawnPoint;

                if (_graphicsQuality.UnlimitedFrameRate)
                {
                    if (_winParticleSequence++ % 2 != 0)
                    {
                        // Every second particle in unlimited mode spawns at the point mirrored
                        // through the origin, giving two opposite streams.
                        spawnPoint = new Point3D(-_spawnPoint.X, -_spawnPoint.Y, _spawnPoint.Z);
                    }
                }

                // Size is random between 0 and effectWinSize; life is effectWinLife times a random
                // factor from 0.5 to 1, scaled by the quality's life factor.
                _pm.SpawnParticle(spawnPoint, monitorPackage.effectWinSpeed, _winColor, _rand.NextDouble() * monitorPackage.effectWinSize,
                    monitorPackage.effectWinLife * (_rand.NextDouble() * 0.5 + 0.5) * _graphicsQuality.WinParticleLifeFactor);
            }

            // Move center point in a spiral
            var cos = Math.Cos(_totalElapsed);
            // The spawn point circles the centre at one radian per second, one turn in about 6.3
            // s; it changes after spawning, so this frame's particles used the previous position.
            var sin = Math.Sin(_totalElapsed);
            _spawnPoint = new Point3D(sin * monitorPackage.effectWinRadius, cos * monitorPackage.effectWinRadius,
                0);
        }

        /// <summary>
        /// True when B won without swapped sides or A won with swapped sides; a missing swap
        /// setting counts as not swapped.
        /// </summary>
        private bool effectOnRightSide(bool? swapSides, byte status)
        {
            if (swapSides == null)
            {
                swapSides = false;
            }

            return (!swapSides.Value && status.Equals((byte)GameValues.GAME_STATUS.WIN_B) || swapSides.Value && status.Equals((byte)GameValues.GAME_STATUS.WIN_A));
        }

        #endregion Partikel

        #region Initialisierungs - Methoden

        /// <summary>
        /// Points the score, time and game-time controls at the table and the money label at this
        /// window; history gets a one-off snapshot here, and StyleWindow replaces it with a live
        /// binding.
        /// </summary>
        private void SetTableDataContext()
        {
            if (_soccerTable == null || soccerTableNo == -1)
            {
                return;
            }

            grScore.DataContext = _soccerTable;
            lbTime.DataContext = _soccerTable;
            lbMoney.DataContext = this;
            lbGameTime.DataContext = _soccerTable;
            lbGameHistory.Content = _soccerTable.gameValues.gameStatisticsList.historyShortString;
        }

        /// <summary>
        /// Applies every visual setting of the package: colors, fonts, sizes, opacities, visibility
        /// by package type, history placement, alignment, side swap and idle-screen content. With
        /// isExample it fills in placeholder texts and scores instead of table data. It ends with a
        /// forced MainChangeEffectsAndColors, which returns at once when no table is attached.
        /// </summary>
        private void StyleWindow(MonitorPackage package, Boolean isExample)
        {
            this._isExample = isExample;
            //Umwandeln
            System.Windows.Media.Color fontColor = HexToColorConverter.convertToColor(package.fontColor);
            System.Windows.Media.Color backColor = HexToColorConverter.convertToColor(package.backgroundColor);
            System.Windows.Media.Color historyFont = HexToColorConverter.convertToColor(package.historyFontColor);
            System.Windows.Media.Color historyBack = HexToColorConverter.convertToColor(package.historyBackgroundColor);
            System.Windows.Media.Color boxBack = HexToColorConverter.convertToColor(package.boxBackgroundColor);
            System.Windows.Media.Color cornerTop = HexToColorConverter.convertToColor(package.fontColorCornerTop);
            System.Windows.Media.Color cornerBottom = HexToColorConverter.convertToColor(package.fontColorCornerBottom);

            //Fontsize
            lbTablename.FontSize = package.fontSizeTablenameSingle;
            lbGameModus.FontSize = package.fontSizeSingle;
            lbGameDescription.FontSize = package.fontSizeGameDescriptionSingle;
            lbSubGameModus.FontSize = package.fontSizeSingle;
            lbSubgameDescription.FontSize = package.fontSizeGameDescriptionSingle;
            lbPlayerA.FontSize = package.fontSizePlayername;
            lbPlayerB.FontSize = package.fontSizePlayername;
            // Rematch text falls back to the player-name font size when no size is set.
            double rematchFontSize = package.fontSizeRematch.HasValue ? package.fontSizeRematch.Value : package.fontSizePlayername;
            rematchA.FontSize = rematchFontSize;
            rematchB.FontSize = rematchFontSize;
            lbScoreA.FontSize = package.fontSizeScoreSingle;
            lbDoubleDot.FontSize = package.fontSizeScoreSingle;
            lbScoreB.FontSize = package.fontSizeScoreSingle;
            lbGameHistory.FontSize = package.historyFontSizeSingle;

            //Fontfamily
            System.Windows.Media.FontFamily fontFamily = new System.Windows.Media.FontFamily(package.fontFamily);
            System.Windows.Media.FontFamily fontHistoryFamily = new System.Windows.Media.FontFamily(package.historyFontFamily);
            lbTablename.FontFamily = fontFamily;
            lbGameModus.FontFamily = fontFamily;
            lbGameDescription.FontFamily = fontFamily;
            lbSubGameModus.FontFamily = fontFamily;
            lbSubgameDescription.FontFamily = fontFamily;
            lbPlayerA.FontFamily = fontFamily;
            lbPlayerB.FontFamily = fontFamily;
            rematchA.FontFamily = fontFamily;
            rematchB.FontFamily = fontFamily;
            lbScoreA.FontFamily = fontFamily;
            lbDoubleDot.FontFamily = fontFamily;
            lbScoreB.FontFamily = fontFamily;
            goalBallA.FontFamily = fontFamily;
            goalBallB.FontFamily = fontFamily;
            lbGameHistory.FontFamily = fontHistoryFamily;

            System.Windows.Media.SolidColorBrush fontColorBrush = new SolidColorBrush(fontColor);
            System.Windows.Media.SolidColorBrush historyFontBrush = new SolidColorBrush(historyFont);
            System.Windows.Media.SolidColorBrush cornerTopBrush = new SolidColorBrush(cornerTop);
            System.Windows.Media.SolidColorBrush cornerBottomBrush = new SolidColorBrush(cornerBottom);
            System.Windows.Media.SolidColorBrush backColorBrush;
            System.Windows.Media.SolidColorBrush historyBackBrush;
            System.Windows.Media.SolidColorBrush boxBackBrush;

            // Arrow and ball keep the colors set in markup unless the package has a color.
            if (!string.IsNullOrWhiteSpace(package.ballArrowColor))
            {
                var ballArrowBrush = new SolidColorBrush(HexToColorConverter.convertToColor(package.ballArrowColor));
                goalArrowA.Fill = ballArrowBrush;
                goalArrowB.Fill = ballArrowBrush;
                goalBallA.Foreground = ballArrowBrush;
                goalBallB.Foreground = ballArrowBrush;
            }

            if (!string.IsNullOrWhiteSpace(package.rematchColor))
            {
                var rematchBrush = new SolidColorBrush(HexToColorConverter.convertToColor(package.rematchColor));
                rematchA.Foreground = rematchBrush;
                rematchB.Foreground = rematchBrush;
            }

            //TablenameColor
            if (!package.showInUse || isExample)
            {
                lbTablename.Foreground = fontColorBrush;
            }
            else
            {
                //Abwechselnd jede zweite Sekunde in verschiedenen Farben
                Binding myBinding = new Binding();

                myBinding.Source = tblCommander.GetTableByFirmwareId(soccerTableNo);
                myBinding.Converter = new BoolToColorConverter();
                myBinding.ConverterParameter = monitorPackage.fontColorOccupied; // color for first bool state
                myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                myBinding.Path = new PropertyPath("gameValues.isOccupied");
                lbTablename.SetBinding(Label.ForegroundProperty, myBinding);
            }

            lbGameModus.Foreground = fontColorBrush;
            lbGameDescription.Foreground = fontColorBrush;
            lbSubGameModus.Foreground = fontColorBrush;
            lbSubgameDescription.Foreground = fontColorBrush;
            lbDoubleDot.Foreground = fontColorBrush;
            lbInfo.Foreground = cornerTopBrush;
            lbGameTime.Foreground = cornerTopBrush;
            lbTime.Foreground = cornerBottomBrush;
            lbMoney.Foreground = cornerBottomBrush;
            lbAttention.Foreground = cornerBottomBrush;

            // Player names use the font color when player colors are meant only for the bars.
            if (package.playerColorsOnlyBars)
            {
                lbPlayerA.Foreground = fontColorBrush;
                lbPlayerB.Foreground = fontColorBrush;
            }

            if (isExample)
            {
                SetStandardPlayerColors('C');
            }

            lbGameHistory.Foreground = historyFontBrush;

            backColorBrush = new SolidColorBrush(backColor);
            historyBackBrush = new SolidColorBrush(historyBack);
            boxBackBrush = new SolidColorBrush(boxBack);

            //GridBackground
            gridBg.Background = backColorBrush;
            historyBorder.Background = historyBackBrush;
            scoreBorder.Background = boxBackBrush;

            //Opacitäten
            lbTablename.Opacity = package.fontOpacity;
            lbGameModus.Opacity = package.fontOpacity;
            lbGameDescription.Opacity = package.fontOpacity;
            lbSubGameModus.Opacity = package.fontOpacity;
            lbSubgameDescription.Opacity = package.fontOpacity;
            lbPlayerA.Opacity = package.fontOpacity;
            lbPlayerB.Opacity = package.fontOpacity;
            lbScoreA.Opacity = package.fontOpacity;
            lbDoubleDot.Opacity = package.fontOpacity;
            lbScoreB.Opacity = package.fontOpacity;

            // These set the opacity of the brushes assigned just above; the brushes are new per
            // call, so nothing else shares them.
            historyBorder.Background.Opacity = package.historyOpacity;
            scoreBorder.Background.Opacity = package.boxBackgroundOpacity;
            lbScoreBarInnerA.Opacity = package.barOpacity;
            lbScoreBarInnerB.Opacity = package.barOpacity;
            lbScoreBarOuterA.Opacity = package.barBorderOpacitySingle;
            lbScoreBarOuterB.Opacity = package.barBorderOpacitySingle;
            imSymbolBackground.Opacity = package.symbolBackgroundOpacity;

            // A uniform border thickness on all sides of both outer bars.
            lbScoreBarOuterA.BorderThickness = new System.Windows.Thickness(package.barBorderThickness);
            lbScoreBarOuterB.BorderThickness = new System.Windows.Thickness(package.barBorderThickness);

            //Label Höhe+Breite Score Bars
            lbScoreBarOuterA.Height = package.barHeightSingle;
            lbScoreBarOuterB.Height = package.barHeightSingle;
            lbScoreBarOuterA.Width = package.barWidthSingle;
            lbScoreBarOuterB.Width = package.barWidthSingle;

            lbScoreBarInnerA.Width = package.barWidthSingle;
            lbScoreBarInnerB.Width = package.barWidthSingle;

            //Setze sichtbar/unsichtbar für Bilder
            if (!package.showLogo)
            {
                imLogo.Visibility = Visibility.Collapsed;
            }
            // The inverted logo loads a second logo image from the application resources through
            // the cache.
            if (package.logoInvert)
            {
                BitmapImage logoWhite = imageCache.Get(@"pack://application:,,,/Images/logo_black.png");
                //invert
                imLogo.Source = logoWhite;
            }
            imLogo.Opacity = package.logoOpacity;

            //Info
            lbBlockInfo.Margin = new Thickness(0, 0, 0, package.marginInfoblock);

            //ScoreMargin
            if (package.scoreMargin != 0)
            {
                lbDoubleDot.Width = package.scoreMargin;
            }

            //history width
            if (package.historyWidthSingle > 0)
            {
                lbGameHistory.Width = package.historyWidthSingle;
            }

            //history height
            if (package.historyHeightSingle > 0)
            {
                lbGameHistory.Height = package.historyHeightSingle;
            }

            //images or video
            if (!package.showVideo)
            {
                // Without a background video, background and foreground images replace the plain
                // color when set; with one, the video plays and its load errors are only logged.
                if (package.backgroundImageSingle != null && package.backgroundImageSingle != "")
                {
                    gridBg.Background = getImage(package.folderPath + package.backgroundImageSingle, package.backgroundStretch);
                }

                if (package.foregroundImageSingle != null && package.foregroundImageSingle != "")
                {
                    System.Windows.Controls.Image bodenPic = new System.Windows.Controls.Image();
                    try
                    {
                        bodenPic.Source = imageCache.Get(package.folderPath + package.foregroundImageSingle);
                    }
                    catch (Exception e)
                    {
                        log.Error(@"Bilddatei nicht gefunden " + package.folderPath + package.foregroundImageSingle, e);
                    }

                    // A failed foreground load leaves the source null, which clears the foreground
                    // picture.
                    imFrontPic.Source = bodenPic.Source;
                }
            }
            else
            {
                try
                {
                    videoPlayer.Source = new Uri(package.folderPath + package.backgroundVideoSingle);
                    videoPlayer.UnloadedBehavior = MediaState.Manual;
                    videoPlayer.Play();
                }
                catch (Exception i)
                {
                    log.Error(@"Hintergrundvideo konnte nicht geladen werden, Pfad: " + package.folderPath + package.backgroundVideoSingle, i);
                }
            }

            //Show IdlePicture from Master
            if (tblCommander.globalSettings.monitorIdleScreen != null && tblCommander.globalSettings.monitorIdleScreen != ""
                && File.Exists(FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen) && !FileHelper.isVideo(tblCommander.globalSettings.monitorIdleScreen))
            {
                lbIdlePicture.Background = getImage(FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen, package.backgroundStretch);
            }
            else if (package.idlePicture != null && package.idlePicture != "")
            {
                //Show IdlePicture from Package 
                lbIdlePicture.Background = getImage(package.folderPath + package.idlePicture, package.backgroundStretch);
            }

            if (tblCommander.globalSettings.monitorBrightness != null && tblCommander.globalSettings.monitorBrightness != 1)
            {
                // A dark overlay dims the screen: brightness 0.7 gives an overlay opacity of 0.3.
                lbBrightness.Opacity = 1 - tblCommander.globalSettings.monitorBrightness.Value;
                lbBrightness.Visibility = Visibility.Visible;
            }

            // The history sizes are applied to the border as well as the label set above.
            if (package.historyWidthSingle > 0)
            {
                historyBorder.Width = package.historyWidthSingle;
            }

            if (package.historyHeightSingle > 0)
            {
                historyBorder.Height = package.historyHeightSingle;
            }

            //boxWidth
            if (package.boxWidthSingle > 0)
            {
                grScore.Width = package.boxWidthSingle;
            }

            //drinkBar
            if (package.showDrinkSymbols)
            {
                // For package type 0 with drink symbols, the score row is set to the bar height.
                if (package.type.Equals(0))
                {
                    scoreRow.Height = new GridLength(package.barHeightSingle);
                }
            }

            if (package.symbolsHeight != 0)
            {
                imSymbol.Height = package.symbolsHeight;
                imSymbolBackground.Height = package.symbolsHeight;
            }

            if (tblCommander.globalSettings.monitorShowTime.HasValue)
            {
                // The time is shown only for a real, editable table; the game time only while the
                // table is not updating from the web.
                if (tblCommander.globalSettings.monitorShowTime.Value && !isExample && soccerTable.isEditable)
                {
                    lbTime.Visibility = Visibility.Visible;
                }
            }
            if (tblCommander.globalSettings.monitorShowMoney.HasValue)
            {
                if (tblCommander.globalSettings.monitorShowMoney.Value && !isExample)
                {
                    lbMoney.Visibility = Visibility.Visible;
                }
            }
            if (tblCommander.globalSettings.monitorShowGameTime.HasValue)
            {
                if (tblCommander.globalSettings.monitorShowGameTime.Value && soccerTable != null && !soccerTable.webUpdating)
                {
                    lbGameTime.Visibility = Visibility.Visible;
                }
            }

            if (package.showGameModus == false)
            {
                spGame.Visibility = Visibility.Collapsed;
            }
            if (package.showGameDescription == false)
            {
                lbGameDescription.Visibility = Visibility.Collapsed;
            }
            if (package.showSubgames == false)
            {
                spSubGame.Visibility = Visibility.Collapsed;
            }
            if (package.showSubgameDescription == false)
            {
                lbSubgameDescription.Visibility = Visibility.Collapsed;
            }
            if (package.showTableName == false)
            {
                lbTablename.Visibility = Visibility.Collapsed;
            }
            if (package.showPlayerNames == false)
            {
                lbPlayerA.Visibility = Visibility.Collapsed;
                lbPlayerB.Visibility = Visibility.Collapsed;
            }
            // The separator only appears for type 0.
            if (package.showScoreSeparator == false || !package.type.Equals(0))
            {
                lbDoubleDot.Visibility = Visibility.Hidden;
            }

            // Types: 0 shows numbers, 1 shows bars, 2 shows both; any other value shows neither.
            if (!package.type.Equals(0) && !package.type.Equals(2))
            {
                //score nur bei number (0), nicht bei bar(1) oder number+bar(2)
                lbScoreA.Visibility = Visibility.Collapsed;
                lbScoreB.Visibility = Visibility.Collapsed;
            }

            if (!package.type.Equals(1) && !package.type.Equals(2))
            {
                //bar
                lbScoreBarInnerA.Visibility = Visibility.Collapsed;
                lbScoreBarOuterA.Visibility = Visibility.Collapsed;

                lbScoreBarInnerB.Visibility = Visibility.Collapsed;
                lbScoreBarOuterB.Visibility = Visibility.Collapsed;
            }

            // History becomes a live binding only for a real table; the example fills it in with
            // placeholder lines further down.
            if (soccerTableNo != -1)
            {
                //Ersetzen, je nachdem was von der Historie angezeigt werden soll
                BindHistoryListType(monitorPackage.historyTextType);
            }

            // "row" puts history below the score, "column" to the right of it; any other style
            // hides it.
            if (package.historyDisplayStyle.Equals("row"))       // display as Row
            {
                historyBorder.Margin = new Thickness(0, package.historyMargin, 0, 0);
                historyBorder.SetValue(Grid.RowProperty, 3);
                historyBorder.SetValue(Grid.ColumnProperty, 1);
            }
            else if (package.historyDisplayStyle.Equals("column"))  //display as Column
            {
                historyBorder.Margin = new Thickness(package.historyMargin + 10, 0, 0, 0);
                historyBorder.SetValue(Grid.RowProperty, 2);
                historyBorder.SetValue(Grid.ColumnProperty, 2);
            }
            else    //do not display
            {
                lbGameHistory.Visibility = Visibility.Collapsed;
                historyBorder.Visibility = Visibility.Collapsed;
            }

            //text align (left , right)
            if (package.textAlign.ToLower().Equals("left"))
            {
                lbTablename.HorizontalAlignment = HorizontalAlignment.Left;
                spGame.HorizontalAlignment = HorizontalAlignment.Left;
                spSubGame.HorizontalAlignment = HorizontalAlignment.Left;
            }

            //score vertical align (bottom, top - rest center)
            if (package.scoreVerticalAlign != null && package.scoreVerticalAlign.ToLower().Equals("bottom"))
            {
                // Bottom and top alignment each pull score and separator 15 pixels from that edge;
                // any other value keeps the markup layout.
                lbScoreA.VerticalAlignment = VerticalAlignment.Bottom;
                lbScoreA.Margin = new Thickness(0, 0, 0, 15);

                lbScoreB.VerticalAlignment = VerticalAlignment.Bottom;
                lbScoreB.Margin = new Thickness(0, 0, 0, 15);

                lbDoubleDot.VerticalAlignment = VerticalAlignment.Bottom;
                lbDoubleDot.Margin = new Thickness(0, 0, 0, 15);
            }
            if (package.scoreVerticalAlign != null && package.scoreVerticalAlign.ToLower().Equals("top"))
            {
                lbScoreA.VerticalAlignment = VerticalAlignment.Top;
                lbScoreA.Margin = new Thickness(0, 15, 0, 0);

                lbScoreB.VerticalAlignment = VerticalAlignment.Top;
                lbScoreB.Margin = new Thickness(0, 15, 0, 0);

                lbDoubleDot.VerticalAlignment = VerticalAlignment.Top;
                lbDoubleDot.Margin = new Thickness(0, 15, 0, 0);
            }

            //history align (left, center)
            if (package.historyTextAlign.ToLower().Equals("left"))
            {
                lbGameHistory.HorizontalContentAlignment = HorizontalAlignment.Left;
            }
            else
            {
                lbGameHistory.HorizontalContentAlignment = HorizontalAlignment.Center;
            }

            // Positions Y
            if (package.boxPosYSingle != 0)
            {
                verticalRow.Height = new GridLength(package.boxPosYSingle);


            }

            // Positions X
            if (package.boxPosXSingle != 0)
            {
                horizontalCol.Width = new GridLength(package.boxPosXSingle);
            }

            //Swap left and right side
            if (tblCommander.globalSettings.monitorSwapSides.HasValue)
            {
                // Swapping moves every A element to column 2 and every B element to column 0.
                if (tblCommander.globalSettings.monitorSwapSides.Value)
                {
                    lbPlayerA.SetValue(Grid.ColumnProperty, 2);
                    lbScoreA.SetValue(Grid.ColumnProperty, 2);
                    lbScoreBarInnerA.SetValue(Grid.ColumnProperty, 2);
                    lbScoreBarOuterA.SetValue(Grid.ColumnProperty, 2);
                    goalArrowA.SetValue(Grid.ColumnProperty, 2);
                    goalBallA.SetValue(Grid.ColumnProperty, 2);

                    lbPlayerB.SetValue(Grid.ColumnProperty, 0);
                    lbScoreB.SetValue(Grid.ColumnProperty, 0);
                    lbScoreBarInnerB.SetValue(Grid.ColumnProperty, 0);
                    lbScoreBarOuterB.SetValue(Grid.ColumnProperty, 0);
                    goalArrowB.SetValue(Grid.ColumnProperty, 0);
                    goalBallB.SetValue(Grid.ColumnProperty, 0);

                }
            }

            //Inital Bars hide
            lbScoreBarInnerA.Height = 0;
            lbScoreBarInnerB.Height = 0;

            // Idle Picture 
            if (tblCommander.globalSettings.monitorIdleScreen != null && tblCommander.globalSettings.monitorIdleScreen != "")
            {
                if (tblCommander.globalSettings.monitorShowIdlePicture.GetValueOrDefault())
                {
                    if (File.Exists(FolderHelper.SCREENS_FOLDER + "logo.png"))
                    {
                        imVideoLogo.Source = imageCache.Get(FolderHelper.SCREENS_FOLDER + "logo.png");
                    }

                    if (tblCommander.globalSettings.monitorShowIdleVideoBar.GetValueOrDefault())
                    {
                        // A video bar row of 120 pixels with the configured logo width, or no row
                        // at all.
                        rowVideoBar.Height = new GridLength(120);
                        imVideoLogo.Width = (double)tblCommander.globalSettings.monitorIdleVideoLogoWidth;
                    }
                    else
                    {
                        rowVideoBar.Height = new GridLength(0);
                    }

                    if (tblCommander.globalSettings.monitorIdleFontSize.HasValue)
                    {
                        tbInstructions.FontSize = tblCommander.globalSettings.monitorIdleFontSize.Value;
                    }
                    else
                    {
                        // A font size of 17 is used when no idle font size is set.
                        tbInstructions.FontSize = 17;
                    }

                    //Anleitung aus Globalsettings
                    tbInstructions.Text = getInstructionsText();

                    lbQR.Text = getQrCodeText();
                    lbInstructions.Content = Translator.Get("manual", tblCommander.globalSettings.langCulture);
                }
            }

            // PlayerColor nicht an Border / Ecken
            if (package.playerColorsNotAsBorder)
            {
                // Borders reuse the player-name brushes, so they show the same color objects as
                // the names.
                lbScoreBarOuterA.BorderBrush = lbPlayerA.Foreground;
                lbScoreBarOuterB.BorderBrush = lbPlayerB.Foreground;

                lbScoreA.BorderBrush = lbPlayerA.Foreground;
                lbScoreB.BorderBrush = lbPlayerB.Foreground;
            }

            if (isExample)
            {
                //Timer
                lbGameTime.Content = "05:00";
                lbScoreA.Content = "4";
                lbScoreB.Content = "2";
                lbPlayerA.Content = "Team A";
                lbPlayerB.Content = "Team B";
                // Example bars: 4 of 6 goals on a 300-pixel bar gives 200 pixels, 2 of 6 gives
                // 100.
                lbScoreBarInnerA.Height = CalculateScoreBarFillHeight(4, 6, lbScoreBarOuterA.Height);
                lbScoreBarInnerB.Height = CalculateScoreBarFillHeight(2, 6, lbScoreBarOuterB.Height);
                lbTablename.Content = "Beispielkicker";
                lbSubGameModus.Content = "Minispiel";
                lbGameModus.Content = "Spielmodus";
                lbGameDescription.Content = "Spiel Kurzbeschreibung";
                lbSubgameDescription.Content = "Minispiel Kurzbeschreibung";

                StringBuilder sb = new StringBuilder();
                if (package.usePlayerColors)
                {
                    SolidColorBrush brushScoreA = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    SolidColorBrush brushScoreB = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 255));
                    lbScoreA.Foreground = brushScoreA;
                    lbScoreB.Foreground = brushScoreB;
                    lbScoreBarInnerA.Fill = brushScoreA;
                    lbScoreBarInnerB.Fill = brushScoreB;
                }

                // One placeholder history line per allowed history entry, in the format of the
                // chosen text type.
                for (int i = 0; i < monitorPackage.historyMaxValuesSingle; i++)
                {
                    if (package.historyTextType.Equals(1))
                    {
                        sb.AppendLine(@"HOUR:MIN Uhr - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 - (DURATION min)");
                    }
                    else if (package.historyTextType.Equals(2))
                    {
                        sb.AppendLine(@"HOUR:MIN h - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)");
                    }
                    else
                    {
                        sb.AppendLine(@"TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)");
                    }
                }
                lbGameHistory.Content = sb.ToString();

                if (monitorPackage.showGameSymbols == true)
                {
                    ShowSymbol("game0.png");
                }
            }

            if (!isExample)
            {
                // A real window shows the current game, minigame or drink symbol right away.
                ShowDisplaySymbol();
            }

            // Forced run so colors, bars and the current state effect appear without waiting for a
            // score change.
            MainChangeEffectsAndColors(true);
        }

        /// <summary>
        /// The game symbol takes priority; minigame and drink symbols are considered only when no
        /// game symbol was shown in this call.
        /// </summary>
        private void ShowDisplaySymbol()
        {
            if (soccerTable != null)
            {
                if (!ShowGameSymbol())
                {
                    ShowMinigameSymbol();
                    ShowDrinkSymbol();
                }
            }
        }

        #endregion Initialisierungs - Methoden

        /// <summary>
        /// In game mode 3 during play, shows symbol&lt;n&gt;.png once for each new subgame number
        /// while the status is SUBGAME; outside that status it clears the symbol, the dark overlay
        /// and the stored subgame number.
        /// </summary>
        private void ShowMinigameSymbol()
        {
            if (monitorPackage.showMinigameSymbols && soccerTable.gameValues.gameParamNo == 3 && soccerTable.gameValues.isInGame)
            {
                if (soccerTable.gameValues.gameStatus.Equals((byte)GameValues.GAME_STATUS.SUBGAME)) //Erkennt sowohl Start als auch Enhanced-Clock
                {
                    if (!(soccerTable.gameValues.subgameParamNo.Equals(_currentMinigameNo)))
                    {
                        _currentMinigameNo = soccerTable.gameValues.subgameParamNo;
                        ShowSymbol("symbol" + soccerTable.gameValues.subgameParamNo.ToString() + ".png");
                    }
                }
                else
                {
                    //hauptschleife hat anderes spiel wie 6 drin..dann blenden wir aus
                    imSymbol.Source = null;
                    imSymbolBackground.Source = null;
                    _currentMinigameNo = 200;
                    _symbolVisible = false;
                    lbDarkMode.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// In game mode 2, clears the symbol 5 s after the last drink symbol and, on a score
        /// change, shows random&lt;n&gt;.png for A's random text, or B's when A's is 0; the shown
        /// time restarts the 5-second period.
        /// </summary>
        private void ShowDrinkSymbol()
        {
            if (monitorPackage.showDrinkSymbols && soccerTable.gameValues.gameParamNo == 2) //GameParamNo 2 = Getränkespiel 
            {
                if (soccerTable.gameValues.isInGame || soccerTable.gameValues.scoreChanged)
                //Sobald Score changed, damit nur bei Goalen ein anderes Bild kommt und bei pressMe nichts, ändert sich aber auch nichts
                {
                    if (_drinkSymbolTime.AddSeconds(5) < System.DateTime.Now)
                    {
                        //Symbolic ausbleden
                        imSymbol.Source = null;
                        imSymbolBackground.Source = null;
                        _symbolVisible = false;
                        lbDarkMode.Visibility = Visibility.Hidden;
                    }

                    if (soccerTable.gameValues.scoreChanged)
                    {
                        if (soccerTable.gameValues.randomTextA > 0)
                        {
                            if (_monitorLogging)
                            {
                                monitorLog.Info(@"DrinkSymbol für Spieler A");
                            }
                            ShowSymbol("random" + soccerTable.gameValues.randomTextA.ToString() + ".png");
                            _drinkSymbolTime = System.DateTime.Now;
                        }
                        else if (soccerTable.gameValues.randomTextB > 0)
                        {
                            if (_monitorLogging)
                            {
                                monitorLog.Info(@"DrinkSymbol für Spieler B");
                            }
                            ShowSymbol("random" + soccerTable.gameValues.randomTextB.ToString() + ".png");
                            _drinkSymbolTime = System.DateTime.Now;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows game&lt;n&gt;.png when the mode-specific check says so, records the shown mode,
        /// clears the first-display flag and removes the dark overlay.
        /// </summary>
        private bool ShowGameSymbol()
        {
            if (monitorPackage.showGameSymbols)
            {
                if (ShowGameSymbolInStandardGame() || ShowGameSymbolInSpecialGame())
                {
                    ShowSymbol("game" + soccerTable.gameValues.gameParamNo.ToString() + ".png");
                    _firstDisplay = false;
                    _currentGameParamNo = soccerTable.gameValues.gameParamNo;
                    lbDarkMode.Visibility = Visibility.Hidden;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For modes 0 and 1: shows on first display or a mode change, and outside play also on a
        /// status change, a missing symbol or a different shown mode. During play the symbol stays
        /// unless the mode changes.
        /// </summary>
        private bool ShowGameSymbolInStandardGame()
        {
            if (soccerTable == null || soccerTable.gameValues.gameParamNo >= 2)
            {
                return false;
            }

            return _firstDisplay
                || soccerTable.gameValues.gameParamChanged
                || (!soccerTable.gameValues.isInGame
                    && (soccerTable.gameValues.gameStatusChanged || !_symbolVisible
                                                                || !_currentGameParamNo.Equals(soccerTable.gameValues.gameParamNo)));
        }

        /// <summary>
        /// For modes 2 and up: shows on a mode change, or outside play on a status change, first
        /// display, a missing symbol or a different shown mode. Unlike the standard check, first
        /// display counts only outside play.
        /// </summary>
        private bool ShowGameSymbolInSpecialGame()
        {
            return soccerTable != null && soccerTable.gameValues.gameParamNo >= 2
                && (soccerTable.gameValues.gameParamChanged
                    || !soccerTable.gameValues.isInGame
                    && (soccerTable.gameValues.gameStatusChanged || _firstDisplay || !_symbolVisible
                                                                || !_currentGameParamNo.Equals(soccerTable.gameValues.gameParamNo)));
        }

        /// <summary>"
        /// Symbol anzeigen bei Statuswechsel
        /// </summary>
        /// <param name="pictureFileName"></param>
        private void ShowSymbol(string pictureFileName)
        {
            //Controller anhand von Effekteinstellung
            if (monitorPackage.effectSymbols == 2)
            {
                // Wachsen
                SymbolGrowEffect(pictureFileName);
            }
            else
            {
                // Deafult
                SymbolStandardEffect(pictureFileName);
            }
        }

        /// <summary>
        /// Standard-Fade-Effekt
        /// </summary>
        /// <param name="pictureFileName"></param>
        private void SymbolStandardEffect(string pictureFileName)
        {
            // Fades the symbol in from 0 to 1 over effectSymbolsDuration seconds, and the
            // background image, if set, up to its configured opacity. Scaling uses low quality
            // during the fade and AnimationCompleted restores high quality. symbol2.png also
            // starts the dark overlay. Errors are written only to the monitor log.
            try
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Game-Symbol: Fade In Effekt starten...");
                }
                System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
                animation.From = 0;
                animation.To = 1;
                animation.Duration = new Duration(TimeSpan.FromSeconds(monitorPackage.effectSymbolsDuration));
                animation.RepeatBehavior = new RepeatBehavior(1);

                //Hauptsymbol
                BitmapImage bi1 = imageCache.Get(monitorPackage.folderPath + pictureFileName);
                imSymbol.Source = bi1;
                RenderOptions.SetBitmapScalingMode(imSymbol, BitmapScalingMode.LowQuality);
                animation.Completed += AnimationCompleted;

                imSymbol.BeginAnimation(OpacityProperty, animation);

                _symbolVisible = true;

                //Symbol-Hintergrund
                BitmapImage bi2 = new BitmapImage();
                if (monitorPackage.symbolBackgroundImage != "")
                {
                    System.Windows.Media.Animation.DoubleAnimation animation2 = new System.Windows.Media.Animation.DoubleAnimation();
                    animation2.From = 0;
                    animation2.To = monitorPackage.symbolBackgroundOpacity;
                    animation2.Duration = new Duration(TimeSpan.FromSeconds(monitorPackage.effectSymbolsDuration));
                    animation2.RepeatBehavior = new RepeatBehavior(1);

                    bi2 = imageCache.Get(monitorPackage.folderPath + monitorPackage.symbolBackgroundImage);
                    imSymbolBackground.Source = bi2;
                    animation2.Completed += AnimationCompleted;
                    RenderOptions.SetBitmapScalingMode(imSymbolBackground, BitmapScalingMode.LowQuality);
                    imSymbolBackground.BeginAnimation(OpacityProperty, animation2);
                }

                //DrinkGame? DarkMode
                if (pictureFileName.Equals("symbol2.png"))
                {
                    StartDarkMode();
                }
            }
            catch (Exception e)
            {
                if (_monitorLogging)
                {
                    monitorLog.Error(@"Fehler in GameSymbolEffekt:" + e);
                }
            }
        }

        /// <summary>
        /// Shared Completed handler that restores high-quality scaling on both symbol images after
        /// a fade or grow.
        /// </summary>
        private void AnimationCompleted(object sender, EventArgs e)
        {
            RenderOptions.SetBitmapScalingMode(imSymbol, BitmapScalingMode.HighQuality);
            RenderOptions.SetBitmapScalingMode(imSymbolBackground, BitmapScalingMode.HighQuality);
        }

        /// <summary>
        /// Grow-Effekt
        /// </summary>
        /// <param name="pictureFileName"></param>
        private void SymbolGrowEffect(string pictureFileName)
        {
            // Grows the symbol from zero to the target height (symbolsHeight or else the bar
            // height) keeping the image's aspect ratio. Example: a 200 × 100 image with target 150
            // grows to 300 × 150. The background image is swapped without animation, and
            // symbol2.png starts the dark overlay.
            if (_monitorLogging)
            {
                monitorLog.Info(@"GameSymbol: Grow-Effekt starten...");
            }

            try
            {
                BitmapImage bi1 = imageCache.Get(monitorPackage.folderPath + pictureFileName);
                imSymbol.Source = bi1;

                double newHeight;
                if (monitorPackage.symbolsHeight > 0)
                {
                    newHeight = monitorPackage.symbolsHeight;
                }
                else
                {
                    newHeight = monitorPackage.barHeightSingle;
                }

                double relation = (bi1.Width / bi1.Height); // width / height
                DoubleAnimation animationHeight = new DoubleAnimation();
                animationHeight.From = 0;
                animationHeight.To = newHeight;
                animationHeight.Duration = new Duration(TimeSpan.FromSeconds(monitorPackage.effectSymbolsDuration));

                animationHeight.RepeatBehavior = new RepeatBehavior(1);


                DoubleAnimation animationWidth = new DoubleAnimation();
                animationWidth.From = 0;
                animationWidth.To = newHeight * relation;
                animationWidth.Duration = new Duration(TimeSpan.FromSeconds(monitorPackage.effectSymbolsDuration));

                animationWidth.RepeatBehavior = new RepeatBehavior(1);

                animationWidth.Completed += AnimationCompleted;

                RenderOptions.SetBitmapScalingMode(imSymbol, BitmapScalingMode.LowQuality);
                imSymbol.BeginAnimation(HeightProperty, animationHeight);
                imSymbol.BeginAnimation(WidthProperty, animationWidth);

                _symbolVisible = true;

                if (monitorPackage.symbolBackgroundImage != "")
                {
                    BitmapImage bi2 = imageCache.Get(monitorPackage.folderPath + monitorPackage.symbolBackgroundImage);
                    imSymbolBackground.Source = bi2;
                }

                //DrinkGame? DarkMode
                if (pictureFileName.Equals("symbol2.png"))
                {
                    StartDarkMode();
                }
            }
            catch (Exception e)
            {
                if (_monitorLogging)
                {
                    monitorLog.Error(@"Fehler in GameSymbolEffekt:" + e);
                }
            }
        }

        /// <summary>
        /// Fades the dark overlay from 0 to 0.9 over 3 s; with no FillBehavior set it holds 0.9
        /// until a symbol-clearing path hides it.
        /// </summary>
        private void StartDarkMode()
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"Dark-Mode starten...");
            }
            System.Windows.Media.Animation.DoubleAnimation animation2 = new System.Windows.Media.Animation.DoubleAnimation();
            lbDarkMode.Opacity = 0;
            animation2.From = 0;
            animation2.To = 0.9;
            animation2.Duration = new Duration(TimeSpan.FromSeconds(3));
            animation2.RepeatBehavior = new RepeatBehavior(1);
            lbDarkMode.Visibility = Visibility.Visible;
            lbDarkMode.BeginAnimation(OpacityProperty, animation2);
        }

        #region setColors

        /// <summary>
        /// Setzt Standard-Spielerfarben und zeigt Effekt
        /// </summary>
        /// <param name="AorB"></param>
        private void SetStandardPlayerColors(Char AorB = 'C')
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"SetStandardPlayerColors: " + AorB);
            }

            if (!AorB.Equals('B'))
            {
                System.Windows.Media.Color standardA = GetStandardScoreColor('A');
                if (_playerAinFinal || !(lbScoreA.Foreground is SolidColorBrush brushA) || ((!brushA.IsFrozen && brushA.HasAnimatedProperties) || brushA.Color != standardA))
                {
                    lbScoreA.Foreground = new SolidColorBrush(standardA);
                }
                _playerAinFinal = false;
            }

            if (!AorB.Equals('A'))
            {
                System.Windows.Media.Color standardB = GetStandardScoreColor('B');

                if (_playerBinFinal || !(lbScoreB.Foreground is SolidColorBrush brushB) || ((!brushB.IsFrozen && brushB.HasAnimatedProperties) || brushB.Color != standardB))
                {
                    lbScoreB.Foreground = new SolidColorBrush(standardB);
                }
                _playerBinFinal = false;
            }
        }

        /// <summary>
        /// Fill height in proportion to goals, capped at the full bar. Example: 3 of 5 goals on a
        /// 250-pixel bar gives 150; with maxGoals 0 and no goals the bar is full, because 0 &lt; 0
        /// is false.
        /// </summary>
        private double CalculateScoreBarFillHeight(double goalsNow, double maxGoals, double barHeight)
        {
            if (goalsNow < maxGoals)
            {
                return (goalsNow / maxGoals) * barHeight;
            }
            else
            {
                return barHeight;
            }
        }

        #endregion

        /// <summary>
        /// Prepares the particle system once per window: win color, frame timer handler and
        /// interval (1 / 30 s when the quality rate is 0), spawn point at the origin, and a
        /// particle model created with 1000 and the win color, added to WorldModels. The random
        /// source is seeded from the window's hash code.
        /// </summary>
        private void InitializeWinEffect()
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"InitializeWinEffect");
            }

            _winColor = HexToColorConverter.convertToColor(monitorPackage.effectWinColor);

            frameTimer.Tick += OnFrame;
            frameTimer.Interval = TimeSpan.FromSeconds(1.0 / (_graphicsQuality.WinFrameRate == 0 ? ANIMATION_FRAME_RATE : _graphicsQuality.WinFrameRate));
            _spawnPoint = new Point3D(0.0, 0.0, 0.0);
            _lastTick = Environment.TickCount;
            _pm = new ParticleSystemManager();
            WorldModels.Children.Add(_pm.CreateParticleSystem(1000, _winColor));
            _rand = new Random(GetHashCode());
        }

        /// <summary>
        /// Does nothing while a loop runs. Resetting _lastTick keeps the first frame's elapsed time
        /// from including the idle gap; unlimited mode hooks every rendered frame, otherwise the
        /// timer runs at WinFrameRate.
        /// </summary>
        private void StartWinEffectLoop()
        {
            if (frameTimer.IsEnabled || _winRendering)
            {
                return;
            }

            _lastTick = Environment.TickCount;

            if (_graphicsQuality.UnlimitedFrameRate)
            {
                CompositionTarget.Rendering += OnFrame;
                _winRendering = true;
                return;
            }

            frameTimer.Interval = TimeSpan.FromSeconds(1.0 / _graphicsQuality.WinFrameRate);
            frameTimer.Start();
        }

        /// <summary>
        /// Stops both loop variants; with nothing running it only stops an already stopped timer.
        /// </summary>
        private void StopWinEffectLoop()
        {
            frameTimer.Stop();

            if (_winRendering)
            {
                CompositionTarget.Rendering -= OnFrame;
                _winRendering = false;
            }
        }

        /// <summary>
        /// Caps an animation at ANIMATION_FRAME_RATE unless the quality allows unlimited frames;
        /// this has to happen before the animation is started.
        /// </summary>
        private void ApplyAnimationFrameRate(System.Windows.Media.Animation.Timeline animation)
        {
            if (!_graphicsQuality.UnlimitedFrameRate)
            {
                Timeline.SetDesiredFrameRate(animation, ANIMATION_FRAME_RATE);
            }
        }

        /// <summary>
        /// Binds the history label live to the table's statistics: type 1 uses the German string,
        /// type 2 the English one, anything else the short one, passed through a converter given
        /// historyMaxValuesSingle.
        /// </summary>
        private void BindHistoryListType(int typeNumber)
        {
            if (soccerTableNo != -1)
            {
                Binding myBinding = new Binding();
                myBinding.Source = soccerTable;
                myBinding.Converter = new HistoryListToLabelSizeConverter();
                myBinding.ConverterParameter = monitorPackage.historyMaxValuesSingle;
                myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                switch (typeNumber)
                {
                    case 1:
                        myBinding.Path = new PropertyPath("gameValues.gameStatisticsList.historyGermanString");
                        break;
                    case 2:
                        myBinding.Path = new PropertyPath("gameValues.gameStatisticsList.historyEnglishString");
                        break;
                    default:
                        myBinding.Path = new PropertyPath("gameValues.gameStatisticsList.historyShortString");
                        break;
                }
                lbGameHistory.SetBinding(Label.ContentProperty, myBinding);
            }
        }

        /// <summary>
        /// Animates both inner bars from their current height to the new fill height over 1 s.
        /// Example: winGoals 6, score 3 and a 300-pixel outer bar target 150.
        /// </summary>
        private void SetScoreBarHeights()
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"SetScoreBarHeights für Score" + soccerTable.gameValues.scoreA + ":" + soccerTable.gameValues.scoreB + ", WinGoals:" + soccerTable.winGoals);
            }

            DoubleAnimation animationA = new DoubleAnimation(CalculateScoreBarFillHeight(soccerTable.gameValues.scoreA, soccerTable.winGoals, lbScoreBarOuterA.Height), TimeSpan.FromSeconds(1));
            ApplyAnimationFrameRate(animationA);
            lbScoreBarInnerA.BeginAnimation(HeightProperty, animationA);

            DoubleAnimation animationB = new DoubleAnimation(CalculateScoreBarFillHeight(soccerTable.gameValues.scoreB, soccerTable.winGoals, lbScoreBarOuterB.Height), TimeSpan.FromSeconds(1));
            ApplyAnimationFrameRate(animationB);
            lbScoreBarInnerB.BeginAnimation(HeightProperty, animationB);
        }

        /// <summary>
        /// Glows side A in the current score color, or black when the foreground is not a solid
        /// brush.
        /// </summary>
        private void GoalEffectA()
        {
            var playerColor = System.Windows.Media.Colors.Black;

            if (lbScoreA.Foreground is SolidColorBrush playerColorBrush)
            {
                playerColor = playerColorBrush.Color;
            }
            GoalEffectA(playerColor);
        }
        /// <summary>
        /// Tor-Score A Animation
        /// </summary>
        private void GoalEffectA(System.Windows.Media.Color color)
        {
            //Blur-Effect am anzeigenden Score
            GoalEffect(lbScoreA, color, monitorPackage.effectGoalSize, 1, 1);

            //Blink-Effect auf Balken
            BlinkRectangle(lbScoreBarInnerA, 1, 0.5);

            PopLabel(lbScoreA);
        }
        /// <summary>
        /// Same as GoalEffectA for side B.
        /// </summary>
        private void GoalEffectB()
        {
            System.Windows.Media.Color playerColor = System.Windows.Media.Colors.Black;

            if (lbScoreB.Foreground is SolidColorBrush playerColorBrush)
            {
                playerColor = playerColorBrush.Color;
            }

            GoalEffectB(playerColor);
        }

        private void GoalEffectB(System.Windows.Media.Color color)
        {
            GoalEffect(lbScoreB, color, monitorPackage.effectGoalSize, 1, 1);
            BlinkRectangle(lbScoreBarInnerB, 1, 0.5);
            PopLabel(lbScoreB);
        }
        /// <summary>
        /// Tor-Effekt: Farbeffekt bei Tor
        /// </summary>
        private void GoalEffect(UIElement element, System.Windows.Media.Color colorEffect, int effectSize = 10, double effectDurationSec = 0.3, int repeat = 1)
        {
            if (element == null)
            {
                return;
            }
            if (_monitorLogging)
            {
                monitorLog.Info(@"Goal-Effekt: Size:" + effectSize + ", Dauer:" + effectDurationSec + @"Sek, Repeat:" + repeat);
            }

            // The quality setting turns the package size into the actual blur radius.
            double blurRadius = _graphicsQuality.GetGoalEffectBlurRadius(effectSize);

            DropShadowEffect dropShadow = element.Effect as DropShadowEffect;
            if (dropShadow == null)
            {
                dropShadow = new DropShadowEffect
                {
                    ShadowDepth = 0,
                    Direction = 0,
                    BlurRadius = blurRadius,
                    Color = colorEffect,
                    Opacity = 0
                };
                element.Effect = dropShadow;
            }
            else
            {
                dropShadow.BlurRadius = blurRadius;
                dropShadow.Color = colorEffect;
            }

            DoubleAnimation dimScore = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(effectDurationSec / 2),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(repeat),
                EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut }
            };
            ApplyAnimationFrameRate(dimScore);

            var animatedEffect = dropShadow;
            dimScore.Completed += (s, e) =>
            {
                if (ReferenceEquals(element.Effect, animatedEffect))
                {
                    animatedEffect.BeginAnimation(DropShadowEffect.OpacityProperty, null);
                    element.Effect = null;
                }
            };

            dropShadow.BeginAnimation(DropShadowEffect.OpacityProperty, dimScore);
        }

        /// <summary>
        /// Blinks a bar's fill toward white and back over durationSeconds. Each channel moves
        /// toward 255 by brightenFactor: a red of 100 with factor 0.5 becomes 177. A bar without a
        /// solid fill first gets a gray brush so there is a color to animate.
        /// </summary>
        private void BlinkRectangle(System.Windows.Shapes.Rectangle rect, double durationSeconds = 1, double brightenFactor = 0.5)
        {
            if (rect == null)
            {
                return;
            }

            if (!(rect.Fill is SolidColorBrush brush))
            {
                brush = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                rect.Fill = brush;
            }

            System.Windows.Media.Color originalColor = brush.Color;

            System.Windows.Media.Color blinkColor = System.Windows.Media.Color.FromRgb(
                (byte)System.Math.Min(255, originalColor.R + (255 - originalColor.R) * brightenFactor),
                (byte)System.Math.Min(255, originalColor.G + (255 - originalColor.G) * brightenFactor),
                (byte)System.Math.Min(255, originalColor.B + (255 - originalColor.B) * brightenFactor)
            );

            ColorAnimation blinkAnimation = new ColorAnimation
            {
                From = originalColor,
                To = blinkColor,
                Duration = TimeSpan.FromSeconds(durationSeconds / 2),
                AutoReverse = true,
                EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut }
            };
            ApplyAnimationFrameRate(blinkAnimation);

            brush.BeginAnimation(SolidColorBrush.ColorProperty, blinkAnimation);
        }

        /// <summary>
        /// Finale - Blink-Effekt
        /// </summary>
        /// <param name="playerColor"></param>
        private ColorAnimation FinalEffect(System.Windows.Media.Color playerColor)
        {
            System.Windows.Media.Color effectColor = HexToColorConverter.convertToColor(monitorPackage.effectFinalColor);

            //Weiteres Blinken in Effektfarben
            ColorAnimation colorAnimationA = new ColorAnimation(playerColor, effectColor, TimeSpan.FromSeconds(1));
            colorAnimationA.RepeatBehavior = RepeatBehavior.Forever;
            colorAnimationA.AutoReverse = true;

            return colorAnimationA;
        }

        /// <summary>
        /// Clears the table's webUpdating flag when the window closes.
        /// </summary>
        private void EndWebUpdating()
        {
            if (soccerTable != null)
            {
                if (_monitorLogging)
                {
                    monitorLog.Info(@"Web-Updating wieder false");
                }
                soccerTable.webUpdating = false;
            }
        }

        #region btCLick-Handling

        /// <summary>
        /// In the example window it plays a demo of symbol, glow and pop effects. For a real
        /// streaming or web table it opens the remote viewer only when the server connection check
        /// succeeds.
        /// </summary>
        public void btRemoteControl_Click(object sender, RoutedEventArgs e)
        {
            if (_isExample)
            {
                ShowSymbol("game3.png");
                GoalEffectA();
                GoalEffectB();
                PopLabel(lbScoreA);
                PopLabel(lbScoreB);
                return;
            }

            if (tblCommander != null && soccerTable != null)
            {
                if (soccerTable.remoteStreaming || soccerTable.isWebTable)
                {
                    //Remote-Dialog müsste ab sofort angezeigt werden (Bis zu 5 Sek delay möglich)
                    if (InternetHelper.CheckForServerConnection(true))
                    {
                        RemoteControlViewer remoteViewer = new RemoteControlViewer();
                        remoteViewer.ShowRemoteControlWindow(soccerTable.kickerNo, tblCommander.globalSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the sound settings as a modal dialog for the shared commander.
        /// </summary>
        private void btSoundSettings_Click(object sender, RoutedEventArgs e)
        {
            SoundSettings window = new SoundSettings(ref tblCommander);
            window.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Records the move for the cursor timeout in UpdateEvent and shows the arrow cursor again
        /// if it was hidden.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            _lastMouseMove = System.DateTime.Now;
            if (Cursor != null)
            {
                if (Cursor.Equals(Cursors.None))
                {
                    if (_monitorLogging)
                    {
                        monitorLog.Info(@"Cursor einblenden");
                    }
                    Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Opens the sound package switch for the attached table as a modal dialog; it does nothing
        /// without a table.
        /// </summary>
        private void switchSoundCommand(object sender, RoutedEventArgs e)
        {
            if (soccerTable != null)
            {
                privaLia.Sound.SoundPackageFastSwitch window = new privaLia.Sound.SoundPackageFastSwitch(soccerTable, ref tblCommander);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Loops the background video by jumping to the start and playing again.
        /// </summary>
        private void videoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"Video zuende, Neustart von vorne...");
            }
            //bei Background Video wieder von vorne beginnen
            videoPlayer.Position = TimeSpan.Zero;
            videoPlayer.LoadedBehavior = MediaState.Play;
        }

        //Calculate Idle Screen
        private void ChangeIdleVisibility()
        {
            if (!(tblCommander.globalSettings.monitorShowIdlePicture.HasValue && tblCommander.globalSettings.monitorShowIdlePicture.Value))
            {
                return;
            }

            // kein Kicker ausgewählt:
            if (soccerTable == null) { return; }

            if (soccerTable.gameValues.isColorChanged || soccerTable.gameValues.isInGameOrGameOver || soccerTable.gameValues.gameParamChanged || soccerTable.gameValues.isGameParamNoChanged || soccerTable.gameValues.isMoneyPaid || _lastAction.AddMinutes(120) < System.DateTime.Now)
            {
                //Sobald eine Aktivität in Spielen erkannt wird, wird Timer zurückgesetzt
                _lastAction = System.DateTime.Now;
            }

            System.TimeSpan timeSpan;

            if (soccerTable.gameValues.isInStandby)
            {
                timeSpan = System.TimeSpan.FromSeconds(30);
            }
            else
            {
                timeSpan = System.TimeSpan.FromMinutes(3);
            }

            System.DateTime dtCompare = System.DateTime.Now - timeSpan;

            bool idlePictureVisible = lbIdlePicture.Visibility == Visibility.Visible || idleVideoGrid.Visibility == Visibility.Visible;
            // The main screen counts only when both idle layers are exactly Hidden, not Collapsed.
            bool mainScreenVisible = lbIdlePicture.Visibility == Visibility.Hidden && idleVideoGrid.Visibility == Visibility.Hidden;

            // Pausenbildschirm ausblenden
            if (idlePictureVisible && (_lastAction > dtCompare))
            {
                if (isSnowing)
                {
                    snowControl.Visibility = Visibility.Visible;
                }

                if (isFireworks)
                {
                    fireworksControl.Visibility = Visibility.Visible;
                }

                if (isFog && _graphicsQuality.FogEnabled)
                {
                    fogControl.Visibility = Visibility.Visible;
                }

                if (isConfetti)
                {
                    confettiControl.Visibility = Visibility.Visible;
                }

                lbIdlePicture.Visibility = Visibility.Hidden;

                //IdleVideo nur wenn konfiguriert in idleVideoGrid ausblenden
                if (!(idleVideo.Source == null))
                {
                    idleVideoGrid.Visibility = Visibility.Hidden;
                    bottomRowBackground.Visibility = Visibility.Hidden;
                }

                MainChangeEffectsAndColors(true);
            }

            // Pausenbildschirm einblenden
            if (mainScreenVisible && (_lastAction <= dtCompare))
            {
                if (isConfetti)
                {
                    confettiControl.Visibility = Visibility.Hidden;
                }

                if (isFireworks)
                {
                    fireworksControl.Visibility = Visibility.Hidden;
                }

                if (isFog)
                {
                    fogControl.Visibility = Visibility.Hidden;
                }

                if (isSnowing)
                {
                    snowControl.Visibility = Visibility.Hidden;
                }

                tbInstructions.Text = getInstructionsText();

                lbQR.Text = getQrCodeText();

                //wenn vom Master Pausenbild übertragen wurde, ignorieren wir das package.. 
                if (FileHelper.isVideo(tblCommander.globalSettings.monitorIdleScreen) && File.Exists(FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen))
                {
                    try
                    {
                        idleVideo.Position = TimeSpan.FromMilliseconds(1);
                        idleVideo.Play();
                        idleVideoGrid.Visibility = Visibility.Visible;
                        bottomRowBackground.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex)
                    {
                        log.Error(@"Fehler beim Abspielen von Pausenvideo Master, Pfad: " + FolderHelper.SCREENS_FOLDER + tblCommander.globalSettings.monitorIdleScreen, ex);
                    }
                }
                else
                {
                    //Wenn monitorIdleScreen nicht existiert, schauen wir nach dem Package!
                    if (monitorPackage.idleVideo != "" && tblCommander.globalSettings.monitorIdleScreen == "")
                    {
                        // IdleVideo einblenden, wenn in .skin beinhaltet..
                        try
                        {
                            idleVideo.UnloadedBehavior = MediaState.Manual;
                            idleVideo.LoadedBehavior = MediaState.Play;

                            idleVideo.Source = new Uri(monitorPackage.folderPath + monitorPackage.idleVideo);

                            idleVideoGrid.Visibility = Visibility.Visible;
                            bottomRowBackground.Visibility = Visibility.Visible;
                        }
                        catch (Exception i)
                        {
                            log.Error(@"Fehler beim Abspielen von Pausenvideo aus Package, Pfad: " + monitorPackage.folderPath + monitorPackage.idleVideo, i);
                        }
                    }
                    else
                    {
                        lbIdlePicture.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each score label update while the window is open. Effects and symbols are
        /// skipped while the idle video is visible. An exception detaches the table, so the next
        /// table check reattaches it with fresh baselines. The money or tournament text, the
        /// attention text and the idle state are then refreshed.
        /// </summary>
        private void lbScoreA_TargetUpdated(object sender, EventArgs e)
        {
            if (!isOpen)
            {
                return;
            }

            if (!idleVideoGrid.Visibility.Equals(Visibility.Visible))
            {
                try
                {
                    // Effets + Colors
                    MainChangeEffectsAndColors();

                    //DisplaySymbol
                    ShowDisplaySymbol();
                }
                catch (Exception i)
                {
                    if (_monitorLogging)
                    {
                        monitorLog.Error(@"Fehler in MonitorSingle Timer.", i);
                    }

                    log.Debug(@"Fehler in MonitorSingle Timer.", i);
                    if (_soccerTable != null)
                    {
                        _soccerTable.gameValues.PropertyChanged -= SoccerTableGameValues_PropertyChanged;
                    }
                    _soccerTable = null;
                }
            }

            //Geld- bzw. Turniertext aktualisieren
            String newAttentionText = tblCommander.isAppTournamentActivated ? appNextGameString : moneyStatusString;
            if (!Equals(lbMoney.Content, newAttentionText))
            {
                lbMoney.Content = newAttentionText;
            }

            //Text aus Attention-Bereich aktualisieren je nachdem welches Spiel gerade aktiv ist. 
            UpdateAttentionTextIfChanged();

            // ggf. Pausenbild einblenden
            ChangeIdleVisibility();

        }

        private void UpdateAttentionTextIfChanged()
        {
            var newContent = GetAttentionText();

            if (!Equals(lbAttention.Content, newContent))
            {
                lbAttention.Content = newContent;
            }
        }

        /// <summary>
        /// Translated hint for game modes 0 to 4; modes 2 and 3 add a tablet or effect warning, and
        /// other modes or no table give an empty text.
        /// </summary>
        private string GetAttentionText()
        {
            if (_soccerTable == null)
            {
                return "";
            }

            //Je nachdem bestimmte Texte für bestimmte Spielmodi ausgeben
            System.Globalization.CultureInfo ci = tblCommander.globalSettings.langCulture;

            switch (_soccerTable.gameValues.gameParamNo)
            {
                case 0:
                    return Translator.Get("game.0", ci);
                case 1:
                    return Translator.Get("game.1", ci);
                case 2:
                    return Translator.Get("game.2", ci) + @" - " + Translator.Get("monitor.usetablet", ci);
                case 3:
                    return Translator.Get("game.3", ci) + @" - " + Translator.Get("monitor.effectwarning", ci);
                case 4:
                    return Translator.Get("extragames.partydrinkgame", ci);
            }

            return "";
        }

        /// <summary>
        /// Builds a brush from a cached image; load errors are logged and leave the brush without
        /// an image. Without stretch the image fills the area keeping its aspect ratio; with
        /// stretch the brush keeps its default stretch.
        /// </summary>
        private ImageBrush getImage(string filepath, bool stretch)
        {
            System.Windows.Controls.Image pic = new System.Windows.Controls.Image();
            try
            {
                pic.Source = imageCache.Get(filepath);
            }
            catch (Exception e)
            {
                log.Error(@"Monitor-Single Bilddatei nicht gefunden " + filepath, e);
            }
            var logoBrush = new ImageBrush(pic.Source);
            if (!stretch)
            {
                logoBrush.Stretch = System.Windows.Media.Stretch.UniformToFill;
            }
            return logoBrush;
        }

        /// <summary>
        /// Hides and releases the action video and allows the next game-start video.
        /// </summary>
        private void gamestartVideo_MediaEnded(object sender, RoutedEventArgs e)
        {
            gamestartVideo.Visibility = Visibility.Hidden;
            gamestartVideo.Source = null;
            _gamestartVideoAllowed = true;
        }

        /// <summary>
        /// für App-Turnier-Modus nach Internetverbindung schauen
        /// </summary>
        private void doWebCheckForAppTournament()
        {
            if (tblCommander.isAppTournamentActivated)
            {
                appTournamentConnection = InternetHelper.CheckFastForServerConnection();

                if (!appTournamentConnection)
                {
                    lbConnectionLost.Visibility = Visibility.Visible;
                }
                else
                {
                    lbConnectionLost.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Loops the idle video by restarting at 1 ms.
        /// </summary>
        private void idleVideo_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (_monitorLogging)
            {
                monitorLog.Info(@"Idle-Video zuende, Neustart von vorne...");
            }
            idleVideo.Position = TimeSpan.FromMilliseconds(1);
            idleVideo.Play();
        }

        private void idleVideo_Loaded(object sender, RoutedEventArgs e)
        {
            idleVideo.Play();
        }

        /// <summary>
        /// Uses the configured instructions unless automatic text is on; then the text follows the
        /// payment type, with free play when payment is "none" or the table's price is 0, and the
        /// coin text for unknown types. The marker UMBRUCH is turned into a line break.
        /// </summary>
        private String getInstructionsText()
        {
            String instructionText = tblCommander.globalSettings.monitorIdleVideoInstructions;
            if (tblCommander.globalSettings.monitorIdleAutotext.GetValueOrDefault())
            {
                SoccerTable selectedTable = _soccerTable;
                if (tblCommander.globalSettings.paymentType == "none" || (selectedTable != null && selectedTable.gameValues.moneyPrice == 0))
                {
                    instructionText = Translator.Get("manual.free.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "card")
                {
                    instructionText = Translator.Get("manual.card.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "coinleft")
                {
                    instructionText = Translator.Get("manual.coinleft.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "cardonly")
                {
                    instructionText = Translator.Get("manual.cardonly.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "coinonly")
                {
                    instructionText = Translator.Get("manual.coinonly.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "individual")
                {
                    instructionText = Translator.Get("manual.individual.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "token")
                {
                    instructionText = Translator.Get("manual.token.text", tblCommander.globalSettings.langCulture);
                }
                else if (tblCommander.globalSettings.paymentType == "qr")
                {
                    instructionText = Translator.Get("manual.qrcode.text", tblCommander.globalSettings.langCulture);
                }
                else
                {
                    instructionText = Translator.Get("manual.coin.text", tblCommander.globalSettings.langCulture);
                }
            }
            return instructionText.Replace("UMBRUCH", Environment.NewLine);
        }

        /// <summary>
        /// Empty when the QR code is off; with automatic text it chooses the with-payment or
        /// without-payment text from the QR payment setting and the table price.
        /// </summary>
        private String getQrCodeText()
        {
            String tmpString = "";
            if (tblCommander.globalSettings.monitorShowQrCode.GetValueOrDefault())
            {
                tmpString = tblCommander.globalSettings.monitorIdleVideoQrText;
                if (tblCommander.globalSettings.monitorIdleAutotext.GetValueOrDefault())
                {
                    SoccerTable selectedTable = _soccerTable;

                    if (!tblCommander.globalSettings.hasQrPayment() || (selectedTable != null && selectedTable.gameValues.moneyPrice == 0))
                    {
                        tmpString = Translator.Get("manual.qrtextwithoutpayment", tblCommander.globalSettings.langCulture);
                    }
                    else
                    {
                        tmpString = Translator.Get("manual.qrtextwithpayment", tblCommander.globalSettings.langCulture);
                    }
                }
            }
            return tmpString;
        }

        /// <summary>
        /// Creates the QR image for this table's public page, adding an English language parameter
        /// for English. Only an explicit false skips it; a missing setting still generates. Error
        /// correction level Q and 20 pixels per module are used, and all QR objects are disposed
        /// once the image is converted.
        /// </summary>
        private void GenerateQrCode(int soccerTableNo)
        {
            if (tblCommander.globalSettings.monitorShowQrCode == false)
            {
                return;
            }

            string code = "https://www.lannolin.example/webportal/public/" + soccerTableNo;

            if (tblCommander.globalSettings.language.Equals("en"))
            {
                code += "?lang=en";
            }

            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(code, QRCodeGenerator.ECCLevel.Q))
            using (QRCoder.QRCode qr = new QRCoder.QRCode(data))
            using (Bitmap bitmap = qr.GetGraphic(20))
            {
                imQR.Source = BitmapToImageSource(bitmap);
            }
        }

        /// <summary>
        /// Copies the bitmap into a WPF image through a PNG stream; OnLoad decodes it fully so the
        /// image still works after the stream is disposed.
        /// </summary>
        private BitmapImage BitmapToImageSource(Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                memory.Position = 0;

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = memory;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();

                return image;
            }
        }

        /// <summary>
        /// Scales the label up to 1.5 times around its centre and back, 400 ms each way; labels
        /// whose RenderTransform is not a ScaleTransform are left unchanged.
        /// </summary>
        private void PopLabel(Label label)
        {
            if (!(label.RenderTransform is ScaleTransform st))
            {
                return;
            }

            st.CenterX = label.ActualWidth / 2;
            st.CenterY = label.ActualHeight / 2;

            var duration = TimeSpan.FromMilliseconds(400);

            var scaleAnim = new DoubleAnimation
            {
                From = 1.0,
                To = 1.5,
                AutoReverse = true,
                Duration = new Duration(duration),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            var scaleAnimY = new DoubleAnimation
            {
                From = 1.0,
                To = 1.5,
                AutoReverse = true,
                Duration = new Duration(duration),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            st.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnim);
            st.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimY);
        }
    }
}
