/*
 * Shows the items from the message settings in an OK list form and answers the client with the
 * chosen item's index.
 */
using System;
using System.Collections;
using CompactFormManager;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowOkList : AbstractClientCodeHandler
	{
		public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
		{
			MessageConfig message = new MessageConfig(xml);
			// The items are wrapped in a new ArrayList for the launcher, and the index the form
			// reports is returned unchanged as a JSON integer.
			ConfirmFormLauncher.ShowOKList(message.Message, new ArrayList(message.Items), message.Translate, message.GetSound(), message.FontSize, index => callback(new JSONInt(index)));
		}

		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "ShowOkList";
			}
		}

		#endregion
	}
}
