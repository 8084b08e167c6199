/*
 * Turns a table's safetyLevel into four role flags, each raising a change notification when
 * SetBools assigns it.
 */
using privaLia.Global;

namespace privaLia.Settings
{
    /// <summary>
    /// Who is logged in at a table, from its safety level (guest: 0 or 255, user: 1-4, admin: 5-8, developer: 9)
    /// </summary>
    public class SafetyBools : BasicNotifyPropertyChanged
    {
        private bool _isDeveloper;
        public bool isDeveloper { get { return _isDeveloper; } set { _isDeveloper = value; NotifyPropertyChanged("isDeveloper"); } }
        private bool _isAdmin;
        public bool isAdmin { get { return _isAdmin; } set { _isAdmin = value; NotifyPropertyChanged("isAdmin"); } }
        private bool _isUser;
        public bool isUser { get { return _isUser; } set { _isUser = value; NotifyPropertyChanged("isUser"); } }
        private bool _isGuest = true;
        public bool isGuest { get { return _isGuest; } set { _isGuest = value; NotifyPropertyChanged("isGuest"); } }

        public void SetBools(SoccerTable table, GlobalSettings globalSettings)
        {
            // Only 1 to 9 counts as logged in: 9 gives developer, 5 to 9 admin, 1 to 9 user, and
            // any other value guest. For example, level 6 sets admin and user and clears developer
            // and guest.
            int level = table.safetyLevel;
            bool loggedIn = level >= 1 && level <= 9;
            isDeveloper = loggedIn && level >= 9;
            isAdmin = (loggedIn && level >= 5) || isDeveloper;
            isUser = loggedIn || isAdmin;
            isGuest = !isUser;
        }
    }
}
