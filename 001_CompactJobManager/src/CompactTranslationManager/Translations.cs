using System.Collections;

namespace CompactTranslationManager
{
    /// <summary>
    /// Translated texts of one language, keyed by translation key.
    /// </summary>
    public class Translations
    {
        #region Member variables
        private string _code = string.Empty;
        private Hashtable _translationsTable = new Hashtable();
        #endregion

        #region Accessors

        /// <summary>
        /// Gets the code.
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Sets the translations.
        /// </summary>
        public Hashtable TranslationTable
        {
            // Set only: the table replaces the current one and is not copied.
            set { _translationsTable = value; }
        }
        #endregion

        #region Constructors
        public Translations(string code) : this(code, new Hashtable())
        {
        }

        public Translations(string code, Hashtable translationsTable)
        {
            _code = code;
            _translationsTable = translationsTable;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets from the translations table the translation for the key.
        /// </summary>
        /// <param name="key">The key to translate.</param>
        /// <returns>The translation in the lastest language.</returns>
        public string GetTranslation(string key)
        {
            string trans = string.Empty;
            // A missing key gives an empty string, which callers read as "no translation".
            if (_translationsTable.ContainsKey(key))
            {
                trans = (string)_translationsTable[key];
            }
            return trans;
        }

        /// <summary>
        /// Adds the translation into the table.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void AddTranslation(string key, string value)
        {
            if (_translationsTable.ContainsKey(key))
            {
                // A duplicate is logged, then Hashtable.Add still throws for the same key.
                TranslationMgr.TranslationError("Translations - AddTranslation('" + key + "','" + value + "') : The key '" + key + "' is already existing.");
            }
            _translationsTable.Add(key, value);
        }

        #endregion
    }
}
