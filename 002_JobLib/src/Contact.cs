/*
 * Holds one contact entry: an index, a name and a number, all settable.
 */
namespace JobLib
{
    using System;

    public class Contact
    {
        /// <summary>
        /// -1 marks an entry built with the parameterless constructor that has not yet been given
        /// an index.
        /// </summary>
        private int _index = -1;
        private string _name = string.Empty;
        private string _num = string.Empty;
        
        public Contact() { }
        public Contact(int index, string name, string num)
        {
            _index = index;
            _name = name;
            _num = num;
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Num
        {
            get { return _num; }
            set { _num = value; }
        }
    }
}
