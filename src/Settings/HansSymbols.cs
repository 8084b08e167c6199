/*
 * Holds a fixed array of 16 custom symbols, created with numbers 16 to 31 so that position i holds
 * symbol 16 + i. Size and first number are exposed as methods. SetElement stores the given symbol
 * at a position as it is. AsList returns a new list, so changing that list leaves the array alone,
 * while the symbol objects are shared.
 */
using System.Collections.Generic;

namespace privaLia.Settings
{
    /// <summary>
    /// The mascot symbols ("Hans") of a table, one custom symbol each: custom symbols 16 to 31, placeholder "[n]" in texts
    /// </summary>
    public class HansSymbols
    {
        private const int MAX_SIZE = 16;
        private const int START_NUMBER = 16;

        private CustomSymbol[] _hansSymbols = new CustomSymbol[MAX_SIZE];

        public HansSymbols()
        {
            for (int i = 0; i < MAX_SIZE; i++)
            {
                _hansSymbols[i] = new CustomSymbol((byte)(START_NUMBER + i));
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

        public CustomSymbol GetElement(int index)
        {
            return _hansSymbols[index];
        }

        public void SetElement(int index, CustomSymbol customSymbol)
        {
            _hansSymbols[index] = customSymbol;
        }

        public List<CustomSymbol> AsList()
        {
            return new List<CustomSymbol>(_hansSymbols);
        }
    }
}
