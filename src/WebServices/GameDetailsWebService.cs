/*
 * Posts either game details or a software-usage record for a table, each built by
 * GameDetailsCreator from the firmware id. Both methods take the same path: build the element,
 * return false if it is null, append a password generated from the element to the set URL,
 * serialize the element and post it with level-2 security for that firmware id.
 */
using privaLia.GameDetails;
using log4net;
using Newtonsoft.Json;
using System.Text;

namespace privaLia.WebServices
{
    public class GameDetailsWebService
    {
        private static string SET_URL => GeneralWebService.serverUrl + "/api/gamedetails/public/set/";
        private readonly static ILog log = LogManager.GetLogger(typeof(App));

        static public bool PostGameDetails(int firmwareId, int timeoutMillies, bool logTime = false)
        {
            GameDetailsElement gameDetails = GameDetailsCreator.CreateGameDetails(firmwareId);
            if(gameDetails == null)
            {
                log.Error("Es wurde versucht ein null-GameDetails-Element an den Server zu schicken.");
                return false;
            }

            StringBuilder url = new StringBuilder(SET_URL);
            url.Append(GameDetailsPasswordGenerator.generate(gameDetails));

            string jsonContent = JsonConvert.SerializeObject(gameDetails);

            // The result is Post's: false after a network error, a refused level-2 setup or a
            // rejected response signature.
            return GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, true, logTime, firmwareId);
        }

        static public bool PostSoftwareUsage(int firmwareId, int timeoutMillies, bool logTime = false)
        {
            GameDetailsElement gameDetails = GameDetailsCreator.CreateSoftwareUseLog(firmwareId);
            if (gameDetails == null)
            {
                log.Error("Es wurde versucht ein null-GameDetails-Element an den Server zu schicken.");
                return false;
            }

            StringBuilder url = new StringBuilder(SET_URL);
            url.Append(GameDetailsPasswordGenerator.generate(gameDetails));

            string jsonContent = JsonConvert.SerializeObject(gameDetails);
            return GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, true, logTime, firmwareId);
        }
    }
}
