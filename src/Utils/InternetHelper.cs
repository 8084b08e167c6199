/*
 * Static network checks against the configured server. One check asks the online-check endpoint
 * and expects the text "online". A slower check sends a HEAD request to the server root and can
 * show a translated note on failure. The update check compares the server's latest software
 * version with a fixed local version and shows a note when the server's is newer.
 */
using privaLia.Global;
using privaLia.WebServices;
using System;
using System.Linq;
using System.Net;
using System.Windows;

namespace privaLia.Utils
{
    public class InternetHelper
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(App));

        static string ONLINECHECK_URL => GeneralWebService.serverUrl + "/api/software/public/onlinecheck";

        /// <returns>Returns if the server is online</returns>
        public static bool CheckFastForServerConnection()
        {
            // Four-second timeout. The result is true only when the response body equals "online"
            // exactly.
            String response = GeneralWebService.Get(ONLINECHECK_URL, timeoutMillies: 4000, useLevel2Security: false);
            return response.Equals("online");
        }

        /// <returns>Returns if the connection is possible</returns>
        public static bool CheckForServerConnection(bool showMessage)
        {
            // A HEAD request to the server root with a 15-second timeout. It returns true only for
            // status 200 OK; other success codes give false.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GeneralWebService.serverUrl);
            request.Timeout = 15000;
            request.Method = "HEAD";

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                log.Info(@"Keine Serververbindung zu lannolin.com");
                if (showMessage)
                {
                    Translator.ShowNote("noserverconnection");
                }
                return false;
            }
        }

        public static void CheckForClientUpdate(int timeoutMillies, bool logTime = false)
        {
            String serverVersion = FirmwareUpdateWebservice.GetLatestSoftwareVersion(timeoutMillies, logTime);
            if (serverVersion != null && serverVersion.Length > 0)
            {
                Version parsedServerversion, thisVersion;
                // A version with no dot gets ".0" appended so Version.TryParse accepts it; "5"
                // becomes "5.0". If parsing fails, the result is null, and the comparison below
                // then treats the server version as not newer.
                Version.TryParse(serverVersion.Contains(".") ? serverVersion : serverVersion + ".0", out parsedServerversion);
                // The local version is fixed at 4.8. The note appears only when the server's
                // version is strictly greater, such as 4.9 or 5.0.
                Version.TryParse("4" + @"." + "8", out thisVersion);

                if ((thisVersion) < (parsedServerversion))
                    Translator.ShowNote("newversion", serverVersion);
            }
        }
    }
}
