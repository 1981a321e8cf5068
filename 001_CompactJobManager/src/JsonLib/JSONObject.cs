/*
 * Builds a JSON object from a dictionary that maps each property name to value text that is
 * already serialized, then writes {"name":value,...} in ToString. Each Set overload converts its
 * argument to JSON text at once: strings through Newtonsoft's serializer for quoting and escaping,
 * numbers through ToString, and bools and nested IJSONConvertible values through Stringify.
 * Setting the same name again overwrites the earlier value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace JsonLib
{
    public class JSONObject : IJSONConvertible
    {
        #region constants
        public const string UNDEFINED = "null";
        #endregion

        #region private fields
        /// <summary>
        /// Values here are finished JSON fragments; keys are raw text and are only quoted when
        /// ToString writes them.
        /// </summary>
        Dictionary<string, string> _properties = new Dictionary<string, string>();
        #endregion

        #region public methods
        public void Set(string properyName, string value)
        {
            _properties[properyName] = JSONObject.Stringify(value);
        }
        public void Set(string property, int value)
        {
            _properties[property] = value.ToString();
        }
        public void Set(string property, double value)
        {
            // Invariant culture keeps a dot as the decimal separator, so 1.5 is written as 1.5
            // even under a locale that uses a comma.
            _properties[property] = value.ToString(CultureInfo.InvariantCulture);
        }
        public void Set(string key, bool value)
        {
            _properties[key] = Stringify(value);
        }
        public void Set(string key, IJSONConvertible value)
        {
            _properties[key] = Stringify(value);
        }
        #endregion

        #region public methods
        public override string ToString()
        {
            using (StringWriter writer = new StringWriter())
            {
                writer.Write("{");
                var properties = new List<string>(_properties.Count);
                foreach (var pair in _properties)
                    properties.Add(string.Format("{0}:{1}", Stringify(pair.Key), pair.Value));
                writer.Write(string.Join(",", properties.ToArray()));
                writer.Write("}");
                return writer.ToString();
            }
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Quotes and escapes the text, so abc becomes "abc" with the quotes included.
        /// </summary>
        public static string Stringify(string s)
        {
            // NB: Newtonsoft serializes string as JSON value (e.g. '"aString"')
            return JsonConvert.SerializeObject(s);
        }
        public static string Stringify(bool value)
        {
            return value ? "true" : "false";
        }
        public static string Stringify(IJSONConvertible value)
        {
            // A null nested value is written as the literal null.
            return value != null ? value.ToJSON() : UNDEFINED;
        }
        #endregion

        #region private methods
        string IJSONConvertible.ToJSON()
        {
            return this.ToString();
        }
        #endregion

    }
}
