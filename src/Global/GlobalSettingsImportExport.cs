/*
 * Reads and writes the program settings as indented JSON in the software settings folder. Load
 * starts from the default settings and overlays only the values the file contains, so settings
 * missing from the file keep their defaults. On any read or parse error it returns fresh defaults
 * instead of a partly filled object. Save creates the folder when needed, and on failure it logs
 * the error and returns false instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using Newtonsoft.Json;
using privaLia.Utils;

namespace privaLia.Global
{
    /// <summary>
    ///   Programmeinstellungen als JSON: Datei in softwaresettings\ und Import vom Server.
    /// </summary>
    public class GlobalSettingsImportExport
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string SETTINGS_FILENAME = "globalsettings.json";

        /// <summary>
        /// With Replace, Json.NET builds new collections and objects from the JSON instead of
        /// adding to the ones the defaults already hold, so lists are not doubled on load.
        /// </summary>
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string SettingsFile
        {
            get { return FolderHelper.SOFTWARESETTINGS_FOLDER + SETTINGS_FILENAME; }
        }

        /// <summary>
        ///   Setzt nur die im JSON enthaltenen Einstellungen auf dem aktuellen Objekt.
        /// </summary>
        public void ImportViaJson(string json, GlobalSettings current)
        {
            JsonConvert.PopulateObject(json, current, jsonSettings);
        }

        public string ExportToJson(GlobalSettings settings)
        {
            return JsonConvert.SerializeObject(settings, Formatting.Indented, jsonSettings);
        }

        /// <summary>
        ///   Lädt die Einstellungsdatei; fehlt sie (oder fehlen Werte darin), gelten die Standardwerte.
        /// </summary>
        public static GlobalSettings Load()
        {
            GlobalSettings settings = GlobalSettingsDefault.getDefaultSettings();
            if (!File.Exists(SettingsFile))
            {
                log.Info("Keine Einstellungsdatei gefunden, Standardeinstellungen werden verwendet.");
                return settings;
            }
            try
            {
                new GlobalSettingsImportExport().ImportViaJson(File.ReadAllText(SettingsFile), settings);
                return settings;
            }
            catch (Exception e)
            {
                log.Error("Einstellungsdatei " + SettingsFile + " konnte nicht gelesen werden, Standardeinstellungen werden verwendet.", e);
                // A new default object is taken because PopulateObject may already have changed
                // part of the first one before failing.
                return GlobalSettingsDefault.getDefaultSettings();
            }
        }

        public static bool Save(GlobalSettings settings)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(FolderHelper.SOFTWARESETTINGS_FOLDER);
                File.WriteAllText(SettingsFile, new GlobalSettingsImportExport().ExportToJson(settings));
                return true;
            }
            catch (Exception e)
            {
                log.Error("Einstellungsdatei " + SettingsFile + " konnte nicht gespeichert werden.", e);
                return false;
            }
        }
    }
}
