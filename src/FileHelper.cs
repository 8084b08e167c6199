using privaLia.Export;
using privaLia.Global;
using privaLia.Monitor;
using privaLia.Sound;
using privaLia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace privaLia
{
    public static class FileHelper
    {
        private static readonly string[] VIDEO_ENDINGS = { "mp4", "wmv", "avi", "mov", "mpg", "mpeg", "m4v" };

        /// <summary>
        /// Liest alle Skins (*.skin) aus dem screens-Ordner und seinen Unterordnern, null wenn der Ordner fehlt
        /// </summary>
        public static ObservableCollection<MonitorPackage> getMonitorPackages()
        {
            if (!Directory.Exists(FolderHelper.SCREENS_FOLDER))
            {
                return null;
            }

            ObservableCollection<MonitorPackage> packages = new ObservableCollection<MonitorPackage>();
            foreach (string file in Directory.GetFiles(FolderHelper.SCREENS_FOLDER, "*.skin", SearchOption.AllDirectories))
            {
                MonitorPackage package = MonitorPackageImport.ImportFromFile(file, Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
                if (package != null)
                {
                    packages.Add(package);
                }
            }
            return packages;
        }

        /// <summary>
        /// Vollständiger Pfad ohne Dateiendung
        /// </summary>
        public static string getFilenameWithoutEnding(string path)
        {
            return Path.ChangeExtension(path, null);
        }

        /// <summary>
        /// Dateiendung ohne Punkt
        /// </summary>
        public static string getFileEnding(string path)
        {
            return Path.GetExtension(path).TrimStart('.');
        }

        public static bool isVideo(string fileName)
        {
            return VIDEO_ENDINGS.Contains(getFileEnding(fileName).ToLower());
        }

        public const string SOUND_PACKAGE_ENDING = "sound";

        /// <summary>
        /// All sound packages (*.sound) in the sounds folder and its subfolders; the sound files of a package are
        /// relative to the folder of its package file. Null when the sounds folder is missing.
        /// </summary>
        public static ObservableCollection<SoundPackage> getSoundPackages()
        {
            if (!Directory.Exists(FolderHelper.SOUNDS_FOLDER))
            {
                return null;
            }
            var soundPackages = new ObservableCollection<SoundPackage>();
            foreach (var file in Directory.GetFiles(FolderHelper.SOUNDS_FOLDER, "*." + SOUND_PACKAGE_ENDING, SearchOption.AllDirectories))
            {
                var soundPackage = SoundPackageImport.ImportFromFile(file, Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
                if (soundPackage != null)
                {
                    soundPackages.Add(soundPackage);
                }
            }
            return soundPackages;
        }

        /// <summary>
        /// The seasonal sound package while a season is on that the settings show (fireworks at the turn of the year,
        /// winter, halloween, carnival): the package whose file is named after the season, e.g. "winter.sound".
        /// Null outside the seasons or when there is no such package.
        /// </summary>
        public static SoundPackage getSpecialSoundPackage(GlobalSettings globalSettings)
        {
            var season = getSeason(globalSettings, DateTime.Today);
            if (season == null)
            {
                return null;
            }
            return getSoundPackages()?.FirstOrDefault(p => season.Equals(Path.GetFileNameWithoutExtension(p.filePath), StringComparison.OrdinalIgnoreCase));
        }

        private static string getSeason(GlobalSettings globalSettings, DateTime day)
        {
            if (globalSettings.monitorShowFireworks == true && (day.Month == 12 && day.Day == 31 || day.Month == 1 && day.Day == 1))
            {
                return "fireworks";
            }
            if (globalSettings.monitorShowWinter == true && (day.Month == 12 || day.Month == 1))
            {
                return "winter";
            }
            if (globalSettings.monitorShowHalloween == true && day.Month == 10 && day.Day >= 24)
            {
                return "halloween";
            }
            // carnival: Weiberfastnacht to Ash Wednesday, 52 to 46 days before Easter Sunday (Gauss)
            int a = day.Year % 19, b = day.Year / 100, c = day.Year % 100, f = (b + 8) / 25, g = (b - f + 1) / 3;
            int h = (19 * a + b - b / 4 - g + 15) % 30, l = (32 + 2 * (b % 4) + 2 * (c / 4) - h - c % 4) % 7, m = (a + 11 * h + 22 * l) / 451;
            var easter = new DateTime(day.Year, (h + l - 7 * m + 114) / 31, (h + l - 7 * m + 114) % 31 + 1);
            if (globalSettings.monitorShowCarnival == true && day >= easter.AddDays(-52) && day <= easter.AddDays(-46))
            {
                return "carnival";
            }
            return null;
        }

        public static List<string> getTournamentFiles()
        {
            if (!Directory.Exists(FolderHelper.TOURNAMENT_FOLDER))
                return null;
            var files = new List<string>();
            foreach (string file in Directory.GetFiles(FolderHelper.TOURNAMENT_FOLDER, "*.tmt"))
            {
                files.Add(Path.GetFileName(file));
            }
            return files;
        }

        // Inhalt der Programmeinstellungsdatei (für den Fehlerbericht)
        public static string getGlobalSettingsAsText()
        {
            return TextfileImporter.readAllLinesAsText(GlobalSettingsImportExport.SettingsFile) ?? "";
        }

        // Alle Dateien im Programmordner mit Größe und Änderungsdatum (für den Fehlerbericht)
        public static string getAppFilesAsText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string file in Directory.GetFiles(FolderHelper.APP_FOLDER, "*", SearchOption.AllDirectories))
            {
                FileInfo info = new FileInfo(file);
                sb.AppendLine(file.Substring(FolderHelper.APP_FOLDER.Length) + ", " + info.Length + " Bytes, " + info.LastWriteTime.ToString(LogHelper.DATEFORMAT));
            }
            return sb.ToString();
        }
    }
}
