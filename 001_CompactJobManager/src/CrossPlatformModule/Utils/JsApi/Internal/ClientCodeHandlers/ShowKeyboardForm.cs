/*
 * Opens a keyboard input form for the "ShowKeyboardForm" call, using the initial content, title
 * and translate flag read from the argument.
 */
using CompactFormManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class ShowKeyboardForm : AbstractClientCodeHandler
    {      
        public override void HandleClientCodeCall(XmlObject argument, System.Action<IJSONConvertible> callback)
        {
            // The OK sound plays on every call, before the form opens.
            SoundManager.PlaySound(SoundManager.Sound.OK);
            // The text the user confirms is sent back to the client as a JSON string.
            System.Action<string> actionOk = (s => callback(new JSONString(s)));
            ConfirmFormLauncher.ShowKeyboardForm(argument["content"].AsString, argument["title"].AsString, argument["translate"].AsBool, actionOk);
        }

        public override string Action
        {
            get
            {
                return "ShowKeyboardForm";
            }
        }
    }
}
