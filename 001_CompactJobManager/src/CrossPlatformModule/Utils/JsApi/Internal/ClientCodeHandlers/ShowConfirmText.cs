/*
 * Opens a confirmation form showing a message plus long text from the argument's message settings,
 * with translation, font size and sound applied.
 */
using System;
using System.Windows.Forms;
using CompactFormManager;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowConfirmText : AbstractClientCodeHandler
	{
		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get
			{
				return "ShowConfirmText";
			}
		}

		public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
		{
			MessageConfig message = new MessageConfig(xml);
			// Whatever dialog result the form reports, the client callback receives null.
			ConfirmFormLauncher.ShowConfirmText(message.Message, message.LongText, message.Translate, message.FontSize, message.GetSound(), dr => callback(null));
		}

		#endregion
	}
}
