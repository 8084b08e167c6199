namespace privaLia.MoneyStatistics
{
    /// <summary>
    /// stores played games in an array, with the gamemode as key
    /// </summary>
    public class GameModeTable
    {
        /// <summary>
        /// int array where all games are stored. array index is gamemode
        /// </summary>
        private int[] modeArr = new int[6];

        public GameModeTable()
        {
        }

        /// <summary>
        /// takes the gamemode as param and puts one int to the stats array
        /// </summary>
        /// <param name="gameMode">the int for the gamemode</param>
        public void AddGame(int gameMode)
        {
            // Modes outside 0 to 5 are ignored rather than throwing, so unknown modes never reach
            // the counts.
            if (gameMode < 0 || gameMode >= modeArr.Length)
            {
                return;
            }
            modeArr[gameMode] = modeArr[gameMode] + 1;
        }

        /// <summary>
        /// gets the presence of a single gamemode
        /// </summary>
        /// <param name="mode">gamemode as int</param>
        /// <returns>amount of games for the gamemode</returns>
        public int GetGames(int mode)
        {
            // Out-of-range modes read as 0, matching AddGame, which never stores them.
            if (mode < 0 || mode >= modeArr.Length)
            {
                return 0;
            }
            return modeArr[mode];
        }

        /// <summary>
        /// deletes all elements of the array 
        /// </summary>
        public void ResetTable()
        {
            for (int i = 0; i < modeArr.Length; i++)
            {
                modeArr[i] = 0;
            }
        }
    }
}
