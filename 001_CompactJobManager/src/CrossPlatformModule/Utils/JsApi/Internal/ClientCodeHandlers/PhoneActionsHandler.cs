/*
 * Handles the client action named "DialPhoneNumber" by handing the whole argument, read as a
 * string, to the phone manager to dial. Nothing is returned to the client.
 */
using ServiceLocation;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class PhoneActionsHandler : SyncClientCodeHandler
    {

        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            ServiceLocator.PhoneManager.DialNumber(argument.AsString);
            return null;
        }

        #region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "DialPhoneNumber";
			}
		}

		#endregion
	}
}
