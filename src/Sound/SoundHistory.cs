using System;
using System.Collections.Generic;
using System.Linq;

namespace privaLia.Sound
{
    /// <summary>
    /// Remembers the last played background files so that a file is not repeated within the last <c>size</c> plays
    /// (or fewer, when there are not that many files to choose from).
    /// </summary>
    public class SoundHistory
    {
        private int _size;
        private List<string> _history = new List<string>();

        public SoundHistory(int size)
        {
            _size = size;
        }

        /// <summary>
        /// True (and the file is recorded as played) when the file is not among the last plays.
        /// </summary>
        public bool IsPlayable(string filePath, int availableFiles)
        {
            int window = Math.Min(_size, availableFiles - 1);
            if (_history.Skip(_history.Count - Math.Max(0, window)).Contains(filePath))
            {
                return false;
            }
            _history.Add(filePath);
            if (_history.Count > _size)
            {
                _history.RemoveAt(0);
            }
            return true;
        }
    }
}
