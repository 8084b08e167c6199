/*
 * Tests the monitor side in three parts. A .skin file of name#value lines is imported into a
 * MonitorPackage, including the fields that fall back to defaults. A start video is chosen from
 * the files on disk by game number and language. The graphics quality setting string is mapped to
 * effect limits. NewFolder gives each test its own temp directory ending in a separator, because
 * the tests build paths by plain string concatenation.
 */
using System.IO;
using privaLia.Monitor;
using Xunit;

namespace privaLia.Tests
{
    public class MonitorTests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SkinFileIsImported()
        {
            string folder = NewFolder();
            string file = folder + "winter.skin";
            File.WriteAllLines(file, new[]
            {
                "name#Winter", "type#2", "fontColor#FF0000", "backgroundImageSingle#bg.png",
                "idleVideo#idle.mp4", "isSnowing#true", "isFog#false",
            });

            MonitorPackage package = MonitorPackageImport.ImportFromFile(file, folder);

            Assert.Equal("Winter", package.name);
            Assert.Equal("winter.skin", package.fileName);
            Assert.Equal(2, package.type);
            Assert.Equal("FF0000", package.fontColor);
            // effectGoalColor is absent from the file and ends up equal to fontColor.
            // backgroundColor, also absent, becomes 000000.
            Assert.Equal("FF0000", package.effectGoalColor);
            Assert.Equal("000000", package.backgroundColor);
            Assert.Equal("bg.png", package.backgroundImageSingle);
            Assert.Null(package.backgroundImageMultiple);
            Assert.Equal("idle.mp4", package.idleVideo);
            Assert.True(package.isSnowing);
            Assert.False(package.isFog);
            // Flags the file does not list, such as isConfetti, stay false.
            Assert.False(package.isConfetti);
            // A path that does not exist yields null instead of a package.
            Assert.Null(MonitorPackageImport.ImportFromFile(folder + "missing.skin", folder));
        }

        [Theory]
        [InlineData("start5en.mp4,starten.mp4", "en", "start5en.mp4")]
        [InlineData("starten.mp4", "en", "starten.mp4")]
        [InlineData("start5.mp4", "de", "start5.mp4")]
        [InlineData("start3en.mp4", "en", "start.mp4")]
        public void GameVideoPathPrefersGameAndLanguage(string existing, string language, string expected)
        {
            string folder = NewFolder();
            foreach (string name in existing.Split(','))
            {
                File.WriteAllText(folder + name, "");
            }

            // Base path start.mp4 with game 5. start5en.mp4 wins over starten.mp4, and starten.mp4
            // is used when it is alone. start5.mp4 is found for language de. With only
            // start3en.mp4 present, the base path comes back even though no such file exists.
            Assert.Equal(folder + expected, MonitorPackageHelper.getGameVideoPathByGameNo(folder + "start.mp4", 5, language));
        }

        [Theory]
        [InlineData("reduced", 45, false, false)]
        [InlineData("standard", 150, true, false)]
        [InlineData("maximum", 190, true, true)]
        [InlineData(null, 150, true, false)]
        public void GraphicsQualityFromSetting(string setting, int snowflakes, bool fog, bool unlimited)
        {
            // null behaves like "standard": 150 snowflakes, fog on, frame rate limited. "reduced"
            // drops to 45 without fog. "maximum" raises to 190 and unlimits the frame rate.
            MonitorGraphicsQuality quality = MonitorGraphicsQuality.FromSetting(setting);

            Assert.Equal(snowflakes, quality.Snowflakes);
            Assert.Equal(fog, quality.FogEnabled);
            Assert.Equal(unlimited, quality.UnlimitedFrameRate);
        }
    }
}
