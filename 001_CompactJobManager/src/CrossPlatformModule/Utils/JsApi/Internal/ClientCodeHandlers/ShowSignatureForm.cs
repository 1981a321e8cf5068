/*
 * Opens a signature form and returns the outcome to the client. The optional "signature", "signee"
 * and "html_description" values and the "mandatory" flag seed the form; its response comes back as
 * an object with Signee, Signature and Response fields, or as null.
 */
using System;
using CompactFormManager;
using CrossPlatformModule.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    class ShowSignatureForm : AbstractClientCodeHandler
    {
        const string SIGNATURE_KEY = "signature";
        const string SIGNEE_KEY = "signee";
        const string HTML_KEY = "html_description";

        public override string Action
        {
            get
            {
                return "ShowSignatureForm";
            }
        }

        public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
        {
            // Runs when the form answers: a null Signature becomes a null result, and otherwise
            // the three fields are copied into a new object.
            Action<Signature> actionOnResponse = delegate (Signature s)
            {
                JSONObject o = s == null ? null : new JSONObject();
                if (o != null)
                {
                    o.Set("Signee", s.Signee);
                    o.Set("Signature", s.Data);
                    o.Set("Response", s.Response);
                }

                callback.Invoke(o);
            };

            Signature sig;
            // Each key is optional, and an absent key leaves its value null.
            string data = null, signee = null, html = null;
            if (xml.HasKey(SIGNATURE_KEY))
            {
                data = xml[SIGNATURE_KEY].AsString;
            }
            if (xml.HasKey(SIGNEE_KEY))
            {
                signee = xml[SIGNEE_KEY].AsString;
            }
            if (xml.HasKey(HTML_KEY))
            {
                html = xml[HTML_KEY].AsString;
            }
            var mandatory = xml["mandatory"].AsBool;
            // A Signature is built only if at least one of the three strings is non-empty. With
            // all three absent or empty, sig is null and the mandatory flag is not passed on.
            if (!string.IsNullOrEmpty(signee) || !string.IsNullOrEmpty(data) || !string.IsNullOrEmpty(html))
            {
                sig = new Signature(signee, data, html, mandatory);
            }
            else
            {
                sig = null;
            }

            ConfirmFormLauncher.ShowSignatureForm(sig, actionOnResponse);
        }
    }
}
