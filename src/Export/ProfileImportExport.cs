/*
 * Saves a Profile's text to disk and rebuilds a Profile from a file or a string, one Property per
 * line. Exports go through WriteFileAtomically, which writes a uniquely named temporary file next
 * to the target, flushes it to disk and only then puts it in the target's place. A static lock
 * orders these writes within the process. Imports turn each line containing '#' into a property,
 * drop the other lines, and name the profile after the file. The file-based methods log errors and
 * report them as false or null.
 */
using privaLia.Converter;
using privaLia.Export;
using privaLia.Utils;
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace privaLia.Export
{
    public class ProfileImportExport
    {
        public static bool exportToFile(Profile profile)
        {
            if (profile == null || profile.name == null)
            {
                log.Error("Nullwert in Export Profil Datei ");
                return false;
            }

            try
            {
                // The profile name itself is used as the path, relative to the current directory
                // unless absolute, and it is not passed through makeValidFilename.
                return WriteFileAtomically(profile.name, profile.ToString());
            }
            catch (Exception e)
            {
                log.Error("Export nach Datei " + profile.name + "nicht erfolgreich", e);
                return false;
            }
        }

        public static bool exportToFile(Profile profile, string path, string fileEnding)
        {
            if (profile == null || path == null || fileEnding == null)
            {
                log.Error("Nullwert in Export Profil Datei ");
                return false;
            }
            try
            {
                // Only the name is sanitised; path and fileEnding are used as given. Example: name
                // "a/b" with ending "txt" gives "a_b.txt" inside path.
                string filename = makeValidFilename(profile.name);
                Directory.CreateDirectory(path);
                return WriteFileAtomically(Path.Combine(path, filename + "." + fileEnding), profile.ToString());
            }
            catch (Exception e)
            {
                log.Error("Export nach Datei " + path + profile.name + "." + fileEnding + " nicht erfolgreich", e);
                return false;
            }
        }

        private static bool WriteFileAtomically(string filename, string content)
        {
            string fullPath = Path.GetFullPath(filename);
            string directory = Path.GetDirectoryName(fullPath);
            Directory.CreateDirectory(directory);
            // The GUID suffix keeps concurrent writers to the same target from sharing one
            // temporary file. FileMode.CreateNew fails rather than overwrite an existing file of
            // that name.
            string tempPath = Path.Combine(directory, Path.GetFileName(fullPath) + "." + Guid.NewGuid().ToString("N") + ".tmp");

            lock (fileWriteLock)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, new UTF8Encoding(false)))
                    {
                        streamWriter.Write(content);
                        streamWriter.Flush();
                        fileStream.Flush(true);
                    }

                    if (File.Exists(fullPath))
                    {
                        // File.Replace needs an existing destination; with a null backup name it
                        // swaps the content in and consumes the temporary file. File.Move covers
                        // the case where there is no target yet.
                        File.Replace(tempPath, fullPath, null);
                    }
                    else
                    {
                        File.Move(tempPath, fullPath);
                    }
                    return true;
                }
                finally
                {
                    // Also runs after success, but by then the temporary file has been moved. A
                    // failed cleanup is only logged, so any original exception still propagates.
                    if (File.Exists(tempPath))
                    {
                        try
                        {
                            File.Delete(tempPath);
                        }
                        catch (Exception e)
                        {
                            log.Warn("Temporäre Exportdatei konnte nicht entfernt werden: " + tempPath, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing path or missing file gives null, logged at different levels. A file with no
        /// usable lines still gives an empty profile rather than null.
        /// </summary>
        public static Profile importFile(string path)
        {
            if (path == null || path.Equals(""))
            {
                log.Error("Leere Pfadangabe für Import von Profil Datei ");
                return null;
            }
            if (!File.Exists(path))
            {
                log.Info("Keine Datei unter " + path + " gefunden.");
                return null;
            }
            try
            {
                string[] content = File.ReadAllLines(path);
                // Only the last dot is cut, so "Team.v2.txt" gives "Team.v2". A name that is empty
                // after cutting, such as ".txt", becomes "neu".
                string filename = getFilenameWithoutEnding(getFilename(path));
                if (filename == null || filename.Equals(""))
                {
                    filename = "neu";
                }
                Profile profile = new Profile(filename);
                foreach (string line in content)
                {
                    // addProperty ignores the null that LineToProperty returns, so lines without
                    // '#' are skipped silently.
                    profile.addProperty(LineToProperty(line));
                }
                return profile;
            }
            catch (Exception e)
            {
                log.Error("Import von Profil Datei " + path + " nicht erfolgreich", e);
                return null;
            }
        }

        public static string getFilename(string path)
        {
            return Path.GetFileName(path);
        }

        public static string getFilenameWithoutEnding(string filename)
        {
            // A name without a dot is returned whole.
            int dot = filename.LastIndexOf('.');
            if (dot >= 0)
            {
                return filename.Substring(0, dot);
            }
            return filename;
        }

        public static string makeValidFilename(string fileName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }
            return fileName;
        }

        public static Profile importFromString(string profileContent)
        {
            Profile profile = new Profile();
            // Splits on every line-ending style, so text with CRLF, CR or LF endings parses the
            // same way. The resulting profile has a null name.
            string[] lines = profileContent.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            foreach (String line in lines)
            {
                profile.addProperty(LineToProperty(line));
            }
            return profile;
        }

        private static Property LineToProperty(string line)
        {
            // Lines without '#' or shorter than three characters give null. Other lines are split
            // at '#' by StringConverter.ArrayStringToList.
            if (line.Contains("#") && line.Length >= 3)
            {
                return new Property(StringConverter.ArrayStringToList(line, '#', false, true, "null"));
            }
            return null;
        }

        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Because it is static, it orders writes from all callers in this process, but not across
        /// processes.
        /// </summary>
        private static readonly object fileWriteLock = new object();
    }
}
