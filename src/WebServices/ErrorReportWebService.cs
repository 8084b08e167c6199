/*
 * Builds an error report for a table and posts it with level-2 security for the table's number.
 * The public overload gathers the versions, login level, game values, profile, settings, app file
 * list and the tails of two logs into one text under "#####" section headers. The private overload
 * then timestamps the report and sends it.
 */
using privaLia.Settings;
using privaLia.Utils;
using log4net;
using Newtonsoft.Json;
using System.Text;

namespace privaLia.WebServices
{
    public class ErrorReportWebService
    {
        private static string SET_URL => GeneralWebService.serverUrl + "/api/fehlerbericht/public/set/";
        private readonly static ILog log = LogManager.GetLogger(typeof(App));


        public bool SendReport(SoccerTable table, string report, int timeoutMillies, bool logTime = false)
        {
            if(table == null || report == null)
            {
                log.Error("Es wurde versucht ein null-Fehlerbericht an den Server zu schicken oder Kicker war null.");
                return false;
            }
            // The literal "#ERROR#" counts as a report that must not be sent, so the method
            // returns false before building anything.
            if(report == "#ERROR#")
            {
                return false;
            }

            ErrorReport errorReport = new ErrorReport();

            errorReport.firmwareId = table.kickerNo;
            // The software version is a fixed string that yields "4.8"; it is not read from the
            // assembly.
            errorReport.softwareVersion = "4" + "." + "8";
            errorReport.firmwareVersion = table.firmwareProp.propString;
            errorReport.displayAVersion = table.dispAProp.propString;
            errorReport.displayBVersion = table.dispBProp.propString;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("#####Fehlerbeschreibung:");
            sb.AppendLine(report);
            sb.AppendLine("#####Login-Level:");
            sb.AppendLine(table.safetyLevel.ToString());
            sb.AppendLine("#####GameValues:");
            sb.AppendLine(table.gameValues.ToString());
            sb.AppendLine("#####Profil:");
            sb.AppendLine(SoccerTableToProfileMapper.ToProfile(table).ToString());
            sb.AppendLine("#####Settings:");
            sb.AppendLine(FileHelper.getGlobalSettingsAsText());
            sb.AppendLine("#####Dateien:");
            sb.AppendLine(FileHelper.getAppFilesAsText());
            // Capping the log tails at 500 error lines and 200 settings lines bounds the size of
            // the posted report text.
            sb.AppendLine("#####ErrorLog (max. 500 Zeilen):");
            sb.AppendLine(LogHelper.getLastErrorLogLines(500));
            sb.AppendLine("#####SettingsLog (max. 200 Zeilen):");
            sb.AppendLine(LogHelper.getLastSettingsLogLines(200));

            errorReport.bericht = sb.ToString();

            return SendReport(errorReport, timeoutMillies, logTime);
            
        }

        private bool SendReport(ErrorReport errorReport, int timeoutMillies, bool logTime = false)
        {
            if (errorReport == null)
            {
                log.Error("Es wurde versucht ein null-Fehlerbericht an den Server zu schicken.");
                return false;
            }

            // Both the creation stamp and the edit stamp are set to the send time, overwriting any
            // values the caller had set.
            errorReport.erstellt = DateUtils.InstantNow();
            errorReport.bearbeitet = DateUtils.InstantNow();

            string jsonContent = JsonConvert.SerializeObject(errorReport);

            return GeneralWebService.Post(SET_URL, jsonContent, timeoutMillies, true, logTime, errorReport.firmwareId);
        }
    }
}
