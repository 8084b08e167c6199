/*
 * Bindable progress state for a loading bar: a lock flag, current and maximum bar values,
 * visibility and a message, each setter raising PropertyChanged under its explicit property name.
 */
namespace privaLia.Global
{
    public class LoadValues : BasicNotifyPropertyChanged
    {
        private bool _loadLock;
        public bool loadLock
        {
            get { return _loadLock; }
            set { _loadLock = value; NotifyPropertyChanged("loadLock"); }
        }

        private int _loadbarVal;
        public int loadbarVal
        {
            get { return _loadbarVal; }
            set { _loadbarVal = value; NotifyPropertyChanged("loadbarVal"); }
        }

        private int _loadbarValMax;
        public int loadbarValMax
        {
            get { return _loadbarValMax; }
            set { _loadbarValMax = value; NotifyPropertyChanged("loadbarValMax"); }
        }

        private bool _loadbarVisible;
        public bool loadbarVisible
        {
            get { return _loadbarVisible; }
            set { _loadbarVisible = value; NotifyPropertyChanged("loadbarVisible"); }
        }

        private string _loadMsg = "";
        public string loadMsg
        {
            get { return _loadMsg; }
            set { _loadMsg = value; NotifyPropertyChanged("loadMsg"); }
        }

        /// <summary>
        /// Goes through the loadbarVal setter, so each call raises a notification; nothing caps the
        /// value at loadbarValMax, so three calls starting from 9 with a maximum of 10 give 12.
        /// </summary>
        public void IncValue()
        {
            loadbarVal++;
        }
    }
}
