/*
 * Shows a list with Yes and No choices built from the message settings. The client is told both
 * the answer and the index of the selected item.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CompactFormManager;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowYesNoList : AbstractClientCodeHandler
	{
		#region implemented abstract members of AbstractClientCodeHandler

		public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
		{
			MessageConfig message = new MessageConfig(xml);
			Action<DialogResult, int> action = (result, index) => 
			{
				JSONObject o = new JSONObject();
				// yesNo is true only for DialogResult.Yes; any other result counts as no.
				o.Set("yesNo", result == DialogResult.Yes);
				// The index is passed through exactly as the form reports it.
				o.Set("index", index);
				callback(o);
			};

			ConfirmFormLauncher.ShowYesNoList(message.Message, new ArrayList(message.Items), message.Translate, message.GetSound(), message.FontSize, action);
		}

		public override string Action
		{
			get
			{
				return "ShowYesNoList";
			}
		}

		#endregion
	}
}
