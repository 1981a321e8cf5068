using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using CompactLogManager;
using CompactDatabaseManager;

namespace CompactTranslationManager
{
    /// <summary>
    /// Summary description for TranslationMgr.
    /// </summary>
    public class TranslationMgr
    {
        #region Member variables

        /// <summary>
        /// This boolean indicates if an exception is thrown in addition of the log.
        /// </summary>
        private const bool _THROW_ERROR = true;

        /// <summary>
        /// Used as the fallback language when a key has no translation in the requested one.
        /// </summary>
        private string _defaultCode = "en-US";
        private string _defaultDescription = "English";
        private LanguageList _defaultLanguageList = new LanguageList();
        private List<System.Resources.ResourceManager> _resourceMgrs = new List<System.Resources.ResourceManager>();

        private DbHelperMgr _dbMgr;
        private TranslationsList _translationList = new TranslationsList();

        #endregion

        #region Accessors

        public string           DefaultCode         { get { return _defaultCode; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the TranslationMgr class.
        /// </summary>
        public TranslationMgr(System.Resources.ResourceManager resourceMgr, DBHelperBase db
                            , string defaultCode, string defaultDescription, LanguageList defaultLanguageList)
                            : this(resourceMgr, db)
        {
            _defaultCode            = defaultCode;
            _defaultDescription     = defaultDescription;
            _defaultLanguageList    = defaultLanguageList;
        }

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the TranslationMgr class.
        /// </summary>
        public TranslationMgr(System.Resources.ResourceManager resourceMgr, DBHelperBase db)
        {
            // The first resource manager is searched before any added later.
            _resourceMgrs.Add(resourceMgr);

            // Building the helper creates the SQLCE tables when they are missing.
            _dbMgr  = new DbHelperMgr(db);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the Translation database.
        /// </summary>
        public bool UpdateDB()
        {
            return _dbMgr.UpdateDB();
        }

        public  void AddResourcesForTranslation(System.Resources.ResourceManager resourceMgr)
        {
            _resourceMgrs.Add(resourceMgr);
        }

        public LanguageList FillInTranslation()
        {
            LanguageList languageList;
            _dbMgr.GetLanguagesAndTranslations(out languageList, out _translationList);
            // With no configured languages in the database, the default list passed to the
            // constructor is returned.
            if (languageList.Count == 0)
            {
                return _defaultLanguageList;
            }
            return languageList;
        }


        /// <summary>
        /// Gets the translation by key and language code from the translation list.
        /// </summary>
        /// <param name="code">The language code.</param>
        /// <param name="key">The key.</param>
        /// <returns>The translation.</returns>
        private string GetTranslation(string code, string key)
        {
            return _translationList.GetTranslation(code, key);
        }

        /// <summary>
        /// Gets the translation value of the key in the selected language.
        /// </summary>
        /// <param name="code">The language code.</param>
        /// <param name="key">The key.</param>
        /// <returns>The translation.</returns>
        public string Translate(string code, string key)
        {
            return Translate(code, key, true);
        }

        /// <summary>
        /// Gets the translation value of the key in the selected language.
        /// </summary>
        /// <param name="code">The language code.</param>
        /// <param name="key">The key.</param>
        /// <param name="args">The missing strings to add to the translation.</param>
        /// <returns>The translation.</returns>
        public string Translate(string code, string key, string[] args)
        {
            // Placeholders look like {{0}}, {{1}}; e.g. "Stop {{0}}" with args {"12"} gives "Stop
            // 12".
            string translation = Translate(code, key, true);
            try
            {
                int i = 0;
                // A null args array throws here; the error is logged and the
                // untranslated-placeholder text is returned.
                foreach(string arg in args)
                {
                    string argStr = "{{" + i + "}}";
                    if (translation.IndexOf(argStr) >= 0)
                    {
                        translation = translation.Replace(argStr, args[i]);
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                TranslationError("Translate(string code, string key, string[] args)\r\n\r\nError during args replacement", ex);
            }
            return translation;
        }

        private string Translate(string code, string key, bool tryDefault)
        {
            // The database translations win over the resx resources.
            string translation = GetTranslation(code, key);

            if (translation == string.Empty)
            {
                try
                {
                    foreach (System.Resources.ResourceManager rm in _resourceMgrs)
                    {
                        // new CultureInfo throws for an unknown code; that is caught below and the
                        // default language is then tried.
                        translation = TranslateFromResx(key, new CultureInfo(code), rm);
                        if (translation != string.Empty)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TranslationError("Translate()\r\n\r\nPOSSIBLE ERROR ==> TOO MANY CONTROLS IN THE MAINFORM (Check this)", ex);
                }
                
                // Try again with the default language code if there is no
                // translation for this language.
                if (tryDefault && translation == string.Empty)
                {
                    translation = Translate(DefaultCode, key, false);
                }
            }
            // Returns an empty string when neither the language nor the default has the key.
            return translation;
        }

        private string TranslateFromResx(string key, CultureInfo ci, System.Resources.ResourceManager resManager)
        {
            string returnString = string.Empty;
            if (ci != null && resManager != null)
            {
                // The resource manager may fall back to a parent or neutral culture on its own.
                string result = resManager.GetString(key, ci);
                if (result != null)
                {
                    returnString = result;
                }
            }
            else
            {
                throw new ApplicationException("TranslateFromResx() : ci or resManager is null !!!");
            }

            return returnString;
        }

        /// <summary>
        /// Translates text controls of a Form in the selected language.
        /// </summary>
        /// <param name="form">The control list to translate.</param>
        /// <param name="code">The language code.</param>
        public void TranslateForm(IControlList form, string code)
        {
            TranslateControls(form, code);
        }

        /// <summary>
        /// Recursive function that is translates a control list incurring a
        /// recursion on a panel.
        /// </summary>
        /// <param name="c">The control to translate.</param>
        /// <param name="code">The language code.</param>
        private void TranslateControls(IControlList c, string code)
        {
            string name;
            // Each item of c.Controls is cast to ITranslatableControl; an item of another type
            // throws.
            foreach (ITranslatableControl translationControl in c.Controls)
            {
                name = translationControl.Name;
                // The control name is used as the translation key; unnamed controls are skipped
                // and not searched further.
                if (name != null)
                {
                    // The GetTranslation method manages the normal case,
                    // but we want to translate Common sub-items 
                    // by translating the base element.
                    name = Translate(code, name);
                    // With no translation the control keeps its current text.
                    if (name != null && !(name.Equals(string.Empty)))
                    {
                        try
                        {
                            translationControl.Text = name;
                        }
                        catch
                        {
                            
                        }
                    }
                    // Only an exact Panel type is searched into; subclasses of Panel are not.
                    if (translationControl.GetType() == typeof(Panel))
                    {
                        TranslateControls((Control)translationControl, code);
                    }
                }
            }
        }

        #endregion
        #region Exception Management

        public static void TranslationError(string msg)
        {
            TranslationError(msg, new TranslationException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }

        public static void TranslationError(string msg, Exception ex)
        {
            string message = "CompactTranslationManager - TranslationMgr - " + msg
                            + " - \r\n\r\nEXCEPTION : " + ex.ToString();

            try
            {
                // Thrown and caught at once only to build the message; callers never see it and
                // the error is only logged.
                throw new TranslationException(message);
            }
            catch (Exception exception)
            {
                // A database reboot is logged at debug level instead of as an error.
                if (ex.GetType() == typeof(DBHelperBase.DbRebootingException))
                {
                    Logger.Debug(exception.ToString());
                }
                else
                {
                    Logger.Error(exception.ToString());
                }

                return;
            }
        }

        /// <summary>
        /// Exception class.
        /// </summary>
        public class TranslationException : Exception
        {
            public TranslationException()
            {
            }

            public TranslationException(string message)
                : base("\r\n" + message)
            {
            }
        }

        #endregion
    }
}
