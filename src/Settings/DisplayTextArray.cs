/*
 * Holds a fixed block of 64 DisplayText entries, all created in the constructor, so every index
 * from 0 to 63 has an entry until SetElement replaces it. GetElement, SetElement and SetHexString
 * check only the upper bound; IsEmpty(index) and IsChanged(index) index the array directly.
 * GetCleartext reads an entry's clear text and can strip surrounding whitespace and a trailing "
 * *". Change detection is left to each entry's IsChanged.
 */
using privaLia.Global;
using System.Text;
using System.Text.RegularExpressions;

namespace privaLia.Settings
{
    public class DisplayTextArray : BasicNotifyPropertyChanged, ISettingArray<DisplayText>
    {
        private const int MAX_SIZE = 64;

        public DisplayText[] displayTexts { get { return _displayTexts; } set { _displayTexts = value; } }
        /// <summary>
        /// Sized to 64 slots, which the constructor fills.
        /// </summary>
        private DisplayText[] _displayTexts = new DisplayText[MAX_SIZE];

        /// <summary>
        /// Fills every slot so later calls can dereference entries without null checks; every entry
        /// gets the same useReplacers flag.
        /// </summary>
        public DisplayTextArray(bool useReplacers)
        {
            for (int i = 0; i < MAX_SIZE; i++)
            {
                displayTexts[i] = new DisplayText();
                displayTexts[i].useReplacers = useReplacers;
            }
        }

        public void SetElement(int index, DisplayText dt)
        {
            if (index < MAX_SIZE)
            {
                displayTexts[index] = dt;
            }
        }

        /// <summary>
        /// Parses into the existing entry in place rather than creating a new one, so references
        /// already handed out by GetElement see the new text.
        /// </summary>
        public void SetHexString(int index, string hexString, bool setChanged = false)
        {
            if (index < MAX_SIZE)
            {
                displayTexts[index].ReadSettingString(hexString, true, setChanged);
            }
        }

        public DisplayText GetElement(int index)
        {
            if (index >= MAX_SIZE)
            {
                return null;
            }
            return displayTexts[index];
        }

        /// <summary>
        /// Returns "" for an index of 64 or more and for an empty entry. With removeRollTextSpacer,
        /// "  Hallo *  " loses its outer whitespace ("Hallo *") and then its trailing " *", giving
        /// "Hallo".
        /// </summary>
        public string GetCleartext(int index, bool removeRollTextSpacer = false)
        {
            DisplayText dt = GetElement(index);
            if (dt == null)
            {
                return "";
            }
            if (dt.IsEmpty())
            {
                return "";
            }
            string displayText = GetElement(index).clearText;
            if (removeRollTextSpacer && displayText != null)
            {
                displayText = Regex.Replace(displayText, @"^\s*", "").Trim();
                displayText = Regex.Replace(displayText, @"\s*$", "").Trim();
                return Regex.Replace(displayText, @" \*$", "").Trim();
            }
            else
            {
                return displayText;
            }
        }

        /// <summary>
        /// Unlike GetElement, these two do no bound check, so an index outside 0..63 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool IsEmpty(int index)
        {
            return displayTexts[index].IsEmpty();
        }

        public bool IsChanged(int index)
        {
            return displayTexts[index].IsChanged();
        }

        public bool IsChangedAny()
        {
            bool ret = false;
            // Evaluates IsChanged on every entry without stopping at the first true one.
            foreach (DisplayText dt in displayTexts)
            {
                ret |= dt.IsChanged();
            }
            return ret;
        }

        public int Size()
        {
            return MAX_SIZE;
        }

        public override string ToString()
        {
            // Only changed entries are listed, one per line; the first one follows the
            // "DisplayText:" prefix on the same line.
            StringBuilder sb = new StringBuilder("DisplayText:");
            foreach (DisplayText dt in displayTexts)
            {
                if (dt.IsChanged())
                {
                    sb.AppendLine(dt.ToString());
                }
            }
            return sb.ToString();
        }
    }
}
