/*
 * Posts and fetches a table's live-match data on the manufacturer server with level-2 security for
 * the table's firmware id. Posts are throttled per firmware id: an element equal to the last
 * successful one is skipped for 20 seconds after that send, and only successful posts update the
 * two dictionaries. Both URLs end in a value from PasswordGenerator, and the fetch URL places the
 * firmware id and a slash before it.
 */
using privaLia.LiveMatch;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace privaLia.WebServices
{
    public class LiveMatchWebService
    {
        private Dictionary<int, LiveMatchElement> _lastSentElements = new Dictionary<int, LiveMatchElement>();
        private Dictionary<int, DateTime> _lastSentTimes = new Dictionary<int, DateTime>();
        private readonly static ILog log = LogManager.GetLogger(typeof(App));
        private const int MINDESTSENDEZEIT_IN_SEK = 20;
        private static string GET_URL => GeneralWebService.serverUrl + "/api/livematch/public/get/";
        private static string SET_URL => GeneralWebService.serverUrl + "/api/livematch/public/set/";
        public void PostLiveMatch(LiveMatchElement match, int timeoutMillies, bool logTime = false)
        {
            if (match == null)
            {
                log.Error("Es wurde versucht ein null-Livematch an den Server zu schicken.");
                return;
            }

            // With no earlier send for this id, lastSent is DateTime.MinValue and the window has
            // long expired, so the first post for an id always goes ahead.
            _lastSentTimes.TryGetValue(match.firmwareId, out DateTime lastSent);
            string jsonContent;

            //Wir senden nur, wenn entweder die Zeit vorbei ist, oder die Daten sich inhaltlich verändert haben.  
            if (lastSent.AddSeconds(MINDESTSENDEZEIT_IN_SEK) > DateTime.Now)
            {
                _lastSentElements.TryGetValue(match.firmwareId, out LiveMatchElement lastSentMatch);
                if (lastSentMatch != null)
                {
                    if (lastSentMatch.Equals(match))
                    {
                        /*
                         * Daten sind noch aktuell. Der Server vergisst die Daten nach 20s wieder.
                         * Die Daten müssten also noch auf dem Server sehen, es macht also kein Sinn sie nochmal zu schicken.
                         */
                        return;
                    }
                }
            }

            StringBuilder url = new StringBuilder(SET_URL);
            url.Append(PasswordGenerator.generate());

            jsonContent = JsonConvert.SerializeObject(match);

            bool successful = GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, true, logTime, match.firmwareId);

            if (successful)
            {
                // A failed post keeps the previous entry, so identical data is retried on the next
                // call instead of being suppressed.
                _lastSentElements[match.firmwareId] = match;
                _lastSentTimes[match.firmwareId] = DateTime.Now;
            }
        }
        public LiveMatchElement GetLiveMatch(int firmwareId, bool logTime = false)
        {
            StringBuilder url = new StringBuilder(GET_URL);
            url.Append(firmwareId);
            url.Append('/');
            url.Append(PasswordGenerator.generate());

            // Returns an empty element after a failed download or an empty body, and null after a
            // rejected signature or unreadable JSON.
            return GeneralWebService.GetJson<LiveMatchElement>(url.ToString(), true, logTime, firmwareId);
        }
    }
}
