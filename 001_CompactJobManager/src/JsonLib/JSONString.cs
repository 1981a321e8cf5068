/*
 * Wraps a string as a quoted, escaped JSON string value.
 */
namespace JsonLib
{
    public class JSONString : JSONConvertible
    {
        public JSONString(string s)
        {
            JSONValue = JSONObject.Stringify(s);
        }
    }

}
