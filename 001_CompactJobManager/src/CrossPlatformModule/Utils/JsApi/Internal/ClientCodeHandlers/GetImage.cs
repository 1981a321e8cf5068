/*
 * Returns the named image resource, with its bytes Base64-encoded into a JSON string.
 */
using System;
using CompactUtilities;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class GetImage:SyncClientCodeHandler
	{
		protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
		{
			var bytes = Convert.ToBase64String(Utility.GetImageResourceBytes(argument.AsString));

			return new JSONString(bytes);
		}
		public override string Action
		{
			get { return "GetImage"; }
		}
	}
}
