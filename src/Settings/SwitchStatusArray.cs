/*
 * Keeps a fixed set of 16 SwitchStatus records, all created up front, and forwards per-index
 * reads, parses and change checks to them.
 */
using privaLia.Global;
using System;
using System.Linq;
using System.Text;

namespace privaLia.Settings
{
    public class SwitchStatusArray : BasicNotifyPropertyChanged, ISettingArray<SwitchStatus>
    {
        private const int MAX_SIZE = 16;

        private SwitchStatus[] _switchStatusList = new SwitchStatus[MAX_SIZE];
        public SwitchStatus[] switchStatusList
        {
            get { return _switchStatusList; }
            set
            {
                _switchStatusList = value;
            }
        }

        public SwitchStatusArray()
        {
            for (int i = 0; i < MAX_SIZE; i++)
            {
                _switchStatusList[i] = new SwitchStatus();
            }
        }

        /// <summary>
        /// Counts the current array, which holds 16 elements unless switchStatusList was replaced
        /// by an array of another length.
        /// </summary>
        public int Size()
        {
            return switchStatusList.Count();
        }

        /// <summary>
        /// An index at or above 16 is ignored without notice.
        /// </summary>
        public void SetElement(int index, SwitchStatus element)
        {
            if (index < MAX_SIZE)
            {
                switchStatusList[index] = element;
            }
        }

        /// <summary>
        /// Parses into the existing element in place rather than replacing it, so references taken
        /// from GetElement see the new values.
        /// </summary>
        public void SetHexString(int index, String hexString, bool setChanged = false)
        {
            if (index < MAX_SIZE)
            {
                switchStatusList[index].ReadSettingString(hexString, setChanged);
            }
        }

        public SwitchStatus GetElement(int index)
        {
            if (index >= MAX_SIZE)
            {
                return null;
            }
            return switchStatusList[index];
        }

        public bool IsEmpty(int index)
        {
            return switchStatusList[index].IsEmpty();
        }

        public bool IsChanged(int index)
        {
            return switchStatusList[index].IsChanged();
        }

        /// <summary>
        /// |= calls IsChanged on every element instead of stopping at the first change.
        /// </summary>
        public bool IsChangedAny()
        {
            bool result = false;
            foreach (SwitchStatus ss in switchStatusList)
            {
                result |= ss.IsChanged();
            }
            return result;
        }

        /// <summary>
        /// Lists only changed elements, one per line after the label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("SwitchStatus:");

            foreach (SwitchStatus stats in switchStatusList)
            {
                if (stats.IsChanged())
                {
                    result.AppendLine(stats.ToString());
                }
            }
            return result.ToString();
        }
    }
}
