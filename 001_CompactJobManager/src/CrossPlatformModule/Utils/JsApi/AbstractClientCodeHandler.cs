/*
 * Base type for a native handler of one action name, invoked by JavascriptApi with a callback.
 */
using System;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi
{
	public abstract class AbstractClientCodeHandler
	{
		public abstract string Action { get; }

		public abstract void HandleClientCodeCall(XmlObject argument, Action<IJSONConvertible> callback);
	}
}
