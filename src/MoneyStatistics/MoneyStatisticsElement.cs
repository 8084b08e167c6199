/*
 * Holds one money-statistics record for a table: its identity, money and game totals, per-hour and
 * per-mode game counts and two time values. MoneyStatisticsSoccerTableMapper fills it from a
 * table, and MoneyStatisticsPasswordGenerator derives a password from some of its fields.
 */
namespace privaLia.MoneyStatistics
{
    public class MoneyStatisticsElement
    {
        /// <summary>
        /// the firmware id of the table
        /// </summary>
        public int firmwareId { get; set; }
        /// <summary>
        /// the software version of the gamelogic
        /// </summary>
        public string softwareVersion { get; set; }
        /// <summary>
        /// unique Id for each request
        /// </summary>
        public string uniqueRequestId { get; set; }
        /// <summary>
        /// date of database entry
        /// </summary>
        public string dateString { get; set; }

        /// <summary>
        /// The mapper fills these as the stored sum plus the current amount; the password generator
        /// multiplies moneyCash by moneyCashless.
        /// </summary>
        public int moneyCash { get; set; }
        public int moneyCashless { get; set; }
        public int gamesTotal { get; set; }
        public int gamesSinceReset { get; set; }
        /// <summary>
        /// Hourly counts, listed from hour 7 through 23 and then 0 to 6, following the game day
        /// that begins at 7 o'clock as in GamesHourTable.
        /// </summary>
        public int games7 { get; set; }
        public int games8 { get; set; }
        public int games9 { get; set; }
        public int games10 { get; set; }
        public int games11 { get; set; }
        public int games12 { get; set; }
        public int games13 { get; set; }
        public int games14 { get; set; }
        public int games15 { get; set; }
        public int games16 { get; set; }
        public int games17 { get; set; }
        public int games18 { get; set; }
        public int games19 { get; set; }
        public int games20 { get; set; }
        public int games21 { get; set; }
        public int games22 { get; set; }
        public int games23 { get; set; }
        public int games0 { get; set; }
        public int games1 { get; set; }
        public int games2 { get; set; }
        public int games3 { get; set; }
        public int games4 { get; set; }
        public int games5 { get; set; }
        public int games6 { get; set; }
        public int gameMode0 { get; set; }
        public int gameMode1 { get; set; }
        public int gameMode2 { get; set; }
        public int gameMode3 { get; set; }
        public int freegames { get; set; }
        /// <summary>
        /// The mapper sets both to the same value from DateUtils.InstantNow.
        /// </summary>
        public double erstellt { get; set; }
        public double bearbeitet { get; set; }
    }
}
