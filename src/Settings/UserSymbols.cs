/*
 * Holds four UserSymbol objects, created once. Each gets four consecutive custom symbol numbers
 * from START_NUMBER: user symbol i gets 4i to 4i+3, so custom symbols 0 to 15 in all.
 */
using System.Collections.Generic;

namespace privaLia.Settings
{
    /// <summary>
    /// The user symbols of a table: custom symbols 0 to 15, four for each user symbol
    /// </summary>
    public class UserSymbols
    {
        private const int MAX_SIZE = 4;
        private const int START_NUMBER = 0;

        private UserSymbol[] _userSymbols = new UserSymbol[MAX_SIZE];

        public UserSymbols()
        {
            for (int i = 0; i < MAX_SIZE; i++)
            {
                _userSymbols[i] = new UserSymbol((byte)i, START_NUMBER + i * UserSymbol.SIZE);
            }
        }

        public int Size()
        {
            return MAX_SIZE;
        }

        public int StartNumber()
        {
            return START_NUMBER;
        }

        public UserSymbol GetElement(int index)
        {
            return _userSymbols[index];
        }

        /// <summary>
        /// Replaces the slot as given; the new symbol's custom symbol numbers are not checked
        /// against this slot.
        /// </summary>
        public void SetElement(int index, UserSymbol userSymbol)
        {
            _userSymbols[index] = userSymbol;
        }

        public List<UserSymbol> AsList()
        {
            // The list is a new copy, so adding or removing items does not change this object, but
            // its elements are the same UserSymbol instances.
            return new List<UserSymbol>(_userSymbols);
        }
    }
}
