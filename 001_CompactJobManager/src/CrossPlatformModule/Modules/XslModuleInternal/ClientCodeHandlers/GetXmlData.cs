/*
 * Answers the page's 'GetXmlData' call with the outer XML of the provider's document element as a
 * JSON string. XslModule passes GetLastXmlData, so the page gets the document it was rendered
 * from.
 */
using System;
using CrossPlatformModule.Utils.JsApi;
using CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers;
using JsonLib;

namespace CrossPlatformModule.Modules.XslModuleInternal.ClientCodeHandlers
{
    internal class GetXmlData : SyncClientCodeHandler
    {
        private readonly XslModule.XmlProvider _xmlProvider;

        public GetXmlData(XslModule.XmlProvider xmlProvider)
        {
            _xmlProvider = xmlProvider;
        }

        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            return new JSONString(_xmlProvider().DocumentElement.OuterXml);
        }

        public override string Action
        {
            get { return "GetXmlData"; }
        }
    }
}
