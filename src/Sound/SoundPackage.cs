namespace privaLia.Sound
{
    /// <summary>
    /// A sound package as read by <see cref="SoundPackageImport"/>: the sounds for the game events, the arrays indexed by
    /// gameParamNo, subgameParamNo, minute, drink number, series or score, and the background flags per game.
    /// </summary>
    public class SoundPackage
    {
        // gameParamNo 0..4, and 5 (tournament game) where the raw number is used
        private const int GAMES = 6;

        public string name { get; set; }
        public string filePath { get; set; }
        /// <summary>folder of the package file, ending with the separator; the sound files are relative to it</summary>
        public string folderPath { get; set; }
        public string fileName { get; set; }

        public bool[] backgroundSoundWhileWin { get; set; } = new bool[GAMES];
        public bool[] noBackgroundWhileEffectPlaying { get; set; } = new bool[GAMES];
        public bool[] backgroundIsMusic { get; set; } = new bool[GAMES];
        public bool minigamesoundWhileExplanation { get; set; }

        public SoundItemAB goal { get; set; }
        public SoundItemAB goalFirst { get; set; }
        public SoundItemAB goalFast { get; set; }
        public SoundItemAB goalFastAgainst { get; set; }
        public SoundItemAB goalMany { get; set; }
        public SoundItemAB goalLate { get; set; }
        public SoundItemAB goalBlindesHuhn { get; set; }
        public SoundItemAB win { get; set; }
        public SoundItemAB final { get; set; }
        public SoundItemAB revert { get; set; }
        public SoundItemAB backToZero { get; set; }
        public SoundItemAB goalOverlay { get; set; }
        public SoundItemAB drinkEmpty { get; set; }

        public SoundItem timeIsUp { get; set; }
        public SoundItem bothChanged { get; set; }
        public SoundItem subgameOverlay { get; set; }
        public SoundItem winComment { get; set; }
        public SoundItem winCommentClear { get; set; }
        public SoundItem winCommentNarrow { get; set; }
        public SoundItem draw { get; set; }
        public SoundItem overtimeComment { get; set; }
        public SoundItem halftimeFirstEnd { get; set; }
        public SoundItem halftimeSecondStart { get; set; }
        public SoundItem pay { get; set; }
        public SoundItem reset { get; set; }
        public SoundItem random { get; set; }
        public SoundItem boring { get; set; }
        public SoundItem gameStart { get; set; }
        public SoundItem gameStartDefault { get; set; }
        public SoundItem gameChanged { get; set; }
        public SoundItem background { get; set; }
        public SoundItem minigameDefault { get; set; }
        public SoundItem minigameEnd { get; set; }
        public SoundItem generalExplanation { get; set; }
        public SoundItem generalExplanationCard { get; set; }
        public SoundItem generalExplanationLeft { get; set; }
        public SoundItem gameExplanation { get; set; }
        public SoundItem gameExplanation6 { get; set; }
        public SoundItem gameExplanation10 { get; set; }
        public SoundItem gameExplanation3 { get; set; }
        public SoundItem tooManyPushes { get; set; }
        public SoundItem easterEgg { get; set; }
        public SoundItem hello { get; set; }

        /// <summary>by subgameParamNo</summary>
        public SoundItem[] minigameSounds { get; set; } = new SoundItem[32];
        /// <summary>by subgameParamNo</summary>
        public SoundItem[] minigameSoundsExplanation { get; set; } = new SoundItem[32];
        /// <summary>by minute of the game</summary>
        public SoundItem[] timeSounds { get; set; } = new SoundItem[60];
        /// <summary>by drink number (randomTextA/B, 1..6)</summary>
        public SoundItemAB[] drinkSounds { get; set; } = new SoundItemAB[7];
        /// <summary>by series count</summary>
        public SoundItemAB[] goalSeriesSounds { get; set; } = new SoundItemAB[11];
        /// <summary>by score [a, b], 0..10</summary>
        public SoundItem[,] scoreRandomSounds { get; set; } = new SoundItem[11, 11];
        /// <summary>by score [own, other], 0..10</summary>
        public SoundItemAB[,] scoreGoalSounds { get; set; } = new SoundItemAB[11, 11];
    }
}
