/*
 * Fetches a table's global settings JSON with level-2 security and checks its securityToken. It
 * then applies the settings on the WPF dispatcher thread and posts the same JSON back as
 * confirmation. The expected token is the lowercase SHA-256 hex of a fixed prefix plus the
 * firmware id, and TokensMatch compares the two tokens over their full length. Each failing step
 * ends the call through a return or a logged warning, so no exception reaches the caller.
 */
using privaLia.Global;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace privaLia.WebServices
{
    /// <summary>
    ///   Ruft die globalen JSON-Programmeinstellungen einmalig beim Programmstart ab.
    /// </summary>
    public class GlobalSettingsWebService
    {
        private static string GET_URL => GeneralWebService.serverUrl + "/programsettings/get/";
        private static string CONFIRMATION_URL => GeneralWebService.serverUrl + "/programsettings/confirm/";
        private readonly static ILog log = LogManager.GetLogger(typeof(GlobalSettingsWebService));

        /// <summary>
        ///   Ruft einmalig die globalen JSON-Programmeinstellungen ab, schreibt sie in die lokalen
        ///   Einstellungen des offenen Programmfensters und sendet anschließend eine einmalige
        ///   JSON-Bestätigung zurück, sofern der Abruf erfolgreich war.
        /// </summary>
        static public void GetAndApplyGlobalSettings(int firmwareId, GlobalSettings current, int timeoutMillies, bool logTime = false)
        {
            string json;
            try
            {
                // Get returns an empty string after any handled failure, including a rejected
                // level-2 signature, and that ends the call here.
                json = GeneralWebService.Get(GET_URL + firmwareId, timeoutMillies, true, logTime, firmwareId);
                if (string.IsNullOrWhiteSpace(json))
                {
                    return;
                }

                // JObject.Parse throws for JSON that is not an object, which ends in the catch
                // below. The key is matched case-insensitively and only a string value is
                // accepted, so a number or a missing key gives null and fails the match.
                JToken securityTokenToken = JObject.Parse(json).GetValue("securityToken", StringComparison.OrdinalIgnoreCase);
                string securityToken = securityTokenToken != null && securityTokenToken.Type == JTokenType.String
                    ? securityTokenToken.Value<string>()
                    : null;
                if (!TokensMatch(GenerateSecurityToken(firmwareId), securityToken))
                {
                    log.Warn("GlobalSettings-JSON abgelehnt: Sicherheitstoken fehlt oder ist ungültig.");
                    return;
                }

                Application app = Application.Current;
                // Without a running WPF Application, or once shutdown has begun, the import cannot
                // be dispatched, so nothing is applied or confirmed.
                if (app == null || app.Dispatcher.HasShutdownStarted)
                {
                    return;
                }

                GlobalSettingsImportExport importer = new GlobalSettingsImportExport();
                // Invoke is synchronous, so the import has finished before the confirmation is
                // posted.
                app.Dispatcher.Invoke(() => importer.ImportViaJson(json, current));

                // A failed confirmation is only logged, and the imported settings remain applied.
                if (!GeneralWebService.Post(CONFIRMATION_URL + firmwareId, json, timeoutMillies, true, logTime, firmwareId))
                {
                    log.Warn("Die JSON-Bestätigung der GlobalSettings konnte nicht gesendet werden.");
                }
            }
            catch (Exception ex)
            {
                log.Warn("Der einmalige GlobalSettings-Abruf beim Programmstart ist fehlgeschlagen.", ex);
            }
        }

        static public string GenerateSecurityToken(int firmwareId)
        {
            // InvariantCulture keeps the digits independent of the system culture, so id 12 hashes
            // text ending in "|12".
            string source = "privaLia|GlobalSettings|" + firmwareId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    // "x2" writes two lowercase hex digits per byte, giving a 64-character token,
                    // so a token sent in uppercase does not match.
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }

        static private bool TokensMatch(string expectedToken, string receivedToken)
        {
            if (receivedToken == null)
            {
                return false;
            }

            byte[] expected = Encoding.UTF8.GetBytes(expectedToken);
            byte[] received = Encoding.UTF8.GetBytes(receivedToken);
            // The length difference seeds the result, and the loop runs over the longer input with
            // zero padding and no early exit. For example, "ab" against "abc" already differs in
            // length (2 xor 3 = 1), so the result stays unequal.
            int difference = expected.Length ^ received.Length;
            int byteCount = Math.Max(expected.Length, received.Length);
            for (int i = 0; i < byteCount; i++)
            {
                byte expectedByte = i < expected.Length ? expected[i] : (byte)0;
                byte receivedByte = i < received.Length ? received[i] : (byte)0;
                difference |= expectedByte ^ receivedByte;
            }
            return difference == 0;
        }
    }
}
