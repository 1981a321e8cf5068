namespace JsonLib
{
    /// <summary>
    /// Inserts the text as raw JSON with no escaping, so the caller must pass valid JSON. Null or
    /// empty text becomes null.
    /// </summary>
    public class JSONLitteral : JSONConvertible
    {
        public JSONLitteral(string litteral)
        {
            if (string.IsNullOrEmpty(litteral))
                litteral = "null";

            JSONValue = litteral;
        }
    }
}
