using System.Collections.Generic;
using System.Windows.Media;

namespace privaLia.RemoteControl {
    public class RemoteControlWebUrl {
        private string _baseUrl = "https://www.tablecontrol.example/remote/";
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

        private int? _fontSize;
        public int? fontSize {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        private int? _boxSize;
        public int? boxSize {
            get { return _boxSize; }
            set { _boxSize = value; }
        }

        private int? _favColorSize;
        public int? favColorSize {
            get { return _favColorSize; }
            set { _favColorSize = value; }
        }

        private bool _showColorPicker;
        public bool showColorPicker {
            get { return _showColorPicker; }
            set { _showColorPicker = value; }
        }

        private bool _hideNavi;
        public bool hideNavi {
            get { return _hideNavi; }
            set { _hideNavi = value; }
        }

        private List<Color> _favColors;
        public List<Color> favColors {
            get { return _favColors; }
            set { _favColors = value; }
        }
        public string password { get; set; }
    }
}
