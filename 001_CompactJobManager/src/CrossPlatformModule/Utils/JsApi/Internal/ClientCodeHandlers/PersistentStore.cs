/*
 * Writes the "value" text under the "key" text in persistent storage; both children must be
 * present.
 */
using JsonLib;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class PersistentStore:SyncClientCodeHandler
	{
		protected override IJSONConvertible HandleClientCodeCall(XmlObject xml)
		{
			ServiceLocator.PersistentStorage[xml["key"].AsString] = xml["value"].AsString;
			// Returns null, so the page callback receives a null argument.
			return null;
		}
		public override string Action
		{
			get { return "PersistentStore"; }
		}
	}
}
