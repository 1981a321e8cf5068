/*
 * Handles the "Log" client call by writing the string argument to the debug log, tagged with a
 * prefix from a supplied delegate.
 */
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class Log : SyncClientCodeHandler
	{
		private PrefixGetter _prefix;
		public delegate string PrefixGetter();

		public Log(PrefixGetter prefix)
		{
			_prefix = prefix;
		}

		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "Log";
			}
		}

		protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            var msg = argument.AsString;
            // The prefix delegate is called on every log call rather than read once, so each entry
            // carries whatever the supplier returns at that moment.
            CompactLogManager.Logger.Debug("JSApi : " + _prefix() + " : " + msg);
            return null;
        }

		#endregion
	}
}
