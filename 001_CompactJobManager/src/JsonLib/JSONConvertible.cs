/*
 * Base for single-value JSON wrappers: a subclass sets its serialized text once through JSONValue,
 * and both ToJSON and ToString return that text.
 */
namespace JsonLib
{
    public abstract class JSONConvertible : IJSONConvertible
    {
        #region Sub-classes

        #endregion

        #region public fields

        #endregion

        #region private fields

        /// <summary>
        /// Returned if a subclass never sets JSONValue; assigning null stores the literal null
        /// instead.
        /// </summary>
        string _json = "undefined";
        protected string JSONValue
        {
            set
            {
                _json = (value == null ? "null" : value);
            }
        }

        #endregion


        string IJSONConvertible.ToJSON()
        {
            return _json;
        }
        public override string ToString()
        {
            return _json;
        }
    }

}
