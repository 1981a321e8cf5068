/*
 * Handles "ShowConfirmMsg" by building message settings from the argument and opening a
 * confirmation form. The client is answered through the callback only after the form reports a
 * click.
 */
using System;
using System.Windows.Forms;
using CompactFormManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowConfirmMsg : AbstractClientCodeHandler
	{

        #region implemented abstract members of AbstractClientCodeHandler

        public override string Action
        {
            get
            {
                return "ShowConfirmMsg";
            }
        }

        public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
        {
			// The dialog result is ignored and the callback always receives null, so the client
			// learns only that the form was dismissed.
			Action<DialogResult> ActionOnOk = (obj => callback(null));
			MessageConfig message = new MessageConfig(xml);
			ConfirmFormLauncher.ShowConfirmMsgWithClick(message.Message, message.Translate,
				message.GetSound(),message.FontSize, ActionOnOk);
        }

        #endregion
    }
}
