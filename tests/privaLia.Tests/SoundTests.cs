/*
 * Tests reading sound packages and the repeat guard for played files. The first test points the
 * static FolderHelper.SOUNDS_FOLDER at a temp folder and restores it in finally. It writes a
 * package file of #-separated lines into a subfolder. getSoundPackages returns null while the
 * folder is missing, then exactly one parsed package. SoundHistory holds back recently played
 * names for a window that shrinks when fewer files are available.
 */
using System.IO;
using System.Linq;
using privaLia.Sound;
using privaLia.Utils;
using Xunit;

namespace privaLia.Tests
{
    public class SoundPackageTests
    {
        private const string PACKAGE = @"name#Testpaket
backgroundIsMusic#true#true#true#false
noBackgroundWhileEffectPlaying#true#false
minigamesoundWhileExplanation#true
goal#A#80#goal.mp3
winA#A#100#winA.mp3
winB#1,2#90#winB.mp3#3
random#A#50
random#A#60#random.mp3
background#A#40#bg1.mp3
background#A#40#bg2.mp3
minigame_3#A#70#mini3.mp3
scoreRandom_1_2#A#100#s12.mp3
scoreGoalA_2_1#A#100#sg21.mp3
drinkgame_2#A#100#drink2.mp3
";

        [Fact]
        public void PackagesAreReadFromTheSoundsFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var old = FolderHelper.SOUNDS_FOLDER;
            try
            {
                FolderHelper.SOUNDS_FOLDER = folder + Path.DirectorySeparatorChar;
                // Before the folder exists, the result is null, not an empty list.
                Assert.Null(FileHelper.getSoundPackages());

                Directory.CreateDirectory(Path.Combine(folder, "test"));
                File.WriteAllText(Path.Combine(folder, "test", "test.sound"), PACKAGE);
                File.WriteAllText(Path.Combine(folder, "test", "goal.mp3"), "");
                var p = Assert.Single(FileHelper.getSoundPackages());

                Assert.Equal("Testpaket", p.name);
                // folderPath is the package's own subfolder with a trailing separator. fileName is
                // the package file's bare name.
                Assert.Equal(Path.Combine(folder, "test") + Path.DirectorySeparatorChar, p.folderPath);
                Assert.Equal("test.sound", p.fileName);
                Assert.Equal(new[] { true, true, true, false }, p.backgroundIsMusic.Take(4));
                Assert.True(p.noBackgroundWhileEffectPlaying[0]);
                Assert.False(p.noBackgroundWhileEffectPlaying[1]);
                Assert.True(p.minigamesoundWhileExplanation);

                // The goal line yields one item used for both players, so playerA and playerB are
                // the same object.
                Assert.Same(p.goal.playerA, p.goal.playerB);
                Assert.Equal(80, p.goal.playerA.volume);
                Assert.Equal("goal.mp3", p.goal.playerA.GetRandomSoundFile(4));
                Assert.True(p.win.playerA.ContainsSoundFiles(0));
                // winB lists 1,2 and has an extra trailing field 3. Of the indexes checked, player
                // B has files at 2 but not at 0.
                Assert.False(p.win.playerB.ContainsSoundFiles(0));
                Assert.True(p.win.playerB.ContainsSoundFiles(2));
                Assert.Equal(90, p.win.playerB.volume);
                // a short line does not end the item
                Assert.True(p.random.ContainsSoundFiles(0));
                // The two background lines add up to two files at index 1, sharing volume 40.
                Assert.Equal(2, p.background.CountSoundFiles(1));
                Assert.Equal(40, p.background.volume);

                // minigame_3 lands in slot 3. Slot 4 exists but holds no files.
                Assert.True(p.minigameSounds[3].ContainsSoundFiles(1));
                Assert.False(p.minigameSounds[4].containsAnyFiles);
                // The single scoreRandom_1_2 line fills both [1,2] and [2,1]. scoreGoalA_2_1 fills
                // only player A at [2,1].
                Assert.True(p.scoreRandomSounds[1, 2].ContainsSoundFiles(0));
                Assert.True(p.scoreRandomSounds[2, 1].ContainsSoundFiles(0));
                Assert.True(p.scoreGoalSounds[2, 1].playerA.ContainsSoundFiles(0));
                Assert.False(p.scoreGoalSounds[2, 1].playerB.ContainsSoundFiles(0));
                Assert.True(p.drinkSounds[2].playerB.ContainsSoundFiles(2));
            }
            finally
            {
                FolderHelper.SOUNDS_FOLDER = old;
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void HistoryDoesNotRepeatInsideItsWindow()
        {
            var history = new SoundHistory(2);
            // With a window of 2 and five files, "a" is blocked right after playing and free again
            // once "b" and "c" have followed it.
            Assert.True(history.IsPlayable("a", 5));
            Assert.False(history.IsPlayable("a", 5));
            Assert.True(history.IsPlayable("b", 5));
            Assert.True(history.IsPlayable("c", 5));
            Assert.True(history.IsPlayable("a", 5));
            // with two files only the last one is held back, with one file nothing is
            Assert.False(history.IsPlayable("a", 2));
            // "c" was played before "a", so with two files only "a" is held back.
            Assert.True(history.IsPlayable("c", 2));
            Assert.True(history.IsPlayable("c", 1));
        }
    }
}
