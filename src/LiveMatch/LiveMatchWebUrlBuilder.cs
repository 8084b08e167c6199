/*
 * Builds the live match view link with a fluent builder. Each setter returns the builder, and
 * Build joins the base address, the firmware id and a lang query parameter. If they are never set,
 * the language falls back to "de" and the firmware id to 0.
 */
using System.Text;

namespace privaLia.LiveMatch {
    internal class LiveMatchWebUrl {

        private string _baseUrl = "https://www.tablecontrol.example/livematch/view/";
        public string baseUrl {
            get { return _baseUrl; }
            set { _baseUrl = value; }
        }

        private string _lang = "de";
        public string lang {
            get { return _lang; }
            set { _lang = value; }
        }

        private int _firmwareId;
        public int firmwareId {
            get { return _firmwareId; }
            set { _firmwareId = value; }
        }

    }

    public class LiveMatchWebUrlBuilder {
        private LiveMatchWebUrl webUrl = new LiveMatchWebUrl();

        /* einfache web url parameter */
        public LiveMatchWebUrlBuilder Language(string lang) {
            // A null language becomes "de", and longer codes are cut to two characters, so "en-GB"
            // becomes "en". Empty and one-character values pass through unchanged.
            if (lang == null) {
                lang = "de";
            } else if (lang.Length > 2) {
                lang = lang.Substring(0, 2);
            }
            webUrl.lang = lang;
            return this;
        }

        public LiveMatchWebUrlBuilder FirmwareId(int firmwareId)
        {
            this.webUrl.firmwareId = firmwareId; return this;
        }

        /// <summary>
        /// Example: FirmwareId(12) with Language("fr") yields the base address followed by
        /// "12?lang=fr".
        /// </summary>
        public string Build() {
            StringBuilder buildUrl = new StringBuilder(webUrl.baseUrl);
            buildUrl.Append(webUrl.firmwareId);
            buildUrl.Append("?lang=");
            buildUrl.Append(webUrl.lang);
            return buildUrl.ToString();
        }
    }
}
