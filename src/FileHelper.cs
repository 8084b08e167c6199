using privaLia.Sound;
using privaLia.Utils;
using System.Collections.ObjectModel;
using System.IO;

namespace privaLia
{
    public static class FileHelper
    {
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
    }
}
