using privaLia.Global;
using privaLia.LiveMatch;

namespace privaLia
{
    /// <summary>
    /// A table as the table lists show it: its id and the web page with its live score
    /// </summary>
    public class TableListboxElement : BasicNotifyPropertyChanged
    {
        private int _tableId;
        public int tableId
        {
            get { return _tableId; }
            // onlineScoreUrl is derived from tableId, so it is notified too.
            set { _tableId = value; NotifyPropertyChanged("tableId"); NotifyPropertyChanged("onlineScoreUrl"); }
        }

        public string onlineScoreUrl
        {
            // Built anew on every read, from the current tableId.
            get { return new LiveMatchWebUrlBuilder().FirmwareId(tableId).Build(); }
        }
    }
}
