/*
 * Keeps a file of settings snapshots for a table and restores the newest one. When the file is
 * saved, one check number is computed over the whole profile and appended to every entry. When it
 * is read, those numbers are removed, and the code flags whether they differed from each other or
 * no longer match a check number recomputed over the remaining data. The two flags live in static
 * fields, are set by each read, and are both tested by RecoverData and written into the next
 * snapshot.
 */
using System;
using System.Linq;
using privaLia.Export;
using Newtonsoft.Json;

namespace privaLia.Recover
{
    class RecoverHelper
    {
        public static bool RecoverData(Settings.SoccerTable table)
        {
            // ReadRecoveryFile returns an empty profile, never null, when the import gives
            // nothing, so the count check is enough here.
            Profile profile = ReadRecoveryFile();
            if (profile.properties.Count <= 0) return false;

            // The last property is taken as the snapshot to restore. Its value positions follow
            // PROPERTY_POS.
            Property property = profile.properties[profile.properties.Count-1];

            // check for checkNumDifferent, checkNumberWrong
            if (property.GetPropBoolByIndex((int)PROPERTY_POS.CHECKNUM_DIFF) ||
                property.GetPropBoolByIndex((int)PROPERTY_POS.CHECKNUM_WRONG) ||
                isCheckNumberDiff || isCheckNumberWrong) return false;

            // parse settings and sump in table
            table.settings0.ReadSettingString(property.GetPropStringByIndex((int)PROPERTY_POS.SETTINGS0), true);
            table.settings1.ReadSettingString(property.GetPropStringByIndex((int)PROPERTY_POS.SETTINGS1), true);
            table.settings2.ReadSettingString(property.GetPropStringByIndex((int)PROPERTY_POS.SETTINGS2), true);

            // mark as used for recovery
            property.SetPropByIndex(true, (int)PROPERTY_POS.USED_FOR_RECOVERY);

            // Saving writes the changed USED_FOR_RECOVERY flag back, and a fresh check number is
            // appended to each entry to replace the one the read removed.
            SaveRecoveryFile(profile);

            return true;
        }

        public static void UpdateRecoveryFile(Settings.SoccerTable table)
        {
            Profile profile = ReadRecoveryFile();

            // die neuen Werte in ein Property packen
            Property property = new Property("settingsRecoveryVal");
            
            // The order of these values must match PROPERTY_POS. Slot 8 is filled by
            // SaveRecoveryFile, not here.
            property.AddValue(DateTime.Now);
            property.AddValue(table.settings0.kickerNo);
            property.AddValue(table.settings0.BuildSettingString());
            property.AddValue(table.settings1.BuildSettingString());
            property.AddValue(table.settings2.BuildSettingString());
            // usedForRecovery
            property.AddValue(false);
            // The two flags come from the ReadRecoveryFile call at the start of this method.
            property.AddValue(isCheckNumberDiff);
            property.AddValue(isCheckNumberWrong);

            profile.addProperty(property);
            
            SaveRecoveryFile(profile);
        }

        /*******************************************/
        /* helper methods for recovery file export */
        /*******************************************/

        private static Profile ReadRecoveryFile()
        {
            Profile profile = ProfileImportExport.importFile(filepathSet);
            string lastCheckNum = "";
            string checknum = "";

            if (profile == null)
            {
                // On this path the static flags are not reset and keep the values from the
                // previous read.
                return new Profile(fileName);
            }

            // check and remove checknumbers
            isCheckNumberDiff = false;
            foreach (Property prop in profile.properties)
            {
                // The last value of each entry is its check number.
                checknum = prop.GetPropStringByIndex(prop.ValueCount()-1);
                if (lastCheckNum == "")
                {
                    lastCheckNum = checknum;
                }
                else if (lastCheckNum != checknum)
                {
                    isCheckNumberDiff = true;
                }

                // Check numbers are removed before the recomputation below, because
                // SaveRecoveryFile also computes the number before appending it.
                prop.RemoveValue(prop.ValueCount() - 1);
            }

            // This compares against the first check number seen. With no entries, lastCheckNum
            // stays "".
            isCheckNumberWrong = GenerateCheckNumberFromProfile(profile) != lastCheckNum;

            return profile;
        }
        
        public static void SaveRecoveryFile(Profile profile)
        {
            string checknum = "";
            
            checknum = GenerateCheckNumberFromProfile(profile);

            // append checknum to every property
            foreach (Property prop in profile.properties)
            {
                prop.AddValue(checknum);
            }
            
            ProfileImportExport.exportToFile(profile, fileFolder, fileEnding);
        }

        private static string GenerateCheckNumberFromProfile(Profile profile)
        {
            if (profile == null) return "";
            return EncryptionHelper.GenerateCheckNumber(profile.ToString());
        }

        /// <summary>
        /// These are value indexes inside one snapshot property.
        /// </summary>
        private enum PROPERTY_POS
        {
            DATETIME=0,
            KICKER_ID=1,
            SETTINGS0=2,
            SETTINGS1=3,
            SETTINGS2=4,
            USED_FOR_RECOVERY=5,
            CHECKNUM_DIFF=6,
            CHECKNUM_WRONG=7,
            CHECKNUM=8
        }

        private static string fileEnding = "rec";
        private static string fileName = "settings";
        private static string fileFolder = Utils.FolderHelper.RECOVER_FOLDER;
        /// <summary>
        /// The value is built once, from the folder, name and ending set above.
        /// </summary>
        private static string filepathSet = fileFolder + fileName + "." + fileEnding;

        /// <summary>
        /// These are shared for the whole process and are valid only after a call to
        /// ReadRecoveryFile.
        /// </summary>
        private static bool isCheckNumberDiff = false;
        private static bool isCheckNumberWrong = false;
    }
}
