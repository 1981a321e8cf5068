/*
 * Renders a chat conversation as an XHTML Mobile page and reacts to links clicked inside it.
 * ShowMessages formats a list of messages into blocks grouped under date headers and stores the
 * markup in _currentMsgsText; SendMessage prepends one new device message to that stored markup.
 * Both then call SetDocumentText, which wraps the markup in a prologue and a head whose CSS
 * placeholders are filled with pixel sizes, and passes html, head and body to the IMessengerable
 * host. DocumentCompleted decodes the dummy file names embedded in links and calls the host's
 * Navigate, SetReply or SetRead.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using CompactLogManager;
using TimeZoneHelper;

using CompactUtilities;
using CompactStyles;
using JobLib;
using CompactListManager;

namespace CompactMessenger
{
	/// <summary>
	/// WebBrowser is a type parameter, not a concrete control type; this class never inspects it
	/// and only passes it on to the host.
	/// </summary>
	public class Messenger<WebBrowser>
	{
        #region fields

        /// <summary>
        /// Link marker file names. GetAddressTag, GetReplyTag and GetFromDispatchTag put them into
        /// links, and DocumentCompleted chooses its action by which one the loaded URL contains.
        /// </summary>
        public const string _DUMMYNAVIGATE = "DummyNavigate.html";
        public const string _DUMMYREPLY = "DummyReply.html";
        public const string _DUMMYCLICKABLE = "DummyClickable.html";
        public const string _DUMMYTEL = "DummyTel.html";

        /// <summary>
        /// Culture used only to format CSS sizes in GetHeaderTag, so a fractional size is written
        /// as 10.5 and never as 10,5, whatever culture the user has.
        /// </summary>
        public const string _xhtmlCultureName = "en-US"; // for number format

        /// <summary>
        /// Translation keys passed to IMessengerable.Translate: the first gives the sender label on
        /// device messages, the second gives the word placed before a read time.
        /// </summary>
        private const string _mobileSenderKey = "NotifYou";
        private const string _messageReceivedKey = "NotifMessageReceived";
        /// <summary>
        /// Base pixel sizes. GetSizes copies them out as doubles and GetHeaderTag writes them into
        /// the CSS; for example, _textNormalSize of 16 turns "$TEXT_SIZE$px" into "16px".
        /// </summary>
        private const int _marginNormalSize = 10;

        private const int _borderNormalSize = 3;
        private const int _borderLeftNormalSize = 3;
        private const int _senderNormalSize = 18;
        private const int _timeNormalSize = 10;
        private const int _textNormalSize = 16;
        private const int _dateNormalSize = 18;

        /// <summary>
        /// Smiley image size in pixels, written by GetImageTag into the height and width attributes
        /// of every smiley image.
        /// </summary>
        private const int _smileyHeight = 19;
        private const int _smileyWidth = 19;


        /// <summary>
        /// CSS placeholders, each followed by _sizeUnit in the style templates. GetHeaderTag
        /// replaces them again on every page render, so the stored templates keep the placeholders.
        /// </summary>
        private const string _marginSizeSymbol = "$MESSAGE_MARGIN_SIZE$";
        private const string _borderSizeSymbol = "$BORDER_SIZE$";
        private const string _borderLeftSizeSymbol = "$BORDER_LEFT_SIZE$";
        private const string _senderSizeSymbol = "$SENDER_SIZE$";
        private const string _timeSizeSymbol = "$TIME_SIZE$";
        private const string _textSizeSymbol = "$TEXT_SIZE$";
        private const string _dateSizeSymbol = "$DATE_SIZE$";
        private const string _sizeUnit = "px";

        /// <summary>
        /// HTML placeholders replaced for each message. The tag builders replace $TEXT$ last, so
        /// message text that happens to contain $SENDER$ or $TIME$ stays literal.
        /// </summary>
        private const string _senderSymbol = "$SENDER$";
        private const string _timeSymbol =  "$TIME$";
        private const string _textSymbol = "$TEXT$";
        private const string _dateSymbol = "$DATE$";
        private const string _smileySymbol = "$SMILEY$";
        private const string _smileyHeightSymbol = "$HEIGHT$";
        private const string _smileyWidthSymbol = "$WIDTH$";
        
        /// <summary>
        /// Page prologue. GetHeaderTag joins the XML declaration, the XHTML Mobile doctype and the
        /// html root, in that order, before the head.
        /// </summary>
        private const string _xmlHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        private const string _docType = "<!DOCTYPE html PUBLIC \"-//WAPFORUM//DTD XHTML Mobile 1.2//EN\" "
                                                                 + "\"http://www.openmobilealliance.org/tech/DTD/xhtml-mobile12.dtd\">";
        private const string _htmlHeader = "<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\">";

        private const string _fromDispatchReadStyleName = "fromDispatchRead";
        private const string _fromDispatchUnreadStyleName = "fromDispatchUnread";
        private const string _senderStyle = ".sender{}";
        /// <summary>
        /// The time and text font sizes are placeholders here and become pixel values only when
        /// GetHeaderTag fills them in.
        /// </summary>
        private const string _timeStyle = ".time{font-size:"+_timeSizeSymbol+_sizeUnit+"}";
        private const string _textStyle = ".text{color:white;font-size:"+_textSizeSymbol+_sizeUnit+";padding-left: 3px;}";
        

        private const string _bodyEndTag = "</body>";
        private const string _htmlFooter = "</html>";
        /// <summary>
        /// Read dispatch message: an outer div whose class selects the colors, a fromto header
        /// holding sender and time, and the text div.
        /// </summary>
        private const string _messageFromDispatchTagBase = "<div class=\"fromDispatchRead\">" + "\r\n" +
                                                           "<div class=\"fromto\">" + "\r\n" +
                                                           "<span class=\"sender\">" + _senderSymbol +"</span>" + "\r\n" +
                                                           "<span class=\"time\"> " + _timeSymbol + "<br/></span>" + "\r\n" +
                                                           "</div>" + "\r\n" +
                                                           "<div class=\"text\">" + _textSymbol + "\r\n" +
                                                           "</div>" + "\r\n" +
                                                           "</div>";
        /// <summary>
        /// Unread dispatch message: sender and time only, with no text. GetFromDispatchTag wraps it
        /// in a clickable block link, so the message body is not rendered until the message counts
        /// as read.
        /// </summary>
        private const string _messageFromDispatchUnreadTagBase = "<span class=\"sender\">" + _senderSymbol +"</span>" + "\r\n" +
                                                                "<span class=\"time\"> " + _timeSymbol + "<br/></span>" + "\r\n"; 
        /// <summary>
        /// The read and unread device templates differ only in the outer class, so read state
        /// changes only the colors applied from the CSS section.
        /// </summary>
        private const string _messageFromDeviceReadTagBase = "<div class=\"fromDeviceRead\">" + "\r\n" +
                                                               "<div class=\"fromto\">" + "\r\n" +
                                                               "<span class=\"sender\">" + _senderSymbol + "</span>" + "\r\n" +
                                                               "<span class=\"time\"> " + _timeSymbol + "<br/></span>" + "\r\n" +
                                                               "</div>" + "\r\n" +
                                                               "<div class=\"text\">" + _textSymbol + "\r\n" +
                                                               "</div>" + "\r\n" +
                                                               "</div>";
        private const string _messageFromDeviceUnreadTagBase = "<div class=\"fromDeviceUnread\">" + "\r\n" +
                                                               "<div class=\"fromto\">" + "\r\n" +
                                                               "<span class=\"sender\">" + _senderSymbol +"</span>" + "\r\n" +
                                                               "<span class=\"time\"> " + _timeSymbol + "<br/></span>" + "\r\n" +
                                                               "</div>" + "\r\n" +
                                                               "<div class=\"text\">" + _textSymbol + "\r\n" +
                                                               "</div>" + "\r\n" +
                                                               "</div>";
        private const string _senderTimeTagBase = "<span class=\"sender\">" + _senderSymbol + "</span>" + "\r\n" +
                                                  "<span class=\"time\"> " + _timeSymbol + "<br/></span>" + "\r\n";


        private const string _messageTagBase = "<div class=\"fromto\">" + "\r\n" +
                                               "<span class=\"sender\">"+ _senderSymbol+"</span>" + "\r\n" +
                                               "<span class=\"time\"> "+ _timeSymbol+"<br/></span>" + "\r\n" +
                                               "</div>" + "\r\n" +
                                               "<div class=\"text\">"+ _textSymbol + "\r\n" +
		                                       "</div>";
        /// <summary>
        /// Centered date header that ShowMessages places above each day's group of messages.
        /// </summary>
        private const string _dateTagBase =    "<div  style=\"padding-bottom: 8px;\"><center class=\"date\">" + _dateSymbol + "</center></div>";
        /// <summary>
        /// The relative "./$SMILEY$" source is the exact text GetImageTag later swaps for a base64
        /// data URI when the image resource can be loaded.
        /// </summary>
        private const string _smileyTagBase = "<img src=\"./" + _smileySymbol + "\" alt=\"SMILEY\" height=\"" + _smileyHeightSymbol +
                                            "\" width=\"" + _smileyWidthSymbol + "\"/>";
        /// <summary>
        /// Host that supplies culture, translations, list lookups, reply mode flags and the actual
        /// page display. It may be null; methods check Messengerable and only log in that case.
        /// </summary>
        private IMessengerable<WebBrowser> _messengerable;
        private string _bodyStartTag = "<body>";
        private string _installDir = string.Empty;
        /// <summary>
        /// Body markup of the page now shown. ShowMessages replaces it, SendMessage prepends to it,
        /// and the navigate branch of DocumentCompleted shows it again. SendMessage called before
        /// any ShowMessages therefore shows only the new message.
        /// </summary>
        private string _currentMsgsText = string.Empty;
        #endregion fields

        #region constructors
        /// <summary>
        /// Neither argument is checked: a null host is handled by the Messengerable guards, and
        /// installDir is used only in the reply link path.
        /// </summary>
        public Messenger(IMessengerable<WebBrowser> iMessengerable, string installDir)
        {
            _messengerable = iMessengerable;
            _installDir = installDir;
        }
        #endregion constructors


        #region private properties
        /// <summary>
        /// Guards every method that needs the host; when it is false those methods log an error and
        /// leave the page unchanged.
        /// </summary>
        private bool Messengerable
        {
            get { return _messengerable != null; }
        }
        #endregion end private properties

        #region public methods

        /// <summary>
        /// Send a message
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="wbMessenger"></param>
        public void SendMessage(Message msg, WebBrowser wbMessenger)
        {
            // The new message goes on top, with no date header. Its time is shown without a date
            // or read suffix, even though ShowMessages would add both.
            if (Messengerable)
            {
                string contentToShow = GetContentToShow(msg);
                CultureInfo culture = _messengerable.GetCulture();

                // show only time (not date) when a message is sent but with the short date format to have the good separator between hour and minutes
                string sentTimeStr = msg.SentTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture);

                // Prepending keeps the newest message first. For example, stored markup "B" and
                // new tag "N" become "N\r\nB", and the whole page is then redrawn.
                _currentMsgsText = GetFromDeviceTag(contentToShow, sentTimeStr, msg.Read) + "\r\n" + _currentMsgsText;
                SetDocumentText(wbMessenger, _currentMsgsText);
            }
            else
            {
                Logger.Error("SendMessage() : no IMessengerable interface implemented");
            }
        }


        /// <summary>
        /// Show messages
        /// </summary>
        /// <param name="listOfMsg"></param>
        /// <param name="wbMessenger"></param>
        public void ShowMessages(ArrayList listOfMsg, WebBrowser wbMessenger)
        {
            // Builds the whole page body from scratch and replaces _currentMsgsText, discarding
            // anything SendMessage added earlier.
            if (Messengerable)
            {
                Logger.Debug("ShowMessages");
                string fullContent = string.Empty;
                CultureInfo culture = _messengerable.GetCulture();
                // Today's date is formatted the same way as each message's sent date, so the two
                // strings can be compared directly to decide whether the last group needs a
                // header.
                string currentDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString(culture.DateTimeFormat.ShortDatePattern, culture);
                string previousDate = string.Empty;
                // Each tag is prepended, so the page shows messages in the reverse of the list
                // order.
                foreach (Message msg in listOfMsg)
                {
                    string sentDate = msg.SentTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
                    string sentTime = msg.SentTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture);
                    string readDate = msg.ReadTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
                    string readTime = msg.ReadTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture);


                    // A read message gets a suffix. Sent at 10:15 and read the same day at 10:20,
                    // it shows "10:15 (T 10:20)", where T is the translated received word. If read
                    // on a later day, the read date appears before the read time.
                    string sentTimeStr = sentTime;

                    // this line & part is for messages from Device (already sent) & Dispatch (send and read)
                    if (msg.Read)
                    {
                        if (readDate != sentDate)
                        {
                            sentTimeStr += " (" + _messengerable.Translate(Messenger<WebBrowser>._messageReceivedKey) + " " + readDate + " " + readTime;
                        }
                        else
                        {
                            sentTimeStr += " (" + _messengerable.Translate(Messenger<WebBrowser>._messageReceivedKey) + " " + readTime;
                        }

                        // The reader name is added only to device messages and only when it is not
                        // empty. It is HTML-encoded and nested in its own parentheses before the
                        // closing one, giving "10:15 (T 10:20 (name))".
                        if (msg.FromDevice && msg.ReadUserName != string.Empty)
                        {
                            sentTimeStr += " (" + WebUtility.HtmlEncode(msg.ReadUserName) +")";
                        }

                        sentTimeStr += ")";
                    }

                    string dateTag = string.Empty;
                    // group message from same day
                    if (previousDate != sentDate)
                    {
                        if (previousDate != string.Empty)
                        {
                            dateTag = GetDateTag(previousDate);
                        }
                        previousDate = sentDate;
                    }
                    string textToShow = GetContentToShow(msg);
                    string tag = string.Empty;
                    // The sender name is encoded here because the templates insert it as is.
                    // Dispatch messages also pass their Id, which the unread link carries back to
                    // SetRead.
                    if (!msg.FromDevice)
                    {
                        tag = GetFromDispatchTag(textToShow, WebUtility.HtmlEncode(msg.UserName), sentTimeStr, msg.Read, msg.Id);
                    }
                    else
                    {
                        tag = GetFromDeviceTag(textToShow, sentTimeStr, msg.Read);
                    }

                    fullContent = tag + "\r\n" +
                                  (dateTag != string.Empty ? dateTag + "\r\n" : string.Empty) + "" +
                                  fullContent;
                }
                // The header of the newest group is added only when that group is not today, so
                // today's messages carry no date line. With an empty list, previousDate stays
                // empty and a header with empty text is still emitted.
                if (previousDate != currentDate)
                {
                    fullContent = GetDateTag(previousDate) + "\r\n" + // group message from same day
                                    fullContent;
                }
                _currentMsgsText = fullContent;

                SetDocumentText(wbMessenger, _currentMsgsText);
            }
            else
            {
                Logger.Error("ShowMessages() : no IMessengerable interface implemented");
            }
        }


        /// <summary>
        /// The document is completed
        /// </summary>
        /// <param name="wbMessenger"></param>
        /// <param name="url"></param>
        public void DocumentCompleted(WebBrowser wbMessenger, string url)
        {
            if (Messengerable)
            {
                // Both indices are taken on the full URL, so the reply and clickable branches read
                // the value after the first '=' anywhere in the URL.
                int equalIndex = url.IndexOf('=');
                int andIndex = url.IndexOf('&');

                // URLs that contain the messenger page file name are the page itself finishing its
                // load, and they are ignored.
                if (url.IndexOf(_messengerable.GetMessengerFilename()) == -1)
                {
                    #region Navigate
                    // Walks the query in the fixed order GetAddressTag writes it: street, number,
                    // zip, city, country. For
                    // "…DummyNavigate.html?street=Main&number=5&zip=100&city=X&country=Y", it
                    // yields Main, 5, 100, X and Y. Values are taken raw, with no URL decoding.
                    if (url.IndexOf(_DUMMYNAVIGATE) != -1)
                    {
                        // get the street
                        string strSteet = string.Empty;
                        string strNumber = string.Empty;
                        string strZip = string.Empty;
                        string strCity = string.Empty;
                        string strCountry = string.Empty;
                        // Each step reads between the next '=' and '&' and then cuts the URL after
                        // that '&'. A value containing '=' or '&', or a '=' before the query,
                        // shifts every following field.
                        strSteet = url.Substring(equalIndex + 1, andIndex - equalIndex - 1);
                        url = url.Substring(andIndex + 1, url.Length - andIndex - 1);
                        equalIndex = url.IndexOf('=');
                        andIndex = url.IndexOf('&');
                        // get the number
                        strNumber = url.Substring(equalIndex + 1, andIndex - equalIndex - 1);
                        url = url.Substring(andIndex + 1, url.Length - andIndex - 1);
                        equalIndex = url.IndexOf('=');
                        andIndex = url.IndexOf('&');
                        // get the zip
                        strZip = url.Substring(equalIndex + 1, andIndex - equalIndex - 1);
                        url = url.Substring(andIndex + 1, url.Length - andIndex - 1);
                        equalIndex = url.IndexOf('=');
                        andIndex = url.IndexOf('&');
                        // get the city
                        strCity = url.Substring(equalIndex + 1, andIndex - equalIndex - 1);
                        url = url.Substring(andIndex + 1, url.Length - andIndex - 1);
                        // The country is the last field and has no trailing '&', so it runs to the
                        // end of the URL.
                        equalIndex = url.IndexOf('=');
                        // get the country
                        strCountry = url.Substring(equalIndex + 1, url.Length - equalIndex - 1);
                        // show the current messages
                        SetDocumentText(wbMessenger, _currentMsgsText);
                        Logger.Debug("Navigate via messenger " + strSteet + "," + strNumber + "  " + strZip + " " + strCity + "(" + strCountry + ")");

                        // The host receives the parsed fields only after the stored messages have
                        // been displayed again.
                        _messengerable.Navigate(strSteet, strNumber, strZip, strCity, strCountry);
                    }
                    #endregion Navigate
                    else if (url.IndexOf(_DUMMYREPLY) != -1)
                    {
                        // The text after the first '=' must parse as an integer, or
                        // Convert.ToInt32 throws FormatException. Reply links carry the message
                        // ServerId (see GetReplyTag), while clickable links carry the local Id
                        // (see GetFromDispatchTag).
                        _messengerable.SetReply(Convert.ToInt32(url.Substring(equalIndex + 1, url.Length - equalIndex - 1)));
                    }
                    else if (url.IndexOf(_DUMMYCLICKABLE) != -1)
                    {
                        _messengerable.SetRead(Convert.ToInt32(url.Substring(equalIndex + 1, url.Length - equalIndex - 1)));
                    }
                    else
                    {
                        Logger.Error("Messenger - DocumentCompleted : url '" + url + "' not yet managed");
                    }
                }
            }
            else
            {
                Logger.Error("DocumentCompleted() : no IMessengerable interface implemented");
            }

        }
        #endregion


        #region private methods

        /// <summary>
        /// Get the content to show
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetContentToShow(Message msg)
        {
            // Returns HTML-ready text; the empty string is returned when there is no host.
            string result = string.Empty;
            if (Messengerable)
            {
                try
                {
                    // The cases are tried in order, so an address message is always shown as a
                    // navigate link even when it is also presaved or comes from dispatch.
                    if (msg.IsAddress)
                    {
                        result = GetAddressTag(msg);
                    }
                    else if (msg.IsPresaved)
                    {
                        result = WebUtility.HtmlEncode(GetPresavedMsgContent(msg));
                    }
                    else if (!msg.FromDevice && _messengerable.MessengerReplyModeEnable() && !_messengerable.IsReplyMode())
                    {
                        result = GetReplyTag(msg);
                    }
                    else
                    {
                        result = GetContent(msg);
                    }
                }
                    #region catch
                catch (Exception e)
                {
                    Logger.Error("GetMsgContentToShow('" + msg.Content + "') ERROR : " + e.ToString());
                    result = WebUtility.HtmlEncode(msg.Content);
                }
                #endregion catch

                // Line breaks become <br/> only after encoding, so the inserted tags are not
                // themselves escaped.
                result = result.Replace("\n", "<br/>");
            }
            else
            {
                Logger.Error("GetContentToShow() : no IMessengerable interface implemented");
            }
            return result;
        }

        private string HandleUrl(string url)
        {
            // Builds a javascript: link that passes the URL as a quoted string. Backslashes are
            // doubled before quotes are escaped; in the opposite order, the backslash added before
            // each quote would be doubled too. For example, a"b\c becomes a\"b\\c.
            string code = "javascript:welrodex.ClientCode.Call(\"MessengerUrl\", \"" + url.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");";
            return code;
        }

        private static string ToContentText(string text, bool asHtml)
        {
            // Only the smiley rendering path asks for encoding; the plain text path of GetContent
            // keeps raw text.
            return asHtml ? WebUtility.HtmlEncode(text) : text;
        }

        private void SetDocumentText(WebBrowser wbMessenger, string msgsText)
        {
            if (Messengerable)
            {
                string html = string.Empty;
                string head = string.Empty;
                string body = string.Empty;
                
                // The host gets three views of the same page: the complete document, the head
                // content alone and the bare body markup.
                GetFullXHTML(msgsText, out html, out head, out body);

                _messengerable.SetDocumentText(wbMessenger, body, head, html);
            }
            else
            {
                Logger.Error("SetDocumentText() : no IMessengerable interface implemented");
            }
        }

        /// <summary>
        /// Get full xhtml (with 3 parts : html(with fullcontent), head and body)
        /// </summary>
        /// <param name="fullContent">content of body tag</param>
        /// <param name="html">out full xhtml</param>
        /// <param name="head">out header part</param>
        /// <param name="body">out body part</param>
        private void GetFullXHTML(string fullContent, out string html, out string head, out string body)
        {
            // The body is the unwrapped content, while html adds the prologue, head, body tags and
            // closing html tag around it.
            body = fullContent;
            html = GetHeaderTag(out head) + "\r\n"
                   + _bodyStartTag +
                   "\r\n" + fullContent +
                   "\r\n" + Messenger<WebBrowser>._bodyEndTag + "\r\n" +
                   Messenger<WebBrowser>._htmlFooter + "";
        }

        private string GetHeaderTag(out  string headContent)
        {
            // Starts from the static CSS template on every call. Replace returns new strings, so
            // the template keeps its placeholders for the next render.
            headContent = Messenger<WebBrowser>._headContent;
           
            double marginSize, borderSize, borderLeftSize, senderSize, timeSize, textSize, dateSize;
            // Throws when SizeNeedToBeAdapted is true, and nothing on the path up to
            // SetDocumentText catches it.
            GetSizes(out marginSize, out borderSize, out borderLeftSize, out senderSize, out timeSize, out textSize, out dateSize);

            CultureInfo culture = new CultureInfo(_xhtmlCultureName);
            // replace
            headContent = headContent.Replace(Messenger<WebBrowser>._marginSizeSymbol, marginSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._borderSizeSymbol, borderSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._borderLeftSizeSymbol, borderLeftSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._senderSizeSymbol, senderSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._timeSizeSymbol, timeSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._textSizeSymbol, textSize.ToString(culture));
            headContent = headContent.Replace(Messenger<WebBrowser>._dateSizeSymbol, dateSize.ToString(culture));
            
            return Messenger<WebBrowser>._xmlHeader + "\r\n"
                   + Messenger<WebBrowser>._docType + "\r\n"
                   + Messenger<WebBrowser>._htmlHeader +
                     "<head>" + headContent + "</head>";
        }

        /// <summary>
        /// to replace call to ResourceProvider.GetString by a substitute of this text
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public string ToString(Message msg)
        {
            // Plain text form of a message, with no HTML: the address as text, the translated
            // presaved text, or the content with smiley codes removed. On any error it falls back
            // to the raw content.
            string result = string.Empty;
            try
            {
                if (msg.IsAddress)
                {
                    result = msg.GetAddress().ToString();
                }
                else if (msg.IsPresaved)
                {
                    result = GetPresavedMsgContent(msg);
                }
                else
                {
                    result = GetContentWithoutSmiley(msg);
                }
            }
                #region catch
            catch (Exception e)
            {
                Logger.Error("ToString('" + msg.Content + "') ERROR : " + e.ToString());
                result = msg.Content;
            }
            #endregion catch

            // Converts bare line feeds to CRLF for plain text consumers, unlike GetContentToShow,
            // which turns them into <br/>.
            result = result.Replace("\n", "\r\n");

            return result;
        }

        /// <summary>
        /// Get address HTML tag
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetAddressTag(Message msg)
        {
            string result = string.Empty;
            try
            {
                GpsAddress address = msg.GetAddress();
                // The address fields go unencoded into the query that DocumentCompleted later
                // parses. The whole onclick value is HTML-encoded, which keeps quotes in the
                // script from closing the single-quoted attribute.
                result = "<a href='#' onclick='" + WebUtility.HtmlEncode(HandleUrl("file://MobileProject/" + Messenger<WebBrowser>._DUMMYNAVIGATE + 
                                                             "?street=" + address.Street + 
                                                             "&number=" + address.Number +
                                                             "&zip=" + address.Zip +
                                                             "&city=" + address.City +
                                                             "&country=" + address.Country)) +"'>" + WebUtility.HtmlEncode(address.ToString()) + "</a>";
            }
            	#region catch
            catch(Exception e)
			{
                // If reading the address or building the link fails, the encoded raw content is
                // shown instead of a link.
                result = WebUtility.HtmlEncode(msg.Content);
				Logger.Error("Messenger - GetAddressTag() : " + e.ToString());
			}
            #endregion catch

            return result;
        }

        /// <summary>
        /// Get presaved message content
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetPresavedMsgContent(Message msg)
        {
            string result = string.Empty;
            if (Messengerable)
            {
                // An Id of -1 is MobileListElement's default and means no matching element. The
                // element's code is translated, and the raw content is used when there is no
                // element or the translation is empty.
                MobileListElement groupElt = _messengerable.GetPresavedMessageElt(msg);
                if (groupElt.Id != -1)
                {
                    result = _messengerable.Translate(groupElt.Code);
                }
                if (result == string.Empty)
                {
                    result = msg.Content;
                }
            }
            else
            {
                Logger.Error("GetPresavedMsgContent() : no IMessengerable interface implemented");
            }
            return result;
        }

        /// <summary>
        /// Get HTML tag for reply
        /// File is only a dummy one (i.e. the file doesn't exist) and it is use for hadling click on the message
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetReplyTag(Message msg)
        {
            // Unlike the other links, this one is a plain href to a file path under the install
            // directory and carries the ServerId. DocumentCompleted matches it only by the dummy
            // file name.
            return "<a href='" + WebUtility.HtmlEncode("file://" + _installDir + "\\MobileProject\\" + Messenger<WebBrowser>._DUMMYREPLY + "?msgId=" + msg.ServerId) + "'>" + WebUtility.HtmlEncode(msg.Content) + "</a>";
        }
        
        /// <summary>
        /// Get content of the message and replace smiley symbol by an associated smiley image
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetContent(Message msg)
        {
            return GetContent(msg, true);
        }
        /// <summary>
        /// Get content of the message in order to send it as is
        /// Smiley symbol replaced by a smiley are replaced by an empty string
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetContentWithoutSmiley(Message msg)
        {
            return GetContent(msg, false);
        }

        /// <summary>
        /// Get content of the message and replace smiley symbol by an associated smiley image
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="withSmiley">if true smiley text will be converted to image tag, if not it is skipped</param>
        /// <returns></returns>
        private string GetContent(Message msg, bool withSmiley)
        {
            string result = String.Empty;
            string content = msg.Content;
            // Scans for brace-delimited codes. With smileys, "hi {x} there" gives start 3 and end
            // 5, so the code is "{x}". If it maps to an image, the output is "hi " plus the image;
            // otherwise "hi {x}" is kept, encoded. The tail " there" is appended after the loop.
            CheckWaitObject cw = new CheckWaitObject(1, 50);
            int indexToStartMoving = 0;
            int startCodeIndex = content.IndexOf("{"); 
            while (startCodeIndex > -1)
            {
                // be sure smiley code is closed
                int endCodeIndex = content.IndexOf("}", startCodeIndex + "{".Length);
                if (endCodeIndex > -1)
                {
                    // handle when the previous start code seems to have a sencond start code before close and first one is maybe the smiley code
                    int nextStartCodeIndex = content.IndexOf("{", startCodeIndex + "{".Length);
                    // If another '{' appears before the closing brace, the outer one cannot start
                    // a code. The text before it is emitted as plain text, and the scan restarts
                    // at the inner '{', so the innermost pair becomes the candidate.
                    if (nextStartCodeIndex > -1 && nextStartCodeIndex < endCodeIndex)
                    {
                        // add content before
                        result += ToContentText(content.Substring(indexToStartMoving, nextStartCodeIndex - "{".Length - indexToStartMoving), withSmiley);

                        indexToStartMoving = nextStartCodeIndex;
                        startCodeIndex = nextStartCodeIndex;
                    }
                    else
                    {

                        // The text between codes is encoded here explicitly, because img is
                        // already markup and must not be escaped.
                        if (withSmiley)
                        {
                            string code = content.Substring(startCodeIndex, endCodeIndex + "}".Length - startCodeIndex);
                            string img = GetImageTag(code);
                            // but the content before
                            if (img != string.Empty)
                            {
                                result += WebUtility.HtmlEncode(content.Substring(indexToStartMoving, startCodeIndex - indexToStartMoving)) + img;
                            }
                            else
                            {
                                result += WebUtility.HtmlEncode(content.Substring(indexToStartMoving, endCodeIndex + "}".Length - indexToStartMoving));
                            }
                        }
                        else
                        {
                            result += content.Substring(indexToStartMoving, startCodeIndex - indexToStartMoving);
                        }


                        // Scanning resumes just past the closing brace, so codes never overlap and
                        // each character is examined by at most one code.
                        indexToStartMoving = endCodeIndex + "}".Length;
                        startCodeIndex = content.IndexOf("{", indexToStartMoving);
                    }
                }
                else
                {
                    // An unclosed '{' ends the scan, and the tail step appends it and the rest of
                    // the content as text.
                    startCodeIndex = -1; //exit while;
                }
                Utility.CheckWait("Messenger - GetContent", cw);
            }
            // to add last string (or only string if no smiley found)
            if (indexToStartMoving < content.Length)
            {
                result += ToContentText(content.Substring(indexToStartMoving, content.Length - indexToStartMoving), withSmiley);
            }
            
            return result;
        }


        /// <summary>
        /// Get a tag for message from user mobile device
        /// Depend of language
        /// </summary>
        /// <param name="contentToShow"></param>
        /// <param name="sentTimeStr"></param>
        /// <param name="read"></param>
        /// <returns></returns>
        private string GetFromDeviceTag(string contentToShow, string sentTimeStr, bool read)
        {
            string result = String.Empty;
            if (Messengerable)
            {
                // The device sender label is always the translated _mobileSenderKey, never a user
                // name. The text placeholder is replaced last, for the reason given at the
                // placeholder constants.
                result = (read ? Messenger<WebBrowser>._messageFromDeviceReadTagBase : Messenger<WebBrowser>._messageFromDeviceUnreadTagBase).Replace(Messenger<WebBrowser>._senderSymbol, _messengerable.Translate(Messenger<WebBrowser>._mobileSenderKey)).Replace(Messenger<WebBrowser>._timeSymbol, sentTimeStr).Replace(Messenger<WebBrowser>._textSymbol, contentToShow);
            }
            else
            {
                Logger.Error("GetFromDeviceTag() : no IMessengerable interface implemented");
            }
            return result;
        }
        /// <summary>
        /// Get a tag for message from dispatch
        /// Known because for dispatch we manage the reademessages on the mobile and on the server
        /// So we open it as a link
        /// </summary>
        /// <param name="contentToShow">message content</param>
        /// <param name="sender">user sendering the message</param>
        /// <param name="sentTimeStr">time when the message has been sent</param>
        /// <param name="read">true if message has been read</param>
        /// <param name="msgId">message Id</param>
        /// <returns></returns>
        private string GetFromDispatchTag(string contentToShow, string sender, string sentTimeStr, bool read, int msgId)
        {
            string result = string.Empty;
            // An unread dispatch message is a block link showing only sender and time. Its onclick
            // reports msgId through a clickable URL, so DocumentCompleted calls SetRead with that
            // exact message even when several share the same send time.
            if (!read)
            {
                result = "<a style=\"display:block;\" class=\"" + Messenger<WebBrowser>._fromDispatchUnreadStyleName + "" +
                       "\" href='#' onclick='" + HandleUrl("file://MobileProject/"+ Messenger<WebBrowser>._DUMMYCLICKABLE +"?msgId="+ msgId) + "'>" + // the msgId is to manage messages to read sent at the same time
                       Messenger<WebBrowser>._messageFromDispatchUnreadTagBase.Replace(Messenger<WebBrowser>._senderSymbol, sender).Replace(Messenger<WebBrowser>._timeSymbol, sentTimeStr) +
                       "</a>";
            }
            else
            {
                // A read dispatch message shows the full text, and its sender comes from the
                // already encoded name passed by ShowMessages.
                result = Messenger<WebBrowser>._messageFromDispatchTagBase.Replace(Messenger<WebBrowser>._senderSymbol, sender).Replace(Messenger<WebBrowser>._timeSymbol, sentTimeStr).Replace(Messenger<WebBrowser>._textSymbol, contentToShow);
            }

            return result;
        }

        /// <summary>
        /// Get tag for date
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns></returns>
        private string GetDateTag(string dateStr)
        {
            return Messenger<WebBrowser>._dateTagBase.Replace(Messenger<WebBrowser>._dateSymbol, dateStr);
        }
        
        /// <summary>
        /// Get an image tag from a smiley code
        /// </summary>
        /// <param name="smileyCode"></param>
        /// <returns></returns>
        private string GetImageTag(string smileyCode)
        {
            string filename = string.Empty;
            try
            {
                // Lookup failures are logged and leave the filename empty, which yields an empty
                // tag; GetContent then keeps the literal code as text.
                filename = Smiley.GetFilename(smileyCode);
            }
            catch(Exception e)
            {
                Logger.Error("Messenger - GetImageTag('"+ smileyCode +"') : " + e.ToString());
            }
            int height, width;
            // The sizes are fetched even when no image is built, so a true SizeNeedToBeAdapted
            // throws here for every code.
            GetSmileySizes(out height, out width);
            
            string tag = string.Empty;
            if (string.IsNullOrEmpty(filename))
            {
                tag = string.Empty;
            }
            else
            {
                tag = Messenger<WebBrowser>._smileyTagBase.Replace(Messenger<WebBrowser>._smileySymbol, filename).Replace(Messenger<WebBrowser>._smileyHeightSymbol, height.ToString()).Replace(Messenger<WebBrowser>._smileyWidthSymbol, width.ToString());

                
                string base64Str = null;
                try
                {
                    // Embeds the image resource "smiley." plus the filename as a PNG data URI.
                    // When reading the bytes fails or yields nothing, the tag keeps the relative
                    // "./filename" source.
                    base64Str = Convert.ToBase64String(Utility.GetImageResourceBytes("smiley." + filename));

                }
                catch(Exception e)
                {
                    // if error we use file path
                    Logger.Error("Error while getting bytes for smiley : " + filename + " : " + e);
                }
                if (!string.IsNullOrEmpty(base64Str))
                {
                    tag = tag.Replace("./"+filename, "data:image/png;base64," + base64Str);
                }
            }
            return tag;
        }

        /// <summary>
        /// Get sizes for all msgs elements
        /// </summary>
        /// <param name="marginSize"></param>
        /// <param name="borderSize"></param>
        /// <param name="borderLeftSize"></param>
        /// <param name="senderSize"></param>
        /// <param name="timeSize"></param>
        /// <param name="textSize"></param>
        /// <param name="dateSize"></param>
        private void GetSizes(out double marginSize, out double borderSize, out double borderLeftSize, out double senderSize,
                                     out double timeSize, out double textSize, out double dateSize)
        {

            // Sizes are the constants above, unscaled; the throw below is the only alternative
            // path, and it replaces returning adapted values.
            marginSize = Messenger<WebBrowser>._marginNormalSize;
            borderSize = Messenger<WebBrowser>._borderNormalSize;
            borderLeftSize = Messenger<WebBrowser>._borderLeftNormalSize;
            senderSize = Messenger<WebBrowser>._senderNormalSize;
            timeSize = Messenger<WebBrowser>._timeNormalSize;
            textSize = Messenger<WebBrowser>._textNormalSize;
            dateSize = Messenger<WebBrowser>._dateNormalSize;


            // SizeNeedToBeAdapted returns false, so this never throws today; if it returned true,
            // every page render would fail here.
            if (SizeNeedToBeAdapted())
            {
                throw new ApplicationException("Messenger - GetSizes() ERROR : .Net CF 3.5 seems to be installed without the HotFix (ISSUE #5527)) and this device is not yet managed!");
            }
        }

        /// <summary>
        /// Get specific smiley sizes
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        private void GetSmileySizes(out int height, out int width)
        {
            height = Messenger<WebBrowser>._smileyHeight;
            width = Messenger<WebBrowser>._smileyWidth;

            if (SizeNeedToBeAdapted())
            {
                throw new ApplicationException("Messenger - GetSmileySizes() ERROR : .Net CF 3.5 seems to be installed without the HotFix (ISSUE #5527)) and this device is not yet managed!");
            }
        }

        /// <summary>
        /// Do we need to adapt size ?
        /// </summary>
        /// <returns></returns>
        private bool SizeNeedToBeAdapted()
        {
            // Shared switch for GetSizes and GetSmileySizes. Returning true makes both throw
            // ApplicationException instead of returning sizes.
            return false;
        }

        #endregion private methods

        #region CSS

        /// <summary>
        /// The style strings are built once per closed generic type when static fields are
        /// initialized. Colors are converted to hex at that point, while the size placeholders stay
        /// in until GetHeaderTag fills them.
        /// </summary>
        private static string _fromDispatchReadStyle =
                                               ".fromDispatchRead{" +
                                               "background-color:"+Utility.ColorToHexConverter(Colors.FromDispatcher)+";"+
                                               "margin-bottom:" + Messenger<WebBrowser>._marginSizeSymbol + Messenger<WebBrowser>._sizeUnit + ";" +
                                               "border:"+Messenger<WebBrowser>._borderSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid "+Utility.ColorToHexConverter(Colors.FromDispatcher) +";" +
                                               "border-left:" + Messenger<WebBrowser>._borderLeftSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDispatcher) +
                                               "} " +
                                               ".fromDispatchRead .fromto {"+
                                               "background-color:"+Utility.ColorToHexConverter(Colors.FromDispatcherTitle)+";"+
                                               "padding-left: 3px;"+
                                               "}";
        /// <summary>
        /// Unread dispatch blocks get a fixed firebrick background and a 40px line height, which
        /// suits their short sender and time content.
        /// </summary>
        private static string _fromDispatchUnreadStyle =
                                               ".fromDispatchUnread{" +
                                               "background-color:firebrick;" +
                                               "margin-bottom:" + Messenger<WebBrowser>._marginSizeSymbol + Messenger<WebBrowser>._sizeUnit + ";" +
                                               "border:" + Messenger<WebBrowser>._borderSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDispatcher) + ";" +
                                               "border-left:" + Messenger<WebBrowser>._borderLeftSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDispatcher) + ";" +
                                               " line-height:40px}";
        private static string _fromDeviceReadStyle =
                                              ".fromDeviceRead{" +
                                              "background-color:" + Utility.ColorToHexConverter(Colors.FromDeviceRead) + ";" +
                                              "margin-bottom:"+ Messenger<WebBrowser>._marginSizeSymbol+ Messenger<WebBrowser>._sizeUnit + ";"+
                                              "border:" +Messenger<WebBrowser>._borderSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDeviceRead) + ";" +
                                              "border-left:" + Messenger<WebBrowser>._borderLeftSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDeviceRead) +
										      "} " +
                                              ".fromDeviceRead .fromto {" +
                                              "background-color:" + Utility.ColorToHexConverter(Colors.FromDeviceTitleRead) + ";" +
                                              "padding-left: 3px;" +
										      "}";
        private static string _fromDeviceUnreadStyle =
                                              ".fromDeviceUnread{" +
                                              "background-color:" + Utility.ColorToHexConverter(Colors.FromDeviceUnread) + ";" +
                                              "margin-bottom:" + Messenger<WebBrowser>._marginSizeSymbol + Messenger<WebBrowser>._sizeUnit + ";" +
                                              "border:" + Messenger<WebBrowser>._borderSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDeviceUnread) + ";" +
                                              "border-left:" + Messenger<WebBrowser>._borderLeftSizeSymbol + Messenger<WebBrowser>._sizeUnit + " solid " + Utility.ColorToHexConverter(Colors.FromDeviceUnread) +
                                              "} " +
                                              ".fromDeviceUnread .fromto {" +
                                              "background-color:" + Utility.ColorToHexConverter(Colors.FromDeviceTitleUnread) + ";" +
                                              "padding-left: 3px;" +
                                              "}";

        /// <summary>
        /// Background color of the date header that GetDateTag emits.
        /// </summary>
        private static string _dateStyle = ".date{background-color:" + Utility.ColorToHexConverter(Colors.DateMsg) + ";color:white}";

        /// <summary>
        /// Static initializers run in declaration order, so this must stay after the style strings
        /// it joins. If placed earlier, those strings would still be null and would concatenate as
        /// empty, leaving the page unstyled.
        /// </summary>
        private static string _cssStyleBase = "<style type=\"text/css\">\r\n" + Messenger<WebBrowser>._fromDispatchReadStyle+ "\r\n" + Messenger<WebBrowser>._fromDispatchUnreadStyle + "\r\n"
                                                                             + Messenger<WebBrowser>._fromDeviceReadStyle  + "\r\n" + Messenger<WebBrowser>._fromDeviceUnreadStyle + "\r\n"
                                               + Messenger<WebBrowser>._senderStyle + "\r\n" + Messenger<WebBrowser>._timeStyle + "\r\n" + Messenger<WebBrowser>._textStyle + "\r\n" + Messenger<WebBrowser>._dateStyle + "\r\n"
                                               + "a{color:lightblue}" + "\r\n"
                                               + "body{background-color:" + Utility.ColorToHexConverter(Colors.DefaultBackground) + "; color:white}" + "\r\n"
                                                + "</style>";

        /// <summary>
        /// The head template that GetHeaderTag copies and fills on every render; it holds only the
        /// style block.
        /// </summary>
        private static string _headContent = _cssStyleBase + "\r\n";

        #endregion

    }
}
