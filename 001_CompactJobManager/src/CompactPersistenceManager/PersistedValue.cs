/*
 * Holds one stored record as a type string, a key, a value of any kind and an integer id. The
 * constructors fill growing subsets of these fields, and the properties read and write them with
 * no checks.
 */
#region

#endregion

using System;

namespace CompactPersistenceManager {
    /// <summary>
    ///     Object de stockage des données en table interne
    /// </summary>
    public class PersistedValue {
        private string _type;
        private object _value;
        /// <summary>
        /// Starts at -1, and only the four-argument constructor or the Id setter changes it.
        /// </summary>
        private int _id = -1;
        private string _key = string.Empty;
        #region Constructor

        /// <summary>
        /// Leaves every field at its default: Id -1, Key empty, Type and Value null.
        /// </summary>
        public PersistedValue() {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public PersistedValue(string type, string key) {
            _type = type;
            _key = key;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public PersistedValue(string type, string key, object value) {
            _type = type;
            _key = key;
            _value = value;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public PersistedValue(int id, string type, string key, object value) {
            // This is the only constructor that sets Id; the others keep -1.
            _id = id;
            _type = type;
            _key = key;
            _value = value;
        }

        #endregion

        /// <summary>
        ///     Propriétés
        /// </summary>
        public int Id {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        ///     Propriétés
        /// </summary>
        public string Type {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        ///     Propriétés
        /// </summary>
        public string Key {
            get => _key;
            set => _key = value;
        }

        /// <summary>
        ///     Propriétés
        /// </summary>
        public object Value {
            // Value is stored as given, with no check against Type.
            get => _value;
            set => _value = value;
        }
    }
}
