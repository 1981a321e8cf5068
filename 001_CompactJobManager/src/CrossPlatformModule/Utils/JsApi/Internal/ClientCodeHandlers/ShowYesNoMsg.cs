/*
 * Asks a yes-or-no question built from the argument's message settings, with its sound and font
 * size. The client is answered with a JSON boolean.
 */
using System;
using System.Windows.Forms;
using CompactFormManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowYesNoMsg : AbstractClientCodeHandler
	{

        #region implemented abstract members of AbstractClientCodeHandler

        public override string Action
        {
            get
            {
                return "ShowYesNoMsg";
            }
        }

        public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
        {
			// Only DialogResult.Yes gives true; No, or any other way the form closes, gives false.
			Action<DialogResult> Action = (dr => callback(new JSONBoolean(dr == DialogResult.Yes)));

			MessageConfig message = new MessageConfig(xml);

			ConfirmFormLauncher.ShowYesNoMsgWithClickSound(message.Message, message.Translate, message.GetSound(), message.FontSize, Action);
        }

        #endregion
    }
}
