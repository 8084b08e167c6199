/*
 * Tells whether a money-statistics element records any game in its 24 hourly counts.
 */
using System;

namespace privaLia.MoneyStatistics
{
    public class MoneyStatisticsUtils
    {
        public static Boolean hasGames(MoneyStatisticsElement moneyStatisticsElement)
        {
            if (moneyStatisticsElement == null)
            {
                return false;
            }

            // Only the hourly fields count: gameMode0 to gameMode3, gamesTotal, gamesSinceReset
            // and freegames are ignored, so an element with gamesTotal 50 but every hour at 0
            // returns false. A null element also gives false. For an element built by the mapper,
            // which copies all 24 hours, the result matches the table's GamesHourTable.HasGames at
            // that moment.
            return (moneyStatisticsElement.games0 +
                moneyStatisticsElement.games1 +
                moneyStatisticsElement.games2 +
                moneyStatisticsElement.games3 +
                moneyStatisticsElement.games4 +
                moneyStatisticsElement.games5 +
                moneyStatisticsElement.games6 +
                moneyStatisticsElement.games7 +
                moneyStatisticsElement.games8 +
                moneyStatisticsElement.games9 +
                moneyStatisticsElement.games10 +
                moneyStatisticsElement.games11 +
                moneyStatisticsElement.games12 +
                moneyStatisticsElement.games13 +
                moneyStatisticsElement.games14 +
                moneyStatisticsElement.games15 +
                moneyStatisticsElement.games16 +
                moneyStatisticsElement.games17 +
                moneyStatisticsElement.games18 +
                moneyStatisticsElement.games19 +
                moneyStatisticsElement.games20 +
                moneyStatisticsElement.games21 +
                moneyStatisticsElement.games22 +
                moneyStatisticsElement.games23) > 0;
        }
    }
}
