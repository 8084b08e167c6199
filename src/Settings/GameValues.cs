/*
 * Decodes one table's state from a fixed-layout hex string and exposes it as change-notifying
 * properties. The state also derives status, score, money and colour change checks from it, and
 * records finished games as statistics and history log lines. ReadSettingString assigns each field
 * through its setter in string order. Most setters first copy the current value into a matching
 * Old field and set a changed or revert flag, so derived properties compare the latest read with
 * the one before it. Assigning gameStatus runs the reset check and then GameStatusChange, which
 * refreshes or files a GameStatisticsElement. Because of the parse order, anything computed while
 * a setter runs sees fields placed earlier in the string as new and later fields as still holding
 * the previous read.
 */
using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings.GameStatistics;
using privaLia.Utils;
using log4net;
using Newtonsoft.Json;
using NodaTime;
using System;
using System.Linq;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Setters call NotifyPropertyChanged from BasicNotifyPropertyChanged with their own name. They
    /// also pass the names of read-only properties computed from that field, so views bound to
    /// derived values such as moneySum, scoreA or kickerTimeString refresh together with the field.
    /// </summary>
    public class GameValues : BasicNotifyPropertyChanged
    {
        // Logger.
        private static readonly ILog historyLogger = LogManager.GetLogger("gamehistory");
        /// <summary>
        /// Two named log4net loggers. Where "gamehistory" and "gamedetails" lines end up is decided
        /// by log4net configuration. GameStatusChange writes one line to each, only when a game has
        /// ended and the matching enabled flag is set.
        /// </summary>
        private static readonly ILog historyDetailsLogger = LogManager.GetLogger("gamedetails");

        /// <summary>
        /// Members take the bytes 0 to 12 in declaration order (GAMESTART=4, GAME=5, FINAL=9,
        /// WIN_A=10, DRAW=12). gameStatus holds a raw byte, so checks cast members to byte. Range
        /// tests such as "&gt;= GAME" in isOccupied and gameTimeString, and "&lt;= GAMESTART or
        /// &gt;= WIN_A" in isNewGame, depend on this ordering. Inserting or reordering members
        /// changes those results.
        /// </summary>
        public enum GAME_STATUS : byte { NONE = 0, BLOCKED, STANDBY, PAY, GAMESTART, GAME, SUBGAME, FINAL_A, FINAL_B, FINAL, WIN_A, WIN_B, DRAW };
        /// <summary>
        /// specStatus and errorCode keep the raw byte read from the string. specStatus is turned
        /// into text only through EnumToStringConverter.SpecialStatusToString.
        /// </summary>
        public enum SPEC_STATUS : byte { NONE = 0, STARTUP, GAMECHANGE, GOAL_A, GOAL_B, SUBGAME_START, SUBGAME_END, SKIPBACK_A, SKIPBACK_B, RESET, ERROR };
        public enum ERROR_CODE : byte { NONE = 0, SETTING, I2C_WAIT_OVERDUE, I2C_WCOL, I2C_NO_ACK, SUBGAME_NOT_FOUND };
        /// <summary>
        /// Selects which counter pair feeds scoreA, scoreB, their changed flags, isScoreRevert and
        /// the higher-value checks. It also selects the score copied into the statistics snapshot.
        /// </summary>
        public enum SCORE_SOURCE { GOALS, SERIES };

        /// <summary>
        /// Only stores the table id and the two logging switches. All counters stay zero, the
        /// colours stay at a default ColorHSV and firstRead stays true, so hasGameEnded reports
        /// false until a caller clears firstRead.
        /// </summary>
        public GameValues(int tableId, bool historyLoggingEnabled, bool historyDetailLoggingEnabled)
        {
            this._tableId = tableId;
            this._historyLoggingEnabled = historyLoggingEnabled;
            this._historyDetailLoggingEnabled = historyDetailLoggingEnabled;
        }

        /// <summary>
        /// Runs the plain constructor first, then parses through the normal setters. Every Old
        /// field therefore ends up holding its initial value (zero or a default colour), and the
        /// change flags report differences from zero. GameStatusChange runs here while firstRead is
        /// still true, so it only creates and fills a snapshot.
        /// </summary>
        public GameValues(int tableId, string settingString, bool historyLoggingEnabled, bool historyDetailLoggingEnabled) : this(tableId, historyLoggingEnabled, historyDetailLoggingEnabled)
        {
            this.ReadSettingString(settingString);
        }

        #region fields

        /// <summary>
        /// Each colour starts as a default ColorHSV, as do the matching Old fields further down.
        /// isColorChanged compares the two through ColorHSV.Equals.
        /// </summary>
        private Converter.ColorHSV _colorFieldA = new Converter.ColorHSV();
        private Converter.ColorHSV _colorFieldB = new Converter.ColorHSV();
        private Converter.ColorHSV _colorReturnBoxA = new Converter.ColorHSV();
        private Converter.ColorHSV _colorReturnBoxB = new Converter.ColorHSV();
        /// <summary>
        /// Each counter is decoded from two hex characters, so each holds 0 to 255. A byte has no
        /// room for larger values.
        /// </summary>
        private byte _playerAGoals;
        private byte _playerBGoals;
        private byte _playerASeries;
        private byte _playerBSeries;
        private byte _playerAMatches;
        private byte _playerBMatches;
        private byte _drawMatches;
        /// <summary>
        /// Elapsed game time in seconds. GameStatusChange passes it to TimeSpan.FromSeconds, and
        /// Sec2TimeString splits it into minutes and seconds.
        /// </summary>
        private int _gameTime = 0;
        /// <summary>
        /// Current money values and the price are decoded from four hex characters each in
        /// ReadSettingString. The two money sums further down use eight.
        /// </summary>
        private int _moneyCurCash = 0;
        private int _moneyCurCashless = 0;
        private int _moneyPrice = 0;
        private byte _goal1Volt;
        private byte _goal2Volt;
        private byte _goal1Wait;
        private byte _goal2Wait;
        /// <summary>
        /// Table clock parts, one hex byte each. tableTime turns them into a DateTime, and
        /// kickerTimeString formats them as text.
        /// </summary>
        private byte _sec;
        private byte _min;
        private byte _hour;
        private byte _day;
        /// <summary>
        /// Raw status byte compared against GAME_STATUS members cast to byte. It is only written
        /// through the gameStatus setter, so every change passes through the reset check and
        /// GameStatusChange.
        /// </summary>
        private byte _gameStatus;
        private byte _specStatus;
        private byte _gameParamNo;
        private byte _subgameParamNo;
        private int _moneySumCash;
        private int _moneySumCashless;
        private int _gamesSum;
        private int _gamesTotal;
        private byte _errorCode;
        private byte _blackLightBrightnessA;
        private byte _blackLightBrightnessB;
        private byte _randomTextA;
        private byte _randomTextB;
        private SCORE_SOURCE _scoreSource = SCORE_SOURCE.GOALS;

        /// <summary>
        /// While true, hasGameEnded returns false, so no finished game is filed or logged. The
        /// class never sets it back to false itself. A caller has to clear it after the first read
        /// before any finished game can be recorded.
        /// </summary>
        private bool _firstRead = true;
        public bool firstRead
        {
            get
            {
                return this._firstRead;
            }
            set
            {
                this._firstRead = value;
                this.NotifyPropertyChanged("firstRead");
            }
        }

        /// <summary>
        /// Holds the last string passed to ReadSettingString. Its setter also notifies
        /// readableString, because that property is ToString over all the decoded fields.
        /// </summary>
        private string _settingString = "";
        public string settingString
        {
            get
            {
                return this._settingString;
            }
            set
            {
                this._settingString = value;
                this.NotifyPropertyChanged("settingString");
                this.NotifyPropertyChanged("readableString");
            }
        }

        /// <summary>
        /// Stores the previous count in playerAMatchesOld before overwriting it. hasGameEnded
        /// treats a rise in this, playerBMatches or drawMatches as the sign of a finished game.
        /// Example: 4 then 5 on the next read makes hasGameEnded true.
        /// </summary>
        public byte playerAMatches
        {
            get
            {
                return this._playerAMatches;
            }
            set
            {
                this.playerAMatchesOld = this._playerAMatches;
                this._playerAMatches = value;
                this.NotifyPropertyChanged("playerAMatches");
            }
        }
        /// <summary>
        /// Same old-value bookkeeping as playerAMatches, feeding hasGameEnded through
        /// playerBMatchesOld.
        /// </summary>
        public byte playerBMatches
        {
            get
            {
                return this._playerBMatches;
            }
            set
            {
                this.playerBMatchesOld = this._playerBMatches;
                this._playerBMatches = value;
                this.NotifyPropertyChanged("playerBMatches");
            }
        }
        /// <summary>
        /// Same old-value bookkeeping as playerAMatches, feeding hasGameEnded through
        /// drawMatchesOld.
        /// </summary>
        public byte drawMatches
        {
            get
            {
                return this._drawMatches;
            }
            set
            {
                this.drawMatchesOld = this._drawMatches;
                this._drawMatches = value;
                this.NotifyPropertyChanged("drawMatches");
            }
        }
        /// <summary>
        /// Also notifies gameTimeString, which formats this value once the status is GAME or later.
        /// </summary>
        public int gameTime
        {
            get
            {
                return this._gameTime;
            }
            set
            {
                this._gameTime = value;
                this.NotifyPropertyChanged("gameTime");
                this.NotifyPropertyChanged("gameTimeString");
            }
        }
        /// <summary>
        /// Copied into the statistics snapshot as price. It keeps no old copy.
        /// </summary>
        public int moneyPrice
        {
            get
            {
                return this._moneyPrice;
            }
            set
            {
                this._moneyPrice = value;
                this.NotifyPropertyChanged("moneyPrice");
            }
        }

        /// <summary>
        /// The four goal values are plain stored bytes with no old copy or change flag. Apart from
        /// the setters, they are read only by ToString.
        /// </summary>
        public byte goal1Volt
        {
            get
            {
                return this._goal1Volt;
            }
            set
            {
                this._goal1Volt = value;
                this.NotifyPropertyChanged("goal1Volt");
            }
        }
        public byte goal2Volt
        {
            get
            {
                return this._goal2Volt;
            }
            set
            {
                this._goal2Volt = value;
                this.NotifyPropertyChanged("goal2Volt");
            }
        }
        public byte goal1Wait
        {
            get
            {
                return this._goal1Wait;
            }
            set
            {
                this._goal1Wait = value;
                this.NotifyPropertyChanged("goal1Wait");
            }
        }
        public byte goal2Wait
        {
            get
            {
                return this._goal2Wait;
            }
            set
            {
                this._goal2Wait = value;
                this.NotifyPropertyChanged("goal2Wait");
            }
        }

        /// <summary>
        /// sec, min, hour and day each also notify kickerTimeString. tableTime, which reads the
        /// same fields, is not notified.
        /// </summary>
        public byte sec
        {
            get
            {
                return this._sec;
            }
            set
            {
                this._sec = value;
                this.NotifyPropertyChanged("sec");
                this.NotifyPropertyChanged("kickerTimeString");
            }
        }
        public byte min
        {
            get
            {
                return this._min;
            }
            set
            {
                this._min = value;
                this.NotifyPropertyChanged("min");
                this.NotifyPropertyChanged("kickerTimeString");
            }
        }
        public byte hour
        {
            get
            {
                return this._hour;
            }
            set
            {
                this._hour = value;
                this.NotifyPropertyChanged("hour");
                this.NotifyPropertyChanged("kickerTimeString");
            }
        }
        public byte day
        {
            get
            {
                return this._day;
            }
            set
            {
                this._day = value;
                this.NotifyPropertyChanged("day");
                this.NotifyPropertyChanged("kickerTimeString");
            }
        }

        /// <summary>
        /// Also notifies specStatusString, the converted text of this byte.
        /// </summary>
        public byte specStatus
        {
            get
            {
                return this._specStatus;
            }
            set
            {
                this._specStatus = value;
                this.NotifyPropertyChanged("specStatus");
                this.NotifyPropertyChanged("specStatusString");
            }
        }

        /// <summary>
        /// Keeps the previous sum in moneySumCashOld for isMoneyCashPaid and notifies the combined
        /// moneySum.
        /// </summary>
        public int moneySumCash
        {
            get
            {
                return this._moneySumCash;
            }
            set
            {
                this.moneySumCashOld = this._moneySumCash;
                this._moneySumCash = value;
                this.NotifyPropertyChanged("moneySumCash");
                this.NotifyPropertyChanged("moneySum");
            }
        }

        /// <summary>
        /// Same as moneySumCash, for the cashless sum; feeds isMoneyCashlessPaid.
        /// </summary>
        public int moneySumCashless
        {
            get
            {
                return this._moneySumCashless;
            }
            set
            {
                this.moneySumCashlessOld = this._moneySumCashless;
                this._moneySumCashless = value;
                this.NotifyPropertyChanged("moneySumCashless");
                this.NotifyPropertyChanged("moneySum");
            }
        }

        /// <summary>
        /// Computed on each read, e.g. a cash sum of 1200 and a cashless sum of 300 give 1500. Both
        /// component setters notify this name.
        /// </summary>
        public int moneySum
        {
            get
            {
                return this._moneySumCash + this._moneySumCashless;
            }
        }

        /// <summary>
        /// The previous value goes to gamesSumOld. isNewGame compares the two, so a rise by any
        /// amount between reads counts as a new game if the status condition also holds.
        /// </summary>
        public int gamesSum
        {
            get
            {
                return this._gamesSum;
            }
            set
            {
                this.gamesSumOld = this._gamesSum;
                this._gamesSum = value;
                this.NotifyPropertyChanged("gamesSum");
            }
        }
        /// <summary>
        /// No old copy is kept. The value is copied into the statistics snapshot on each status
        /// assignment.
        /// </summary>
        public int gamesTotal
        {
            get
            {
                return this._gamesTotal;
            }
            set
            {
                this._gamesTotal = value;
                this.NotifyPropertyChanged("gamesTotal");
            }
        }
        public byte errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
                this.NotifyPropertyChanged("errorCode");
            }
        }

        /// <summary>
        /// Keeps the previous object in colorFieldAOld before replacing it. The same pattern is
        /// used by the other three colour setters and both brightness setters, which together feed
        /// isColorChanged.
        /// </summary>
        public Converter.ColorHSV colorFieldA
        {
            get
            {
                return this._colorFieldA;
            }
            set
            {
                this.colorFieldAOld = this._colorFieldA;
                this._colorFieldA = value;
                this.NotifyPropertyChanged("colorFieldA");
            }
        }
        public Converter.ColorHSV colorFieldB
        {
            get
            {
                return this._colorFieldB;
            }
            set
            {
                this.colorFieldBOld = this._colorFieldB;
                this._colorFieldB = value;
                this.NotifyPropertyChanged("colorFieldB");
            }
        }
        public Converter.ColorHSV colorReturnBoxA
        {
            get
            {
                return this._colorReturnBoxA;
            }
            set
            {
                this.colorReturnBoxAOld = this._colorReturnBoxA;
                this._colorReturnBoxA = value;
                this.NotifyPropertyChanged("colorReturnBoxA");
            }
        }
        public Converter.ColorHSV colorReturnBoxB
        {
            get
            {
                return this._colorReturnBoxB;
            }
            set
            {
                this.colorReturnBoxBOld = this._colorReturnBoxB;
                this._colorReturnBoxB = value;
                this.NotifyPropertyChanged("colorReturnBoxB");
            }
        }

        /// <summary>
        /// Brightness bytes also count as colour changes: isColorChanged compares each against its
        /// Old copy.
        /// </summary>
        public byte blackLightBrightnessA
        {
            get
            {
                return this._blackLightBrightnessA;
            }
            set
            {
                this.blackLightBrightnessAOld = this._blackLightBrightnessA;
                this._blackLightBrightnessA = value;
                this.NotifyPropertyChanged("blackLightBrightnessA");
            }
        }
        public byte blackLightBrightnessB
        {
            get
            {
                return this._blackLightBrightnessB;
            }
            set
            {
                this.blackLightBrightnessBOld = this._blackLightBrightnessB;
                this._blackLightBrightnessB = value;
                this.NotifyPropertyChanged("blackLightBrightnessB");
            }
        }

        /// <summary>
        /// Passed to every new GameStatisticsElement, so filed games carry this table's id.
        /// </summary>
        private int _tableId = 0;

        /// <summary>
        /// Read by GameStatusChange at the moment a finished game is filed. Changing it affects
        /// only games filed afterwards.
        /// </summary>
        private bool _historyLoggingEnabled = false;
        public bool historyLoggingEnabled
        {
            get
            {
                return this._historyLoggingEnabled;
            }
            set
            {
                this._historyLoggingEnabled = value;
                this.NotifyPropertyChanged("historyLoggingEnabled");
            }
        }
        
        private bool _historyDetailLoggingEnabled = false;
        public bool historyDetailLoggingEnabled
        {
            get
            {
                return this._historyDetailLoggingEnabled;
            }
            set
            {
                this._historyDetailLoggingEnabled = value;
                this.NotifyPropertyChanged("historyDetailLoggingEnabled");
            }
        }

        /// <summary>
        /// Rebuilt by ToString on every get rather than cached. Bindings learn of changes through
        /// the settingString setter's notification.
        /// </summary>
        public string readableString
        {
            get
            {
                return this.ToString();
            }
        }

        /// <summary>
        /// Finished games are appended here by GameStatusChange. The setter calls UpdateLists on
        /// the incoming list before notifying, so assigning null throws a NullReferenceException.
        /// </summary>
        private GameStatisticsList _gameStatisticsList = new GameStatisticsList();
        public GameStatisticsList gameStatisticsList
        {
            get
            {
                return this._gameStatisticsList;
            }
            set
            {
                this._gameStatisticsList = value;
                this._gameStatisticsList.UpdateLists();
                this.NotifyPropertyChanged("gameStatisticsList");
            }
        }

        /// <summary>
        /// Snapshot of the game in progress. GameStatusChange creates it on demand, overwrites it
        /// on each status assignment, and drops it to null right after it has been filed.
        /// </summary>
        private GameStatisticsElement gameStatistics;
        /// <summary>
        /// These three strings are assigned by callers and copied into the snapshot as modus and
        /// player names on each gameStatus assignment. If never set, they are copied as null.
        /// </summary>
        public string gameParamStringExt;
        public string playerNameAString;
        public string playerNameBString;

        /// <summary>
        /// Only this name is notified. scoreA, scoreB and the score flags switch source on their
        /// next read.
        /// </summary>
        public SCORE_SOURCE scoreSource
        {
            get
            {
                return this._scoreSource;
            }
            set
            {
                this._scoreSource = value;
                this.NotifyPropertyChanged("scoreSource");
            }
        }
        #endregion

        #region pseudo_fields
        /// <summary>
        /// Sets playerAGoalsChanged whenever the value differs from the previous one. A drop while
        /// the status is in game or game over sets the shared _isGoalRevert. Example: status GAME,
        /// goals 3 then 2 gives changed and revert; 2 then 3 gives changed without revert. An
        /// unchanged value clears only the changed flag and leaves _isGoalRevert as it was.
        /// </summary>
        public byte playerAGoals
        {
            get
            {
                return this._playerAGoals;
            }
            set
            {
                this.playerAGoalsOld = this._playerAGoals;
                this._playerAGoals = value;
                if (!this._playerAGoals.Equals(this.playerAGoalsOld))
                {
                    this.playerAGoalsChanged = true;
                    // isInGameOrGameOver reads the stored status. During ReadSettingString the
                    // status is parsed after the goals, so this test sees the status from the
                    // previous read.
                    if (this._playerAGoals < this.playerAGoalsOld && this.isInGameOrGameOver)
                    {
                        this._isGoalRevert = true;
                    }
                    else
                    {
                        this._isGoalRevert = false;
                    }
                }
                else
                {
                    this.playerAGoalsChanged = false;
                }
                this.NotifyPropertyChanged("playerAGoals");
                this.NotifyPropertyChanged("scoreA");
            }
        }
        /// <summary>
        /// Same rules as playerAGoals, sharing _isGoalRevert. ReadSettingString sets A before B, so
        /// when both change, B's comparison decides the flag. When only A changes, A's result
        /// stands.
        /// </summary>
        public byte playerBGoals
        {
            get
            {
                return this._playerBGoals;
            }
            set
            {
                this.playerBGoalsOld = this._playerBGoals;
                this._playerBGoals = value;
                if (!this._playerBGoals.Equals(this.playerBGoalsOld))
                {
                    this.playerBGoalsChanged = true;
                    if (this._playerBGoals < this.playerBGoalsOld && this.isInGameOrGameOver)
                    {
                        this._isGoalRevert = true;
                    }
                    else
                    {
                        this._isGoalRevert = false;
                    }
                }
                else
                {
                    this.playerBGoalsChanged = false;
                }
                this.NotifyPropertyChanged("playerBGoals");
                this.NotifyPropertyChanged("scoreB");
            }
        }
        /// <summary>
        /// Same change and revert rules as the goal setters, written as one expression. A and B
        /// share _isSeriesRevert, and the last one to change decides it.
        /// </summary>
        public byte playerASeries
        {
            get
            {
                return this._playerASeries;
            }
            set
            {
                this.playerASeriesOld = this._playerASeries;
                this._playerASeries = value;
                if (!this._playerASeries.Equals(this.playerASeriesOld))
                {
                    this.playerASeriesChanged = true;
                    this._isSeriesRevert = this._playerASeries < this.playerASeriesOld && this.isInGameOrGameOver;
                }
                else
                {
                    this.playerASeriesChanged = false;
                }
                this.NotifyPropertyChanged("playerASeries");
                this.NotifyPropertyChanged("scoreA");
            }
        }
        /// <summary>
        /// Mirrors playerASeries for side B. Being parsed after A, it decides _isSeriesRevert
        /// whenever it changes.
        /// </summary>
        public byte playerBSeries
        {
            get
            {
                return this._playerBSeries;
            }
            set
            {
                this.playerBSeriesOld = this._playerBSeries;
                this._playerBSeries = value;
                if (!this._playerBSeries.Equals(this.playerBSeriesOld))
                {
                    this.playerBSeriesChanged = true;
                    this._isSeriesRevert = this._playerBSeries < this.playerBSeriesOld && this.isInGameOrGameOver;
                }
                else
                {
                    this.playerBSeriesChanged = false;
                }
                this.NotifyPropertyChanged("playerBSeries");
                this.NotifyPropertyChanged("scoreB");
            }
        }

        /// <summary>
        /// Keeps the previous value in moneyCurCashOld for isMoneyCashPaid and notifies the
        /// combined moneyCur.
        /// </summary>
        public int moneyCurCash
        {
            get
            {
                return this._moneyCurCash;
            }
            set
            {
                this.moneyCurCashOld = this._moneyCurCash;
                this._moneyCurCash = value;
                this.NotifyPropertyChanged("moneyCurCash");
                this.NotifyPropertyChanged("moneyCur");
            }
        }
        /// <summary>
        /// Keeps the previous value in moneyCurCashlessOld for isMoneyCashlessPaid and notifies the
        /// combined moneyCur.
        /// </summary>
        public int moneyCurCashless
        {
            get
            {
                return this._moneyCurCashless;
            }
            set
            {
                this.moneyCurCashlessOld = this._moneyCurCashless;
                this._moneyCurCashless = value;
                this.NotifyPropertyChanged("moneyCurCashless");
                this.NotifyPropertyChanged("moneyCur");
            }
        }
        public int moneyCur
        {
            get
            {
                return this._moneyCurCash + this._moneyCurCashless;
            }
        }

        /// <summary>
        /// True only when the previous status was at most GAMESTART or at least WIN_A, the current
        /// one is in game, and gamesSum rose. Example: previous PAY (3), now GAME, gamesSum 41 then
        /// 42 gives true. A previous status of SUBGAME (6) gives false whatever the counters show.
        /// </summary>
        public bool isNewGame
        {
            get
            {
                if (this.gameStatusOld <= (byte)GAME_STATUS.GAMESTART || this.gameStatusOld >= (byte)GAME_STATUS.WIN_A)
                {
                    if (this.isInGame)
                    {
                        return this.gamesSumOld < this.gamesSum;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Order matters: the old byte must be saved before the reset check reads it.
        /// GameStatusChange runs last, after all derived status names are notified. It runs on
        /// every assignment, including an unchanged value, so the snapshot is refreshed on every
        /// read.
        /// </summary>
        public byte gameStatus 
        {
            get
            {
                return this._gameStatus;
            }
            set
            {
                this.gameStatusOld = this._gameStatus;
                this._gameStatus = value;
                if (!this.gameStatusOld.Equals(this._gameStatus))
                {
                    this._gameStatusChanged = true;
                }
                else
                {
                    this._gameStatusChanged = false;
                }
                this.CheckIfResetHappened(this.gameStatusOld, this._gameStatus);
                this.NotifyPropertyChanged("gameStatus");
                this.NotifyPropertyChanged("gameStatusString");

                this.NotifyPropertyChanged("isOccupied");
                this.NotifyPropertyChanged("isWinA");
                this.NotifyPropertyChanged("isWinB");
                this.NotifyPropertyChanged("isDraw");
                this.NotifyPropertyChanged("isFinalA");
                this.NotifyPropertyChanged("isFinalB");
                this.NotifyPropertyChanged("isFinalAB");
                this.NotifyPropertyChanged("isInGame");
                this.NotifyPropertyChanged("isGameOver");
                this.NotifyPropertyChanged("isInGameOrGameOver");
                this.NotifyPropertyChanged("hasGameEnded");
                this.GameStatusChange();
            }
            
        }

        /// <summary>
        /// Sets _gameParamChanged by comparing with the previous number. isGameParamNoChanged gives
        /// the same answer computed on demand.
        /// </summary>
        public byte gameParamNo
        {
            get
            {
                return this._gameParamNo;
            }
            set
            {
                this.gameParamNoOld = this._gameParamNo;
                this._gameParamNo = value;
                if (!this._gameParamNo.Equals(this.gameParamNoOld))
                {
                    this._gameParamChanged = true;
                }
                else
                {
                    this._gameParamChanged = false;
                }
                this.NotifyPropertyChanged("gameParamNo");
                this.NotifyPropertyChanged("gameParamString");
            }
        }
        /// <summary>
        /// Old-value and changed-flag bookkeeping as for gameParamNo. The current number is also
        /// used as an index into subgameLogger.
        /// </summary>
        public byte subgameParamNo
        {
            get
            {
                return this._subgameParamNo;
            }
            set
            {
                this.subGameParamNoOld = this._subgameParamNo;
                this._subgameParamNo = value;
                if (!this._subgameParamNo.Equals(this.subGameParamNoOld))
                {
                    this._subGameParamChanged = true;
                }
                else
                {
                    this._subGameParamChanged = false;
                }
                this.NotifyPropertyChanged("subgameParamNo");
            }
        }
        /// <summary>
        /// The changed flag is true only when this read differs from the one before. An equal value
        /// clears it.
        /// </summary>
        public byte randomTextA
        {
            get
            {
                return this._randomTextA;
            }
            set
            {
                this.randomTextAOld = this._randomTextA;
                this._randomTextA = value;
                this._randomTextAChanged = !this._randomTextA.Equals(this.randomTextAOld);
                this.NotifyPropertyChanged("randomTextA");
            }
        }
        public byte randomTextB
        {
            get
            {
                return this._randomTextB;
            }
            set
            {
                this.randomTextBOld = this._randomTextB;
                this._randomTextB = value;
                this._randomTextBChanged = !this._randomTextB.Equals(this.randomTextBOld);
                this.NotifyPropertyChanged("randomTextB");
            }
        }
        #endregion

        #region virtual_fields

        /// <summary>
        /// Builds today's date with the table's hour, minute and second, then moves it by up to
        /// three days either way to match the day byte against today's DayOfWeek. new DateTime
        /// throws ArgumentOutOfRangeException if hour is above 23 or min or sec above 59. Example:
        /// day 3 on a day whose DayOfWeek is 3 gives 3-3-6 = -6, then -6 % 7 = -6, then -6+7 = 1,
        /// so tomorrow's date.
        /// </summary>
        public DateTime tableTime
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime dt = new DateTime(now.Year, now.Month, now.Day, this.hour, this.min, this.sec);

                int toChangeDay = this.day - (int)now.DayOfWeek - 6;
                // C# keeps the sign of the left operand in %, so the value here lies in -6..6. The
                // two corrections fold it into -3..3.
                toChangeDay %= 7;
                if (toChangeDay < -3)
                    toChangeDay += 7;
                if (toChangeDay > 3)
                    toChangeDay -= 7;
                dt = dt.AddDays(toChangeDay);

                return dt;
            }
        }

        /// <summary>
        /// Returns series or goals depending on scoreSource. It is re-evaluated on each read and
        /// widened from byte to int.
        /// </summary>
        public int scoreA
        {
            get
            {
                if (this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    return this.playerASeries;
                }
                else
                {
                    return this.playerAGoals;
                }
            }
        }
        public int scoreB
        {
            get
            {
                if(this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    return this.playerBSeries;
                }
                else
                {
                    return this.playerBGoals;
                }
            }
        }

        /// <summary>
        /// Reports whether the selected counter differed on its last assignment. The other source's
        /// flag is ignored.
        /// </summary>
        public bool scoreAChanged
        {
            get
            {
                if(this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    return this.playerASeriesChanged;
                }
                else
                {
                    return this.playerAGoalsChanged;
                }
            }
        }
        public bool scoreBChanged
        {
            get
            {
                if (this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    return this.playerBSeriesChanged;
                }
                else
                {
                    return this.playerBGoalsChanged;
                }
            }
        }

        /// <summary>
        /// True if either side's selected counter changed on its last assignment.
        /// </summary>
        public bool scoreChanged
        {
            get
            {
                return this.scoreAChanged || this.scoreBChanged;
            }
        }

        /// <summary>
        /// Reflects only the most recent gameStatus assignment. Assigning the same byte again
        /// clears it.
        /// </summary>
        public bool gameStatusChanged
        {
            get
            {
                return this._gameStatusChanged;
            }
        }
        public bool gameParamChanged
        {
            get
            {
                return this._gameParamChanged;
            }
        }
        public bool subGameParamChanged
        {
            get
            {
                return this._subGameParamChanged;
            }
        }

        /// <summary>
        /// The flag is set by the goal setters and kept until one of them sees a changed value
        /// again.
        /// </summary>
        public bool isGoalRevert
        {
            get
            {
                return this._isGoalRevert;
            }
        }
        public bool isSeriesRevert
        {
            get
            {
                return this._isSeriesRevert;
            }
        }
        /// <summary>
        /// Compares the combined movement of the cash sum and the current cash value since the
        /// previous read. Example: sum 100 to 150 (+50) and current 50 to 0 (-50) add up to 0, so
        /// false. Sum 100 to 150 with current unchanged gives true.
        /// </summary>
        public bool isMoneyCashPaid
        {
            get
            {
                if ((this.moneySumCash - this.moneySumCashOld) + (this.moneyCurCash - this.moneyCurCashOld) > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule as isMoneyCashPaid, applied to the cashless sum and the current cashless
        /// value.
        /// </summary>
        public bool isMoneyCashlessPaid
        {
            get
            {
                if ((this.moneySumCashless - this.moneySumCashlessOld) + (this.moneyCurCashless - this.moneyCurCashlessOld) > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool isMoneyPaid
        {
            get
            {
                return this.isMoneyCashPaid || this.isMoneyCashlessPaid;
            }
        }

        /// <summary>
        /// Picks the revert flag that matches scoreSource.
        /// </summary>
        public bool isScoreRevert
        {
            get
            {
                if (this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    return this.isSeriesRevert;
                }
                else
                {
                    return this.isGoalRevert;
                }
            }
        }
        /// <summary>
        /// True on a goal revert, or when either side's goals went from 1 or more to exactly 0.
        /// Example: A 4 then 0 gives true even when the status is outside the game states that the
        /// revert test needs.
        /// </summary>
        public bool isGoalsBackToZero
        {
            get
            {
                if (this._isGoalRevert || (this.playerAGoalsOld >= 1 && this.playerAGoals == 0) || (this.playerBGoalsOld >= 1 && this.playerBGoals == 0))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// CheckIfResetHappened overwrites this on every gameStatus assignment. A value set through
        /// the setter lasts only until the next status arrives.
        /// </summary>
        private bool _resetHappened = false;
        public bool resetHappened
        {
            get
            {
                return this._resetHappened;
            }
            set
            {
                this._resetHappened = value;
            }
        }

        /// <summary>
        /// True for GAME (5) and every higher byte. That covers subgame, the finals, the wins and
        /// the draw, and also any undeclared value above 12.
        /// </summary>
        public bool isOccupied
        {
            get
            {
                if (this.gameStatus >= (byte)GAME_STATUS.GAME)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Exact match on FINAL_A. The other single-status checks below use the same pattern for
        /// their own member.
        /// </summary>
        public bool isFinalA
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.FINAL_A))
                    return true;
                return false;
            }
        }
        public bool isFinalB
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.FINAL_B))
                    return true;
                return false;
            }
        }
        public bool isFinalAB
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.FINAL))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// True for FINAL_A, FINAL_B or FINAL, i.e. bytes 7 to 9.
        /// </summary>
        public bool isFinal
        {
            get
            {
                return (this.isFinalA || this.isFinalB || this.isFinalAB);
            }
        }
        /// <summary>
        /// True for WIN_A, WIN_B or DRAW, i.e. bytes 10 to 12.
        /// </summary>
        public bool isGameOver
        {
            get
            {
                return (this.isWinA || this.isWinB || this.isDraw);
            }
        }
        public bool isWinA
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.WIN_A))
                    return true;
                return false;
            }
        }
        public bool isWinB
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.WIN_B))
                    return true;
                return false;
            }
        }
        public bool isWin
        {
            get
            {
                return (this.isWinA || this.isWinB);
            }
        }
        public bool isDraw
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.DRAW))
                    return true;
                return false;
            }
        }
        public bool isInStandbyOrGamestart
        {
            get
            {
                return this.isInStandby || this.isInGameStart;
            }
        }
        public bool isInGameStart
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.GAMESTART))
                    return true;
                return false;
            }
        }
        public bool isInStandby
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.STANDBY))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// True for GAME, SUBGAME and the three final states, i.e. bytes 5 to 9. The goal and
        /// series setters combine it with isGameOver when deciding on a revert.
        /// </summary>
        public bool isInGame
        {
            get
            {
                if (this.gameStatus.Equals((byte)GAME_STATUS.GAME) || this.gameStatus.Equals((byte)GAME_STATUS.SUBGAME) || this.isFinal)
                    return true;
                return false;
            }
        }
        public bool isInGameOrGameOver
        {
            get
            {
                return (this.isInGame || this.isGameOver);
            }
        }
        /// <summary>
        /// True only if the selected counter changed on its last assignment and rose. Example:
        /// goals 1 then 2 gives true; 2 then 1, or 2 then 2, gives false.
        /// </summary>
        public bool isScoreAChangedToHigherValue
        {
            get
            {
                if (this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    if (this.playerASeriesChanged)
                    {
                        if (this.playerASeriesOld < this.playerASeries)
                            return true;
                    }
                }
                else
                {
                    if (this.playerAGoalsChanged)
                    {
                        if (this.playerAGoalsOld < this.playerAGoals)
                            return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Same check as isScoreAChangedToHigherValue, for side B.
        /// </summary>
        public bool isScoreBChangedToHigherValue
        {
            get
            {
                if (this.scoreSource == GameValues.SCORE_SOURCE.SERIES)
                {
                    if (this.playerBSeriesChanged)
                    {
                        if (this.playerBSeriesOld < this.playerBSeries)
                            return true;
                    }
                }
                else
                {
                    if (this.playerBGoalsChanged)
                    {
                        if (this.playerBGoalsOld < this.playerBGoals)
                            return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// True only on the assignment that moved the status into GAMESTART. Reading GAMESTART
        /// again on the next read clears gameStatusChanged and so gives false.
        /// </summary>
        public bool gameStarting
        {
            get
            {
                if (this.gameStatusChanged)
                {
                    if (this.gameStatus.Equals((byte)GAME_STATUS.GAMESTART))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True if any of the four colours differs from its Old copy by ColorHSV.Equals, or either
        /// brightness byte differs. Each Old copy reflects the value before the most recent
        /// assignment.
        /// </summary>
        public bool isColorChanged
        {
            get
            {
                if (!this.colorFieldA.Equals(this.colorFieldAOld) || !this.colorFieldB.Equals(this.colorFieldBOld) || !this.colorReturnBoxA.Equals(this.colorReturnBoxAOld) || !this.colorReturnBoxB.Equals(this.colorReturnBoxBOld) || this.blackLightBrightnessA != this.blackLightBrightnessAOld || this.blackLightBrightnessB != this.blackLightBrightnessBOld)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Computed on demand from the stored numbers. It matches gameParamChanged, which the
        /// setter fixes at assignment time.
        /// </summary>
        public bool isGameParamNoChanged
        {
            get
            {
                return !this.gameParamNo.Equals(this.gameParamNoOld);
            }
        }

        /// <summary>
        /// False while firstRead is set. Otherwise true when any of the three match counters rose
        /// since its previous value. The counters are parsed before gameStatus, so this already
        /// sees the new counts when the gameStatus setter calls GameStatusChange.
        /// </summary>
        public bool hasGameEnded
        {
            get
            {
                if (this.firstRead)
                {
                    return false;
                }

                if (playerAMatchesOld < playerAMatches || playerBMatchesOld < playerBMatches || drawMatchesOld < drawMatches)
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// The randomText flags are set only by the randomTextA and randomTextB setters and
        /// describe only their most recent assignment.
        /// </summary>
        private bool _randomTextAChanged = false;
        public bool randomTextAChanged
        {
            get
            {
                return this._randomTextAChanged;
            }
        }

        private bool _randomTextBChanged = false;
        public bool randomTextBChanged
        {
            get
            {
                return this._randomTextBChanged;
            }
        }
        #endregion

        #region old_fiels
        /// <summary>
        /// Each field holds the value before the most recent assignment of its property. In normal
        /// use that is the previous ReadSettingString result. The bool flags describe that same
        /// latest assignment.
        /// </summary>
        private byte gameStatusOld;
        private byte playerAMatchesOld;
        private byte playerBMatchesOld;
        private byte drawMatchesOld;
        private byte playerAGoalsOld;
        private byte playerBGoalsOld;
        private byte playerASeriesOld;
        private byte playerBSeriesOld;
        private bool playerAGoalsChanged = false;
        private bool playerBGoalsChanged = false;
        private bool playerASeriesChanged = false;
        private bool playerBSeriesChanged = false;
        private int gamesSumOld = 0;
        private bool _gameStatusChanged = false;
        private byte gameParamNoOld;
        private bool _gameParamChanged = false;
        private byte subGameParamNoOld;
        private bool _subGameParamChanged = false;
        private bool _isGoalRevert;
        private bool _isSeriesRevert;
        private int moneyCurCashOld = 0;
        private int moneyCurCashlessOld = 0;
        private int moneySumCashOld= 0;
        private int moneySumCashlessOld = 0;
        private Converter.ColorHSV colorFieldAOld = new Converter.ColorHSV();
        private Converter.ColorHSV colorFieldBOld = new Converter.ColorHSV();
        private Converter.ColorHSV colorReturnBoxAOld = new Converter.ColorHSV();
        private Converter.ColorHSV colorReturnBoxBOld = new Converter.ColorHSV();
        private byte blackLightBrightnessAOld;
        private byte blackLightBrightnessBOld;
        private byte randomTextAOld;
        private byte randomTextBOld;
        #endregion

        #region readable_fields
        /// <summary>
        /// Text depends entirely on EnumToStringConverter.SpecialStatusToString for the raw byte.
        /// </summary>
        public string specStatusString
        {
            get
            {
                return EnumToStringConverter.SpecialStatusToString(this.specStatus);
            }
        }
        /// <summary>
        /// Weekday text from the day byte, then ". , ", then two-digit hour, minute and second.
        /// Example: hour 7, min 5, sec 9 ends in "07:05:09".
        /// </summary>
        public string kickerTimeString
        {
            get
            {
                return EnumToStringConverter.WeekdayToString(this.day, null) + ". , " + this.hour.ToString("D2") + ":" + this.min.ToString("D2") + ":" + this.sec.ToString("D2");
            }
        }
        /// <summary>
        /// Empty below GAME, so standby and payment screens show no time. Otherwise minutes and
        /// seconds, e.g. 125 becomes "02:05".
        /// </summary>
        public string gameTimeString
        {
            get
            {
                if (this.gameStatus >= (byte)GAME_STATUS.GAME)
                    return this.Sec2TimeString(this.gameTime);
                return "";
            }
        }
        #endregion

        #region functions

        /// <summary>
        /// Lists every decoded field as name:value in the same order as the setting string layout.
        /// Colours use ColorHSV.ToString. readableString exposes this text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("GameValues[");
            sb.Append("playerAGoals:"); sb.Append(this.playerAGoals); sb.Append(", ");
            sb.Append("playerBGoals:"); sb.Append(this.playerBGoals); sb.Append(", ");

            sb.Append("playerASeries:"); sb.Append(this.playerASeries); sb.Append(", ");
            sb.Append("playerBSeries:"); sb.Append(this.playerBSeries); sb.Append(", ");

            sb.Append("playerAMatches:"); sb.Append(this.playerAMatches); sb.Append(", ");
            sb.Append("playerBMatches:"); sb.Append(this.playerBMatches); sb.Append(", ");

            sb.Append("drawMatches:"); sb.Append(this.drawMatches); sb.Append(", ");

            sb.Append("gameTime:"); sb.Append(this.gameTime); sb.Append(", ");
            sb.Append("moneyCurCash:"); sb.Append(this.moneyCurCash); sb.Append(", ");
            sb.Append("moneyCurCashless:"); sb.Append(this.moneyCurCashless); sb.Append(", ");
            sb.Append("moneyPrice:"); sb.Append(this.moneyPrice); sb.Append(", ");
            sb.Append("goal1Volt:"); sb.Append(this.goal1Volt); sb.Append(", ");
            sb.Append("goal2Volt:"); sb.Append(this.goal2Volt); sb.Append(", ");
            sb.Append("goal1Wait:"); sb.Append(this.goal1Wait); sb.Append(", ");
            sb.Append("goal2Wait:"); sb.Append(this.goal2Wait); sb.Append(", ");
            sb.Append("sec:"); sb.Append(this.sec); sb.Append(", ");
            sb.Append("min:"); sb.Append(this.min); sb.Append(", ");
            sb.Append("hour:"); sb.Append(this.hour); sb.Append(", ");
            sb.Append("day:"); sb.Append(this.day); sb.Append(", ");
            sb.Append("gameStatus:"); sb.Append(this.gameStatus); sb.Append(", ");
            sb.Append("specStatus:"); sb.Append(this.specStatus); sb.Append(", ");
            sb.Append("gameParamNo:"); sb.Append(this.gameParamNo); sb.Append(", ");
            sb.Append("subgameParamNo:"); sb.Append(this.subgameParamNo); sb.Append(", ");
            sb.Append("moneySumCash:"); sb.Append(this.moneySumCash); sb.Append(", ");
            sb.Append("moneySumCashless:"); sb.Append(this.moneySumCashless); sb.Append(", ");
            sb.Append("gamesSum:"); sb.Append(this.gamesSum); sb.Append(", ");
            sb.Append("gamesTotal:"); sb.Append(this.gamesTotal); sb.Append(", ");
            sb.Append("errorCode:"); sb.Append(this.errorCode); sb.Append(", ");
            sb.Append("colorFieldA:"); sb.Append(this.colorFieldA.ToString()); sb.Append(", ");
            sb.Append("colorFieldB:"); sb.Append(this.colorFieldB.ToString()); sb.Append(", ");
            sb.Append("colorReturnBoxA:"); sb.Append(this.colorReturnBoxA.ToString()); sb.Append(", ");
            sb.Append("colorReturnBoxB:"); sb.Append(this.colorReturnBoxB.ToString()); sb.Append(", ");
            sb.Append("blackLightBrightnessA:"); sb.Append(this.blackLightBrightnessA); sb.Append(", ");
            sb.Append("blackLightBrightnessB:"); sb.Append(this.blackLightBrightnessB); sb.Append(", ");
            sb.Append("randomTextA:"); sb.Append(this.randomTextA); sb.Append(", ");
            sb.Append("randomTextB:"); sb.Append(this.randomTextB);

            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Called at the end of every gameStatus assignment. On a finished game it files the
        /// snapshot built by earlier calls; otherwise it refreshes that snapshot with current
        /// values. A new element is created whenever none exists, including right after a game has
        /// been filed.
        /// </summary>
        private void GameStatusChange()
        {
            if (this.gameStatistics == null)
            {
                this.gameStatistics = new GameStatisticsElement(this._tableId);
            }

            // Because match counters precede gameStatus in the string, the match increase is
            // visible here. The element filed holds the values copied on the previous status
            // assignment, not those of this read.
            if (this.hasGameEnded)
            {
                this.gameStatisticsList.AddElement(this.gameStatistics);
                
                if (this._historyLoggingEnabled)
                {
                    // LogHelper formats the filed element. The detail logger receives a second,
                    // separately formatted line.
                    historyLogger.Info(LogHelper.gameHistoryLogString(gameStatistics));
                }

                if(this._historyDetailLoggingEnabled)
                {
                    historyDetailsLogger.Info(LogHelper.gameHistoryLogDetailsString(gameStatistics));
                }
                
                // Dropping the reference makes the next call start a fresh element, so later
                // snapshots do not overwrite the one already added to the list.
                this.gameStatistics = null;
            }
            else
            {
                // Values parsed after gameStatus in ReadSettingString, such as the money sums and
                // gamesTotal, still come from the previous read at this point.
                this.gameStatistics.scoreA = this.scoreA;
                this.gameStatistics.scoreB = this.scoreB;
                this.gameStatistics.playerNameA = this.playerNameAString;
                this.gameStatistics.playerNameB = this.playerNameBString;
                this.gameStatistics.modus = this.gameParamStringExt;
                this.gameStatistics.gameTime = TimeSpan.FromSeconds(this.gameTime);
                // Start time is taken as now minus elapsed seconds. Example: gameTime 90 at
                // 12:01:30 gives 12:00:00. It is recomputed on every call.
                this.gameStatistics.gameStart = DateTime.Now - TimeSpan.FromSeconds(this.gameTime);
                this.gameStatistics.price = this.moneyPrice;
                this.gameStatistics.moneyCurCash = this.moneyCurCash;
                this.gameStatistics.moneyCurCashless = this.moneyCurCashless;
                this.gameStatistics.moneySumCash = this.moneySumCash;
                this.gameStatistics.moneySumCashless = this.moneySumCashless;
                this.gameStatistics.gamesTotal = this.gamesTotal;
            }
            if (this.gameStatusOld.Equals(GameValues.GAME_STATUS.GAME) && this.gameStatus.Equals((byte)GameValues.GAME_STATUS.SUBGAME))
            {
                this.subgameLogger[this.subgameParamNo]++;
            }
        }

        /// <summary>
        /// 32 counters indexed by subgameParamNo.
        /// </summary>
        private int[] subgameLogger = new int[32];

        /// <summary>
        /// Sets the reset flag when the status moves from GAME, SUBGAME, FINAL_A or FINAL_B back to
        /// GAMESTART, STANDBY or PAY. Example: SUBGAME to STANDBY gives true; WIN_A to STANDBY
        /// gives false. Every other pair clears the flag.
        /// </summary>
        private void CheckIfResetHappened(byte statusOld, byte statusNew)
        {
            if ((statusOld.Equals((byte)GAME_STATUS.GAME) || statusOld.Equals((byte)GAME_STATUS.SUBGAME) || statusOld.Equals((byte)GAME_STATUS.FINAL_A) || statusOld.Equals((byte)GAME_STATUS.FINAL_B)) && (statusNew.Equals((byte)GAME_STATUS.GAMESTART) || statusNew.Equals((byte)GAME_STATUS.STANDBY) || statusNew.Equals((byte)GAME_STATUS.PAY)))
            {
                this._resetHappened = true;
            }
            else
            {
                this._resetHappened = false;
            }
        }
        /// <summary>
        /// Whole minutes, then the remainder in seconds, each padded to two digits. Minutes are not
        /// capped: 3725 seconds gives "62:05".
        /// </summary>
        private string Sec2TimeString(int sec)
        {
            int min = sec / 60;
            sec -= min * 60;
            StringBuilder sb = new StringBuilder();
            sb.Append(min.ToString("D2"));
            sb.Append(":");
            sb.Append(sec.ToString("D2"));
            return sb.ToString();
        }

        /// <summary>
        /// A null string is ignored and leaves every field unchanged. The string must hold at least
        /// 120 characters; a shorter one makes Substring throw ArgumentOutOfRangeException partway,
        /// after earlier fields have already been updated.
        /// </summary>
        public void ReadSettingString(string settingString)
        {
            if (settingString != null)
            {
                // Stored first, so readableString is notified before any field changes.
                this.settingString = settingString;
                // Offsets 0 to 13: seven one-byte counters, two hex characters each.
                this.playerAGoals = Converter.HexStringConverter.HexStringToByte(settingString.Substring(0, 2));
                this.playerBGoals = Converter.HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                this.playerASeries = Converter.HexStringConverter.HexStringToByte(settingString.Substring(4, 2));
                this.playerBSeries = Converter.HexStringConverter.HexStringToByte(settingString.Substring(6, 2));
                this.playerAMatches = Converter.HexStringConverter.HexStringToByte(settingString.Substring(8, 2));
                this.playerBMatches = Converter.HexStringConverter.HexStringToByte(settingString.Substring(10, 2));
                this.drawMatches = Converter.HexStringConverter.HexStringToByte(settingString.Substring(12, 2));
                // Eight characters from offset 14, decoded by OrderChangedHexStringToInt, as are
                // the later multi-byte integers.
                this.gameTime = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(14, 8));
                // Three four-character values from offset 22 to 33: current cash, current cashless
                // and price.
                this.moneyCurCash = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(22, 4));
                this.moneyCurCashless = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(26, 4));
                this.moneyPrice = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(30, 4));
                this.goal1Volt = Converter.HexStringConverter.HexStringToByte(settingString.Substring(34, 2));
                this.goal2Volt = Converter.HexStringConverter.HexStringToByte(settingString.Substring(36, 2));
                this.goal1Wait = Converter.HexStringConverter.HexStringToByte(settingString.Substring(38, 2));
                this.goal2Wait = Converter.HexStringConverter.HexStringToByte(settingString.Substring(40, 2));
                // Clock bytes at offsets 42 to 49, feeding tableTime and kickerTimeString.
                this.sec = Converter.HexStringConverter.HexStringToByte(settingString.Substring(42, 2));
                this.min = Converter.HexStringConverter.HexStringToByte(settingString.Substring(44, 2));
                this.hour = Converter.HexStringConverter.HexStringToByte(settingString.Substring(46, 2));
                this.day = Converter.HexStringConverter.HexStringToByte(settingString.Substring(48, 2));
                // Offset 50. Everything parsed above is already new when this setter runs
                // GameStatusChange and the reset check; everything below still holds the previous
                // read.
                this.gameStatus = Converter.HexStringConverter.HexStringToByte(settingString.Substring(50, 2));
                this.specStatus = Converter.HexStringConverter.HexStringToByte(settingString.Substring(52, 2));
                this.gameParamNo = Converter.HexStringConverter.HexStringToByte(settingString.Substring(54, 2));
                this.subgameParamNo = Converter.HexStringConverter.HexStringToByte(settingString.Substring(56, 2));
                // Money sums take eight characters each (offsets 58 to 73). gamesSum takes four
                // and gamesTotal eight, up to offset 85.
                this.moneySumCash = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(58, 8));
                this.moneySumCashless = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(66, 8));
                this.gamesSum = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(74, 4));
                this.gamesTotal = Converter.HexStringConverter.OrderChangedHexStringToInt(settingString.Substring(78, 8));
                this.errorCode = Converter.HexStringConverter.HexStringToByte(settingString.Substring(86, 2));
                // Four colours of six characters each, from offset 88 to 111, decoded by
                // HexStringToColorHSV.
                this.colorFieldA = Converter.HexStringConverter.HexStringToColorHSV(settingString.Substring(88, 6));
                this.colorFieldB = Converter.HexStringConverter.HexStringToColorHSV(settingString.Substring(94, 6));
                this.colorReturnBoxA = Converter.HexStringConverter.HexStringToColorHSV(settingString.Substring(100, 6));
                this.colorReturnBoxB = Converter.HexStringConverter.HexStringToColorHSV(settingString.Substring(106, 6));
                this.blackLightBrightnessA = Converter.HexStringConverter.HexStringToByte(settingString.Substring(112, 2));
                this.blackLightBrightnessB = Converter.HexStringConverter.HexStringToByte(settingString.Substring(114, 2));
                this.randomTextA = Converter.HexStringConverter.HexStringToByte(settingString.Substring(116, 2));
                // The last field ends at character 120. Any characters beyond that are ignored.
                this.randomTextB = Converter.HexStringConverter.HexStringToByte(settingString.Substring(118, 2));
            }
        }
#endregion
    }
}
