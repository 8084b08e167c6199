/*
 * Holds the table and global values that ActivateTournament saves before switching to tournament
 * mode and that DeactivateTournament restores. Every property is a plain get/set over its backing
 * field, with no checks.
 */
namespace privaLia.AppTournament
{
    public class AppTournamentSettings
    {

        private bool _automaticLiveMatchStreaming;
        private bool _automaticMonitorStart;
        private bool _automaticCashlessPayment;
        private bool _automaticRemoteControlRecipient;
        /// <summary>
        /// Unlike the other flags, the three monitor flags are nullable. Save passes the value,
        /// null included, to the Property constructor.
        /// </summary>
        private bool? _monitorShowIdlePicture;
        private bool? _monitorShowGameTime;
        private bool? _monitorShowMoney;
        /// <summary>
        /// moneyPrice is an int while standardGameWait is a byte, so only 0 to 255 fits. Import
        /// narrows the stored integer with a cast, so a stored 300 reads back as 44.
        /// </summary>
        private int _moneyPrice;
        private byte _standardGameWait;
        /// <summary>
        /// These mirror switch1Lock and switch2Lock of the table's settings2.setting.
        /// </summary>
        private bool _lockButton1;
        private bool _lockButton2;

        public bool automaticLiveMatchStreaming
        {
            get { return _automaticLiveMatchStreaming; }
            set { _automaticLiveMatchStreaming = value; }
        }

        public bool automaticMonitorStart
        {
            get { return _automaticMonitorStart; }
            set { _automaticMonitorStart = value; }
        }

        public bool automaticCashlessPayment
        {
            get { return _automaticCashlessPayment; }
            set { _automaticCashlessPayment = value; }
        }

        public bool automaticRemoteControlRecipient
        {
            get { return _automaticRemoteControlRecipient; }
            set { _automaticRemoteControlRecipient = value; }
        }

        public bool? monitorShowIdlePicture
        {
            get { return _monitorShowIdlePicture; }
            set { _monitorShowIdlePicture = value; }
        }

        public bool? monitorShowGameTime
        {
            get { return _monitorShowGameTime; }
            set { _monitorShowGameTime = value; }
        }

        public bool? monitorShowMoney
        {
            get { return _monitorShowMoney; }
            set { _monitorShowMoney = value; }
        }

        public int moneyPrice
        {
            get { return _moneyPrice; }
            set { _moneyPrice = value; }
        }

        public byte standardGameWait
        {
            get { return _standardGameWait; }
            set { _standardGameWait = value; }
        }

        public bool lockButton1
        {
            get { return _lockButton1; }
            set { _lockButton1 = value; }
        }

        public bool lockButton2
        {
            get { return _lockButton2; }
            set { _lockButton2 = value; }
        }
    }
}
