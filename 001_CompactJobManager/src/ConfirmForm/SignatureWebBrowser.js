// Startup script of the signature dialog's description page (ConfirmFormElement), embedded as
// CompactProjects.ConfirmForm.SignatureWebBrowser.js: when asked, the page sends its fields'
// answers back (form-encoded, as name=value&...) as SignatureResponse.
function __welrodexClientCodeGetSignatureResponse() {
	welrodex.ClientCode.Call('SignatureResponse', $(':input').serialize());
}
