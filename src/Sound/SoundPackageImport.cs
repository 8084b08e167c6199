/*
 * Builds a SoundPackage from a profile file by reading flag arrays, single sound entries, and
 * indexed or two-dimensional sound arrays through composed property keys. ImportFromFile drives
 * the whole read, and getSoundItem turns the raw property lines for one key into a SoundItem.
 * getArraySoundElement composes indexed keys before calling getSoundItem. The two AB variants
 * decide whether one shared entry or separate A and B entries fill a SoundItemAB.
 */
using privaLia.Export;
using System;
using System.Security.Policy;

namespace privaLia.Sound {
    public class SoundPackageImport {

        /// <param name="filePath">with filename at the end</param>
        /// <param name="folderPath">without filename at the end</param>
        public static SoundPackage ImportFromFile(string filePath, string folderPath) {
            var soundPackage = new SoundPackage();
            var importProfile = ProfileImportExport.importFile(filePath);
            if (importProfile == null) {
                return null;
            }
            soundPackage.filePath = filePath;
            soundPackage.folderPath = folderPath;
            // Replace removes every occurrence of folderPath, so "C:\snd\pack.txt" with folder
            // "C:\snd\" gives "pack.txt".
            soundPackage.fileName = filePath.Replace(folderPath, "");
            soundPackage.name = importProfile.getPropertyValue("name");


            // general arrays of bools
            for (var i = 0; i < soundPackage.backgroundSoundWhileWin.Length; i++) {
                soundPackage.backgroundSoundWhileWin[i] = importProfile.getPropertyBoolValue("backgroundSoundWhileWin", i, false);
            }
            for (var i = 0; i < soundPackage.noBackgroundWhileEffectPlaying.Length; i++) {
                soundPackage.noBackgroundWhileEffectPlaying[i] = importProfile.getPropertyBoolValue("noBackgroundWhileEffectPlaying", i, false);
            }
            for (var i = 0; i < soundPackage.backgroundIsMusic.Length; i++) {
                soundPackage.backgroundIsMusic[i] = importProfile.getPropertyBoolValue("backgroundIsMusic", i, true);
            }
            soundPackage.minigamesoundWhileExplanation = importProfile.getPropertyBoolValue("minigamesoundWhileExplanation");


            // general sounds
            soundPackage.goal = getSoundItemAB("goal", ref importProfile);
            soundPackage.goalFirst = getSoundItemAB("goalFirst", ref importProfile);
            soundPackage.goalFast = getSoundItemAB("goalFast", ref importProfile);
            soundPackage.goalFastAgainst = getSoundItemAB("goalFastAgainst", ref importProfile);
            soundPackage.goalMany = getSoundItemAB("goalMany", ref importProfile);
            soundPackage.goalLate = getSoundItemAB("goalLate", ref importProfile);
            soundPackage.goalBlindesHuhn = getSoundItemAB("goalBlindesHuhn", ref importProfile);
            soundPackage.win = getSoundItemAB("win", ref importProfile);
            soundPackage.final = getSoundItemAB("final", ref importProfile);
            soundPackage.revert = getSoundItemAB("revert", ref importProfile);
            soundPackage.timeIsUp = getSoundItem("timeIsUp", ref importProfile);
            soundPackage.bothChanged = getSoundItem("bothChanged", ref importProfile);
            soundPackage.backToZero = getSoundItemAB("backToZero", ref importProfile);
            soundPackage.goalOverlay = getSoundItemAB("goalOverlay", ref importProfile);
            soundPackage.subgameOverlay = getSoundItem("subgameOverlay", ref importProfile);
            soundPackage.winComment = getSoundItem("winComment", ref importProfile);
            soundPackage.winCommentClear = getSoundItem("winCommentClear", ref importProfile);
            soundPackage.winCommentNarrow = getSoundItem("winCommentNarrow", ref importProfile);
            soundPackage.draw = getSoundItem("draw", ref importProfile);
            soundPackage.overtimeComment = getSoundItem("overtimeComment", ref importProfile);
            soundPackage.halftimeFirstEnd = getSoundItem("halftimeFirstEnd", ref importProfile);
            soundPackage.halftimeSecondStart = getSoundItem("halftimeSecondStart", ref importProfile);
            soundPackage.pay = getSoundItem("pay", ref importProfile);
            soundPackage.reset = getSoundItem("reset", ref importProfile);
            soundPackage.random = getSoundItem("random", ref importProfile);
            soundPackage.boring = getSoundItem("boring", ref importProfile);
            soundPackage.gameStart = getSoundItem("gameStart", ref importProfile);
            soundPackage.gameStartDefault = getSoundItem("gameStartDefault", ref importProfile);
            soundPackage.gameChanged = getSoundItem("gameChanged", ref importProfile);
            soundPackage.background = getSoundItem("background", ref importProfile);
            soundPackage.minigameDefault = getSoundItem("minigameDefault", ref importProfile);
            soundPackage.minigameEnd = getSoundItem("minigameEnd", ref importProfile);
            soundPackage.drinkEmpty = getSoundItemAB("drinkEmpty", ref importProfile);
            soundPackage.generalExplanation = getSoundItem("generalExplanation", ref importProfile);
            soundPackage.generalExplanationCard = getSoundItem("generalExplanationCard", ref importProfile);
            soundPackage.generalExplanationLeft = getSoundItem("generalExplanationLeft", ref importProfile);
            soundPackage.gameExplanation = getSoundItem("gameExplanation", ref importProfile);
            soundPackage.gameExplanation6 = getSoundItem("gameExplanation6", ref importProfile);
            soundPackage.gameExplanation10 = getSoundItem("gameExplanation10", ref importProfile);
            soundPackage.gameExplanation3 = getSoundItem("gameExplanation3", ref importProfile);
            soundPackage.tooManyPushes = getSoundItem("tooManyPushes", ref importProfile);
            soundPackage.easterEgg = getSoundItem("easterEgg", ref importProfile);
            soundPackage.hello = getSoundItem("hello", ref importProfile);



            // arrays
            for (var i = 0; i < soundPackage.minigameSounds.Length; i++) {
                var arItem = getArraySoundElement("minigame", ref importProfile, i);
                soundPackage.minigameSounds[i] = arItem;
            }
            for (var i = 0; i < soundPackage.minigameSoundsExplanation.Length; i++) {
                var arItem = getArraySoundElement("minigameExplanation", ref importProfile, i);
                soundPackage.minigameSoundsExplanation[i] = arItem;
            }
            for (var i = 0; i < soundPackage.drinkSounds.Length; i++) {
                // For AB arrays the side letter goes before the index, as in "drinkgameA_2" and
                // "drinkgameB_2".
                var arItem = getArraySoundElementAB("drinkgame", ref importProfile, i);
                soundPackage.drinkSounds[i] = arItem;
            }
            for (var i = 0; i < soundPackage.timeSounds.Length; i++) {
                var arItem = getArraySoundElement("time", ref importProfile, i);
                soundPackage.timeSounds[i] = arItem;
            }
            for (var i = 0; i < soundPackage.goalSeriesSounds.Length; i++) {
                var arItem = getArraySoundElementAB("goalSeries", ref importProfile, i);
                soundPackage.goalSeriesSounds[i] = arItem;
            }
            // array score random
            for (var i = 0; i < soundPackage.scoreRandomSounds.GetLength(0); i++) {
                for (var j = 0; j < soundPackage.scoreRandomSounds.GetLength(0); j++) {
                    var arItem = getArraySoundElement("scoreRandom", ref importProfile, i, j);
                    // keep a pair that has files already; the mirrored entry is filled only while it has none
                    if (soundPackage.scoreRandomSounds[i, j] == null || arItem.containsAnyFiles) {
                        soundPackage.scoreRandomSounds[i, j] = arItem;
                    }
                    if (soundPackage.scoreRandomSounds[j, i] == null || !soundPackage.scoreRandomSounds[j, i].containsAnyFiles) {
                        soundPackage.scoreRandomSounds[j, i] = arItem;
                    }
                }
            }
            // array score goal AB
            for (var i = 0; i < soundPackage.scoreGoalSounds.GetLength(0); i++) {
                for (var j = 0; j < soundPackage.scoreGoalSounds.GetLength(0); j++) {
                    var arItem = getArraySoundElementAB("scoreGoal", ref importProfile, i, j);
                    soundPackage.scoreGoalSounds[i, j] = arItem;
                }
            }

            return soundPackage;
        }

        /// <summary>
        /// A shared entry under the plain name wins and is set for both sides. Only without it are
        /// name+"A" and name+"B" read. Each of those is set only if it has files, so one side can
        /// stay unset.
        /// </summary>
        private static SoundItemAB getSoundItemAB(string name, ref Profile importProfile) {
            var soundObject = new SoundItemAB(name);

            var playersSound = getSoundItem(name, ref importProfile);
            if (playersSound.containsAnyFiles) {
                soundObject.SetPlayers(playersSound);
                return soundObject;
            }

            var playerSoundA = getSoundItem(name + "A", ref importProfile);
            if (playerSoundA.containsAnyFiles) {
                soundObject.SetPlayerA(playerSoundA);
            }
            var playerSoundB = getSoundItem(name + "B", ref importProfile);
            if (playerSoundB.containsAnyFiles) {
                soundObject.SetPlayerB(playerSoundB);
            }
            return soundObject;
        }
        /// <summary>
        /// Each property line needs at least three values: a comma list of games, a volume and a
        /// file path. An optional fourth value gives a percent that defaults to 1. Shorter lines
        /// are skipped.
        /// </summary>
        private static SoundItem getSoundItem(string name, ref Profile importProfile) {
            var soundObject = new SoundItem(name);
            var props = importProfile.getPropertyList(name);
            if (props.Count == 0) {
                return soundObject;
            }
            foreach (var prop in props) {
                string[] games = null;
                int volume = 0;
                string path = null;
                int percent = 1;
                if (prop.ValueCount() >= 3) {
                    games = prop.GetPropStringByIndex(0).Split(',');
                    // A volume that fails to parse becomes 0, and a 0 volume drops the whole line
                    // in the check below.
                    int.TryParse(prop.GetPropStringByIndex(1), out volume);
                    path = prop.GetPropStringByIndex(2);
                } else {
                    continue;
                }
                if (prop.ValueCount() >= 4) {
                    // A non-numeric fourth value sets percent to 0, not to the default of 1.
                    int.TryParse(prop.GetPropStringByIndex(3), out percent);
                }
                // Example: the values "1,3,x", "80", "goal.mp3", "50" add goal.mp3 with percent 50
                // to games 1 and 3. They skip "x" and set the volume to 80.
                if (path != null && volume != 0 && games.Length >= 1) {
                    // A first game entry of "A" means all games, and the rest of the list is then
                    // ignored.
                    if (games[0].Equals("A")) {
                        soundObject.AddSoundFilesForAllGames(path, percent);
                    } else {
                        foreach (var sGame in games) {
                            if (int.TryParse(sGame, out int iGame)) {
                                soundObject.AddSoundFilesForGame(iGame, path, percent);
                            }
                        }
                    }
                    // Each accepted line overwrites the volume, so when there are several lines
                    // the last one sets it.
                    soundObject.volume = volume;
                }
            }
            return soundObject;
        }

        /// <summary>
        /// Applies the same shared-before-sides rule as getSoundItemAB, but to indexed keys. The
        /// side letter is appended to name before the indices are added.
        /// </summary>
        private static SoundItemAB getArraySoundElementAB(string name, ref Profile importProfile, int id, int? id2 = null) {
            var soundObject = new SoundItemAB(name);

            var playersSound = getArraySoundElement(name, ref importProfile, id, id2);
            if (playersSound.containsAnyFiles) {
                soundObject.SetPlayers(playersSound);
                return soundObject;
            }

            var playerSoundA = getArraySoundElement(name + "A", ref importProfile, id, id2);
            if (playerSoundA.containsAnyFiles) {
                soundObject.SetPlayerA(playerSoundA);
            }
            var playerSoundB = getArraySoundElement(name + "B", ref importProfile, id, id2);
            if (playerSoundB.containsAnyFiles) {
                soundObject.SetPlayerB(playerSoundB);
            }
            return soundObject;
        }
        /// <summary>
        /// Builds the key name_id or name_id_id2, so ("scoreRandom", 2, 1) reads "scoreRandom_2_1".
        /// It then tags the result with both indices.
        /// </summary>
        private static SoundItem getArraySoundElement(string name, ref Profile importProfile, int id, int? id2 = null) {
            var sId = id.ToString();
            var stId2 = "";
            if (id2 != null) {
                stId2 = "_" + id2.ToString();
            }
            var soundObject = getSoundItem(name + "_" + sId + stId2, ref importProfile);
            soundObject.arrayId = id;
            if (id2 != null) {
                soundObject.arrayId2 = (int)id2;
            }
            return soundObject;
        }
    }
}
