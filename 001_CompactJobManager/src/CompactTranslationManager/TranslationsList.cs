/*
 * List of per-language translation tables, searched by language code.
 */
using System.Collections.Generic;
using System.Collections;

namespace CompactTranslationManager
{
    public class TranslationsList : List<Translations>
    {
        #region Constructors

        public TranslationsList()
            : base()
        {
        }

        public TranslationsList(IEnumerable<Translations> c)
            : base (c)
        {
        }

        #endregion

        #region Methods
        public string GetTranslation(string code, string key)
        {
            string translation = string.Empty;
            // Only the first entry with the code is consulted; an unknown code, or a key missing
            // from that language, gives an empty string.
            foreach (Translations trans in this)
            {
                if (trans.Code == code)
                {
                    translation = trans.GetTranslation(key);
                    break;
                }
            }
            return translation;
        }

        public Translations GetTranslations(string code)
        {
            Translations translations = null;
            // There is no break here, so when codes are duplicated the last match is returned; the
            // result is null when nothing matches.
            foreach (Translations trans in this)
            {
                if (trans.Code == code)
                {
                    translations = trans;
                }
            }
            return translations;
        }

        #endregion
    }
}
