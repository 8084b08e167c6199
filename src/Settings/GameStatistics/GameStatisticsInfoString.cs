/*
 * Turns a GameStatisticsElement into one line of text by replacing upper-case tokens in a template
 * with its values, padding numbers to two digits with AddFrontZeros.
 */
namespace privaLia.Settings.GameStatistics
{
    public class GameStatisticsInfoString
    {
        public static string createInfoString(GameStatisticsElement statistics, string templateString)
        {
            if (statistics == null || templateString == null)
            {
                return "";
            }

            // A game with both scores 0 yields null, which GameStatisticsList.GetHistoryString
            // skips.
            if (statistics.scoreA != 0 || statistics.scoreB != 0)
            {
                // Replacement is ordinal and case-sensitive, so "min" stays. Team names go in
                // last, so their text is never scanned for tokens, while modus goes in early and
                // is.
                return templateString.
                    Replace("TABLEID", statistics.tableId.ToString()).
                    Replace("MODUS", statistics.modus).
                    Replace("SCORE1", AddFrontZeros(statistics.scoreA, 2)).
                    Replace("SCORE2", AddFrontZeros(statistics.scoreB, 2)).
                    Replace("DURATION", AddFrontZeros(statistics.gameTimeInMin, 2)).
                    Replace("YEAR", statistics.gameStart.Year.ToString()).
                    Replace("MONTH", AddFrontZeros(statistics.gameStart.Month, 2)).
                    Replace("DAY", AddFrontZeros(statistics.gameStart.Day, 2)).
                    Replace("HOUR", AddFrontZeros(statistics.gameStart.Hour, 2)).
                    Replace("MIN", AddFrontZeros(statistics.gameStart.Minute, 2)).
                    Replace("TEAM1", statistics.playerNameA).
                    Replace("TEAM2", statistics.playerNameB);
            }
            return null;
        }

        /// <summary>
        /// For two places, 7 gives "07" and 123 stays "123"; -5 is already two characters and stays
        /// "-5".
        /// </summary>
        private static string AddFrontZeros(int number, int stellen)
        {
            string s = number.ToString();
            if (s.Length < stellen)
            {
                for (int i = 0; i < stellen - s.Length; i++)
                {
                    s = s.Insert(0, "0");
                }
            }
            return s;
        }
    }
}
