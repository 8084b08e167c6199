using privaLia.Export;
using privaLia.Utils;
using System.IO;
using System.Text;

namespace privaLia
{
    public static class FileHelper
    {
        // Inhalt der Programmeinstellungsdateien (für den Fehlerbericht)
        public static string getGlobalSettingsAsText()
        {
            StringBuilder sb = new StringBuilder();
            if (Directory.Exists(FolderHelper.SOFTWARESETTINGS_FOLDER))
            {
                foreach (string file in Directory.GetFiles(FolderHelper.SOFTWARESETTINGS_FOLDER))
                {
                    sb.AppendLine(Path.GetFileName(file) + ":");
                    sb.AppendLine(TextfileImporter.readAllLinesAsText(file));
                }
            }
            return sb.ToString();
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
