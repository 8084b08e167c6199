/*
 * Fetches firmware and program-version data from the server at GeneralWebService.serverUrl.
 * GetFirmwareVersions parses a JSON array of version strings and gives an empty list when the
 * answer is JSON null or is not valid JSON. The two firmware getters download a firmware text with
 * a fixed 15-second timeout and split it into lines through ToLineList, which gives null for an
 * empty download. GetLatestSoftwareVersion returns the server's text with surrounding white space
 * trimmed.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace privaLia.WebServices
{
    public class FirmwareUpdateWebservice
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(FirmwareUpdateWebservice));
        /// <summary>
        /// These are expression-bodied properties, so each use reads serverUrl anew and a changed
        /// server address applies to the next request.
        /// </summary>
        private static string VERSIONS_URL => GeneralWebService.serverUrl + "/api/firmware/public/versions";
        private static string LATEST_URL => GeneralWebService.serverUrl + "/api/firmware/public/latest";
        private static string GET_URL => GeneralWebService.serverUrl + "/api/firmware/public/get/";
        private static string SOFTWAREVERSION_URL => GeneralWebService.serverUrl + "/api/software/public/version";
        private const int DOWNLOAD_TIMEOUT = 15000;

        static public List<string> GetFirmwareVersions(int timeoutMillies, bool logTime = false)
        {
            // Only a JsonException is caught here; anything else thrown inside the call reaches
            // the caller.
            try
            {
                List<string> versions = JsonConvert.DeserializeObject<List<string>>(GeneralWebService.Get(VERSIONS_URL, timeoutMillies, false, logTime));
                // A body of "null" deserializes to null, which becomes an empty list here, so this
                // path never returns null.
                return versions ?? new List<string>();
            }
            catch (JsonException ex)
            {
                log.Debug("Fehler beim Wandeln von Json:", ex);
                return new List<string>();
            }
        }

        static public List<string> GetLatestFirmwareList()
        {
            return ToLineList(GeneralWebService.Get(LATEST_URL, DOWNLOAD_TIMEOUT, false));
        }

        static public List<string> GetFirmwareList(string version)
        {
            // Escaping keeps the version inside one path segment; for example, "1.2 beta" becomes
            // "1.2%20beta" and a '/' becomes "%2F".
            return ToLineList(GeneralWebService.Get(GET_URL + Uri.EscapeDataString(version), DOWNLOAD_TIMEOUT, false));
        }

        static public string GetLatestSoftwareVersion(int timeoutMillies, bool logTime = false)
        {
            return GeneralWebService.Get(SOFTWAREVERSION_URL, timeoutMillies, false, logTime).Trim();
        }

        /// <summary>
        /// Firmwaredatei (*.hfw) zeilenweise, wie beim Import aus einer Datei; null wenn nichts geladen wurde.
        /// </summary>
        static private List<string> ToLineList(string firmware)
        {
            if (string.IsNullOrEmpty(firmware))
            {
                log.Error("Firmware konnte nicht vom Server geladen werden.");
                return null;
            }
            List<string> dataList = new List<string>();
            using (StringReader reader = new StringReader(firmware))
            {
                string line;
                // ReadLine ends a line at "\r\n", "\n" or "\r" and drops the break, and a final
                // break adds no empty entry, so "A\r\nB\n" gives ["A", "B"].
                while ((line = reader.ReadLine()) != null)
                {
                    dataList.Add(line);
                }
            }
            return dataList;
        }
    }
}
