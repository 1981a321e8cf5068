/*
 * Declares a messenger host that supplies culture, translation, address navigation, HTML document
 * setting, a filename, reply and read marking, and reply-mode flags. WebBrowser is a type
 * parameter here, not a concrete control type.
 */
using System.Globalization;

using CompactListManager;

namespace CompactMessenger
{
	public interface IMessengerable<WebBrowser>
	{
		CultureInfo GetCulture();

		string Translate(string key);

		void Navigate(string street, string number, string zip, string city, string country);
		void SetDocumentText(WebBrowser wbMessenger, string body, string head, string fullHtml);

		string GetMessengerFilename();

	 	void SetReply(int replyMsgId);

		void SetRead(int msgId);

		MobileListElement GetPresavedMessageElt(Message msg);

		bool MessengerReplyModeEnable();

		bool IsReplyMode();

    }
}
