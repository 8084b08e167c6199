using privaLia.Utils;
using System.Collections.Generic;
using System.IO;

namespace privaLia
{
    public static class FileHelper
    {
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
