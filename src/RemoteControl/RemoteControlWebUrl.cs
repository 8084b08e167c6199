/*
 * Holds the options for a remote-control web address as get/set properties over private fields
 * with defaults. By default the language is "de", the color picker is shown and navigation is
 * visible. No sizes and no password are set, and the favourite-color list is empty.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace privaLia.RemoteControl
{
    public class RemoteControlWebUrl
    {
        #region properties

        private int _firmwareId;
        private string _baseUrl = "https://remote.example/remotecontrol/public/";
        private string _lang = "de";
        private bool _showColorPicker = true;
        private bool _colorsSet = false;
        /// <summary>
        /// A null in any of the three sizes marks that size as not given, which is different from
        /// zero.
        /// </summary>
        private int? _boxSize = null;
        private int? _fontSize = null;
        private int? _favColorSize = null;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add colors without creating a
        /// list first.
        /// </summary>
        private List<Color> _favColors = new List<Color>();
        private bool _hideNavi = false;
        private string _password = null;

        public int firmwareId { get => _firmwareId; set => _firmwareId = value; }
        public string baseUrl { get => _baseUrl; set => _baseUrl = value; }
        public string lang { get => _lang; set => _lang = value; }
        public bool showColorPicker { get => _showColorPicker; set => _showColorPicker = value; }
        public bool hideNavi { get => _hideNavi; set => _hideNavi = value; }
        /// <summary>
        /// colorsSet is a separate flag; assigning favColors does not change it.
        /// </summary>
        public bool colorsSet { get => _colorsSet; set => _colorsSet = value; }
        public int? boxSize { get => _boxSize; set => _boxSize = value; }
        public int? fontSize { get => _fontSize; set => _fontSize = value; }
        public int? favColorSize { get => _favColorSize; set => _favColorSize = value; }
        public List<Color> favColors { get => _favColors; set => _favColors = value; }
        public string password { get => _password; set => _password = value; }
        #endregion
        
    }
}
