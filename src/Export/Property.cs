/*
 * Holds a named list of values as strings for export. Typed constructors and AddValue overloads
 * turn ints, bools, doubles, dates and HSV colours into text, and "---" stands for a missing
 * string value. The typed getters parse the text back and fall back to false, 0 or the default
 * date when parsing fails. Equality and hashing follow the name and every value in order, and
 * ToString joins them with '#'.
 */
namespace privaLia.Export
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Converter;

    public class Property
    {
        private string _name;
        /// <summary>
        /// Starts empty; the JSON constructor replaces this list with the one it is given.
        /// </summary>
        private List<string> _propValues = new List<string>();
        private const string DATETIME_FORMAT = "yyyy.MM.dd-HH:mm:ss";

        public Property(string name)
        {
            this.name = name;
        }

        public Property(string name, string propValue)
        {
            this.name = name;
            this.AddValue(propValue);
        }

        public Property(Property prop)
        {
            this.name = prop.name;
            // Makes a new list, so the copy and the source can change their values independently.
            this.propValues = new List<string>(prop.propValues);
        }

        [Newtonsoft.Json.JsonConstructor]
        public Property(string name, List<string> propValues)
        {
            this.name = name;
            // Keeps the given list itself, so later changes made through either reference are
            // shared.
            this.propValues = propValues;
        }

        public Property(List<string> propValues)
        {
            // The first element is the name, and the rest are values passed through AddValue, so
            // null entries become "---". An empty list throws.
            this.name = propValues[0];
            for (int i = 1; i < propValues.Count(); i++)
            {
                this.AddValue(propValues[i]);
            }
        }

        public Property(string name, List<int> propValues)
        {
            this.name = name;
            for (int i = 0; i < propValues.Count(); i++)
            {
                this.AddValue(propValues[i]);
            }
        }

        public Property(string name, List<bool> propValues)
        {
            this.name = name;
            for (int i = 0; i < propValues.Count(); i++)
            {
                this.AddValue(propValues[i]);
            }
        }

        public Property(string name, bool? propValue)
        {
            this.name = name;
            // Writes lowercase "true" or "false", while AddValue(bool) writes "True" or "False".
            // GetPropBoolByIndex reads both forms, but Equals compares the text and treats them as
            // different.
            if (propValue != null)
                if (propValue == true)
                {
                    this.AddValue("true");
                }
                else
                {
                    this.AddValue("false");
                }
        }

        public Property(string name, int? propValue)
        {
            this.name = name;
            // A null value adds nothing, unlike AddValue(string), which stores "---" for null.
            if (propValue != null)
            {
                this.AddValue(propValue.Value.ToString());
            }
        }

        public Property(string name, DateTime propValue)
        {
            this.name = name;
            this.AddValue(propValue);
        }

        public Property(string name, double? propValue)
        {
            this.name = name;
            // ToString uses the current culture and may write a comma as the decimal separator;
            // GetPropDoubleByIndex accepts that.
            if (propValue != null)
                this.AddValue(propValue.Value.ToString());
        }

        public string name
        {
            get => _name;

            set => _name = value;
        }

        public List<string> propValues
        {
            get => _propValues;

            set => _propValues = value;
        }

        public string GetPropStringByIndex(int index)
        {
            // An index past the end falls back to the first value, so with {"a","b"}, index 5
            // gives "a". A negative index, or any index on an empty list, throws.
            if (index < _propValues.Count)
                return _propValues[index];

            return _propValues[0];
        }

        public bool GetPropBoolByIndex(int index)
        {
            bool val = false;
            // Text that does not parse, such as "---", gives false.
            bool.TryParse(GetPropStringByIndex(index).ToLower(), out val);

            return val;
        }

        public int GetPropIntByIndex(int index)
        {
            int val = 0;
            int.TryParse(GetPropStringByIndex(index), out val);

            return val;
        }

        public double GetPropDoubleByIndex(int index)
        {
            double val = 0;
            // Commas become points and the text is parsed with the invariant culture, so "1,5" and
            // "1.5" both give 1.5. A failed parse gives 0.
            double.TryParse(GetPropStringByIndex(index).Replace(",", "."), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val);

            return val;
        }

        public DateTime GetPropDateTimeByIndex(int index)
        {
            DateTime val = default(DateTime);
            // Uses the same format as writing. Text that does not parse leaves DateTime.MinValue.
            DateTime.TryParseExact(GetPropStringByIndex(index), DATETIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out val);

            return val;
        }

        public ColorHSV GetPropColorHSVByIndex(int index)
        {
            // Text shorter than six characters without '#', such as "---", yields black, which is
            // HSV (0,0,0).
            return HexToColorConverter.convertToColorHSV(GetPropStringByIndex(index));
        }

        public int ValueCount()
        {
            return _propValues.Count;
        }

        public void AddValue(string value)
        {
            // Null and "---" are both stored as the placeholder "---".
            if (value != null && !value.Equals("---"))
                _propValues.Add(value);
            else _propValues.Add("---");
        }

        public void AddValue(int value)
        {
            _propValues.Add(Convert.ToString(value));
        }

        public void AddValue(bool value)
        {
            _propValues.Add(Convert.ToString(value));
        }

        public void AddValue(double value)
        {
            _propValues.Add(Convert.ToString(value));
        }

        public void AddValue(ColorHSV value)
        {
            // A null colour becomes the hex text of red, because HSVToRGB substitutes the default
            // ColorHSV.
            _propValues.Add(HexToColorConverter.convertToHexString(value));
        }

        public void AddValue(DateTime value)
        {
            _propValues.Add(value.ToString(DATETIME_FORMAT));
        }

        public void SetPropByIndex(string value, int index)
        {
            // Only overwrites an existing entry. An index at or past the end, a null value or
            // "---" is ignored, so a value cannot be reset to the placeholder this way; a negative
            // index throws.
            if (index < _propValues.Count && value != null && !value.Equals("---"))
            {
                _propValues[index] = value;
            }
        }

        public void SetPropByIndex(int value, int index)
        {
            SetPropByIndex(Convert.ToString(value), index);
        }

        public void SetPropByIndex(bool value, int index)
        {
            SetPropByIndex(Convert.ToString(value), index);
        }

        public void SetPropByIndex(double value, int index)
        {
            SetPropByIndex(Convert.ToString(value), index);
        }

        public void SetPropByIndex(DateTime value, int index)
        {
            SetPropByIndex(value.ToString(DATETIME_FORMAT), index);
        }

        public void RemoveValue(int index)
        {
            // The index is clamped into range: with three values, 7 removes the last and -2
            // removes the first. On an empty list the index ends at 0 and RemoveAt throws.
            if (index >= _propValues.Count)
                index = _propValues.Count - 1;
            if (index < 0)
                index = 0;

            _propValues.RemoveAt(index);
        }

        public bool ContainsValues()
        {
            return _propValues != null && _propValues.Count > 0;
        }

        public bool ContainsValue(string value)
        {
            foreach (string str in _propValues)
            {
                if (str.Equals(value))
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(name);
            builder.Append('#');
            builder.Append(StringConverter.ListToArrayString(_propValues, "#", "null"));
            return builder.ToString();
        }

        public override bool Equals(object obj)
        {
            Property val = obj as Property;

            // The names and value counts must match, and then each value is compared as ordinal
            // text. Order matters, so {"a","b"} does not equal {"b","a"}.
            if (val != null && _name == val._name)
                if (_propValues.Count == val._propValues.Count)
                   if (this.ValueCount() == val.ValueCount())
                    {
                        for (int i = 0; i < this.ValueCount(); i++)
                        {
                            if (!val.GetPropStringByIndex(i).Equals(GetPropStringByIndex(i)))
                                return false;
                        }

                        return true;
                    }

            return false;
        }

        public override int GetHashCode()
        {
            int hashCode = 2069903738;
            // Combines the name and each value in order, matching Equals. The hash changes
            // whenever a value is added, set or removed.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name);
            foreach (string value in _propValues)
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(value);
            return hashCode;
        }
    }
}
