/*
 * Holds a driver's id, name, category, reference and login, and converts to and from a
 * five-element object array in that order.
 */
namespace JobLib
{
    public class Driver : Entity
    {
        private int _id = -1;

        private string _name = string.Empty;
        private string _category = string.Empty;
        private string _reference = string.Empty;
        private string _login = string.Empty;

        public Driver() { }
        /// <summary>
        /// Leaves the id at -1 and the category and login empty.
        /// </summary>
        public Driver(string name, string reference)
	    {
		    _name = name;
		    _reference = reference;
	    }

        /// <summary>
        /// Both shorter forms chain to the five-argument constructor with an empty category, and
        /// this one also passes an empty reference.
        /// </summary>
        public Driver(int id, string name, string login) : this(id, name, string.Empty, string.Empty, login) { }
        public Driver(int id, string name, string reference, string login) : this(id, name, string.Empty, reference, login) { }
        public Driver(int id, string name, string category, string reference, string login)
        {
            _id = id;
		    _name = name;
            _category = category;
		    _reference = reference;
		    _login = login;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }

        /// <summary>
        /// Reads the array by position as id, name, category, reference and login, the layout
        /// ToObjectTable writes, so the two round-trip. A null or non-int o[0] makes the cast
        /// throw, fewer than five elements throws IndexOutOfRangeException, and a null array
        /// returns null instead of throwing.
        /// </summary>
        public static Driver ObjectTableToDriver(object[] o)
        {
            if (o == null) return null;
            return new Driver((int) o[0], (string) o[1], (string)o[2], (string)o[3], (string)o[4]);
        }

	    /// <summary>
	    /// The element order must stay in step with ObjectTableToDriver and with the five-argument
	    /// constructor's parameters.
	    /// </summary>
	    public object[] ToObjectTable()
	    {
		    return new object[]{_id, _name, _category, _reference, _login};
	    }
    }
}
