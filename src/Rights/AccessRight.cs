/*
 * Models an access level built from AccessRightEnum or copied from another AccessRight. It keeps
 * the level number and its enum name, and the isAuthorized overloads compare levels by that
 * number.
 */
using System;

namespace privaLia.Rights
{
    class AccessRight
    {
        public AccessRight(AccessRightEnum recht)
        {
            _rightNumber = (int) recht;
            _name = System.Enum.GetName(typeof(AccessRightEnum), recht);
        }

        public AccessRight(AccessRight recht)
        {
            _rightNumber = recht.rightNumber;
            _name = recht.name;
        }

        public string name { get { return _name; } }

        private int _rightNumber;
        public int rightNumber { get { return _rightNumber; } }

        /// <summary>
        /// Returns true when the given level's number is at least this object's number. For
        /// example, with this at User (2), Admin (3) gives true and Gast (1) gives false.
        /// </summary>
        public bool isAuthorized(AccessRightEnum shouldhave)
        {
            return ((int)shouldhave >= _rightNumber) ? true : false;
        }

        public bool isAuthorized(int shouldhave)
        {
            return shouldhave >= _rightNumber ? true : false;
        }

        public bool isAuthorized(AccessRight shouldhave)
        {
            return (shouldhave.rightNumber >= _rightNumber) ? true : false;
        }

        public enum AccessRightEnum
        {
            Lesend = 0,
            Gast = 1,
            User = 2,
            Admin = 3,
            Entwickler = 4
        }

        private string _name;
    }

}
