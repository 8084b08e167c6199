/*
 * Builds a MoneyStatisticsElement snapshot of one soccer table for the request id the caller
 * passes in. It copies the firmware id, the money and game totals, the per-hour counts from the
 * table's GamesHourTable and the counts for game modes 0 to 3 from its GameModeTable. It then
 * stamps both time fields with the same current instant and sets a fixed version string.
 */
using privaLia.Settings;

namespace privaLia.MoneyStatistics
{
    public class MoneyStatisticsSoccerTableMapper
    {
        /// <summary>
        /// table must not be null, and its hourTable, gameModeTable and gameValues must be set,
        /// since all of them are dereferenced without checks.
        /// </summary>
        public static MoneyStatisticsElement GetMoneyStatisticsElement(SoccerTable table, string uniqueRequestId)
        {
            MoneyStatisticsElement element = new MoneyStatisticsElement();
            element.firmwareId = table.kickerNo;
            element.dateString = table.hourTable.GetDateString();
            // Money is reported as the stored sum plus the current amount; for example, 40 stored
            // and 5 current gives 45.
            element.moneyCash = table.gameValues.moneySumCash + table.gameValues.moneyCurCash;
            element.moneyCashless = table.gameValues.moneySumCashless + table.gameValues.moneyCurCashless;
            element.gamesTotal = table.gameValues.gamesTotal;
            element.gamesSinceReset = table.gameValues.gamesSum;
            // Hours run from 7 to 23 and then 0 to 6 to match the game day that starts at 7
            // o'clock; GetGames returns 0 for an hour without games.
            element.games7 = table.hourTable.GetGames(7);
            element.games8 = table.hourTable.GetGames(8);
            element.games9 = table.hourTable.GetGames(9);
            element.games10 = table.hourTable.GetGames(10);
            element.games11 = table.hourTable.GetGames(11);
            element.games12 = table.hourTable.GetGames(12);
            element.games13 = table.hourTable.GetGames(13);
            element.games14 = table.hourTable.GetGames(14);
            element.games15 = table.hourTable.GetGames(15);
            element.games16 = table.hourTable.GetGames(16);
            element.games17 = table.hourTable.GetGames(17);
            element.games18 = table.hourTable.GetGames(18);
            element.games19 = table.hourTable.GetGames(19);
            element.games20 = table.hourTable.GetGames(20);
            element.games21 = table.hourTable.GetGames(21);
            element.games22 = table.hourTable.GetGames(22);
            element.games23 = table.hourTable.GetGames(23);
            element.games0 = table.hourTable.GetGames(0);
            element.games1 = table.hourTable.GetGames(1);
            element.games2 = table.hourTable.GetGames(2);
            element.games3 = table.hourTable.GetGames(3);
            element.games4 = table.hourTable.GetGames(4);
            element.games5 = table.hourTable.GetGames(5);
            element.games6 = table.hourTable.GetGames(6);
            element.gameMode0 = table.gameModeTable.GetGames(0);
            element.gameMode1 = table.gameModeTable.GetGames(1);
            element.gameMode2 = table.gameModeTable.GetGames(2);
            element.gameMode3 = table.gameModeTable.GetGames(3);
            element.freegames = table.freeGames;

            int currentTime = DateUtils.InstantNow();
            element.erstellt = currentTime;
            element.bearbeitet = currentTime;
            element.uniqueRequestId = uniqueRequestId;
            // Adding an integer to a string concatenates, which gives "4.8".
            element.softwareVersion = 4 + "." + 8;
            return element;
        }
    }
}
