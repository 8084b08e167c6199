/*
 * Keeps a fixed number of records of one type, each able to read and rebuild its own hex string,
 * and answers empty and changed queries per slot or for all of them. The size is fixed at
 * construction, and the subclasses below only pick a record type and a count.
 */
using privaLia.Global;
using System;
using System.Text;

namespace privaLia.Settings
{
    /// <summary>
    /// A setting that reads itself from the table's hex string
    /// </summary>
    public interface IReadableSetting : ISetting
    {
        void ReadSettingString(string settingString, bool setChanged = false);
    }

    /// <summary>
    /// The numbered records of one type, as the table holds them (like SwitchStatusArray)
    /// </summary>
    public class SettingArray<T> : BasicNotifyPropertyChanged, ISettingArray<T> where T : class, IReadableSetting, new()
    {
        /// <summary>
        /// Filled completely by the constructor, so every slot holds a record unless SetElement
        /// stores null.
        /// </summary>
        protected T[] _elements;

        public SettingArray(int size)
        {
            _elements = new T[size];
            for (int i = 0; i < size; i++)
            {
                _elements[i] = new T();
            }
        }

        public int Size()
        {
            return _elements.Length;
        }

        public void SetElement(int index, T element)
        {
            // Only indices at or past the end are ignored here; SetHexString and GetElement share
            // this check, while IsEmpty and IsChanged index the array directly.
            if (index < _elements.Length)
            {
                _elements[index] = element;
            }
        }

        public void SetHexString(int index, String hexString, bool setChanged = false)
        {
            if (index < _elements.Length)
            {
                // Updates the existing record in place instead of replacing it, so references
                // already taken from GetElement stay valid.
                _elements[index].ReadSettingString(hexString, setChanged);
            }
        }

        public T GetElement(int index)
        {
            if (index >= _elements.Length)
            {
                return null;
            }
            return _elements[index];
        }

        public bool IsEmpty(int index)
        {
            return _elements[index].IsEmpty();
        }

        public bool IsChanged(int index)
        {
            return _elements[index].IsChanged();
        }

        public bool IsChangedAny()
        {
            bool result = false;
            foreach (T element in _elements)
            {
                // The non-short-circuit |= calls IsChanged on every element, even after one has
                // reported a change.
                result |= element.IsChanged();
            }
            return result;
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder(typeof(T).Name + ":");

            foreach (T element in _elements)
            {
                // Only changed records are listed, one per line after the type name; with none
                // changed the result is just the name and a colon.
                if (element.IsChanged())
                {
                    result.AppendLine(element.ToString());
                }
            }
            return result.ToString();
        }
    }

    public class EventArray : SettingArray<Event>
    {
        public EventArray() : base(16) { }
    }

    public class MoneyTimeArray : SettingArray<MoneyTimeValue>
    {
        public MoneyTimeArray() : base(8) { }
    }

    public class GameParamsAArray : SettingArray<GameParamsA>
    {
        public GameParamsAArray() : base(16) { }
        /// <summary>
        /// Returns the backing array itself, so assigning to one of its slots replaces the record
        /// in this collection.
        /// </summary>
        public GameParamsA[] gameParams { get { return _elements; } }
    }

    public class GameParamsBArray : SettingArray<GameParamsB>
    {
        public GameParamsBArray() : base(16) { }
        public GameParamsB[] gameParams { get { return _elements; } }
    }

    public class SubGameParamsArray : SettingArray<SubGameParams>
    {
        public SubGameParamsArray() : base(32) { }
        public SubGameParams[] subGameParams { get { return _elements; } }
    }

    public class DotDispArray : SettingArray<DotDisp>
    {
        public DotDispArray() : base(16) { }
    }
}
