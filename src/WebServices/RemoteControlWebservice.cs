/*
 * Sends a table's remote-control element to the manufacturer server and fetches it by firmware id,
 * both with level-2 security for that id.
 */
using privaLia.RemoteControl;
using NodaTime;
using System.Text;
using System.Windows;
using log4net;
using Newtonsoft.Json;

namespace privaLia.WebServices
{
    public class RemoteControlWebservice
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(App));
        private static string GET_URL => GeneralWebService.serverUrl + "/api/remotecontrol/public/get/";
        private static string SET_URL => GeneralWebService.serverUrl + "/api/remotecontrol/public/set/";
        static public void SetRemoteControl(RemoteControlElement rc, int timeoutMillies, bool logTime = false)
        {
            if (rc == null)
            {
                log.Error("Es wurde versucht ein null-RemoteControlElement an den Server zu schicken.");
                return;
            }

            string jsonContent = JsonConvert.SerializeObject(rc);
            // The Post result is discarded, so the caller is not told whether the element arrived.
            GeneralWebService.Post(SET_URL, jsonContent, timeoutMillies, true, logTime, rc.firmwareId);
        }
        static public RemoteControlElement GetRemoteControl(int firmwareId)
        {
            StringBuilder url = new StringBuilder(GET_URL);
            url.Append(firmwareId);
            // Time logging is off here. The result is a fresh empty element after a failed
            // download, and null after a rejected signature or bad JSON.
            return GeneralWebService.GetJson<RemoteControlElement>(url.ToString(), true, false, firmwareId);
        }
    }
}
