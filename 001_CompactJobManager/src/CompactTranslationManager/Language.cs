namespace CompactTranslationManager
{
    /// <summary>
    /// A language code with its display name, read-only after construction.
    /// </summary>
    public class Language
    {
        #region Member variables
        // Language key and description
        private string _code = string.Empty;
        private string _description = string.Empty;
        #endregion

        #region Accessors

        /// <summary>
        /// Gets the language code.
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Gets the language description.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the Language class.
        /// </summary>
        public Language(string code, string description)
        {
            // Code is the key that matches Translations.Code and the culture name given to
            // CultureInfo.
            _code = code;
            _description = description;
        }

        #endregion
    }
}
