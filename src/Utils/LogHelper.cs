/*
 * Builds log text from game statistics and reads the tails of the error and settings log files.
 * The summary line uses a translated format filled by GameStatisticsInfoString. The details line
 * lists fixed key=value pairs after a timestamp. Both log readers turn a null read into an empty
 * string.
 */
using privaLia.Export;
using privaLia.Global;
using privaLia.Settings.GameStatistics;
using System.Linq;
using System.Security;
using System.Text;

namespace privaLia.Utils
{
    public class LogHelper
    {
        /// <summary>
        /// Day-first, 24-hour pattern that prefixes the details line.
        /// </summary>
        public const string DATEFORMAT = "dd.MM.yyyy HH:mm:ss";

        public static string gameHistoryLogString(GameStatisticsElement element)
        {
            // The format is looked up under the key "log.gamehistory", and
            // GameStatisticsInfoString fills it with the element's values.
            string format = Translator.Get("log.gamehistory");
            return GameStatisticsInfoString.createInfoString(element, format);
        }

        public static string gameHistoryLogDetailsString(GameStatisticsElement element)
        {
            // The result is the start time, a colon, then comma-separated key=value pairs with no
            // spaces. Values are appended as they are, so a comma inside a player name is not
            // escaped.
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append(element.gameStart.ToString(LogHelper.DATEFORMAT));
            str.Append(@":id="); str.Append(element.tableId);
            str.Append(@",gamesTotal="); str.Append(element.gamesTotal);
            str.Append(@",modus="); str.Append(element.modus);
            str.Append(@",playerA="); str.Append(element.playerNameA);
            str.Append(@",playerB="); str.Append(element.playerNameB);
            str.Append(@",scoreA="); str.Append(element.scoreA);
            str.Append(@",scoreB="); str.Append(element.scoreB);
            str.Append(@",gameTime="); str.Append(element.gameTimeInSec);
            str.Append(@",price="); str.Append(element.price);
            str.Append(@",moneyCurCash="); str.Append(element.moneyCurCash);
            str.Append(@",moneyCurCashless="); str.Append(element.moneyCurCashless);
            str.Append(@",moneySumCash="); str.Append(element.moneySumCash);
            str.Append(@",moneySumCashless="); str.Append(element.moneySumCashless);

            return str.ToString();
        }

        public static string getLastErrorLogLines(int linecount)
        {
            // Reads the last linecount lines of errorLog.log in the log folder. A null result
            // becomes "", so callers never receive null.
            string lastlines = TextfileImporter.readLastLinesAsText(FolderHelper.LOG_FOLDER + "errorLog.log", linecount);
            if (lastlines != null)
                return lastlines;
            return "";
        }

        public static string getLastSettingsLogLines(int linecount)
        {
            // Same as the error-log tail, but for settingsLog.log.
            string lastlines = TextfileImporter.readLastLinesAsText(FolderHelper.LOG_FOLDER + "settingsLog.log", linecount);
            if (lastlines != null)
                return lastlines;
            return "";
        }
    }
}
