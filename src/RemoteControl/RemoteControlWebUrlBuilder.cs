/*
 * Assembles a remote control link through a fluent builder. Each setter stores its value on a
 * RemoteControlWebUrl and returns the builder, so calls can be chained. Build writes the base
 * address, the firmware id and the query parameters in a fixed order, and adds the password only
 * when one is set. Favourite colors are written as hex strings joined with underscores.
 */
using privaLia.Converter;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;

namespace privaLia.RemoteControl {
    public class RemoteControlWebUrlBuilder {

        private RemoteControlWebUrl webUrl = new RemoteControlWebUrl();

        /* einfache web url parameter */
        public RemoteControlWebUrlBuilder Language(string lang) {
            // Stored as given, with no null default and no two-character cut as in
            // LiveMatchWebUrlBuilder.
            webUrl.lang = lang; return this;
        }
        public RemoteControlWebUrlBuilder FirmwareId(int firmwareId) {
            this.webUrl.firmwareId = firmwareId; return this;
        }
        public RemoteControlWebUrlBuilder ShowColorPicker(bool showColorPicker) {
            webUrl.showColorPicker = showColorPicker; return this;
        }
        /// <summary>
        /// A null size appends nothing, leaving "&amp;fontSize=" with an empty value; BoxSize and
        /// FavouriteColorSize behave the same way.
        /// </summary>
        public RemoteControlWebUrlBuilder FontSize(int? fontSize) {
            webUrl.fontSize = fontSize; return this;
        }
        public RemoteControlWebUrlBuilder BoxSize(int? boxSize) {
            webUrl.boxSize = boxSize; return this;
        }
        public RemoteControlWebUrlBuilder FavouriteColorSize(int? favColorSize) {
            webUrl.favColorSize = favColorSize; return this;
        }
        public RemoteControlWebUrlBuilder FavouriteColors(List<Color> favColors) {
            webUrl.favColors = favColors; return this;
        }
        public RemoteControlWebUrlBuilder HideNavi(bool hideNavi) {
            webUrl.hideNavi = hideNavi; return this;
        }
        /// <summary>
        /// Adds to the list held at the time of the call. A later FavouriteColors call replaces
        /// that list along with any colors added here, so call order matters.
        /// </summary>
        public RemoteControlWebUrlBuilder FavouriteColor(Color addColor) {
            webUrl.favColors.Add(addColor); return this;
        }
        public RemoteControlWebUrlBuilder Password(string password) {
            webUrl.password = password; return this;
        }
        /// <summary>
        /// Every parameter except the password is always present, even when empty. Bools print as
        /// "True" or "False".
        /// </summary>
        public string Build() {
            StringBuilder buildUrl = new StringBuilder(webUrl.baseUrl);
            buildUrl.Append(webUrl.firmwareId);
            buildUrl.Append("?lang=");
            buildUrl.Append(webUrl.lang);
            buildUrl.Append("&boxSize=");
            buildUrl.Append(webUrl.boxSize);
            buildUrl.Append("&fontSize=");
            buildUrl.Append(webUrl.fontSize);
            buildUrl.Append("&favColorSize=");
            buildUrl.Append(webUrl.favColorSize);
            buildUrl.Append("&showColorPicker=");
            buildUrl.Append(webUrl.showColorPicker);
            buildUrl.Append("&hideNavi=");
            buildUrl.Append(webUrl.hideNavi);
            buildUrl.Append("&favColors=");
            buildUrl.Append(favColorsListToUrlString(webUrl.favColors));
            // if we actually have a password, encode it also
            if (webUrl.password != null && webUrl.password!="") {
                buildUrl.Append("&password="); 
                buildUrl.Append(Base64Tools.EncodeToUrlBase64(webUrl.password));
            }
            return buildUrl.ToString();
        }

        /// <summary>
        /// Two colors give "hexA_hexB", with no separator before the first. An empty list gives an
        /// empty favColors value.
        /// </summary>
        private string favColorsListToUrlString(List<Color> favColors) {
            StringBuilder favColorsStr = new StringBuilder();
            foreach (Color c in favColors) {
                if (favColorsStr.Length > 0) {
                    favColorsStr.Append('_');
                }
                favColorsStr.Append(HexToColorConverter.convertToHexString(c));
            }
            return favColorsStr.ToString();
        }
    }
}
