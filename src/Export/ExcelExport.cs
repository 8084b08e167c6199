/*
 * Builds comma-separated tables from game statistics or from a player ranking and writes them as
 * UTF-8 files named with the current local time. Each ExportToExcel calls the matching
 * ExportToCSV, which calls the matching GetCSV. It then opens the written file in a visible Excel
 * instance through COM interop and auto-fits the columns. Header cells come from Translator, and
 * text fields pass through CsvField so that embedded separators stay in their own column. Errors
 * on the Excel path are logged and swallowed, while ExportToCSV lets file errors reach its caller.
 */
using privaLia.Export;
using privaLia.Global;
using privaLia.Settings;
using privaLia.Settings.GameStatistics;
using privaLia.Tournament;
using privaLia.Utils;
using log4net;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;

namespace privaLia.Export
{
    public class ExcelExport
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Writes one translated header row, then one seven-column row for each non-null element
        /// read by GetElement at indices 0 to Size()-1. Null elements are skipped without leaving a
        /// blank row.
        /// </summary>
        private static string GetCSV(GameStatisticsList gameStatisticsList)
        {
            int size = gameStatisticsList.Size();
            int index = 0;

            var sb = new StringBuilder();
            sb.Append(Translator.Get("gamehistory.gamestart"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.playerA"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.scoreA"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.playerB"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.scoreB"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.modus"));
            sb.Append(',');
            sb.Append(Translator.Get("gamehistory.gametime"));
            sb.AppendLine();

            index = 0;
            while (index < size)
            {
                GameStatisticsElement gameStatisticsElement = gameStatisticsList.GetElement(index);
                if (gameStatisticsElement != null)
                {
                    // Only the player names and modus go through CsvField; the other values are
                    // appended in their formatted form.
                    sb.Append(gameStatisticsElement.gameStart);
                    sb.Append(',');
                    sb.Append(CsvField(gameStatisticsElement.playerNameA));
                    sb.Append(',');
                    sb.Append(gameStatisticsElement.scoreA);
                    sb.Append(',');
                    sb.Append(CsvField(gameStatisticsElement.playerNameB));
                    sb.Append(',');
                    sb.Append(gameStatisticsElement.scoreB);
                    sb.Append(',');
                    sb.Append(CsvField(gameStatisticsElement.modus));
                    sb.Append(',');
                    sb.Append(gameStatisticsElement.gameTimeInMin);
                    sb.AppendLine();
                }
                index++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// The header joins the player and team labels with '/' into one cell, giving eleven
        /// columns. Rows follow the collection's order, and null players are skipped.
        /// </summary>
        private static string GetCSV(ObservableCollection<Player> playerTable)
        {
            var sb = new StringBuilder();
            sb.Append(Translator.Get("tournament.ranking"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.players") + "/" + Translator.Get("tournament.teams"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.shortname"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.gamesplayed"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.points.win"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.points.draw"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.points.lose"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.goals"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.goalsOpponent"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.goalsDiff"));
            sb.Append(',');
            sb.Append(Translator.Get("tournament.points"));
            sb.AppendLine();

            foreach (Player player in playerTable)
            {
                if (player != null)
                {
                    sb.Append(player.ranking);
                    sb.Append(',');
                    sb.Append(CsvField(player.name));
                    sb.Append(',');
                    sb.Append(CsvField(player.shortName));
                    sb.Append(',');
                    sb.Append(player.gamesPlayed);
                    sb.Append(',');
                    sb.Append(player.winCount);
                    sb.Append(',');
                    sb.Append(player.drawCount);
                    sb.Append(',');
                    sb.Append(player.loseCount);
                    sb.Append(',');
                    sb.Append(player.goals);
                    sb.Append(',');
                    sb.Append(player.goalsOpponent);
                    sb.Append(',');
                    sb.Append(player.goalsDiff);
                    sb.Append(',');
                    sb.Append(player.points);
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }

        public static void ExportToExcel(GameStatisticsList gameStatisticsList)
        {
            try
            {
                var excelApp = new Microsoft.Office.Interop.Excel.Application();
                // Make the object visible.
                excelApp.Visible = true;

                // The CSV is written before it is opened. The loop below fits Excel columns 1 to
                // 7, because Excel column indices start at 1 and GetCSV writes seven fields.
                string path = ExportToCSV(gameStatisticsList);
                excelApp.Workbooks.Open(path);

                // If the active sheet is not a Worksheet, the cast gives null, and the exception
                // that follows is caught and logged below.
                var worksheet = excelApp.ActiveSheet as Worksheet;
                for (int i = 0; i < 7; i++)
                {
                    worksheet.Columns[i + 1].AutoFit();
                }
            }
            catch (Exception e)
            {
                log.Error("Excel-Export konnte nicht ausgeführt werden.", e);
            }
        }

        public static void ExportToExcel( string name, ObservableCollection<Player> playerTable)
        {
            try
            {
                var excelApp = new Microsoft.Office.Interop.Excel.Application();
                // Make the object visible.
                excelApp.Visible = true;

                string path = ExportToCSV(name, playerTable);
                excelApp.Workbooks.Open(path);

                var worksheet = excelApp.ActiveSheet as Worksheet;
                // Eleven columns here match the eleven fields of the player table written by
                // GetCSV.
                for (int i = 0; i < 11; i++)
                {
                    worksheet.Columns[i + 1].AutoFit();
                }
            }
            catch (Exception e)
            {
                log.Error("Excel-Export der Spieler-Tabelle konnte nicht ausgeführt werden.", e);
            }
        }

        public static string ExportToCSV(GameStatisticsList gameStatisticsList)
        {
            // The folder string is joined directly to the timestamp, and File.WriteAllText
            // overwrites an existing file, so two exports within the same second end up in one
            // file. Encoding.UTF8 puts a byte-order mark at the start.
            string path = FolderHelper.HISTORY_FOLDER + GenerateFileName() + ".csv";
            string value = GetCSV(gameStatisticsList);
            File.WriteAllText(path, value, Encoding.UTF8);
            return path;
        }

        public static string ExportToCSV(string tournamentName, ObservableCollection<Player> playerTable)
        {
            // The tournament name is made filename-safe and followed directly by the timestamp
            // with no separator, so a tournament called "Cup" gives "Cup" plus the timestamp plus
            // ".csv".
            string path = FolderHelper.TOURNAMENT_FOLDER + ProfileImportExport.makeValidFilename(tournamentName) + GenerateFileName() + ".csv";
            string value = GetCSV(playerTable);
            File.WriteAllText(path, value, Encoding.UTF8);
            return path;
        }



        // a text with a comma, quote or line break goes in quotes, so that it stays one column
        private static string CsvField(string text)
        {
            // Example: x,y becomes "x,y", and say "hi" becomes "say ""hi""". Null is returned
            // unchanged, and StringBuilder.Append of null adds nothing, which leaves an empty
            // cell.
            if (text == null || text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private static string GenerateFileName()
        {
            // Parts are not zero-padded, so 9:05:07 gives "9-5-7" and the names do not sort in
            // time order as text. Resolution is one second.
            var sb = new StringBuilder();
            DateTime localTime = DateTime.Now;
            sb.Append(localTime.Year);
            sb.Append('-');
            sb.Append(localTime.Month);
            sb.Append('-');
            sb.Append(localTime.Day);
            sb.Append('_');
            sb.Append(localTime.Hour);
            sb.Append('-');
            sb.Append(localTime.Minute);
            sb.Append('-');
            sb.Append(localTime.Second);

            return sb.ToString();
        }
    }
}
