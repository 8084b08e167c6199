/*
 * Persists AppTournamentSettings as a profile of named properties in a file under the application
 * folder. Save builds a fresh profile holding all eleven values and exports it. Import reads the
 * file back, and falls back to an empty profile so that each value takes the default given in its
 * getter call.
 */
using privaLia.Export;
using privaLia.Utils;

namespace privaLia.AppTournament
{
    public class AppTournamentSettingsImportExport
    {
        public static AppTournamentSettings Import()
        {
            AppTournamentSettings appTournamentSettings = new AppTournamentSettings();

            // Import reads this exact path, while Save supplies only the folder, the profile name
            // and the "ats" extension. Changing either side alone means Import finds no file and
            // returns defaults.
            Profile profile = ProfileImportExport.importFile(FolderHelper.APP_FOLDER + "appTournamentSettings.ats");

            if (profile == null)
            {
                // When importFile returns null, the empty profile makes every getter below return
                // its default.
                profile = new Profile("appTournamentSettings");
            }

            // With no file, these defaults turn the idle picture, the money display and cashless
            // payment on and streaming off. They do not reproduce the values ActivateTournament
            // forces.
            appTournamentSettings.automaticMonitorStart =              profile.getPropertyBoolValue("automaticMonitorStart", true);
            appTournamentSettings.automaticCashlessPayment =           profile.getPropertyBoolValue("automaticCashlessPayment", true);
            appTournamentSettings.automaticLiveMatchStreaming =        profile.getPropertyBoolValue("automaticLiveMatchStreaming", false);
            appTournamentSettings.automaticRemoteControlRecipient =    profile.getPropertyBoolValue("automaticRemoteControlRecipient", true);
            appTournamentSettings.monitorShowGameTime =                profile.getPropertyBoolValue("monitorShowGameTime", true);
            appTournamentSettings.monitorShowIdlePicture =             profile.getPropertyBoolValue("monitorShowIdlePicture", true);
            appTournamentSettings.monitorShowMoney =                   profile.getPropertyBoolValue("monitorShowMoney", true);
            // The stored integer is narrowed to a byte, keeping only its low 8 bits.
            appTournamentSettings.standardGameWait =                   (byte)profile.getPropertyIntValue("standardGameWait", 0);
            appTournamentSettings.moneyPrice =                         profile.getPropertyIntValue("moneyPrice", 0);
            appTournamentSettings.lockButton1 =                        profile.getPropertyBoolValue("lockButton1", false);
            appTournamentSettings.lockButton2 =                        profile.getPropertyBoolValue("lockButton2", false);

            return appTournamentSettings;
        }

        public static bool Save(AppTournamentSettings settings)
        {
            // Each save starts from an empty profile, so the file holds exactly these eleven
            // properties.
            Profile profile = new Profile("appTournamentSettings");
            profile.addProperty(new Property("automaticMonitorStart", settings.automaticMonitorStart));
            profile.addProperty(new Property("automaticCashlessPayment", settings.automaticCashlessPayment));
            profile.addProperty(new Property("automaticLiveMatchStreaming", settings.automaticLiveMatchStreaming));
            profile.addProperty(new Property("automaticRemoteControlRecipient", settings.automaticRemoteControlRecipient));
            profile.addProperty(new Property("monitorShowGameTime", settings.monitorShowGameTime));
            profile.addProperty(new Property("monitorShowIdlePicture", settings.monitorShowIdlePicture));
            profile.addProperty(new Property("monitorShowMoney", settings.monitorShowMoney));
            profile.addProperty(new Property("standardGameWait", settings.standardGameWait));
            profile.addProperty(new Property("moneyPrice", settings.moneyPrice));
            profile.addProperty(new Property("lockButton1", settings.lockButton1));
            profile.addProperty(new Property("lockButton2", settings.lockButton2));

            // The bool is exportToFile's result, passed on unchanged.
            return ProfileImportExport.exportToFile(profile, FolderHelper.APP_FOLDER, "ats");
        }
    }
}
