/*
 * Wraps an int as its number text from ToString.
 */
namespace JsonLib
{
    public class JSONInt : JSONConvertible
    {
        public JSONInt(int value)
        {
            JSONValue = value.ToString();
        }
    }

}
