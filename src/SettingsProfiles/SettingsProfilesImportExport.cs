/*
 * Exports a settings profile by delegating to ProfileImportExport.exportToFile and returning its
 * result. Only the overload that takes a path also passes KICKERPROFILE_ENDING as the file ending.
 */
using privaLia.Export;


namespace privaLia.SettingsProfiles
{
    public class SettingsProfilesImportExport
    {
        public const string KICKERPROFILE_ENDING = "hhh";

        public static bool exportToSettingsProfile(Profile profile)
        { 

            return ProfileImportExport.exportToFile(profile);
        }

        public static bool exportToSettingsProfile(Profile profile, string path)
        {

            return ProfileImportExport.exportToFile(profile, path, KICKERPROFILE_ENDING);
        }
    }
}
