using System.Collections.Generic;

namespace CompactListManager
{
    public class MobileList : List<MobileListElement>
    {
        #region public methods
        /// <summary>
        /// Get the last element with the given code, or an empty element if none matches
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public MobileListElement GetItem(string code)
        {
            MobileListElement result = new MobileListElement();
            foreach (MobileListElement mobileListElt in this)
            {
                if (mobileListElt.Code == code)
                {
                    result = mobileListElt;
                }
            }
            return result;
        }
        #endregion public methods
    }
}
