/*
 * Handles the "Navigate" client call by passing the argument's "address" value to the navigation
 * provider and returning no result.
 */
using ServiceLocation;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class Navigate : SyncClientCodeHandler
    {

		protected override IJSONConvertible HandleClientCodeCall (XmlObject argument)
		{
            ServiceLocator.NavigationProvider.Navigate(argument["address"].AsString);
			return null;
		}

		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "Navigate";
			}
		}

		#endregion
	}
}
