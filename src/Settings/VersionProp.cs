using System;

namespace privaLia.Settings
{
    /// <summary>
    /// Program version of the table's controller or of one of its displays (10 bytes: type 2B, id 4B, version 4B, little endian)
    /// </summary>
    public class VersionProp : Global.BasicNotifyPropertyChanged
    {
        private UInt16 _type;
        public UInt16 type { get { return _type; } set { _type = value; NotifyPropertyChanged("type"); NotifyPropertyChanged("propString"); } }
        private UInt32 _id;
        public UInt32 id { get { return _id; } set { _id = value; NotifyPropertyChanged("id"); NotifyPropertyChanged("propString"); } }
        private UInt32 _version;
        public UInt32 version { get { return _version; } set { _version = value; NotifyPropertyChanged("version"); NotifyPropertyChanged("propString"); } }

        /// <summary>
        /// type-id-major.minor.patch
        /// </summary>
        public string propString
        {
            // Only the low three bytes of version are shown; e.g. 0x00010203 gives "1.2.3" and the
            // top byte is dropped.
            get { return type + "-" + id + "-" + ((version >> 16) & 0xFF) + "." + ((version >> 8) & 0xFF) + "." + (version & 0xFF); }
        }

        /// <summary>
        /// Needs at least 10 bytes, or BitConverter throws. BitConverter reads in the machine's
        /// byte order.
        /// </summary>
        public void ImportFromByteArray(byte[] bytes)
        {
            // Each setter also notifies propString, so it is announced three times.
            type = BitConverter.ToUInt16(bytes, 0);
            id = BitConverter.ToUInt32(bytes, 2);
            version = BitConverter.ToUInt32(bytes, 6);
        }

        public override string ToString()
        {
            return "VersionProp[" + propString + "]";
        }
    }
}
