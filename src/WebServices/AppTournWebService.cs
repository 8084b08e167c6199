/*
 * Posts tournament data for a table to a URL given by the caller and reads it back by firmware id,
 * both without level-2 security. Posts are throttled per firmware id: an element equal to the last
 * successfully sent one is skipped while fewer than 20 seconds have passed since that send. The
 * two dictionaries hold the last sent element and its time for each firmware id, and both are
 * updated together only after a successful post.
 */
using privaLia.AppTournament;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace privaLia.WebServices
{
    public class AppTournWebService
    {
        private Dictionary<int, AppTournPostElement> _lastSentElements = new Dictionary<int, AppTournPostElement>();
        private Dictionary<int, DateTime> _lastSentTimes = new Dictionary<int, DateTime>();
        private readonly static ILog log = LogManager.GetLogger(typeof(App));
        private const int MINDESTSENDEZEIT_IN_SEK = 20;
        public void PostAppTournData(AppTournPostElement match, string setURL, int timeoutMillies, bool logTime = false)
        {
            if (match == null)
            {
                log.Error("Es wurde versucht ein null-Livematch an den Server zu schicken.");
                return;
            }

            // With no earlier send for this id, lastSent stays DateTime.MinValue, so the 20-second
            // window has long expired and the post goes ahead.
            _lastSentTimes.TryGetValue(match.firmwareId, out DateTime lastSent);
            string jsonContent;

            //Wir senden nur, wenn entweder die Zeit vorbei ist, oder die Daten sich inhaltlich verändert haben.  
            if (lastSent.AddSeconds(MINDESTSENDEZEIT_IN_SEK) > DateTime.Now)
            {
                _lastSentElements.TryGetValue(match.firmwareId, out AppTournPostElement lastSentMatch);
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

            StringBuilder url = new StringBuilder(setURL);

            jsonContent = JsonConvert.SerializeObject(match);

            bool successful = GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, false, logTime, -1);

            if (successful)
            {
                // A failed post leaves the cache unchanged, so identical data is tried again on
                // the next call instead of being suppressed.
                _lastSentElements[match.firmwareId] = match;
                _lastSentTimes[match.firmwareId] = DateTime.Now;
            }
        }
        public AppTournGetElement GetAppTournData(int firmwareId, string getURL, bool logTime = false)
        {
            StringBuilder url = new StringBuilder(getURL);
            // An empty getURL throws IndexOutOfRangeException here. Otherwise a slash is added
            // only when it is missing, so a base ending in "get" with id 7 becomes "get/7".
            if(getURL[getURL.Length - 1] != '/')
            {
                url.Append("/");
            }
            url.Append(firmwareId);

            return GeneralWebService.GetJson<AppTournGetElement>(url.ToString(), false, logTime, -1);
        }
    }
}
