/*
 * Templates for the history lines; each upper-case token is replaced by GameStatisticsInfoString,
 * so "HOUR:MIN" becomes for example "09:05".
 */
namespace privaLia.Settings.GameStatistics
{
    public class HistoryStringTypes
    {
        // Konfiguration der History-Strings
        public const string HISTORY_LONG_GERMAN = "HOUR:MIN Uhr - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 - (DURATION min)";
        public const string HISTORY_LONG_ENGLISH = "HOUR:MIN h - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)";
        public const string HISTORY_SHORT = "TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)";
    }
}
