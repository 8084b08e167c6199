namespace privaLia.Sound
{
    /// <summary>
    /// A sound with one variant for player (side) A and one for player B; both are the same item when the package
    /// gives the sound without A/B.
    /// </summary>
    public class SoundItemAB
    {
        /// <summary>
        /// E.g. "goal" gives the items "goalA" and "goalB".
        /// </summary>
        public SoundItemAB(string name)
        {
            this.name = name;
            playerA = new SoundItem(name + "A");
            playerB = new SoundItem(name + "B");
        }

        public string name { get; set; }

        public SoundItem playerA { get; set; }

        public SoundItem playerB { get; set; }

        public void SetPlayers(SoundItem sound)
        {
            // Both sides then share one item.
            playerA = sound;
            playerB = sound;
        }

        public void SetPlayerA(SoundItem sound)
        {
            playerA = sound;
        }

        public void SetPlayerB(SoundItem sound)
        {
            playerB = sound;
        }

        public SoundItem GetByBoolean(bool isPlayerB)
        {
            // false gives player A, true gives player B.
            return isPlayerB ? playerB : playerA;
        }
    }
}
