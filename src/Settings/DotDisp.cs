/*
 * Holds the dot display's brightness and scroll speed and converts them to and from a fixed
 * six-hex-char record: "AA", brightness, then scroll speed. ReadSettingString parses a record and
 * keeps it as the baseline. BuildSettingString rebuilds the record from the fields, and IsChanged
 * compares the two. Reset either applies a pending delete or takes the current record as the new
 * baseline.
 */
using privaLia.Converter;
using privaLia.Global;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// Dot display setting of the table (type DISPSETTING): brightness and scroll speed
    /// </summary>
    public class DotDisp : BasicNotifyPropertyChanged, IReadableSetting
    {
        private const int HEX_STRING_LEN = 6;//AA 00 00

        #region Properties
        private byte _brightness;
        public byte brightness
        {
            get { return _brightness; }
            set
            {
                _brightness = value;
                // Setting either value marks the setting as present.
                _isEmpty = false;
                NotifyPropertyChanged("brightness");
            }
        }
        private byte _scrollSpeed;
        public byte scrollSpeed
        {
            get { return _scrollSpeed; }
            set
            {
                _scrollSpeed = value;
                _isEmpty = false;
                NotifyPropertyChanged("scrollSpeed");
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

        public DotDisp()
        {
        }

        public DotDisp(string settingString, bool setChanged = false)
        {
            ReadSettingString(settingString, setChanged);
        }

        public void ReadSettingString(string settingString, bool setChanged = false)
        {
            if (settingString.Length >= HEX_STRING_LEN
                && settingString.Substring(0, 2).Equals("AA"))
            {
                // "AA0A05" gives brightness 10 and scroll speed 5, and the setters also mark the
                // setting as not empty.
                brightness = HexStringConverter.HexStringToByte(settingString.Substring(2, 2));
                scrollSpeed = HexStringConverter.HexStringToByte(settingString.Substring(4, 2));
                // Only the first six chars become the baseline, so any data after them is ignored.
                _previousSettingString = settingString.Substring(0, HEX_STRING_LEN);

                _isEmpty = false;
            }
            else
            {
                // Brightness and speed keep their old values; only the empty flag keeps
                // BuildSettingString from writing them.
                _previousSettingString = "";
                _isEmpty = true;
            }
            if (setChanged)
            {
                // A baseline of "#" never equals a built record, so IsChanged returns true.
                _previousSettingString = "#";
            }
        }

        public string BuildSettingString()
        {
            // An empty or deleted setting builds as "". That differs from any stored record, so a
            // delete counts as a change.
            if (_isEmpty || _delete)
                return "";
            StringBuilder result = new StringBuilder("AA");

            result.Append(HexStringConverter.ByteToHexString(brightness));
            result.Append(HexStringConverter.ByteToHexString(scrollSpeed));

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


        public void Reset()
        {
            if (delete)
            {
                // The delete is applied by parsing an empty string, which marks the setting empty
                // and clears the baseline.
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
            StringBuilder result = new StringBuilder("DotDisp[");
            result.Append("brightness:");
            result.Append(brightness);
            result.Append(", scrollSpeed:");
            result.Append(scrollSpeed);

            result.Append("]");
            return result.ToString();
        }


        public bool IsEmpty()
        {
            return _isEmpty;
        }

        public bool Delete()
        {
            return _delete;
        }

        public int GetHexStringLength()
        {
            // Returns the fixed record size even when BuildSettingString gives "".
            return HEX_STRING_LEN;
        }
    }
}
