using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompactTranslationManager
{
    /// <summary>
    /// Summary description for LanguageList.
    /// </summary>
    public class LanguageList : List<Language>
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the LanguageList class.
        /// </summary>
        public LanguageList() : base()
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Returns a boolean to indicate if the code is included in the list.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>A boolean to indicate if the code is included in the list.</returns>
        public bool Contains(string code)
        {
            // Compares codes exactly and with case, e.g. "en-us" does not match "en-US".
            foreach(Language l in this)
            {
                if (l.Code == code)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the code in the list.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        public int IndexOf(string code)
        {
            // Returns the first match, or -1 when the code is absent.
            int retVal = -1;
            int i=0;
            foreach (Language l in this)
            {
                if (l.Code == code)
                {
                    retVal = i;
                    break;
                }
                i += 1;
            }
            return retVal;
        }

        #endregion
    }
}
