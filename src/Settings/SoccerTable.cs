/*
 * Models one table, either connected over USB or watched on the web, as a bindable list element.
 * The table owns the setting blocks, text arrays, parameter arrays and symbol sets that are read
 * from or written to it, together with connection and streaming flags. UpdateValues turns the raw
 * values into display strings through the display text array, counts each new game once into the
 * hour and game mode statistics, and raises change notifications. Mappers do the work for web,
 * remote control, user web interface and profile file transfers, and a profile import ends by
 * refreshing the derived values and the setting interface.
 */
using privaLia.AppTournament;
using privaLia.Converter;
using privaLia.Export;
using privaLia.Global;
using privaLia.LiveMatch;
using privaLia.MoneyStatistics;
using privaLia.RemoteControl;
using privaLia.UserWebInterface;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// One table: a table connected over USB or a table watched on the web, with all its settings and game values
    /// </summary>
    public partial class SoccerTable : TableListboxElement
    {
        public enum CONNECTION_STAT { CONNECTED, IMPORTED, BOOT, REMOVED }

        /// <summary>
        /// Numbers of the party game parameter and of the three golden goal sub games, used by
        /// GoldenGoalValueToPartyGameWinValue.
        /// </summary>
        private const int PARTY_GAME = 3;
        private const int GOLDEN_GOAL_AB = 8;
        private const int GOLDEN_GOAL_A = 25;
        private const int GOLDEN_GOAL_B = 26;

        #region Properties
        public int kickerNo
        {
            get { return tableId; }
            // Setting kickerNo writes the inherited tableId, so both names refer to one value.
            set { tableId = value; NotifyPropertyChanged("kickerNo"); }
        }

        private CONNECTION_STAT _connectionStat;
        public CONNECTION_STAT connectionStat { get { return _connectionStat; } set { _connectionStat = value; NotifyPropertyChanged("connectionStat"); } }
        private bool _busy;
        /// <summary>
        /// Unlike most properties here, busy raises no change notification, so bindings on it do
        /// not update.
        /// </summary>
        public bool busy { get { return _busy; } set { _busy = value; } }
        private bool _isWebTable;
        /// <summary>
        /// Changing isWebTable also notifies isEditable, which is derived from it and has no
        /// setter.
        /// </summary>
        public bool isWebTable { get { return _isWebTable; } set { _isWebTable = value; NotifyPropertyChanged("isWebTable"); NotifyPropertyChanged("isEditable"); } }
        public bool isEditable { get { return !_isWebTable; } }
        private bool _webUpdating;
        public bool webUpdating { get { return _webUpdating; } set { _webUpdating = value; NotifyPropertyChanged("webUpdating"); } }
        private bool _liveMatchStreaming;
        public bool liveMatchStreaming { get { return _liveMatchStreaming; } set { _liveMatchStreaming = value; NotifyPropertyChanged("liveMatchStreaming"); } }
        private bool _remoteStreaming;
        public bool remoteStreaming { get { return _remoteStreaming; } set { _remoteStreaming = value; NotifyPropertyChanged("remoteStreaming"); } }
        private bool _remoteControlInitialized;
        public bool remoteControlInitialized { get { return _remoteControlInitialized; } set { _remoteControlInitialized = value; NotifyPropertyChanged("remoteControlInitialized"); } }
        private bool _cashlessPayment;
        public bool cashlessPayment { get { return _cashlessPayment; } set { _cashlessPayment = value; NotifyPropertyChanged("cashlessPayment"); } }
        private bool _joinedInTournament;
        public bool joinedInTournament { get { return _joinedInTournament; } set { _joinedInTournament = value; NotifyPropertyChanged("joinedInTournament"); } }
        private int _tournamentFakeGameParamNo;
        public int tournamentFakeGameParamNo { get { return _tournamentFakeGameParamNo; } set { _tournamentFakeGameParamNo = value; } }
        private Sound.SoundPackage _soundPackage;
        public Sound.SoundPackage soundPackage { get { return _soundPackage; } set { _soundPackage = value; NotifyPropertyChanged("soundPackage"); } }
        private int _safetyLevel;
        public int safetyLevel { get { return _safetyLevel; } set { _safetyLevel = value; NotifyPropertyChanged("safetyLevel"); } }
        private SafetyBools _safetyBools = new SafetyBools();
        public SafetyBools safetyBools { get { return _safetyBools; } }
        private int _freeGames;
        public int freeGames { get { return _freeGames; } set { _freeGames = value; NotifyPropertyChanged("freeGames"); } }
        private int _freeGamesSinceStart;
        public int freeGamesSinceStart { get { return _freeGamesSinceStart; } set { _freeGamesSinceStart = value; NotifyPropertyChanged("freeGamesSinceStart"); } }

        /// <summary>
        /// The display strings start empty and are filled only by UpdateValues. They have no
        /// setters, so bindings learn of changes through its notifications.
        /// </summary>
        private string _kickerNameString = "";
        public string kickerNameString { get { return _kickerNameString; } }
        private string _playerNameAString = "";
        public string playerNameAString { get { return _playerNameAString; } }
        private string _playerNameBString = "";
        public string playerNameBString { get { return _playerNameBString; } }
        private string _gameParamString = "";
        public string gameParamString { get { return _gameParamString; } }
        private string _gameParamManualString = "";
        public string gameParamManualString { get { return _gameParamManualString; } }
        private string _subgameParamString = "";
        public string subgameParamString { get { return _subgameParamString; } }
        private string _subgameParamManualString = "";
        public string subgameParamManualString { get { return _subgameParamManualString; } }
        private int _winGoals;
        public int winGoals { get { return _winGoals; } }
        /// <summary>
        /// Computed on each read from gameValues. UpdateValues raises its notification.
        /// </summary>
        public string gameStatusString { get { return EnumToStringConverter.GameStatusToString(gameValues.gameStatus); } }

        public Settings0 settings0 { get; } = new Settings0();
        public Settings1 settings1 { get; } = new Settings1();
        public Settings2 settings2 { get; } = new Settings2();
        public SafetySettings safetySettings { get; } = new SafetySettings();
        /// <summary>
        /// gameValues has no initializer, so each constructor creates it with the table number and
        /// logging flags.
        /// </summary>
        public GameValues gameValues { get; }
        public EventArray eventArray { get; } = new EventArray();
        public DisplayTextArray displayReplacerTextArray { get; } = new DisplayTextArray(true);
        public DisplayTextArray displayTextArray { get; } = new DisplayTextArray(false);
        public SwitchStatusArray switchStatusArray { get; } = new SwitchStatusArray();
        public MoneyTimeArray moneyTimeArray { get; } = new MoneyTimeArray();
        public GameParamsAArray gameParamsAArray { get; } = new GameParamsAArray();
        public GameParamsBArray gameParamsBArray { get; } = new GameParamsBArray();
        public SubGameParamsArray subGameParamsArray { get; } = new SubGameParamsArray();
        public DotDispArray dotDispArray { get; } = new DotDispArray();
        public UserSymbols userSymbols { get; } = new UserSymbols();
        public HansSymbols hansSymbols { get; } = new HansSymbols();
        public VersionProp firmwareProp { get; } = new VersionProp();
        public VersionProp dispAProp { get; } = new VersionProp();
        public VersionProp dispBProp { get; } = new VersionProp();
        public GamesHourTable hourTable { get; } = new GamesHourTable();
        public GameModeTable gameModeTable { get; } = new GameModeTable();
        public SettingInterface settingInterface { get; } = new SettingInterface();

        public RemoteControlElement remoteOld { get; set; }
        public UserGetElement userGetElementOld { get; set; }
        public AppTournGetElement appTournGetElementOld { get; set; }
        #endregion

        /// <summary>
        /// Game total last counted into the statistics. -1 means none yet, so the first new game is
        /// counted even when its total is 0.
        /// </summary>
        private int _countedGamesSum = -1;

        /// <summary>
        /// A table connected over USB
        /// </summary>
        public SoccerTable(int kickerNo, GlobalSettings globalSettings, CONNECTION_STAT connectionStat)
        {
            this.kickerNo = kickerNo;
            // The backing field is set directly, so the constructor raises no notification for the
            // connection state.
            _connectionStat = connectionStat;
            // Logging settings that are null count as false through GetValueOrDefault.
            gameValues = new GameValues(kickerNo, globalSettings.logGameHistory.GetValueOrDefault(), globalSettings.logGameDetails.GetValueOrDefault());
            _liveMatchStreaming = globalSettings.automaticLiveMatchStreaming;
            _remoteStreaming = globalSettings.automaticRemoteControlRecipient;
            _cashlessPayment = globalSettings.automaticCashlessPayment;
        }

        /// <summary>
        /// A table watched on the web
        /// </summary>
        public SoccerTable(int firmwareId, bool? loggingEnabled)
        {
            // A web table gets no connection state, so it stays at the enum default CONNECTED, and
            // details logging is always off.
            kickerNo = firmwareId;
            gameValues = new GameValues(firmwareId, loggingEnabled.GetValueOrDefault(), false);
        }

        /// <summary>
        /// Recompute the values derived from the settings and the game values
        /// </summary>
        public void UpdateValues()
        {
            // Names and parameter texts are converted to clear text through
            // displayTextArray.GetCleartext.
            _kickerNameString = displayTextArray.GetCleartext(settings1.kickerName, true);
            _playerNameAString = displayTextArray.GetCleartext(settings2.playerNameA, true);
            _playerNameBString = displayTextArray.GetCleartext(settings2.playerNameB, true);
            // The player names are also copied into gameValues, so it holds the same clear text.
            gameValues.playerNameAString = _playerNameAString;
            gameValues.playerNameBString = _playerNameBString;

            GameParamsA gameParams = gameParamsAArray.GetElement(gameValues.gameParamNo);
            // If no parameter entry exists for the current number, the texts are empty and win
            // goals are 0 instead of an exception.
            _gameParamString = gameParams == null ? "" : displayTextArray.GetCleartext(gameParams.name, true);
            _gameParamManualString = gameParams == null ? "" : displayTextArray.GetCleartext(gameParams.manual);
            _winGoals = gameParams == null ? 0 : gameParams.goalsWin;
            SubGameParams subGameParams = subGameParamsArray.GetElement(gameValues.subgameParamNo);
            _subgameParamString = subGameParams == null ? "" : displayTextArray.GetCleartext(subGameParams.name, true);
            _subgameParamManualString = subGameParams == null ? "" : displayTextArray.GetCleartext(subGameParams.manual);

            // UpdateValues can run many times while one game is still new, so comparing gamesSum
            // with the last counted total counts each game once. Example: with 41 counted, further
            // calls for game 41 add nothing, and the next new game with 42 is counted.
            if (gameValues.isNewGame && gameValues.gamesSum != _countedGamesSum)
            {
                _countedGamesSum = gameValues.gamesSum;
                hourTable.AddGame();
                gameModeTable.AddGame(gameValues.gameParamNo);
            }

            // Notifications come after all fields are set, so bindings read a consistent set of
            // values.
            NotifyPropertyChanged("kickerNameString");
            NotifyPropertyChanged("playerNameAString");
            NotifyPropertyChanged("playerNameBString");
            NotifyPropertyChanged("gameParamString");
            NotifyPropertyChanged("gameParamManualString");
            NotifyPropertyChanged("subgameParamString");
            NotifyPropertyChanged("subgameParamManualString");
            NotifyPropertyChanged("winGoals");
            NotifyPropertyChanged("gameStatusString");
        }

        /// <summary>
        /// Show the table's settings in its setting interface
        /// </summary>
        public void SetInterface()
        {
            settingInterface.ReadFromTable(this);
            // Reading the table into the interface is not a user change, so the flag is cleared
            // afterwards.
            settingInterface.isChanged = false;
        }

        /// <summary>
        /// Clear the change flags after all settings were written to the table
        /// </summary>
        public void ResetFlags()
        {
            settingInterface.isChanged = false;
            settings2.isPlayerNamesChanged = false;
        }

        /// <summary>
        /// Number of records read from or written to the table
        /// </summary>
        public int HexStringCount()
        {
            // Sum of the record counts of all arrays plus a fixed 3 and 1. Each user symbol counts
            // UserSymbol.SIZE records, and each of the 16 hans symbols counts one.
            return eventArray.Size() + displayReplacerTextArray.Size() + 3 + 1 + switchStatusArray.Size() + moneyTimeArray.Size()
                + gameParamsAArray.Size() + gameParamsBArray.Size() + subGameParamsArray.Size() + dotDispArray.Size()
                + displayTextArray.Size() + userSymbols.Size() * UserSymbol.SIZE + hansSymbols.Size();
        }

        /// <summary>
        /// The golden goal sub games of the party game count as many goals as the party game needs to win
        /// </summary>
        public void GoldenGoalValueToPartyGameWinValue(bool setChanged)
        {
            // The party game's win goal count goes into the goal change values of the golden goal
            // sub games: both sides for the AB game, only side A and only side B for the other
            // two.
            byte winValue = gameParamsAArray.GetElement(PARTY_GAME).goalsWin;
            subGameParamsArray.GetElement(GOLDEN_GOAL_AB).goalAChngA.val = winValue;
            subGameParamsArray.GetElement(GOLDEN_GOAL_AB).goalBChngB.val = winValue;
            subGameParamsArray.GetElement(GOLDEN_GOAL_A).goalAChngA.val = winValue;
            subGameParamsArray.GetElement(GOLDEN_GOAL_B).goalBChngB.val = winValue;
            if (setChanged)
            {
                // With setChanged, each of the three sub games rebuilds its setting string from
                // the new values and reads it back with true as the second argument, so the values
                // pass through the sub game's own parsing.
                foreach (int number in new int[] { GOLDEN_GOAL_AB, GOLDEN_GOAL_A, GOLDEN_GOAL_B })
                {
                    SubGameParams subGame = subGameParamsArray.GetElement(number);
                    subGame.ReadSettingString(subGame.BuildSettingString(), true);
                }
            }
        }

        /// <summary>
        /// Show a web table's live match
        /// </summary>
        public void UpdateFromWeb(LiveMatchElement liveMatch)
        {
            LiveMatchSoccerTableMapper.updateSoccerTable(this, liveMatch);
        }

        /// <summary>
        /// Take the names and colours the remote control sends
        /// </summary>
        public void UpdateRemote(RemoteControlElement element)
        {
            RemoteControlSoccerTableMapper.writeRemoteValues(this, element);
            // remoteOld keeps the last element that was mapped onto the table.
            remoteOld = element;
        }

        /// <summary>
        /// Take the values the user web interface sends
        /// </summary>
        public void UpdateUserGetElement(UserGetElement element)
        {
            UserWebInterfaceSoccerTableMapper.writeUserValues(this, element);
            // userGetElementOld keeps the last element that was mapped onto the table.
            userGetElementOld = element;
        }

        public void ResetMoneyStatistics()
        {
            // Clears both statistics tables and the free game count, while freeGamesSinceStart and
            // the counted game total are kept.
            hourTable.ResetTable();
            gameModeTable.ResetTable();
            freeGames = 0;
        }

        public void ExportToFile(string filename, ref LoadValues loadValues)
        {
            // The load bar counts one step for the whole export.
            loadValues.loadbarValMax = 1;
            // The profile is built from the properties the mapper derives from this table and is
            // saved under the given file name.
            Profile profile = new Profile(filename, SoccerTableToProfileMapper.ToProfile(this).properties);
            ProfileImportExport.exportToFile(profile);
            loadValues.IncValue();
        }

        public void ImportFromFile(Profile profile, ref LoadValues loadValues)
        {
            loadValues.loadbarValMax = 1;
            // After the mapper writes the profile into the table, the derived strings and then the
            // setting interface are refreshed, and SetInterface also clears the change flag.
            SoccerTableToProfileMapper.FromProfile(profile, this);
            UpdateValues();
            SetInterface();
            loadValues.IncValue();
        }

        public override string ToString()
        {
            // Only the number, the name and the three setting blocks are included, each block on
            // its own line.
            StringBuilder result = new StringBuilder("SoccerTable[");
            result.Append("kickerNo:").Append(kickerNo);
            result.Append(", name:").Append(kickerNameString);
            result.AppendLine("]");
            result.AppendLine(settings0.ToString());
            result.AppendLine(settings1.ToString());
            result.AppendLine(settings2.ToString());
            return result.ToString();
        }
    }
}
