/*
 * Picks the most specific game-start video file that exists on disk. It tries the file name with
 * the game number and language inserted first, then with the language only, then without the
 * language, and finally falls back to the configured path.
 */
using privaLia.Settings;
using System;

namespace privaLia.Monitor
{
    public class MonitorPackageHelper
    {
        public static string getGameVideoPathByGameNo(MonitorPackage package, int gameNo, string language)
        {
            if (package == null || string.IsNullOrEmpty(package.gamestartVideo)) return "";
            // The folder path and the file name are joined directly, so folderPath must already
            // end with a separator.
            return getGameVideoPathByGameNo(package.folderPath + package.gamestartVideo, gameNo, language);
        }

        public static string getGameVideoPathByGameNo(string path, int gameNo, string language)
        {
            string pathTemp = "";

            if (path == "") return "";

            // German, or a missing language, adds no suffix. Other codes are appended as written,
            // so "EN" stays upper case.
            if (language == null || language.ToLower().Trim().Equals("de"))
            {
                language = "";
            }
            // check path with gamenumber and language
            pathTemp = FileHelper.getFilenameWithoutEnding(path) + gameNo.ToString() + language + "." + FileHelper.getFileEnding(path);
            // For example, intro.mp4 with game 3 and "en" tries intro3en.mp4, then introen.mp4,
            // then intro.mp4, and otherwise returns intro.mp4 unchecked.
            if (System.IO.File.Exists(pathTemp)) return pathTemp;

            // check for path with language
            pathTemp = FileHelper.getFilenameWithoutEnding(path) + language + "." + FileHelper.getFileEnding(path);
            if (System.IO.File.Exists(pathTemp)) return pathTemp;
            // When language is empty, cleanedPath equals pathTemp, so this extra check is skipped.
            string cleanedPath = pathTemp.Replace(language + ".", ".");
            if (!pathTemp.Equals(cleanedPath) && System.IO.File.Exists(cleanedPath)) return cleanedPath;

            return path;
        }

    }
}
