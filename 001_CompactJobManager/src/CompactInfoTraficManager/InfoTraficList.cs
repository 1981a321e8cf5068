using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompactInfoTraficManager
{
    /// <summary>
    /// Summary description for InfoTraficList.
    /// </summary>
    public class InfoTraficList : List<InfoTrafic>
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the InfoTraficList class.
        /// </summary>
        public InfoTraficList() : base()
        {
        }
        #endregion
    }
}
