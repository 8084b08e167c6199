using System;
using System.Linq;

namespace privaLia.MoneyStatistics
{
    /// <summary>
    /// objects from this class takes games and stores them in a table
    /// </summary>
    public class GamesHourTable
    {
        private string currDate;
        /// <summary>
        /// Indexed by clock hour 0 to 23, not by position in the game day.
        /// </summary>
        private readonly int[] hourArr = new int[24];

        public GamesHourTable()
        {
            currDate = GetGameDate(DateTime.Now);
        }


        /// <summary>
        /// adds a new game to the stats table 
        /// checks if a new day started
        /// </summary>
        public void AddGame()
        {
            DateTime currentTime = DateTime.Now;
            string newDate = GetGameDate(currentTime);
            // The reset happens on the first game of a new game day. Until then, GetGames and
            // HasGames still report the previous day.
            if (newDate != currDate)
            {
                // When the date has changed since the last stasistics event, the games database will be resettet
                // and the new date will be assigned to the date attribute
                ResetTable();
                currDate = newDate;
            }
            // Example: a game at 06:30 is counted in hourArr[6] under the previous day's date.
            hourArr[currentTime.Hour]++;
        }

        /// <summary>
        /// gets the amount of games for one hour 
        /// </summary>
        /// <param name="hour">argument can be 0 - 23</param>
        /// <returns>amount of games for an hour</returns>
        public int GetGames(int hour)
        {
            if (hour < 0 || hour >= hourArr.Length)
            {
                return 0;
            }
            return hourArr[hour];
        }


        /// <summary>
        /// gets the info if a game was played
        /// </summary>
        /// <returns>true if played</returns>
        public bool HasGames()
        {
            foreach (int i in hourArr)
            {
                if (i > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// gets the date
        /// </summary>
        /// <returns>string formatted in dd.MM.yyyy</returns>
        public string GetDateString()
        {
            return currDate;
        }

        /// <summary>
        /// deletes all table content
        /// </summary>
        public void ResetTable()
        {
            Array.Clear(hourArr, 0, hourArr.Length);
        }


        /// <summary>
        /// creates the date string of the game day, which starts at 7 o'clock
        /// </summary>
        /// <returns>date as string</returns>
        private static string GetGameDate(DateTime date)
        {
            // A game day runs from 07:00 to 06:59 the next morning, so hours 0 to 6 belong to the
            // day before.
            if (date.Hour < 7)
            {
                date = date.AddDays(-1);
            }
            return date.ToString("dd.MM.yyyy");
        }
    }
}
