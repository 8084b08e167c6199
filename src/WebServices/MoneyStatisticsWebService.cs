/*
 * Posts money statistics with level-2 security and keeps per-instance state that filters calls
 * before anything is sent. The filters are a 3-second debounce on calls, a 19-second minimum gap
 * after the last successful post and a rejection of a repeated uniqueRequestId. The public fields
 * hold the last call time, the last successful send time, and that send's request id and game
 * count.
 */
using privaLia.MoneyStatistics;
using log4net;
using Newtonsoft.Json;
using System;
using System.Text;

namespace privaLia.WebServices
{
    public class MoneyStatisticsWebService
    {
        public System.DateTime lastSent = new System.DateTime(2020,1,1);
        /// <summary>
        /// Both start dates lie in the past, so the first call passes both time checks.
        /// </summary>
        public System.DateTime lastEntry = new System.DateTime(2020, 1, 1);
        public string lastUniqueRequestIdSent = "";
        public int lastGameCountSent = 0;
        private static string SET_URL => GeneralWebService.serverUrl + "/api/moneystatistics/public/set/";
        private readonly static ILog log = LogManager.GetLogger(typeof(App));

        public bool PostMoneyStatistics(MoneyStatisticsElement moneyStatistics, int timeoutMillies, bool logTime = false)
        {
            if((DateTime.Now - lastEntry).TotalSeconds < 3)
            {
                return false;
            }
            // This is set before the null check and the later checks, so any call that passes the
            // debounce restarts the 3 seconds, even if it is rejected afterwards. Calls at 0 s, 2
            // s and 4 s let the first and third through.
            lastEntry = DateTime.Now;

            if (moneyStatistics == null)
            {
                log.Error("Es wurde versucht ein null-MoneyStatistics-Element an den Server zu schicken.");
                return false;
            }

            if(lastSent >= DateTime.Now.AddSeconds(-19))
            {
                return false;
            }

            if(lastUniqueRequestIdSent == moneyStatistics.uniqueRequestId)
            {
                log.Debug("Es wurde versucht ein MoneyStatistics-Element mit der gleichen uniqueRequestId an den Server zu schicken.");
                return false;
            }

            StringBuilder url = new StringBuilder(SET_URL);
            url.Append(MoneyStatisticsPasswordGenerator.generate(moneyStatistics));

            string jsonContent = JsonConvert.SerializeObject(moneyStatistics);

            if (GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, true, logTime, moneyStatistics.firmwareId))
            {
                lastSent = DateTime.Now;
                log.Debug("Moneystatistics erfolgreich versendet.");
                lastUniqueRequestIdSent = moneyStatistics.uniqueRequestId;
                lastGameCountSent = moneyStatistics.gamesTotal;
                return true;
            }
            log.Error("MoneyStatistics Post fehlgeschagen");
            return false;
        }


    }
}
