/*
 * Reads and reports a table's lock state through the server's sperrung endpoints. GetRemoteControl
 * fetches the SperrElement for a firmware id by appending the id to the get URL.
 * SetSperrungCurrentValue posts the table's settings0.deathCount as currentValue to the set URL.
 */
using privaLia.Settings;
using privaLia.WebServices;
using log4net;
using Newtonsoft.Json;
using System.Text;

namespace privaLia.Sperrung
{
    public class SperrWebService
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(SperrWebService));
        /// <summary>
        /// Both URLs are built from GeneralWebService.serverUrl each time they are used, so a
        /// changed server address takes effect on the next call.
        /// </summary>
        private static string GET_URL => GeneralWebService.serverUrl + "/api/sperrung/public/get/";
        private static string SET_URL => GeneralWebService.serverUrl + "/api/sperrung/public/set/";

        static public SperrElement GetRemoteControl(int firmwareId, out bool levelSecurityFailed)
        {
            StringBuilder url = new StringBuilder(GET_URL);
            url.Append(firmwareId);
            return GeneralWebService.GetJson<SperrElement>(url.ToString(), false, true, firmwareId, out levelSecurityFailed);
        }

        /// <summary>
        /// Returns false without any request when table is null; otherwise it returns the result of
        /// the Post.
        /// </summary>
        static public bool SetSperrungCurrentValue(SoccerTable table, int timeoutMillies, bool logTime = false)
        {
            if (table == null)
            {
                log.Error("Es wurde versucht einen null-Kicker an den Server zu schicken.");
                return false;
            }

            SperrElement sperrElement = new SperrElement();
            sperrElement.firmwareId = table.kickerNo;
            sperrElement.currentValue = table.settings0.deathCount;
            // Both timestamps get the current instant. doChange, changeValue and token keep their
            // defaults in what is sent.
            sperrElement.erstellt = DateUtils.InstantNow();
            sperrElement.bearbeitet = DateUtils.InstantNow();

            string jsonContent = JsonConvert.SerializeObject(sperrElement);
            return GeneralWebService.Post(SET_URL, jsonContent, timeoutMillies, true, logTime, table.kickerNo);
        }
    }
}
