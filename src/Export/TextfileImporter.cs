/*
 * Reads a text file into a list of lines, optionally keeps only the first or last N, and joins
 * lists back into text with a line break after each line. Read failures are logged and become
 * null. The other methods pass that null through.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace privaLia.Export
{
    public class TextfileImporter
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Read all text lines from a textfile (path to file)
        public static List<String> readAllLines(string path)
        {
            if (path == null || path.Equals(""))
            {
                // An empty or null path is only logged and execution continues. ReadAllLines then
                // throws, and the catch below turns that into null.
                log.Error("Leere Pfadangabe für Import von Profil Datei ");
            }
            string[] content;
            try
            {
                content = System.IO.File.ReadAllLines(path);
            }
            catch (Exception e)
            {
                log.Error("Import von Text-Datei " + path + "nicht erfolgreich", e);
                return null;
            }           
            return content.ToList();
        }

        public static string readAllLinesAsText(string path)
        {
            return StringListToString(readAllLines(path));
        }

        public static List<string> readLastLines(string path, int lineCount)
        {
            List<string> allLines = readAllLines(path);
            if (allLines != null && allLines.Count > 0)
            {
                if (allLines.Count > lineCount)
                {
                    return allLines.GetRange(allLines.Count - lineCount, lineCount);
                }
                return allLines;
            }
            return null;
        }

        public static string readLastLinesAsText(string path, int lineCount)
        {
            return StringListToString(readLastLines(path, lineCount));
        }

        public static List<string> readFirstLines(string path, int lineCount)
        {
            List<string> allLines = readAllLines(path);
            if (allLines != null && allLines.Count > 0)
            {
                if (allLines.Count > lineCount)
                {
                    return allLines.GetRange(0, lineCount);
                }
                return allLines;
            }
            return null;
        }

        public static string readFirstLinesAsText(string path, int lineCount)
        {
            return StringListToString(readFirstLines(path, lineCount));
        }



        /// <summary>
        /// Each line gets Environment.NewLine after it, so a non-empty result ends with a line
        /// break and an empty list gives "".
        /// </summary>
        public static string StringListToString(List<string> stringList)
        {
            if (stringList == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            foreach (string line in stringList)
            {
                sb.AppendLine(line);
            }
            return sb.ToString();
        }
    }
}
