/*
 * Base for handlers that compute their result at once and pass it to the callback before
 * returning.
 */
using System;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	abstract class SyncClientCodeHandler : AbstractClientCodeHandler
	{
		protected abstract IJSONConvertible HandleClientCodeCall(XmlObject argument);

		public sealed override void HandleClientCodeCall(XmlObject argument, Action<IJSONConvertible> callback)
		{
			// If the computation throws, the callback is never invoked and the exception goes to
			// the caller.
			var res = HandleClientCodeCall(argument);
			callback(res);
		}
	}
}
