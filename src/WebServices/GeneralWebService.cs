/*
 * Performs the HTTP calls for the web-service classes: Post sends a JSON body, Get returns the
 * response text and GetJson downloads a response and deserializes it. When level-2 security is
 * requested and the password store has a file for the given table id, each call loads that
 * password, refuses non-HTTPS URLs and sends the password in the level2securityPassword header. A
 * reply is accepted only if the store validates its bytes against the returned header. Handled
 * failures are logged and turned into return values instead of exceptions.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace privaLia.WebServices
{
    public class GeneralWebService
    {
        private readonly static ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///   Adresse des Herstellerservers, aus der alle Hersteller-URLs gebildet werden; beim Start aus GlobalSettings.makerServerUrl gesetzt.
        /// </summary>
        public static string serverUrl = "https://www.lannolin.com";

        /// <summary>
        /// Returns true only when the body was written and a response arrived, and, under level 2,
        /// passed signature validation. HttpWebRequest raises WebException for error status codes,
        /// so those also return false. Other exception types, such as an invalid URL in
        /// WebRequest.Create, are not caught.
        /// </summary>
        public static bool Post(string url, string jsonContent, int timeoutMillies, bool useLevel2Security, bool logTime = false, int level2KickerId = -1)
        {
            try
            {
                // This fails only when a password file exists for the table but cannot be read.
                // Without level 2 the password stays null and no header is added.
                if (!TryGetLevel2Password(useLevel2Security, level2KickerId, out string level2SecurityPassword, out bool level2SecurityPasswordEnabled))
                {
                    log.Warn("Level-2-Sicherheitspasswortdatei ist vorhanden, kann aber nicht entschlüsselt werden.");
                    return false;
                }
                // The check runs before the request is built, so the password is never put into a
                // plain HTTP request. A relative URL also fails IsHttpsUrl.
                if (level2SecurityPasswordEnabled && !IsHttpsUrl(url))
                {
                    log.Warn("Level-2-Sicherheitspasswort wird nicht über eine unverschlüsselte HTTP-Verbindung gesendet.");
                    return false;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = timeoutMillies;
                request.ReadWriteTimeout = timeoutMillies;
                if (level2SecurityPasswordEnabled)
                {
                    request.Headers["level2securityPassword"] = level2SecurityPassword;
                }

                UTF8Encoding encoding = new UTF8Encoding();
                byte[] data = encoding.GetBytes(jsonContent);

                // ContentLength must be set before GetRequestStream. It is the UTF-8 byte count,
                // not the character count, so "ä" counts as 2 bytes.
                request.ContentLength = data.Length;
                request.ContentType = "application/json";

                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }

                // The start time is taken after the body is written, so a logged duration covers
                // only waiting for and receiving the response.
                TimeMeasurement.TimeMeasurementObject timeMeasurement = new TimeMeasurement.TimeMeasurementObject("Post auf URL: " + url);
                if (logTime)
                {
                    timeMeasurement.startTime = DateTime.Now;
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (level2SecurityPasswordEnabled)
                    {
                        byte[] responseData;
                        using (Stream responseStream = response.GetResponseStream())
                        {
                            // The whole body is read so the signature is checked over exactly the
                            // bytes received.
                            responseData = ReadAllBytes(responseStream);
                        }
                        if (!Utils.FolderHelper.Level2SecurityPasswordStore.ValidateResponse(level2SecurityPassword, responseData, response.Headers["level2securityPassword"]))
                        {
                            log.Warn("POST-Antwort abgelehnt: Level-2-Signatur fehlt oder ist ungültig.");
                            return false;
                        }
                    }
                }
                if (logTime)
                {
                    timeMeasurement.endTime = DateTime.Now;
                    timeMeasurement.SaveToLog();
                }

                return true;


            }
            catch (WebException)
            {
                log.Debug("WebServiceClient-Verbindung fehlgeschlagen: Post auf " + url + ", JSON: " + jsonContent);
                return false;
            }

        }

        /// <summary>
        /// Returns the body as UTF-8 text, or an empty string after any handled failure, so callers
        /// cannot tell an empty body from a failed call. WebRequest.Create runs outside the try
        /// block, so a malformed URL throws to the caller.
        /// </summary>
        public static string Get(string url, int timeoutMillies, bool useLevel2Security, bool logTime = false, int level2KickerId = -1)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = timeoutMillies;
            request.ReadWriteTimeout = timeoutMillies;
            if (!TryGetLevel2Password(useLevel2Security, level2KickerId, out string level2SecurityPassword, out bool level2SecurityPasswordEnabled))
            {
                log.Warn("Level-2-Sicherheitspasswortdatei ist vorhanden, kann aber nicht entschlüsselt werden.");
                return "";
            }
            if (level2SecurityPasswordEnabled && !IsHttpsUrl(url))
            {
                log.Warn("Level-2-Sicherheitspasswort wird nicht über eine unverschlüsselte HTTP-Verbindung gesendet.");
                return "";
            }
            if (level2SecurityPasswordEnabled)
            {
                request.Headers["level2securityPassword"] = level2SecurityPassword;
            }

            try
            {
                WebResponse response = request.GetResponse();
                using (Stream stream = response.GetResponseStream())
                {
                    // Under level 2 the method returns from inside this block, so signed requests
                    // never log a time measurement.
                    if (level2SecurityPasswordEnabled)
                    {
                        byte[] responseData = ReadAllBytes(stream);
                        if (!Utils.FolderHelper.Level2SecurityPasswordStore.ValidateResponse(level2SecurityPassword, responseData, response.Headers["level2securityPassword"]))
                        {
                            log.Warn("GET-Antwort abgelehnt: Level-2-Signatur fehlt oder ist ungültig.");
                            return "";
                        }
                        return System.Text.Encoding.UTF8.GetString(responseData);
                    }

                    TimeMeasurement.TimeMeasurementObject timeMeasurement = null;

                    if (logTime)
                    {
                        timeMeasurement = new TimeMeasurement.TimeMeasurementObject("Get von URL: " + url);
                        timeMeasurement.startTime = DateTime.Now;
                    }

                    StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
                    string body = reader.ReadToEnd();

                    if (logTime)
                    {
                        timeMeasurement.endTime = DateTime.Now;
                        timeMeasurement.SaveToLog();
                    }

                    return body;
                }
            }
            catch (WebException w)
            {
                log.Debug("WebServiceClient-Verbindung fehlgeschlagen: Get", w);
                return "";
            }
        }

        /// <summary>
        /// This overload takes useLevel2Security before logTime and passes them in swapped
        /// positions to the long overload, which takes logTime first. The validation flag is
        /// discarded.
        /// </summary>
        public static T GetJson<T>(string url, bool useLevel2Security, bool logTime = false, int level2KickerId = -1) where T : new()
        {
            return GetJson<T>(url, logTime, useLevel2Security, level2KickerId, out _);
        }

        /// <summary>
        /// Possible results: a rejected signature, a non-HTTPS URL or an unreadable password file
        /// gives default(T); a failed download or an empty body gives new T(); unparsable JSON
        /// gives default(T). The out flag is set on each rejection, and on download or parse errors
        /// only when level 2 is active.
        /// </summary>
        public static T GetJson<T>(string url, bool logTime, bool useLevel2Security, int level2KickerId, out bool level2SecurityValidationFailed) where T : new()
        {
            level2SecurityValidationFailed = false;
            if (!TryGetLevel2Password(useLevel2Security, level2KickerId, out string level2SecurityPassword, out bool level2SecurityPasswordEnabled))
            {
                log.Warn("Level-2-Sicherheitspasswortdatei ist vorhanden, kann aber nicht entschlüsselt werden.");
                // TryGetLevel2Password fails only when level 2 was requested and a password file
                // exists, so checking the same two conditions again reports that failure through
                // the flag.
                level2SecurityValidationFailed = useLevel2Security && Utils.FolderHelper.Level2SecurityPasswordStore.HasPasswordFile(level2KickerId);
                return default(T);
            }
            if (level2SecurityPasswordEnabled && !IsHttpsUrl(url))
            {
                log.Warn("Level-2-Sicherheitspasswort wird nicht über eine unverschlüsselte HTTP-Verbindung gesendet.");
                level2SecurityValidationFailed = true;
                return default(T);
            }

            using (WebClient wc = new WebClient())
            {
                string response = string.Empty;
                try
                {
                    wc.Encoding = System.Text.Encoding.UTF8;

                    var timeMeasurement = new TimeMeasurement.TimeMeasurementObject("Get Json von URL: " + url);
                    if (logTime)
                    {
                        timeMeasurement.startTime = DateTime.Now;
                    }

                    if (level2SecurityPasswordEnabled)
                    {
                        wc.Headers["level2securityPassword"] = level2SecurityPassword;
                        byte[] responseData = wc.DownloadData(url);
                        if (!Utils.FolderHelper.Level2SecurityPasswordStore.ValidateResponse(level2SecurityPassword, responseData, wc.ResponseHeaders["level2securityPassword"]))
                        {
                            log.Warn("JSON-Antwort abgelehnt: Level-2-Signatur fehlt oder ist ungültig.");
                            level2SecurityValidationFailed = true;
                            return default(T);
                        }
                        response = System.Text.Encoding.UTF8.GetString(responseData);
                    }
                    else
                    {
                        response = wc.DownloadString(url);
                    }

                    if (logTime)
                    {
                        timeMeasurement.endTime = DateTime.Now;
                        timeMeasurement.SaveToLog();
                    }
                }
                catch (Exception ex)
                {
                    // After a download error the response stays empty, so execution continues into
                    // the deserialization below and returns new T().
                    level2SecurityValidationFailed = level2SecurityPasswordEnabled;
                    log.Debug("Fehler beim Download von Json:", ex);
                }
                try
                {
                    // An empty response gives a fresh T instead of null, so callers still get a
                    // usable object after network errors.
                    return string.IsNullOrEmpty(response) ? new T() : JsonConvert.DeserializeObject<T>(response);
                }
                catch (Exception ex)
                {
                    level2SecurityValidationFailed = level2SecurityPasswordEnabled;
                    log.Debug("Fehler beim Wandeln von Json:", ex);
                    return default(T);
                }
            }
        }

        /// <summary>
        /// enabled is true only when level 2 was requested and the store has a password file for
        /// kickerId, and the result is false only when enabled is true but TryGetPassword fails.
        /// For example, requested=false gives true with a null password. requested=true with no
        /// file also gives true, with enabled=false.
        /// </summary>
        private static bool TryGetLevel2Password(bool requested, int kickerId, out string password, out bool enabled)
        {
            password = null;
            enabled = requested && Utils.FolderHelper.Level2SecurityPasswordStore.HasPasswordFile(kickerId);
            return !enabled || Utils.FolderHelper.Level2SecurityPasswordStore.TryGetPassword(kickerId, out password);
        }

        private static bool IsHttpsUrl(string url)
        {
            // A relative or unparsable URL fails TryCreate and therefore counts as not HTTPS.
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
        }

        private static byte[] ReadAllBytes(Stream stream)
        {
            // A null stream gives an empty array, which then goes into signature validation like
            // any other body.
            if (stream == null)
            {
                return new byte[0];
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
