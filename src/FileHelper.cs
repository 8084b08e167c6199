using privaLia.Monitor;
using privaLia.Utils;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using privaLia.Export;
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
        // Inhalt der Programmeinstellungsdateien (für den Fehlerbericht)
        public static string getGlobalSettingsAsText()
            StringBuilder sb = new StringBuilder();
            if (Directory.Exists(FolderHelper.SOFTWARESETTINGS_FOLDER))
                foreach (string file in Directory.GetFiles(FolderHelper.SOFTWARESETTINGS_FOLDER))
                    sb.AppendLine(Path.GetFileName(file) + ":");
                    sb.AppendLine(TextfileImporter.readAllLinesAsText(file));
            return sb.ToString();
        // Alle Dateien im Programmordner mit Größe und Änderungsdatum (für den Fehlerbericht)
        public static string getAppFilesAsText()
            StringBuilder sb = new StringBuilder();
            foreach (string file in Directory.GetFiles(FolderHelper.APP_FOLDER, "*", SearchOption.AllDirectories))
                FileInfo info = new FileInfo(file);
                sb.AppendLine(file.Substring(FolderHelper.APP_FOLDER.Length) + ", " + info.Length + " Bytes, " + info.LastWriteTime.ToString(LogHelper.DATEFORMAT));
            return sb.ToString();
        }
    }
}
