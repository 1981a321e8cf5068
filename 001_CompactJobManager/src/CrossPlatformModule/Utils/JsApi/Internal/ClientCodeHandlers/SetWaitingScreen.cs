/*
 * Shows or hides the waiting screen for a named source, depending on the argument's "boolean"
 * flag, and returns no result.
 */
using CompactLogManager;
using JsonLib;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class SetWaitingScreen : SyncClientCodeHandler
    {
        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            var src = argument["src"].AsString;
			// A missing or empty "src" is logged as an error and replaced by "JsApi", so show and
			// hide calls without a source both use that same name.
			if (string.IsNullOrEmpty(src))
			{
				Logger.Error("JsApi : SetWaitingScreen : source is null" +
					" or empty : using default 'JsApi' as source");
				src = "JsApi";
			}
            // True shows the waiting screen and false hides it, and both calls receive the same
            // source string.
            if (argument["boolean"].AsBool)
            {
                ServiceLocator.InvokableForm.ShowWaiting(src);
            }
            else
            {
                ServiceLocator.InvokableForm.HideWaiting(src);
            }
            return null;
        }

		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "SetWaitingScreen";
			}
		}

		#endregion
	}
}
