/*
 * Answers the "GetMobileList" client call by looking up a list for the string argument through the
 * service locator and returning it as a JSON array. Each object in the array holds the item's
 * code, its Param1 value, its description flag and the translated code.
 */
using CompactListManager;
using CompactUtilities;
using JsonLib;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class GetMobileList : SyncClientCodeHandler
    {
        #region implemented abstract members of SyncClientCodeHandler

        public override string Action
        {
            get
            {
                return "GetMobileList";
            }
        }


        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            var param = argument.AsString;
            var l = ServiceLocator.MobileList.GetMobiletList(param);

            IJSONConvertible result;
            // A null lookup result is passed back to the client as null, while an empty list
            // becomes an empty JSON array.
            if (l == null)
            {
                result = null;
            }
            else
            {
                JSONList list = new JSONList();
                foreach (var elem in l)
                {
                    JSONObject o = new JSONObject();
                    o.Set("Code", elem.Code);
                    o.Set("Param1", elem.Param1);
                    o.Set("NeedDescriptione", elem.NeedDescription);
                    o.Set("Translation", Utility.Translate(elem.Code));
                    list.Add(o);
                }
                result = list;
            }
            return result;
        }

        #endregion
    }
}
