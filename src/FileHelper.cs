using privaLia.Monitor;
using privaLia.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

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
    }
}
