/*
 * Holds a named list of Property entries in which a name may repeat, and reads them as strings,
 * ints, doubles or bools with fallbacks. Every typed getter passes through getPropertyValue, which
 * takes the first property with a matching name and asks it for the value at an index. A missing
 * property yields the caller's default, and conversion failures are logged and also yield the
 * default. addProperty accepts only named properties that contain values. ToString puts one entry
 * per line, the text ProfileImportExport writes and parses back.
 */
using privaLia.Converter;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace privaLia.Export
{
    public class Profile
    {
        private readonly static ILog log = LogManager.GetLogger(
    MethodBase.GetCurrentMethod().DeclaringType);

        private string _name;
        private Collection<Property> _properties;

        public Profile()
        {
            _properties = new Collection<Property>();
        }

        /// <summary>
        /// The given collection is stored, not copied, so later changes by the caller show up in
        /// this profile and the reverse.
        /// </summary>
        public Profile(string name, Collection<Property> propertiesCollection)
        {
            _name = name;
            _properties = propertiesCollection;
        }

        public Profile(string name)
        {
            _name = name;
            _properties = new Collection<Property>();
        }

        /// <summary>
        /// Copies the references into a new collection: adding or removing entries in the copy
        /// leaves the original list alone, but both profiles share the same Property objects.
        /// </summary>
        public Profile(Profile profile)
        {
            _name = profile.name;
            _properties = new Collection<Property>(new List<Property>(profile.properties));
        }


        public Collection<Property> properties
        {
            get
            {
                return _properties;
            }
        }

        public string name
        {
            get
            {
                return _name;
            }
        }

        public string getPropertyValue(string propertyName)
        {
            return getPropertyValue(propertyName, null);
        }

        public string getPropertyValue(string propertyName, string defaultVal)
        {
            return getPropertyValue(propertyName, 0, defaultVal);
        }

        /// <summary>
        /// Only the first property with the name counts. When it exists, its value at the index is
        /// returned as GetPropStringByIndex gives it, and defaultVal is not used.
        /// </summary>
        public string getPropertyValue(string propertyName, int index, string defaultVal)
        {
            var property = getProperty(propertyName);
            if (property == null)
            {
                return defaultVal;
            }

            return property.GetPropStringByIndex(index);
        }

        public int getPropertyIntValue(string propertyName)
        {
            return getPropertyIntValue(propertyName, 0);
        }

        public int getPropertyIntValue(string propertyName, int defaultVal)
        {
            return getPropertyIntValue(propertyName, 0, defaultVal);
        }

        /// <summary>
        /// The default is passed in as text, so a missing property converts back to defaultVal.
        /// Convert.ToInt32 of a null string gives 0, so a value that comes back null reads as 0.
        /// Non-numeric text throws, is logged, and returns defaultVal.
        /// </summary>
        public int getPropertyIntValue(string propertyName, int index, int defaultVal)
        {
            try
            {
                return Convert.ToInt32(getPropertyValue(propertyName, index, Convert.ToString(defaultVal)));
            }
            catch
            {
                log.Error("Umwandlung von PropertyValue " + getProperty(propertyName) + " in Integer war nicht erfolgreich");
                return defaultVal;
            }

        }

        public double getPropertyDoubleValue(string propertyName)
        {
            return getPropertyDoubleValue(propertyName, 0);
        }

        public double getPropertyDoubleValue(string propertyName, double defaultVal)
        {
            return getPropertyDoubleValue(propertyName, 0, defaultVal);
        }

        public double getPropertyDoubleValue(string propertyName, int index, double defaultVal)
        {

            // A missing property gives the default formatted in the current culture, for example
            // "2,5" under a culture that uses a decimal comma. The comma replacement below makes
            // that text parseable again.
            string propertyValue = getPropertyValue(propertyName, index, Convert.ToString(defaultVal));
            if (propertyValue != null && !propertyValue.Equals(""))
            {
                try
                {
                    // Commas become dots and parsing is invariant, so "3,5" and "3.5" both give
                    // 3.5. "1,234.5" turns into "1.234.5", which fails to parse and falls back to
                    // defaultVal. A null or empty value also returns defaultVal.
                    return Double.Parse(propertyValue.Replace(",", "."), System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture);
                }
                catch
                {
                    log.Error("Umwandlung von PropertyValue " + getProperty(propertyName) + " in Double war nicht erfolgreich");
                }

            }
            return defaultVal;
        }

        public bool getPropertyBoolValue(string propertyName)
        {
            return getPropertyBoolValue(propertyName, false);
        }

        public bool getPropertyBoolValue(string propertyName, bool defaultVal)
        {
            return getPropertyBoolValue(propertyName, 0, defaultVal);
        }

        public bool getPropertyBoolValue(string propertyName, int index, bool defaultVal)
        {
            // The default is passed as "true" or "false" so that a missing property maps back to
            // it.
            string defaultString = "false";
            if (defaultVal)
            {
                defaultString = "true";
            }
            string propertyValue = getPropertyValue(propertyName, index, defaultString);
            if (propertyValue != null && !propertyValue.Equals(""))
            {
                // "true" in any letter case, or exactly "1", gives true. Any other non-empty text,
                // such as "yes" or "0", gives false.
                if (propertyValue.ToLower().Equals("true") || propertyValue.Equals("1"))
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
            return defaultVal;
        }

        public Property getProperty(string propertyName)
        {
            // Returns the first match in list order, or null.
            return properties.FirstOrDefault(s => s.name.Equals(propertyName));
        }

        public List<Property> getPropertyList(string propertyName)
        {
            try
            {
                // Returns every property with the name as a new list in list order. Any exception
                // while filtering is logged and gives an empty list.
                return properties.Where(s => s.name.Equals(propertyName)).ToList();
            }
            catch (Exception e)
            {
                log.Error("Umwandlung in PropertyList war nicht erfolgreich", e);
                return new List<Property>();
            }
        }

        /// <summary>
        /// Gives one string per matching property, each read at the same index.
        /// </summary>
        public List<string> getPropertyValueList(string propertyName, int index)
        {
            var list = getPropertyList(propertyName);
            List<string> result = new List<string>();

            foreach (Property property in list)
            {
                result.Add(property.GetPropStringByIndex(index));
            }
            return result;
        }

        public List<string> getPropertyValueList(string propertyName)
        {
            return getPropertyValueList(propertyName, 0);
        }

        public bool addProperty(Property property)
        {
            // Rejects null, unnamed or empty properties and returns false. A name that already
            // exists is accepted and appended, so getProperty keeps returning the earlier entry.
            if (property != null && property.name != null && property.ContainsValues())
            {
                // _properties is null only when the constructor was given a null collection.
                if (_properties == null)
                {
                    _properties = new Collection<Property>();
                }
                _properties.Add(property);
                return true;
            }
            return false;
        }

        public bool addProperty(string propertyName, string propertyValue)
        {
            return addProperty(new Property(propertyName, propertyValue));
        }

        public bool addProperty(string propertyName, int propertyValue)
        {
            return addProperty(new Property(propertyName, Convert.ToString(propertyValue)));
        }

        public bool addProperty(string propertyName, bool propertyValue)
        {
            // Convert.ToString(bool) gives "True" or "False", which getPropertyBoolValue reads
            // back without regard to case.
            return addProperty(new Property(propertyName, Convert.ToString(propertyValue)));
        }

        /// <summary>
        /// Keeps going after a rejected entry, so the valid properties are still added. The result
        /// is false if any entry was rejected, and true for an empty list.
        /// </summary>
        public bool addPropertyList(List<Property> propList)
        {
            bool result = true;
            foreach (var prop in propList)
            {
                if (!addProperty(prop))
                {
                    result = false;
                }
            }
            return result;
        }

        public bool removeProperty(Property property)
        {
            if (_properties == null)
            {
                return false;
            }
            return _properties.Remove(property);
        }

        /// <summary>
        /// Removes only the first property with the name; later ones with the same name stay.
        /// </summary>
        public bool removeProperty(string propertyName)
        {
            Property tmp = _properties.FirstOrDefault(s => s.name.Equals(propertyName));
            return (tmp != null) && removeProperty(tmp);
        }

        public bool isPropertyInProfile(string propertyName)
        {
            if (properties.FirstOrDefault(s => s.name.Equals(propertyName)) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each line is that Property's own ToString. On reimport, LineToProperty keeps only lines
        /// that contain '#' and are at least three characters long.
        /// </summary>
        public override string ToString()
        {
            return string.Join(Environment.NewLine, _properties);
        }
    }
}
