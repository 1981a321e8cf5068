using System;

namespace JsonLib {
    /// <summary>
    /// Implementers return their own JSON text.
    /// </summary>
    public interface IJSONConvertible {

        /// <summary>
        /// Converti une instance en objet JSON
        /// </summary>
        /// <returns>string JSON</returns>
        String ToJSON();
    }
}
