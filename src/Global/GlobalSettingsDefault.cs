/*
 * Builds the factory default configuration: getDefaultSettings fills a fresh GlobalSettings
 * through an object initializer and takes its favourite remote colours from getDefaultFavColors.
 * Both methods create new objects on every call, so a caller can change the result without
 * affecting the defaults any other caller receives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using privaLia.Export;

namespace privaLia.Global
{
    public class GlobalSettingsDefault
    {
        public static GlobalSettings getDefaultSettings()
        {
            // The remote passwords, table setting elements and terminal free-play settings
            // collections start empty, and the favourite colour list is a fresh copy, so applying
            // these defaults replaces any entries held before. Colour values here and in the
            // favourites are six-digit RGB hex strings without a leading '#'. Screen size and
            // brightness are doubles starting at 1.5 and 1.0.
            return new GlobalSettings(true) { isDevVersion = false, language = "de", paymentType = "coin", paymentChangeAllowed = "no", canChangeChannels = "no", remoteColorItems = GlobalSettingsDefault.getDefaultFavColors(), remoteId = "", remoteShowColorPicker = true, remoteShowFavColors = true, monitorSkin = "standard", remotePasswords = new List<Property>(), monitorTableSelection = new Property("monitor-tableSelection"), monitorSwapSides = false, monitorShowTime = false, monitorShowGoalArrows = true, monitorShowRematch = true, monitorShowGameModePrompt = true, monitorShowMoney = true, monitorShowMoneyAsGames = false, monitorShowGameTime = true, monitorShowIdlePicture = true, monitorShowIdleVideoBar = true, monitorShowWinter = true, monitorShowFireworks = true, monitorShowHalloween = true, monitorShowCarnival = false, monitorShowQrCode = true, monitorIdleVideoLogoWidth = 260, monitorIdleFontSize = 17, monitorInfoText = "", monitorIdleScreen = "video.mp4", monitorIdleVideoInstructions = "1. Münzen einwerfen oder mit PayPal / Google Pay / Apple Pay zahlen (QR-Code scannen)UMBRUCH2. Spielmodus bei Bedarf wechseln (Blaue Taste in rechter Ballausgabe mehrfach drücken)UMBRUCH3. Ball aus einer der beiden Ballausgaben nehmenUMBRUCH4. Erstes Tor oder Blaue Taste lange drücken startet das Spiel", monitorIdleVideoQrText = "Zahlung & Spielinfos", monitorIdleAutotext = false, monitorScreenSize = 1.5, monitorBrightness = 1.0, monitorGraphicsQuality = "standard", tableSettingElements = new ObservableCollection<TableSettingElement>(), terminalFreePlaySettings = new ObservableCollection<TerminalFreePlaySetting>(), soundActivate = true, soundWelcomeActivate = true, soundGameChange = true, soundPay = true, soundExplanations = true, soundBackground = false, soundAtmosphere = true, soundHello = false, soundHelloMin = 5, soundHelloFile = "", soundVolumeBackground = 100, soundVolumeForeground = 100, automaticLiveMatchStreaming = false, automaticRemoteControlRecipient = true, automaticMonitorStart = true, automaticCashlessPayment = true, automaticTimeSync = true, automaticMonitorSkinChange = true, automaticCashBack = true, automaticStandardColors = true, monitorFastStart = true, standardColorA = "FF3600", standardColorB = "6000FF", useMp3Folder = false, mp3Folder = "", logGameHistory = false, logGameDetails = true, logSound = false, logMonitor = false, logSettings = true, logTime = false, suppressVersionWarning = false, suppressTimeWarning = false, webTimeout = 2000, makerServerUrl = "https://www.lannolin.com", timerInterval = 300, recoverFunction = true, cashBackLock = true };
        }

        public static  ObservableCollection<ListBoxColorItem> getDefaultFavColors()
        {
            // Ten entries in a fixed order: red, green, blue, magenta, yellow, cyan, orange,
            // violet, white and black.
            return new ObservableCollection<ListBoxColorItem>(){
                new ListBoxColorItem("FF0000"),
                new ListBoxColorItem("00FF00"),
                new ListBoxColorItem("0000FF"),
                new ListBoxColorItem("FF00FF"),
                new ListBoxColorItem("FFFF00"),
                new ListBoxColorItem("00FFFF"),
                new ListBoxColorItem("FF8000"),
                new ListBoxColorItem("8000FF"),
                new ListBoxColorItem("FFFFFF"),
                new ListBoxColorItem("000000")
            };
        }

    }
}
