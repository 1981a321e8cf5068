/*
 * Describes access-point settings as Apn objects and keeps them in ApnList, a List<Apn>. Its
 * lookups, duplicate check and IndexOf compare the Key string rather than object identity. Adding
 * through ApnList rejects a second entry whose key already exists.
 */
using System;
using System.Collections.Generic;

namespace CompactInternetManager
{
    public class Apn
    {
        #region Attributs
        private string _key = string.Empty;
        private string _name = string.Empty;
        private string _apn = string.Empty;
        private string _user = string.Empty;
        private string _pass = string.Empty;
        #endregion

        #region Constructeur
        /// <summary>
        /// Stores all five values as given, without checks.
        /// </summary>
        public Apn(string key, string name, string apn, string user, string pass)
        {
            _key = key;
            _name = name;
            _apn = apn;
            _user = user;
            _pass = pass;
        }
        #endregion

        #region Properties
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string APN
        {
            get { return _apn; }
            set { _apn = value; }
        }
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }
        public string Password
        {
            get { return _pass; }
            set { _pass = value; }
        }
        #endregion
    }

    public class ApnList : List<Apn>
    {
        #region Constructeur
        public ApnList() : base() { }
        public ApnList(IEnumerable<Apn> c) : base(c) { }
        #endregion

        #region Methodes
        #region Methodes public
        /// <summary>
        /// Returns the first Apn whose Key matches, or null when none does.
        /// </summary>
        public Apn GetApn(string key)
        {
            Apn apn = null;
            foreach (Apn a in this)
            {
                if (a.Key == key)
                {
                    apn = a;
                    break;
                }
            }
            return apn;
        }
        /// <summary>
        /// Throws ApplicationException on an empty list instead of returning null.
        /// </summary>
        public Apn GetFirstApn()
        {
            if (this.Count == 0)
                throw new ApplicationException("ApnList - GetFirstApn() ERROR : The list of apn is empty => can't return the first apn from this list");
            return this[0];
        }

        /// <summary>
        /// This hides List&lt;Apn&gt;.Add rather than overriding it. The duplicate-key check runs
        /// only when the call is made through an ApnList reference. The constructor that takes a
        /// collection also copies entries without this check.
        /// </summary>
        public new void Add(Apn apn)
        {
            if (this.Contains(apn.Key)) // the Apn key could not appear twice
                throw new ApplicationException("ApnList - Add() ERORR : The apn key '" + apn.Key + "' is already existing in the list");
            base.Add(apn);
        }
        public bool Contains(string key)
        {
            foreach (Apn a in this)
            {
                if (a.Key == key)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Matches by Key, so a different Apn object with an equal key returns the stored entry's
        /// position. Returns -1 when the key is absent.
        /// </summary>
        public int IndexOf(Apn apn)
        {
            int index = -1;
            int i = 0;
            foreach (Apn a in this)
            {
                if (a.Key == apn.Key)
                {
                    index = i;
                    break;
                }
                i++;
            }
            return index;
        }
        #endregion
        #endregion
    }
}
