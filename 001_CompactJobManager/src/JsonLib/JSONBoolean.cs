/*
 * Wraps a bool as the JSON literal true or false.
 */
namespace JsonLib
{
    public class JSONBoolean : JSONConvertible
    {
        public JSONBoolean(bool value)
        {
            JSONValue = JSONObject.Stringify(value);
        }
    }

}
