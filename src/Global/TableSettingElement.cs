/*
 * Bindable per-table record held in GlobalSettings.tableSettingElements, pairing a table id with a
 * local flag and a sound package name; the constructor fills the fields directly, so no
 * notification fires during construction.
 */
namespace privaLia.Global
{
    public class TableSettingElement : BasicNotifyPropertyChanged
    {
        private int _tableId;
        private bool _isLocal;
        private string _soundPackageName;

        public TableSettingElement(int tableId, bool isLocal, string soundPackageName)
        {
            _tableId = tableId;
            _isLocal = isLocal;
            _soundPackageName = soundPackageName;
        }

        public int tableId { get { return _tableId; } set { _tableId = value; NotifyPropertyChanged(); } }
        public bool isLocal { get { return _isLocal; } set { _isLocal = value; NotifyPropertyChanged(); } }
        public string soundPackageName { get { return _soundPackageName; } set { _soundPackageName = value; NotifyPropertyChanged(); } }
    }
}
