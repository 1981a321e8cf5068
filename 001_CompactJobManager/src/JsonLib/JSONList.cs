/*
 * Builds a JSON array by serializing each element as it is added, storing the resulting text, and
 * joining the texts with commas inside brackets. Plain strings are quoted and escaped through
 * JSONObject.Stringify, while IJSONConvertible items contribute their own ToJSON output, so nested
 * objects and lists compose.
 */
using System.Collections.Generic;

namespace JsonLib
{
    public class JSONList : IJSONConvertible
    {
        #region Sub-classes

        #endregion

        #region public fields

        #endregion

        #region private fields

        /// <summary>
        /// Holds element texts that are already serialized, in insertion order.
        /// </summary>
        private List<string> _items = new List<string>();

        #endregion

        #region constructors

        #endregion

        #region Static methods

        /// <summary>
        /// Returns null rather than an empty list when given null, and the same holds for the
        /// generic overload below.
        /// </summary>
        public static JSONList From(IEnumerable<string> items)
        {
            if (items == null)
                return null;

            JSONList j = new JSONList();
            foreach (string s in items)
                j.Add(s);
            return j;
        }

        public static JSONList From<T>(IEnumerable<T> items) where T : IJSONConvertible
        {
            if (items == null)
                return null;

            JSONList j = new JSONList();
            j.AddRange(items);
            return j;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Add some IJsonConvertibles to this serializable
        /// </summary>
        /// <typeparam name="T">The type of the objects to serialize</typeparam>
        /// <param name="items">The enumeration of items to seriailze</param>
        public void AddRange<T>(IEnumerable<T> items) where T:IJSONConvertible
        {
            foreach (T elt in items)
                Add(elt);
        }

        /// <summary>
        /// Serializes the instance of this class
        /// </summary>
        /// <returns>A single  the instance of this class</returns>
        public override string ToString()
        {
            // For example, adding the strings a and b gives ["a","b"], and a list with nothing
            // added gives [].
            return "["+ string.Join(",", _items.ToArray()) +"]";
        }

        #endregion

        #region Protected methods

        string IJSONConvertible.ToJSON()
        {
            return this.ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// One-shot serializer; unlike From it has no null check, so a null enumeration goes
        /// straight into the loop in AddRange.
        /// </summary>
        public static string ToJSON<T>( IEnumerable<T> items) where T : IJSONConvertible
        {
            JSONList l = new JSONList();
            l.AddRange(items);
            return l.ToString();
        }

		public void Add( IJSONConvertible o)
		{
		    // Serializes at once, so later changes to o do not show up in this list.
		    _items.Add(o.ToJSON());
		}

        public void Add( string o)
		{
		    _items.Add(JSONObject.Stringify(o));
		}

        #endregion

    }
}
