/*
 * Holds a user's name, password and AccessRight, hands authorization checks to that AccessRight
 * and prints itself as the name followed by the level name in parentheses.
 */
namespace privaLia.Rights
{
    class User
    {
        public User (string name, string password, AccessRight accessRight)
        {
            _name = name;
            _password = password;
            _accessRight = accessRight;
        }

        public string name { get { return _name; } set { _name = value; } }

        public string password { get { return _password; } set { _password = value; } }

        public AccessRight accessRight { get { return _accessRight; } set { _accessRight = value; } }

        /// <summary>
        /// The result is true when shouldhave's number is at least the user's own number; a null
        /// accessRight makes this throw NullReferenceException.
        /// </summary>
        public bool isAuthorized(AccessRight shouldhave)
        {
            return _accessRight.isAuthorized(shouldhave);
        }

        public override string ToString()
        {
            return name + " (" + accessRight.name + ")";
        }

        private string _name;
        private string _password;
        private AccessRight _accessRight;
    }
}
