using System.Windows.Forms;
using System.Xml.Serialization;
using OpenNETCF.Windows.Forms;
using CompactLogManager;

namespace CompactTranslationManager {
    /// <summary>
    /// Implementers map a resource key to display text for the current language.
    /// </summary>
    public interface ITranslatable {
        /// <summary>
        /// translate a resource.
        /// </summary>
        /// <param name="key">key of the resource.</param>
        /// <returns>translated string</returns>
        string Translate(string key);
    }
}
