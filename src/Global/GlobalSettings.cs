/*
 * Bindable program settings object that Json.NET writes to and reads from the settings file. Each
 * settable property stores into a backing field and raises PropertyChanged through
 * BasicNotifyPropertyChanged, so bound views update, while the members marked JsonIgnore are
 * computed from stored ones and never written. The collections stay null after the parameterless
 * constructor unless the file supplies them, and the helper methods dereference them without null
 * checks. Table settings are looked up by table id and remote passwords by firmware id. A separate
 * static extension class turns the favourite colour hex strings into WPF colours.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Newtonsoft.Json;
using privaLia.Converter;
using privaLia.Export;

namespace privaLia.Global
{
    /// <summary>
    ///   Programmeinstellungen (Datei in softwaresettings\, siehe GlobalSettingsImportExport).
    /// </summary>
    public class GlobalSettings : BasicNotifyPropertyChanged
    {
        /// <summary>
        /// Json.NET uses this public parameterless constructor, so after loading, a collection
        /// absent from the file stays null, and the methods below that touch tableSettingElements
        /// or remotePasswords would then throw NullReferenceException.
        /// </summary>
        public GlobalSettings() { }

        /// <summary>
        /// Passing true creates the four collections as empty instances, so lookups and adds work
        /// at once; passing false leaves them null, just like the parameterless constructor.
        /// monitorTableSelection is not created in either case.
        /// </summary>
        public GlobalSettings(bool withEmptyLists)
        {
            if (withEmptyLists)
            {
                tableSettingElements = new ObservableCollection<TableSettingElement>();
                terminalFreePlaySettings = new ObservableCollection<TerminalFreePlaySetting>();
                remoteColorItems = new ObservableCollection<ListBoxColorItem>();
                remotePasswords = new List<Property>();
            }
        }

        // general
        private string _language;
        /// <summary>
        /// The language setter also raises a change for langCulture, because langCulture is derived
        /// from language and has no setter that could raise it.
        /// </summary>
        public string language { get { return _language; } set { _language = value; NotifyPropertyChanged(); NotifyPropertyChanged("langCulture"); } }
        /// <summary>
        /// Every stored property repeats one pattern: the setter writes the backing field, then
        /// raises PropertyChanged with the property's own name via CallerMemberName, even when the
        /// value is unchanged.
        /// </summary>
        private bool _isDevVersion;
        public bool isDevVersion { get { return _isDevVersion; } set { _isDevVersion = value; NotifyPropertyChanged(); } }
        private string _paymentType;
        public string paymentType { get { return _paymentType; } set { _paymentType = value; NotifyPropertyChanged(); } }
        private string _paymentChangeAllowed;
        public string paymentChangeAllowed { get { return _paymentChangeAllowed; } set { _paymentChangeAllowed = value; NotifyPropertyChanged(); } }
        private string _canChangeChannels;
        public string canChangeChannels { get { return _canChangeChannels; } set { _canChangeChannels = value; NotifyPropertyChanged(); } }
        private int _webTimeout;
        public int webTimeout { get { return _webTimeout; } set { _webTimeout = value; NotifyPropertyChanged(); } }
        private string _makerServerUrl;
        public string makerServerUrl { get { return _makerServerUrl; } set { _makerServerUrl = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Nullable settings such as timerInterval stay null when the file omits them, because
        /// Json.NET only sets the members it finds, so whoever reads them has to choose a fallback.
        /// </summary>
        private int? _timerInterval;
        public int? timerInterval { get { return _timerInterval; } set { _timerInterval = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Plain bool settings like logTime become false when missing from the file, unlike the
        /// bool? ones, which stay null.
        /// </summary>
        private bool _logTime;
        public bool logTime { get { return _logTime; } set { _logTime = value; NotifyPropertyChanged(); } }
        private bool? _logGameHistory;
        public bool? logGameHistory { get { return _logGameHistory; } set { _logGameHistory = value; NotifyPropertyChanged(); } }
        private bool? _logGameDetails;
        public bool? logGameDetails { get { return _logGameDetails; } set { _logGameDetails = value; NotifyPropertyChanged(); } }
        private bool? _logSound;
        public bool? logSound { get { return _logSound; } set { _logSound = value; NotifyPropertyChanged(); } }
        private bool? _logMonitor;
        public bool? logMonitor { get { return _logMonitor; } set { _logMonitor = value; NotifyPropertyChanged(); } }
        private bool? _logSettings;
        public bool? logSettings { get { return _logSettings; } set { _logSettings = value; NotifyPropertyChanged(); } }
        private bool _suppressVersionWarning;
        public bool suppressVersionWarning { get { return _suppressVersionWarning; } set { _suppressVersionWarning = value; NotifyPropertyChanged(); } }
        private bool _suppressTimeWarning;
        public bool suppressTimeWarning { get { return _suppressTimeWarning; } set { _suppressTimeWarning = value; NotifyPropertyChanged(); } }
        private bool _recoverFunction;
        public bool recoverFunction { get { return _recoverFunction; } set { _recoverFunction = value; NotifyPropertyChanged(); } }
        private bool _cashBackLock;
        public bool cashBackLock { get { return _cashBackLock; } set { _cashBackLock = value; NotifyPropertyChanged(); } }
        private string _standardColorA;
        public string standardColorA { get { return _standardColorA; } set { _standardColorA = value; NotifyPropertyChanged(); } }
        private string _standardColorB;
        public string standardColorB { get { return _standardColorB; } set { _standardColorB = value; NotifyPropertyChanged(); } }
        private bool _automaticLiveMatchStreaming;
        public bool automaticLiveMatchStreaming { get { return _automaticLiveMatchStreaming; } set { _automaticLiveMatchStreaming = value; NotifyPropertyChanged(); } }
        private bool _automaticRemoteControlRecipient;
        public bool automaticRemoteControlRecipient { get { return _automaticRemoteControlRecipient; } set { _automaticRemoteControlRecipient = value; NotifyPropertyChanged(); } }
        private bool _automaticMonitorStart;
        public bool automaticMonitorStart { get { return _automaticMonitorStart; } set { _automaticMonitorStart = value; NotifyPropertyChanged(); } }
        private bool _automaticCashlessPayment;
        public bool automaticCashlessPayment { get { return _automaticCashlessPayment; } set { _automaticCashlessPayment = value; NotifyPropertyChanged(); } }
        private bool _automaticTimeSync;
        public bool automaticTimeSync { get { return _automaticTimeSync; } set { _automaticTimeSync = value; NotifyPropertyChanged(); } }
        private bool _automaticMonitorSkinChange;
        public bool automaticMonitorSkinChange { get { return _automaticMonitorSkinChange; } set { _automaticMonitorSkinChange = value; NotifyPropertyChanged(); } }
        private bool _automaticCashBack;
        public bool automaticCashBack { get { return _automaticCashBack; } set { _automaticCashBack = value; NotifyPropertyChanged(); } }
        private bool _automaticStandardColors;
        public bool automaticStandardColors { get { return _automaticStandardColors; } set { _automaticStandardColors = value; NotifyPropertyChanged(); } }
        private bool _monitorFastStart;
        public bool monitorFastStart { get { return _monitorFastStart; } set { _monitorFastStart = value; NotifyPropertyChanged(); } }
        private bool _userWebInterface;
        public bool userWebInterface { get { return _userWebInterface; } set { _userWebInterface = value; NotifyPropertyChanged(); } }
        private bool _userWebInterfaceIn;
        public bool userWebInterfaceIn { get { return _userWebInterfaceIn; } set { _userWebInterfaceIn = value; NotifyPropertyChanged(); } }
        private bool _userWebInterfaceOut;
        public bool userWebInterfaceOut { get { return _userWebInterfaceOut; } set { _userWebInterfaceOut = value; NotifyPropertyChanged(); } }
        private string _userWebInterfaceInURL;
        public string userWebInterfaceInURL { get { return _userWebInterfaceInURL; } set { _userWebInterfaceInURL = value; NotifyPropertyChanged(); } }
        private string _userWebInterfaceOutURL;
        public string userWebInterfaceOutURL { get { return _userWebInterfaceOutURL; } set { _userWebInterfaceOutURL = value; NotifyPropertyChanged(); } }
        private bool _appTournWebInterface;
        public bool appTournWebInterface { get { return _appTournWebInterface; } set { _appTournWebInterface = value; NotifyPropertyChanged(); } }
        private bool _appTournWebInterfaceIn;
        public bool appTournWebInterfaceIn { get { return _appTournWebInterfaceIn; } set { _appTournWebInterfaceIn = value; NotifyPropertyChanged(); } }
        private bool _appTournWebInterfaceOut;
        public bool appTournWebInterfaceOut { get { return _appTournWebInterfaceOut; } set { _appTournWebInterfaceOut = value; NotifyPropertyChanged(); } }
        private string _appTournWebInterfaceInURL;
        public string appTournWebInterfaceInURL { get { return _appTournWebInterfaceInURL; } set { _appTournWebInterfaceInURL = value; NotifyPropertyChanged(); } }
        private string _appTournWebInterfaceOutURL;
        public string appTournWebInterfaceOutURL { get { return _appTournWebInterfaceOutURL; } set { _appTournWebInterfaceOutURL = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// This is the list that getTableSettings, AddTableSettingsElement and
        /// RemoveTableSettingsElementById work on; one TableSettingElement per table id is expected
        /// but not enforced.
        /// </summary>
        private ObservableCollection<TableSettingElement> _tableSettingElements;
        public ObservableCollection<TableSettingElement> tableSettingElements { get { return _tableSettingElements; } set { _tableSettingElements = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// May be null; hasTerminalFreePlaySettings checks for both null and empty before anything
        /// counts it.
        /// </summary>
        private ObservableCollection<TerminalFreePlaySetting> _terminalFreePlaySettings;
        public ObservableCollection<TerminalFreePlaySetting> terminalFreePlaySettings { get { return _terminalFreePlaySettings; } set { _terminalFreePlaySettings = value; NotifyPropertyChanged(); } }

        // remote control
        private ObservableCollection<ListBoxColorItem> _remoteColorItems;
        /// <summary>
        /// Hex strings of the favourite remote colours; GetRemoteFavColors converts them only while
        /// remoteShowFavColors is true.
        /// </summary>
        public ObservableCollection<ListBoxColorItem> remoteColorItems { get { return _remoteColorItems; } set { _remoteColorItems = value; NotifyPropertyChanged(); } }
        private string _remoteId;
        public string remoteId { get { return _remoteId; } set { _remoteId = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Each entry pairs a firmware id, stored as its decimal string in name, with the password
        /// at value index 0, which is how GetRemotePasswordByFirmwareId reads them.
        /// </summary>
        private List<Property> _remotePasswords;
        public List<Property> remotePasswords { get { return _remotePasswords; } set { _remotePasswords = value; NotifyPropertyChanged(); } }
        private bool? _remoteShowColorPicker;
        public bool? remoteShowColorPicker { get { return _remoteShowColorPicker; } set { _remoteShowColorPicker = value; NotifyPropertyChanged(); } }
        private bool? _remoteShowFavColors;
        public bool? remoteShowFavColors { get { return _remoteShowFavColors; } set { _remoteShowFavColors = value; NotifyPropertyChanged(); } }

        // monitor
        private string _monitorSkin;
        public string monitorSkin { get { return _monitorSkin; } set { _monitorSkin = value; NotifyPropertyChanged(); } }
        private Property _monitorTableSelection;
        public Property monitorTableSelection { get { return _monitorTableSelection; } set { _monitorTableSelection = value; NotifyPropertyChanged(); } }
        private bool? _monitorSwapSides;
        public bool? monitorSwapSides { get { return _monitorSwapSides; } set { _monitorSwapSides = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowTime;
        public bool? monitorShowTime { get { return _monitorShowTime; } set { _monitorShowTime = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowGoalArrows;
        public bool? monitorShowGoalArrows { get { return _monitorShowGoalArrows; } set { _monitorShowGoalArrows = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowRematch;
        public bool? monitorShowRematch { get { return _monitorShowRematch; } set { _monitorShowRematch = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowGameModePrompt;
        public bool? monitorShowGameModePrompt { get { return _monitorShowGameModePrompt; } set { _monitorShowGameModePrompt = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowMoney;
        public bool? monitorShowMoney { get { return _monitorShowMoney; } set { _monitorShowMoney = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowMoneyAsGames;
        public bool? monitorShowMoneyAsGames { get { return _monitorShowMoneyAsGames; } set { _monitorShowMoneyAsGames = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowGameTime;
        public bool? monitorShowGameTime { get { return _monitorShowGameTime; } set { _monitorShowGameTime = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowIdlePicture;
        public bool? monitorShowIdlePicture { get { return _monitorShowIdlePicture; } set { _monitorShowIdlePicture = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowIdleVideoBar;
        public bool? monitorShowIdleVideoBar { get { return _monitorShowIdleVideoBar; } set { _monitorShowIdleVideoBar = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// FileHelper.getSeason reads these season flags with == true, so null means off. Winter
        /// covers all of December and January, but fireworks is checked first and takes 31 December
        /// and 1 January when its flag is true; with fireworks off, those two days are winter too.
        /// </summary>
        private bool? _monitorShowWinter;
        public bool? monitorShowWinter { get { return _monitorShowWinter; } set { _monitorShowWinter = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// When a season matches, FileHelper.getSpecialSoundPackage picks the sound package whose
        /// file name without extension equals the season name, ignoring case, for example
        /// Fireworks.sound for fireworks.
        /// </summary>
        private bool? _monitorShowFireworks;
        public bool? monitorShowFireworks { get { return _monitorShowFireworks; } set { _monitorShowFireworks = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Halloween applies from 24 to 31 October, under the same == true rule.
        /// </summary>
        private bool? _monitorShowHalloween;
        public bool? monitorShowHalloween { get { return _monitorShowHalloween; } set { _monitorShowHalloween = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Carnival is checked last: getSeason computes Easter Sunday of the day's year and matches
        /// the seven days from 52 through 46 days before it, both ends included.
        /// </summary>
        private bool? _monitorShowCarnival;
        public bool? monitorShowCarnival { get { return _monitorShowCarnival; } set { _monitorShowCarnival = value; NotifyPropertyChanged(); } }
        private bool? _monitorShowQrCode;
        public bool? monitorShowQrCode { get { return _monitorShowQrCode; } set { _monitorShowQrCode = value; NotifyPropertyChanged(); } }
        private int? _monitorIdleVideoLogoWidth;
        public int? monitorIdleVideoLogoWidth { get { return _monitorIdleVideoLogoWidth; } set { _monitorIdleVideoLogoWidth = value; NotifyPropertyChanged(); } }
        private int? _monitorIdleFontSize;
        public int? monitorIdleFontSize { get { return _monitorIdleFontSize; } set { _monitorIdleFontSize = value; NotifyPropertyChanged(); } }
        private string _monitorInfoText;
        public string monitorInfoText { get { return _monitorInfoText; } set { _monitorInfoText = value; NotifyPropertyChanged(); } }
        private string _monitorIdleScreen;
        public string monitorIdleScreen { get { return _monitorIdleScreen; } set { _monitorIdleScreen = value; NotifyPropertyChanged(); } }
        private string _monitorIdleVideoInstructions;
        public string monitorIdleVideoInstructions { get { return _monitorIdleVideoInstructions; } set { _monitorIdleVideoInstructions = value; NotifyPropertyChanged(); } }
        private string _monitorIdleVideoQrText;
        public string monitorIdleVideoQrText { get { return _monitorIdleVideoQrText; } set { _monitorIdleVideoQrText = value; NotifyPropertyChanged(); } }
        private bool? _monitorIdleAutotext;
        public bool? monitorIdleAutotext { get { return _monitorIdleAutotext; } set { _monitorIdleAutotext = value; NotifyPropertyChanged(); } }
        private double? _monitorScreenSize;
        public double? monitorScreenSize { get { return _monitorScreenSize; } set { _monitorScreenSize = value; NotifyPropertyChanged(); } }
        private double? _monitorBrightness;
        public double? monitorBrightness { get { return _monitorBrightness; } set { _monitorBrightness = value; NotifyPropertyChanged(); } }
        private string _monitorGraphicsQuality;
        public string monitorGraphicsQuality { get { return _monitorGraphicsQuality; } set { _monitorGraphicsQuality = value; NotifyPropertyChanged(); } }

        // sound
        private bool? _soundActivate;
        /// <summary>
        /// The sound switches are nullable like the monitor flags, so a switch missing from the
        /// file reads as null, not false.
        /// </summary>
        public bool? soundActivate { get { return _soundActivate; } set { _soundActivate = value; NotifyPropertyChanged(); } }
        private bool? _soundWelcomeActivate;
        public bool? soundWelcomeActivate { get { return _soundWelcomeActivate; } set { _soundWelcomeActivate = value; NotifyPropertyChanged(); } }
        private bool? _soundGameChange;
        public bool? soundGameChange { get { return _soundGameChange; } set { _soundGameChange = value; NotifyPropertyChanged(); } }
        private bool? _soundPay;
        public bool? soundPay { get { return _soundPay; } set { _soundPay = value; NotifyPropertyChanged(); } }
        private bool? _soundExplanations;
        public bool? soundExplanations { get { return _soundExplanations; } set { _soundExplanations = value; NotifyPropertyChanged(); } }
        private bool? _soundBackground;
        public bool? soundBackground { get { return _soundBackground; } set { _soundBackground = value; NotifyPropertyChanged(); } }
        private bool? _soundAtmosphere;
        public bool? soundAtmosphere { get { return _soundAtmosphere; } set { _soundAtmosphere = value; NotifyPropertyChanged(); } }
        private bool? _soundHello;
        public bool? soundHello { get { return _soundHello; } set { _soundHello = value; NotifyPropertyChanged(); } }
        private int? _soundHelloMin;
        public int? soundHelloMin { get { return _soundHelloMin; } set { _soundHelloMin = value; NotifyPropertyChanged(); } }
        private string _soundHelloFile;
        public string soundHelloFile { get { return _soundHelloFile; } set { _soundHelloFile = value; NotifyPropertyChanged(); } }
        private int? _soundVolumeBackground;
        public int? soundVolumeBackground { get { return _soundVolumeBackground; } set { _soundVolumeBackground = value; NotifyPropertyChanged(); } }
        private int? _soundVolumeForeground;
        public int? soundVolumeForeground { get { return _soundVolumeForeground; } set { _soundVolumeForeground = value; NotifyPropertyChanged(); } }
        private bool? _useMp3Folder;
        public bool? useMp3Folder { get { return _useMp3Folder; } set { _useMp3Folder = value; NotifyPropertyChanged(); } }
        private string _mp3Folder;
        public string mp3Folder { get { return _mp3Folder; } set { _mp3Folder = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Computed anew on every read and kept out of the file; new CultureInfo throws
        /// ArgumentNullException when language is null, so language must be set before anything
        /// reads this.
        /// </summary>
        [JsonIgnore]
        public CultureInfo langCulture { get { return new CultureInfo(language); } }

        /// <summary>
        /// Also computed and excluded from the file; it returns false for a null list as well as
        /// for an empty one.
        /// </summary>
        [JsonIgnore]
        public bool hasTerminalFreePlaySettings { get { return terminalFreePlaySettings != null && terminalFreePlaySettings.Count > 0; } }

        /// <summary>
        /// Exact, case-sensitive match: only "card" and "cardonly" count as card payment, so "Card"
        /// or null give false.
        /// </summary>
        public bool isCardPayment()
        {
            return paymentType == "card" || paymentType == "cardonly";
        }

        /// <summary>
        /// Works as an exclusion list: "none", "coinonly" and "token" return false, and every other
        /// value returns true, including null, "card" or an unknown string.
        /// </summary>
        public bool hasQrPayment()
        {
            return paymentType != "none" && paymentType != "coinonly" && paymentType != "token";
        }

        /// <summary>
        /// Returns the first element whose tableId matches, or null when none does; with duplicate
        /// ids, the element added earlier wins.
        /// </summary>
        public TableSettingElement getTableSettings(int tableId)
        {
            return tableSettingElements.FirstOrDefault(t => t.tableId == tableId);
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same tableId, so replacing a
        /// table's settings needs RemoveTableSettingsElementById first, or getTableSettings keeps
        /// returning the older element.
        /// </summary>
        public void AddTableSettingsElement(TableSettingElement element)
        {
            tableSettingElements.Add(element);
        }

        /// <summary>
        /// Removes every element with that id, not just the first one; when nothing matches,
        /// nothing is removed.
        /// </summary>
        public void RemoveTableSettingsElementById(int tableId)
        {
            // The matches are copied with ToList before removal, because removing from the
            // ObservableCollection while the Where query still enumerates it would throw
            // InvalidOperationException.
            foreach (TableSettingElement element in tableSettingElements.Where(t => t.tableId == tableId).ToList())
            {
                tableSettingElements.Remove(element);
            }
        }

        /// <summary>
        /// Compares the decimal string of firmwareId with each entry's name, so 1205 matches "1205"
        /// but not "01205". It skips entries for which ContainsValues is false and uses the first
        /// remaining hit, or returns null when none is left.
        /// </summary>
        public string GetRemotePasswordByFirmwareId(int firmwareId)
        {
            Property password = remotePasswords.FirstOrDefault(p => p.name == firmwareId.ToString() && p.ContainsValues());
            // GetPropStringByIndex(0) is only reached for an entry that passed ContainsValues.
            return password == null ? null : password.GetPropStringByIndex(0);
        }
    }

    // WPF-Farben stehen ausserhalb von GlobalSettings, damit die JSON-Datei ohne WPF gelesen und geschrieben werden kann.
    public static class GlobalSettingsColors
    {
        /// <summary>
        /// Extension on GlobalSettings that returns a new list on each call. The list is empty when
        /// remoteShowFavColors is null or false, because GetValueOrDefault yields false then;
        /// otherwise it holds one Color per item of remoteColorItems, in list order.
        /// </summary>
        public static List<Color> GetRemoteFavColors(this GlobalSettings settings)
        {
            List<Color> colors = new List<Color>();
            if (settings.remoteShowFavColors.GetValueOrDefault())
            {
                // remoteColorItems is only enumerated on this branch, so a null list matters only
                // while the favourite colours are switched on.
                foreach (ListBoxColorItem item in settings.remoteColorItems)
                {
                    colors.Add(HexToColorConverter.convertToColor(item.colorHex));
                }
            }
            return colors;
        }
    }
}
