/*
 * Holds the access level block of six SafetyLevel objects, using the same read, build and
 * change-tracking cycle as the other settings blocks. ReadSettingString replaces all six objects
 * from an AA-prefixed string, and BuildSettingString joins their HexValue texts in the same order.
 * IsChanged compares that build with the text last read or accepted by Reset. A block that is
 * empty or marked for deletion builds as an empty string.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Access levels of the table (type SAFETY_ALL): the level needed to read and to write each settings block
    /// </summary>
    public class SafetySettings : BasicNotifyPropertyChanged, ISetting
    {
        /// <summary>
        /// AA plus six level bytes: 2 + 6*2 = 14 characters.
        /// </summary>
        private const int HEX_STRING_LEN = 14;//AA 00 00 00 00 00 00

        #region Properties
        /// <summary>
        /// Each level starts as its own SafetyLevel holding 0, so a new block can be edited without
        /// null checks.
        /// </summary>
        private SafetyLevel _getParamSetting0 = new SafetyLevel();
        /// <summary>
        /// Replacing the object marks the block non-empty, but changing level on the held object
        /// does not. A new block edited only that way still builds as an empty string.
        /// </summary>
        public SafetyLevel getParamSetting0
        {
            get { return _getParamSetting0; }
            set
            {
                _getParamSetting0 = value;
                _isEmpty = false;
                NotifyPropertyChanged("getParamSetting0");
            }
        }
        private SafetyLevel _getParamSetting1 = new SafetyLevel();
        public SafetyLevel getParamSetting1
        {
            get { return _getParamSetting1; }
            set
            {
                _getParamSetting1 = value;
                _isEmpty = false;
                NotifyPropertyChanged("getParamSetting1");
            }
        }
        private SafetyLevel _getParamSetting2 = new SafetyLevel();
        public SafetyLevel getParamSetting2
        {
            get { return _getParamSetting2; }
            set
            {
                _getParamSetting2 = value;
                _isEmpty = false;
                NotifyPropertyChanged("getParamSetting2");
            }
        }
        private SafetyLevel _setParamSetting0 = new SafetyLevel();
        public SafetyLevel setParamSetting0
        {
            get { return _setParamSetting0; }
            set
            {
                _setParamSetting0 = value;
                _isEmpty = false;
                NotifyPropertyChanged("setParamSetting0");
            }
        }
        private SafetyLevel _setParamSetting1 = new SafetyLevel();
        public SafetyLevel setParamSetting1
        {
            get { return _setParamSetting1; }
            set
            {
                _setParamSetting1 = value;
                _isEmpty = false;
                NotifyPropertyChanged("setParamSetting1");
            }
        }
        private SafetyLevel _setParamSetting2 = new SafetyLevel();
        public SafetyLevel setParamSetting2
        {
            get { return _setParamSetting2; }
            set
            {
                _setParamSetting2 = value;
                _isEmpty = false;
                NotifyPropertyChanged("setParamSetting2");
            }
        }

        private bool _delete = false;
        public bool delete
        {
            get { return _delete; }
            set
            {
                _delete = value;
            }
        }
        #endregion

        private bool _isEmpty = true;
        private string _previousSettingString = "";

        public SafetySettings()
        {
        }

        public SafetySettings(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        /// <summary>
        /// A non-null string is needed. Text shorter than 14 characters or not starting with the
        /// case-sensitive AA empties the block and its baseline and keeps the old level objects.
        /// Longer text is accepted and cut to 14 characters for the baseline.
        /// </summary>
        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // Each level byte sits at 2 + 2*i: the three get levels at characters 2, 4 and 6,
                // and the three set levels at 8, 10 and 12. New objects replace the old ones, so
                // references held to the previous objects no longer affect this block.
                getParamSetting0 = new SafetyLevel(settingString.Substring(2, 2));
                getParamSetting1 = new SafetyLevel(settingString.Substring(4, 2));
                getParamSetting2 = new SafetyLevel(settingString.Substring(6, 2));
                setParamSetting0 = new SafetyLevel(settingString.Substring(8, 2));
                setParamSetting1 = new SafetyLevel(settingString.Substring(10, 2));
                setParamSetting2 = new SafetyLevel(settingString.Substring(12, 2));
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // # matches no build, so IsChanged stays true until Reset.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            // Each HexValue call gives the level's byte as it stands now, so edits made directly
            // on a held SafetyLevel show up here and in IsChanged.
            result.Append(getParamSetting0.HexValue());
            result.Append(getParamSetting1.HexValue());
            result.Append(getParamSetting2.HexValue());
            result.Append(setParamSetting0.HexValue());
            result.Append(setParamSetting1.HexValue());
            result.Append(setParamSetting2.HexValue());

            return result.ToString();
        }
        public byte[] BuildSettingByteArray()
        {
            return StringByteArrayConverter.StringToByteArray(BuildSettingString());
        }

        public bool IsChanged()
        {
            return !_previousSettingString.Equals(BuildSettingString());
        }


        /// <summary>
        /// With delete set, an empty-string read empties the block and its baseline, and delete is
        /// cleared; otherwise the current build becomes the baseline. IsChanged is false after
        /// either branch.
        /// </summary>
        public void Reset()
        {
            if (delete)
            {
                ReadSettingString("", false);
                delete = false;
            }
            else
            {
                _previousSettingString = BuildSettingString();
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("SafetySettings[");
            result.Append("getParamSetting0:");
            result.Append(getParamSetting0.ToString());
            result.Append(", getParamSetting1:");
            result.Append(getParamSetting1.ToString());
            result.Append(", getParamSetting2:");
            result.Append(getParamSetting2.ToString());
            result.Append(", setParamSetting0:");
            result.Append(setParamSetting0.ToString());
            result.Append(", setParamSetting1:");
            result.Append(setParamSetting1.ToString());
            result.Append(", setParamSetting2:");
            result.Append(setParamSetting2.ToString());

            result.Append("]");
            return result.ToString();
        }


        public bool IsEmpty()
        {
            return _isEmpty;
        }

        /// <summary>
        /// Returns the same flag as the delete property.
        /// </summary>
        public bool Delete()
        {
            return _delete;
        }

        public int GetHexStringLength()
        {
            return HEX_STRING_LEN;
        }
    }
}
