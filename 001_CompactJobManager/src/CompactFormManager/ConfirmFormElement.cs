/*
 * Shows one confirmation screen whose layout, buttons and timers depend on a
 * ConfirmForm.ConfirmType, and reports the user's choice as a DialogResult through the
 * SetDialogResultNotifier event. The constructor builds a Xamarin.Forms grid for the chosen type
 * and then calls InitAllButSizeOrLocation. That method, on the main thread, fills in the message,
 * list, text, signature or dates, brings the matching panel to the front, and starts any countdown
 * and button-delay timers. Clicks reach Result, which maps the clicked control's Name to a
 * DialogResult, sometimes after validating input or storing a value in ContextData or
 * SelectedIndex. Countdown ticks end the dialog through TestWaiter, and the Shown setter pauses or
 * resumes the countdown for the timed types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using OpenNETCF.Windows.Forms;

using CompactLogManager;
using CompactUtilities;
using CompactRebootManager;
using CompactThreadHandler;
using System.Windows.Forms;

using DateTimeHelper = TimeZoneHelper.TimeZoneHelper;

using Xamarin.Forms;

using System.Threading;
using CrossPlatformModule.Controls;

using XPFAndroidModules.ControlAdapters;
using CrossPlatformModule.Library;
using System.IO;
using CrossPlatformModule.Utils.JsApi;
using JsonLib;

using Timer = System.Windows.Forms.Timer;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using WebBrowser = System.Windows.Forms.WebBrowser;
using Font = System.Drawing.Font;
using Color = Xamarin.Forms.Color;
using Signature = CrossPlatformModule.Library.Signature;

namespace CompactFormManager
{
    /// <summary>
    /// Form that holds every confirm panel of the class. InitializeComponent lays the fixed panels
    /// side by side and hidden. The constructor creates the signature, web view and time interval
    /// panels only when their type is requested.
    /// </summary>
    public class ConfirmFormElement : Form, IInvokable
    {
        /// <summary>
        /// Current type, set by SetType. Almost every switch in the class reads it, so SetType must
        /// run before SetMessage, SetWaiter, SetInfo and InitList. InitAllButSizeOrLocation keeps
        /// that order.
        /// </summary>
        private ConfirmForm.ConfirmType _type;
        private string _message;
        /// <summary>
        /// Text shown in the read-only text box of OKTEXT and YESNOTEXT. It is kept so that the
        /// Load handler can apply it again.
        /// </summary>
        private string _text;
        private Timer _trWaiting = null;
        /// <summary>
        /// Seconds left in the countdown. For non-reboot types each 1000 ms tick lowers it by one.
        /// REBOOT recomputes it from _waitSeconds and _chrono.Elapsed. A value of zero or less
        /// makes TestWaiter end the dialog.
        /// </summary>
        private int _waiterRemainingTime = 0;
        /// <summary>
        /// Set to true at the end of each initialization and readable and writable through Used.
        /// </summary>
        private bool _used = false;
        private Timer _trDelayedButton = null;
        /// <summary>
        /// Seconds left before hidden buttons are shown again. TestDelayedButton lowers it once per
        /// tick.
        /// </summary>
        private int _buttonRemainingTime = 0;
        /// <summary>
        /// Payload for the type. For SIGNATURE it is an object array: item 0 is a Signature and
        /// item 1 is an Action&lt;Signature&gt; callback. For TIME_INTERVAL it is a DateTime array
        /// of start and end, replaced by the chosen interval on Yes. For WEB_VIEW it is a sequence
        /// of DelegatedHandler objects that are registered on the page.
        /// </summary>
        private object _contextData;

        /// <summary>
        /// Full countdown length. REBOOT needs it because it computes the remaining time from
        /// elapsed time instead of decrementing.
        /// </summary>
        private int _waitSeconds = 0;
        /// <summary>
        /// Created only for REBOOT in InitWaiter, using the 300 ms timer interval. Otherwise it
        /// stays null, which StopChrono checks for.
        /// </summary>
        private RebootTimeCounter _chrono = null;
        private bool _shown = false;
        /// <summary>
        /// List index captured when a list button is pressed. Every initialization resets it to -1,
        /// so -1 means nothing was picked.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Whether bRebootLater may appear. ShowButtons combines it with the show flag when a
        /// button delay ends.
        /// </summary>
        private bool _later = false;

        /// <summary>
        /// One-second form timer that the Shown setter turns on and off. Its tick runs FocusTick
        /// through ThreadHelper.TimerTick.
        /// </summary>
        private Timer _trFocus = null;

        /// <summary>
        /// The web view panel and the readonly wbWebViewCFE are created in the constructor only for
        /// WEB_VIEW. For every other type they stay null.
        /// </summary>
        private System.Windows.Forms.Panel pnYesNoWebViewCFE;
        private readonly CrossPlatformModule.Utils.JsApi.JavascriptApi wbWebViewCFE;
        private PictureBox pbWebViewCFEDone;
        /// <summary>
        /// Signature controls, created only when the constructor's type is SIGNATURE. SetSignature
        /// and the pbYesSignature branch of Result read them. The two row definitions are fields so
        /// that SetSignature can change their weights later.
        /// </summary>
        private System.Windows.Forms.Panel pnYesNoSignature;
        private Label lSignatureContact;
        private Button bSignatureContact;
        private TextBox tbSignatureContact;
        private PictureBox pbSignatureClear;
        private OpenNETCF.Windows.Forms.Signature sgnSignature;
        private readonly CrossPlatformModule.Utils.JsApi.JavascriptApi wbSignature;
        private RowDefinition rowSignatureContent;
        private RowDefinition rowSignaturePad;
        private PictureBox pbYesSignature;
        private PictureBox pbNoSignature;
        /// <summary>
        /// Time interval controls, created only for TIME_INTERVAL. InitAllButSizeOrLocation fills
        /// the pickers and Result reads them back.
        /// </summary>
        private System.Windows.Forms.Panel pnYesNoTimeInterval;
        private Label lFrom;
        private Label lTo;
        private Xamarin.Forms.DatePicker dpFromDate;
        private Xamarin.Forms.DatePicker dpToDate;
        private Xamarin.Forms.TimePicker tpFromTime;
        private Xamarin.Forms.TimePicker tpToTime;
        private PictureBox pbYesTimeInterval;
        private PictureBox pbNoTimeInterval;

        /// <summary>
        /// Disposed in Dispose(true) when not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnOk;
        private System.Windows.Forms.Panel pnCancel;
        private PictureBox pbCancel;
        private Label lCancel;
        private PictureBox pbOK;
        private Label lOk;
        private System.Windows.Forms.Panel pnYesNo;
        private PictureBox pbNO;
        private PictureBox pbYES;
        private Label lYesNo;
        private System.Windows.Forms.Panel pnYesNoList;
        private Label lYesNoList;
        private PictureBox pbNOList;
        private PictureBox pbYESList;
        private ListBox2Derived lbYesNoList;
        private VScrollBar vsYesNoList;
        private System.Windows.Forms.Panel pnYesNoText;
        private TextBox tbYesNoText;
        private PictureBox pbNOText;
        private PictureBox pbYESText;
        private Label lYesNoText;
        private System.Windows.Forms.Panel pnOKList;
        private PictureBox pbOKList;
        private VScrollBar vsOKList;
        private ListBox2Derived lbOKList;
        private Label lOKList;
        private System.Windows.Forms.Panel pnOKText;
        private TextBox tbOKText;
        private PictureBox pbOKText;
        private Label lOKText;
        private System.Windows.Forms.Panel pnForceWaiting;
        private Label lForceWaiting;
        private Label lRemainingSeconds;
        private System.Windows.Forms.Panel pnReboot;
        private Button bRebootLater;
        private Button bRebootNow;
        private Label lRebootTitle;
        private Label lRebootText;
        private Label lRebootSec;
        private Label lRebootSecValue;
        /// <summary>
        /// OK button of the countdown panel. ShowButtons makes it visible for OK_TIMEOUT and hides
        /// it for FORCEWAITING, whatever the show flag is. Result maps its name to OK.
        /// </summary>
        private PictureBox pbOKTimeout;

        /// <summary>
        /// Page whose Content is the shared container. Each initialization sets its
        /// NotificationContent to the message, or to an empty string for WEB_VIEW.
        /// </summary>
        private NotifiableContentPage _confirmFormElementContentPage;
        public NotifiableContentPage ConfirmFormElementContentPage {
            get {
                return _confirmFormElementContentPage;
            }
        }

        /// <summary>
        /// Single container that every Setup method assigns as its panel's Container, so all panels
        /// built here render into this one view.
        /// </summary>
        private System.Windows.Forms.ControlContainer _confirmFormElementContainer = new System.Windows.Forms.ControlContainer();

        public System.Windows.Forms.ControlContainer ConfirmFormElementContainer {
            get {
                return _confirmFormElementContainer;
            }
        }

        #region Signature
        /// <summary>
        /// Raised with the final DialogResult. Subscribers receive this element as the sender.
        /// </summary>
        public event SetDialogResultEventHandler SetDialogResultNotifier;

        /// <summary>
        /// Every result passes through here. Waiting types stop their timer and chrono first, so a
        /// later tick cannot report a second result after the user has answered. Other types leave
        /// their timers as they are.
        /// </summary>
        internal void OnSetDialogResult(System.Windows.Forms.DialogResult dr) {
            if (IsWaitingType) {
                this.StopWaiter();
            }

            if (SetDialogResultNotifier != null) {
                SetDialogResultNotifier(this, dr);
            }
        }

        /// <summary>
        /// buttonDelay is the number of seconds the buttons stay hidden, with 0 for none.
        /// waitSeconds is the countdown length, with -1 for none. list feeds the list types, text
        /// feeds the text types, later, nowText and laterText feed the REBOOT buttons, and
        /// contextData carries the payload described on _contextData.
        /// </summary>
        public ConfirmFormElement(
            int screenScale,
            int buttonDelay,
            string message,
            ConfirmForm.ConfirmType type,
            int fontSize,
            string text = "",
            int waitSeconds = -1,
            ArrayList list = null,
            bool later = false,
            string nowText = "",
            string laterText = "",
            object contextData = null) : base(screenScale) {

            // Must run first, because the switch below wires into grids the controls that this
            // call creates.
            InitializeComponent();

            _contextData = contextData;
            _confirmFormElementContentPage = new NotifiableContentPage {
                Title = "ConfirmFormElement",
                Content = ConfirmFormElementContainer,
                NotificationTitle = CompactUtilities.Utility.Translate("notifAttentionRequiredTitle"),
                NotificationNumber = 1,
                BackgroundColor = CompactStyles.Colors.VallaraGreyDark
            };

            // Builds a grid only for the requested type; the other panels get no Xamarin.Forms
            // content. Each GetBottomToolbar call takes five icon arguments, with null where no
            // icon is placed.
            switch (type) {
                case ConfirmForm.ConfirmType.OK_TIMEOUT:
                case ConfirmForm.ConfirmType.FORCEWAITING:
                    // Passing true puts a running ActivityIndicator above the message. Only
                    // OK_TIMEOUT gets an OK icon, so the FORCEWAITING toolbar has no button.
                    SetupCfeDialogPanel(pnForceWaiting, lForceWaiting, Toolbar.GetBottomToolbar(null, null, null, null, 
                        type == ConfirmForm.ConfirmType.OK_TIMEOUT ? new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbOK) : null
                    ), true);
                    break;
                case ConfirmForm.ConfirmType.OK:
                    SetupCfeDialogPanel(pnOk, lOk, Toolbar.GetBottomToolbar(null, null, null, null,
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbOK)));
                    break;
                case ConfirmForm.ConfirmType.CANCEL:
                // CANCEL and BLOCKING share one panel. SetType later hides pbCancel for BLOCKING.
                case ConfirmForm.ConfirmType.BLOCKING:
                    SetupCfeDialogPanel(pnCancel, lCancel, Toolbar.GetBottomToolbar(null, null, null, null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbCancel)));
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    // The two star rows split the free height 15 to 85: the message label takes 15
                    // percent and the list takes 85 percent.
                    Grid oklistPanel = this.SetupCfeInputPanel(pnOKList, new RowDefinitionCollection {
                        new RowDefinition { Height = new GridLength (15, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength (85, GridUnitType.Star) }
                    }, Toolbar.GetBottomToolbar(
                       new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbOKList), null, null, null, null
                    ));

                    oklistPanel.Children.Add(SetupCfeLabelCentered(lOKList), 0, 0);
                    lbOKList.HorizontalOptions = LayoutOptions.Fill;
                    lbOKList.VerticalOptions = LayoutOptions.Center;
                    lbOKList.SelectedItemColor = System.Drawing.Color.Silver;
                    oklistPanel.Children.Add(lbOKList, 0, 1);
                    break;
                case ConfirmForm.ConfirmType.OKTEXT:
                    Grid oktextPanel = this.SetupCfeInputPanel(pnOKText, new RowDefinitionCollection {
						new RowDefinition { Height = new GridLength (15, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength (85, GridUnitType.Star) }
					}, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbOKText), null, null, null, null
                    ));

                    oktextPanel.Children.Add(SetupCfeLabelCentered(lOKText), 0, 0);
                    // Only OKTEXT switches its text box to the large font; YESNOTEXT keeps the
                    // default size.
                    tbOKText.LargeFont = true;
                    oktextPanel.Children.Add(SetupCfeTextBox(tbOKText), 0, 1);
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    // REBOOT gets an empty toolbar. Its Now and Later buttons inside pnReboot
                    // carry the choice, and Result(Button) maps them.
                    this.SetupCfeDialogPanel(pnReboot, lRebootText, Toolbar.GetBottomToolbar(null, null, null, null, null));
                    break;
                case ConfirmForm.ConfirmType.YESNO:
                    this.SetupCfeDialogPanel(pnYesNo, lYesNo, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiYes", CompactStyles.Colors.ToolbarGreenIcon, pbYES), null, null, null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiNo", CompactStyles.Colors.ToolbarRedIcon, pbNO)));
                    break;
                case ConfirmForm.ConfirmType.YESNOLIST:
                    Grid yesnoPanel = SetupCfeInputPanel(pnYesNoList, new RowDefinitionCollection {
						new RowDefinition { Height = new GridLength (15, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength (85, GridUnitType.Star) }
					}, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbYESList), null, null, null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbNOList)
                    ));
                    yesnoPanel.Children.Add(SetupCfeLabelCentered(lYesNoList), 0, 0);
                    lbYesNoList.HorizontalOptions = LayoutOptions.Fill;
                    lbYesNoList.VerticalOptions = LayoutOptions.Center;
                    lbYesNoList.SelectedItemColor = System.Drawing.Color.Silver;
                    yesnoPanel.Children.Add(lbYesNoList, 0, 1);
                    break;
                case ConfirmForm.ConfirmType.YESNOTEXT:
                    Grid yesnotextPanel = SetupCfeInputPanel(pnYesNoText, new RowDefinitionCollection {
						new RowDefinition { Height = new GridLength (15, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength (85, GridUnitType.Star) }
					}, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiYes", CompactStyles.Colors.ToolbarGreenIcon, pbYESText), null, null, null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiNo", CompactStyles.Colors.ToolbarRedIcon, pbNOText)
                    ));
                    yesnotextPanel.Children.Add(SetupCfeLabelCentered(lYesNoText), 0, 0);
                    yesnotextPanel.Children.Add(SetupCfeTextBox(tbYesNoText), 0, 1);
                    break;
                case ConfirmForm.ConfirmType.WEB_VIEW:
                    // The web view panel and its Done button are created here, not in
                    // InitializeComponent. The Done handler sets the page document to empty
                    // strings and then reports the result through button_Click.
                    pnYesNoWebViewCFE = new System.Windows.Forms.Panel();
                    Controls.Add(pnYesNoWebViewCFE);

                    this.pbWebViewCFEDone = new PictureBox();
                    this.pbWebViewCFEDone.Name = "pbWebViewCFEDone";
                    this.pbWebViewCFEDone.Click += (object sender, EventArgs e) => { wbWebViewCFE.SetDocumentText(String.Empty, String.Empty); this.button_Click(sender, e); };

                    this.SetupWebViewDialogPanel(pnYesNoWebViewCFE, Toolbar.GetBottomToolbar(new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbWebViewCFEDone), null, null, null, null));

                    var webView = new WebBrowser { BackgroundColor = CompactStyles.Colors.VallaraOrange };
                    ((Grid)pnYesNoWebViewCFE.Content).Children.Add(webView, 0, 0);

                    // The adapter lets JavascriptApi drive this WebBrowser. Call handlers from the
                    // context data are added later in InitAllButSizeOrLocation.
                    wbWebViewCFE = new CrossPlatformModule.Utils.JsApi.JavascriptApi(new WebBrowserAdapter(webView), "WebBasedConfirmForm");
                    break;
                case ConfirmForm.ConfirmType.SIGNATURE:
                    pnYesNoSignature = new System.Windows.Forms.Panel();
                    Controls.Add(pnYesNoSignature);
                    tbSignatureContact = new TextBox();
                    bSignatureContact = new Button();
                    lSignatureContact = new Label();
                    pbSignatureClear = new PictureBox();
                    sgnSignature = new OpenNETCF.Windows.Forms.Signature();
                    pbYesSignature = new PictureBox();
                    pbNoSignature = new PictureBox();

                    pnYesNoSignature.Controls.Add(tbSignatureContact);
                    pnYesNoSignature.Controls.Add(bSignatureContact);
                    pnYesNoSignature.Controls.Add(lSignatureContact);
                    pnYesNoSignature.Controls.Add(pbSignatureClear);
                    pnYesNoSignature.Controls.Add(sgnSignature);

                    // These names must match the strings in Result, because button_Click routes by
                    // Name. pbYesSignature and pbNoSignature have cases there.
                    tbSignatureContact.Name = "tbSignatureContact";
                    bSignatureContact.Name = "bSignatureContact";
                    lSignatureContact.Name = "lSignatureContact";
                    pbSignatureClear.Name = "pbSignatureClear";
                    sgnSignature.Name = "sgnSignature";
                    pbYesSignature.Name = "pbYesSignature";
                    pbNoSignature.Name = "pbNoSignature";
                    lSignatureContact.Text = "Contact :";
                    // Clear and Contact have their own handlers. Yes and No go through
                    // button_Click like the other picture boxes.
                    this.pbSignatureClear.Click += new System.EventHandler(this.pbSignatureClear_Click);
                    this.bSignatureContact.Click += new System.EventHandler(this.bSignatureContact_Click);
                    this.pbYesSignature.Click += new System.EventHandler(this.button_Click);
                    this.pbNoSignature.Click += new System.EventHandler(this.button_Click);

                    // Kept as fields so that SetSignature can switch the weights to 0 and 73
                    // without an HTML description, or 33 and 40 with one. These starting weights
                    // of 39 and 46 apply until that call.
                    this.rowSignatureContent = new RowDefinition { Height = new GridLength(39, GridUnitType.Star) };
                    this.rowSignaturePad = new RowDefinition { Height = new GridLength(46, GridUnitType.Star) };

                    // Row 0 holds the description web view, the Auto row holds the contact field,
                    // and row 2 holds the signature pad. The panel uses its own signature
                    // background color.
                    Grid signaturePanel = this.SetupCfeInputPanel(pnYesNoSignature, new RowDefinitionCollection {
                        rowSignatureContent,
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) },
                        rowSignaturePad
                    }, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbYesSignature), null,
                        new ToolbarIcon(ToolbarIcons.Trash, "tbiClear", CompactStyles.Colors.ToolbarGreyIcon, pbSignatureClear), null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbNoSignature)
                    ), CompactStyles.Colors.SignaturePanelBackground);

                    var websig = new WebBrowser { BackgroundColor = CompactStyles.Colors.DefaultBackground };
                    signaturePanel.Children.Add(websig, 0, 0);
                    wbSignature = new CrossPlatformModule.Utils.JsApi.JavascriptApi(new WebBrowserAdapter(websig), "wbSignature");

                    // The script comes from an embedded resource cached in a static field. When it
                    // is empty, the page gets no startup script and the SignatureResponse handler
                    // is not registered.
                    var signatureResponseString = GetSignatureResponseJs();
                    if (String.IsNullOrEmpty(signatureResponseString)) {
                        Logger.Error("Could not get signature response startup script : " + Environment.StackTrace);
                    } else {
                        this.wbSignature.RegisterStartupScript(signatureResponseString);
                        // The page answers GetSignatureResponse by calling this handler name. The
                        // call reaches ReceiveSignatureResponse, which forwards it to the stored
                        // callback.
                        this.wbSignature.RegisterCallHandler("SignatureResponse", ReceiveSignatureResponse);   

                    }

                    signaturePanel.Children.Add(Utility.InitFieldPanel(lSignatureContact, bSignatureContact, tbSignatureContact), 0, 1);
                    // The BoxView and the Frame share row 2. The pad sits in a frame with a silver
                    // outline and padding of 1.
                    signaturePanel.Children.Add(new Xamarin.Forms.BoxView { Color = Color.Silver }, 0, 2);
                    signaturePanel.Children.Add(new Frame { Content = sgnSignature, OutlineColor = Color.Silver, Padding = 1 }, 0, 2);
                    break;
                case ConfirmForm.ConfirmType.TIME_INTERVAL:
                    pnYesNoTimeInterval = new System.Windows.Forms.Panel();
                    Controls.Add(pnYesNoTimeInterval);
                    lFrom = new Label();
                    lTo = new Label();
                    // Pickers and labels are created here, only for TIME_INTERVAL.
                    dpFromDate = new Xamarin.Forms.DatePicker { Format = "dd/MM/yyy" };
                    dpToDate = new Xamarin.Forms.DatePicker { Format = "dd/MM/yyy" };
                    tpFromTime = new Xamarin.Forms.TimePicker { Format = "HH:mm" };
                    tpToTime = new Xamarin.Forms.TimePicker { Format = "HH:mm" };
                    pbYesTimeInterval = new PictureBox();
                    pbNoTimeInterval = new PictureBox();

                    pnYesNoTimeInterval.Controls.Add(lFrom);
                    pnYesNoTimeInterval.Controls.Add(lTo);
                    pnYesNoTimeInterval.Controls.Add(pbYesTimeInterval);
                    pnYesNoTimeInterval.Controls.Add(pbNoTimeInterval);

                    this.lFrom.BaseFont = Utility.GetLargeFont();
                    this.lFrom.Name = "lFromTime";
                    this.lTo.BaseFont = Utility.GetLargeFont();
                    this.lTo.Name = "lToTime";
                    this.pbYesTimeInterval.Name = "pbYesTimeInterval";
                    this.pbNoTimeInterval.Name = "pbNoTimeInterval";
                    this.lFrom.Text = "Start :";
                    this.lTo.Text = "End :";
                    // The names pbYesTimeInterval and pbNoTimeInterval have matching cases in
                    // Result.
                    this.pbYesTimeInterval.Click += new System.EventHandler(this.button_Click);
                    this.pbNoTimeInterval.Click += new System.EventHandler(this.button_Click);

                    // Five rows weighted 12, 33, 11, 33 and 11, out of 100. The start block goes
                    // in row 1 and the end block in row 3, leaving rows 0, 2 and 4 as spacing.
                    Grid timeIntervalPanel = this.SetupCfeInputPanel(pnYesNoTimeInterval, new RowDefinitionCollection {
                        new RowDefinition { Height = new GridLength (12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength (33, GridUnitType.Star) }, new RowDefinition { Height = new GridLength (11, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength (33, GridUnitType.Star) }, new RowDefinition { Height = new GridLength (11, GridUnitType.Star) }
                    }, Toolbar.GetBottomToolbar(
                        new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbYesTimeInterval), null, null, null,
                        new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbNoTimeInterval)
                    ));

                    timeIntervalPanel.Padding = 5;

                    // Each block stacks its title, date picker and time picker in rows weighted
                    // 30, 35 and 35.
                    Grid gridFromContent = new Grid {
                        Padding = 5,
                        RowSpacing = 3,
                        BackgroundColor = CompactStyles.Colors.DataDetails,
                        RowDefinitions = new RowDefinitionCollection {
                            new RowDefinition { Height = new GridLength (30, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength (35, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength (35, GridUnitType.Star) }
                        },
                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength (100, GridUnitType.Star) } }
                    };

                    gridFromContent.Children.Add(Utility.SetupDataTitle(lFrom), 0, 0);
                    gridFromContent.Children.Add(dpFromDate, 0, 1);
                    gridFromContent.Children.Add(tpFromTime, 0, 2);
                    timeIntervalPanel.Children.Add(gridFromContent, 0, 1);

                    Grid gridToContent = new Grid {
                        Padding = 5,
                        RowSpacing = 3,
                        BackgroundColor = CompactStyles.Colors.DataDetails,
                        RowDefinitions = new RowDefinitionCollection {
                            new RowDefinition { Height = new GridLength (30, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength (35, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength (35, GridUnitType.Star) }
                        },
                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength (100, GridUnitType.Star) } }
                    };

                    gridToContent.Children.Add(Utility.SetupDataTitle(lTo), 0, 0);
                    gridToContent.Children.Add(dpToDate, 0, 1);
                    gridToContent.Children.Add(tpToTime, 0, 2);
                    timeIntervalPanel.Children.Add(gridToContent, 0, 3);

                    break;
            }
            // InitAllButSizeOrLocation runs after the switch, so every control it fills already
            // exists. Load applies the text once more when the form loads.
            Load += new System.EventHandler(this.ConfirmFormElement_Load);
            this.InitAllButSizeOrLocation(buttonDelay,
                                          message,
                                          type,
                                          fontSize,
                                          waitSeconds,
                                          text,
                                          list,
                                          later,
                                          nowText,
                                          laterText);

            // The Shown setter turns this timer on and off.
            _trFocus = ThreadHelper.CreateFormTimer(this.trFocus_Tick, 1000);
        }

        /// <summary>
        /// Panel raised by the last ShowPanel call, or null before any call.
        /// </summary>
        public System.Windows.Forms.Panel CurrentPanel {
            get {
                return _currentPanel;
            }
        }

        /// <summary>
        /// Puts a picture box showing the given image into a frame with a silver outline, no shadow
        /// and the given background. The shorter overload passes a fully transparent color.
        /// </summary>
        private static View SetupCfePictureBox(PictureBox cfePb, string imageSrc, Color backcolor) {
            cfePb.Source = Utility.GetImageSource(imageSrc);
            var cfeContainer = new Frame
            {
                Content = cfePb,
                BackgroundColor = backcolor,
                OutlineColor = Color.Silver,
                HasShadow = false,
                Padding = 3
            };

            return cfeContainer;
        }

        private static View SetupCfePictureBox(PictureBox cfePb, string imageSrc) {
            return SetupCfePictureBox(cfePb, imageSrc, Color.FromRgba(0, 0, 0, 0));
        }

        /// <summary>
        /// Only the TextView of the text box goes into the layout. It is framed with a silver
        /// outline and horizontal padding of 5.
        /// </summary>
        private static View SetupCfeTextBox(TextBox cfeTb) {
            cfeTb.TextView.HorizontalOptions = LayoutOptions.Fill;
            cfeTb.TextView.VerticalOptions = LayoutOptions.Center;

            var cfeContainer = new Frame {
                Content = cfeTb.TextView,
                OutlineColor = Color.Silver,
                Padding = new Xamarin.Forms.Thickness(5, 0)
            };

            return cfeContainer;
        }

        /// <summary>
        /// Centers the label both ways with word wrap, the medium font and white text. It returns
        /// the same label so that calls can be nested.
        /// </summary>
        private static System.Windows.Forms.Label SetupCfeLabelCentered(System.Windows.Forms.Label cfeLabel) {
            cfeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            cfeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            cfeLabel.LineBreakMode = LineBreakMode.WordWrap;
            cfeLabel.YAlign = TextAlignment.Center;
            cfeLabel.XAlign = TextAlignment.Center;

            cfeLabel.BaseFont = Utility.GetMediumFont();

            cfeLabel.TextColor = Color.White;

            return cfeLabel;
        }

        /// <summary>
        /// Overload that uses the standard input panel background.
        /// </summary>
        private Grid SetupCfeInputPanel(System.Windows.Forms.Panel cfePanel, RowDefinitionCollection rows, View toolbar) {
            return this.SetupCfeInputPanel(cfePanel, rows, toolbar, CompactStyles.Colors.InputPanelBackground);
        }

        /// <summary>
        /// Wraps the content grid together with the toolbar through Toolbar.GetToolbarGrid, then
        /// pads the outer grid by 6 on the left and right. The cast assumes the returned content is
        /// a Grid. The inner grid is returned so that the caller can place children in its rows.
        /// </summary>
        private Grid SetupCfeInputPanel(System.Windows.Forms.Panel cfePanel, RowDefinitionCollection rows, View toolbar, Xamarin.Forms.Color backgroundColor) {
            var cfeGrid = new Grid {
                RowSpacing = 3,
                BackgroundColor = backgroundColor,
                RowDefinitions = rows,
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength (100, GridUnitType.Star) } },
            };

            cfePanel.Content = Toolbar.GetToolbarGrid(cfeGrid, toolbar);
            ((Grid)cfePanel.Content).Padding = new Xamarin.Forms.Thickness(6, 0, 6, 0);
            cfePanel.Container = ConfirmFormElementContainer;

            return cfeGrid;
        }

        /// <summary>
        /// Public and static so that other code can reuse the styled message box. The label is
        /// anchored to the bottom of its cell with a padding of 10.
        /// </summary>
        public static View SetupDialogLabel(Label label) {
            ConfirmFormElement.SetupCfeLabelCentered(label);

            ContentView labelContentView = new ContentView { Padding = new Thickness(10, 10), BackgroundColor = CompactStyles.Colors.DialogPanelBox };
            labelContentView.Content = label;
            labelContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
            labelContentView.VerticalOptions = LayoutOptions.End;
            return labelContentView;
        }

        /// <summary>
        /// Overload without the activity indicator.
        /// </summary>
        private void SetupCfeDialogPanel(System.Windows.Forms.Panel cfePanel, Label label, View toolbar) {
            SetupCfeDialogPanel(cfePanel, label, toolbar, false);
        }

        /// <summary>
        /// Star row 0 holds the optional spinner and Auto row 1 holds the label box, so the message
        /// sits at the bottom with free space or the spinner above it.
        /// </summary>
        private void SetupCfeDialogPanel(System.Windows.Forms.Panel cfePanel, Label label, View toolbar, bool showActivityIndicator) {
            var cfeGrid = new Grid {
                Padding = new Thickness(10, 20),
                BackgroundColor = CompactStyles.Colors.DialogPanelBackground,
                RowDefinitions = { new RowDefinition { Height = new GridLength (100, GridUnitType.Star) }, new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) } },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) } }
            };

            if (showActivityIndicator) {
                cfeGrid.Children.Add(new ActivityIndicator {
                    IsRunning = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }, 0, 0);
            }

            cfeGrid.Children.Add(SetupDialogLabel(label), 0, 1);

            cfePanel.Content = Toolbar.GetToolbarGrid(cfeGrid, toolbar);
            
            ((Grid)cfePanel.Content).Padding = new Xamarin.Forms.Thickness(6, 0, 6, 0);
            cfePanel.Container = ConfirmFormElementContainer;
        }

        /// <summary>
        /// Same two-row grid as the dialog panel but without a label. The constructor adds the web
        /// view into row 0 after this returns.
        /// </summary>
        private void SetupWebViewDialogPanel(System.Windows.Forms.Panel cfePanel, View toolbar) {
            var cfeGrid = new Grid {
                Padding = new Thickness(10, 20),
                BackgroundColor = CompactStyles.Colors.DialogPanelBackground,
                RowDefinitions = { new RowDefinition { Height = new GridLength (100, GridUnitType.Star) }, new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) } },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) } }
            };

            cfePanel.Content = Toolbar.GetToolbarGrid(cfeGrid, toolbar);
            
            ((Grid)cfePanel.Content).Padding = new Xamarin.Forms.Thickness(6, 0, 6, 0);
            cfePanel.Container = ConfirmFormElementContainer;
        }

        /// <summary>
        /// Builds five equal 20-star columns on an orange grid, nested in two white frames with
        /// padding of 2. It returns the grid so that children can be placed in its columns.
        /// </summary>
        private Grid SetupCfeDialogPanel(System.Windows.Forms.Panel cfePanel) {
            var cfeGrid = new Grid {
                Padding = 3
            };

            cfeGrid.RowSpacing = 3;
            cfeGrid.ColumnSpacing = 3;
            cfeGrid.BackgroundColor = Color.FromRgb(255, 140, 0);
            cfeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            cfeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            cfeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            cfeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            cfeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            cfePanel.Content = new Frame {
                Content = new Frame { Content = cfeGrid, BackgroundColor = cfeGrid.BackgroundColor, Padding = 2, OutlineColor = Color.White },
                BackgroundColor = Color.White,
                Padding = 2,
                OutlineColor = Color.White,
            };

            cfePanel.Container = ConfirmFormElementContainer;

            return cfeGrid;
        }
        #endregion

        /// <summary>
        /// Runs when the form loads. For the text types it applies the stored text again.
        /// </summary>
        private void ConfirmFormElement_Load(object sender, EventArgs e) {
            this.InitAllUISizeOrLocation();
            switch (_type) {
                case ConfirmForm.ConfirmType.YESNOTEXT:
                case ConfirmForm.ConfirmType.OKTEXT:
                    this.InitText(_text);
                    break;
            }
        }

        /// <summary>
        /// Reinitializes an existing element for a new message. contextData is replaced before
        /// InitAllButSizeOrLocation reads it. The grids built by the constructor are not rebuilt,
        /// so the type's panel and controls must already exist from construction.
        /// </summary>
        public void InitAll(int buttonDelay,
                      string message,
                      ConfirmForm.ConfirmType type,
                      int fontSize,
                      int waitSeconds,
                      string text,
                      ArrayList list,
                      bool later,
                      string nowText,
                      string laterText,
                      object contextData
        ) {
            _contextData = contextData;
            this.InitAllButSizeOrLocation(buttonDelay,
                                          message,
                                          type,
                                          fontSize,
                                          waitSeconds,
                                          text,
                                          list,
                                          later,
                                          nowText,
                                          laterText);
            this.InitAllUISizeOrLocation();
        }

        /// <summary>
        /// The body runs through Utility.InvokeOnMainThread because it sets control properties. The
        /// order is the type payload, cleared selections, notification text, SetType, then message,
        /// countdown, button delay, type data and web view setup.
        /// </summary>
        private void InitAllButSizeOrLocation(
            int buttonDelay,
            string message,
            ConfirmForm.ConfirmType type,
            int fontSize,
            int waitSeconds,
            string text,
            ArrayList list,
            bool later,
            string nowText,
            string laterText) {

            Utility.InvokeOnMainThread (() => {
                SpecificLogger.Debug(SpecificLogger.Type.FormShowDialog, "CONFIRMFORMELEMENT - InitAll: '" + message + "'");
                switch (type) {
                    case ConfirmForm.ConfirmType.SIGNATURE:
                        // Item 0 must be a Signature or null, otherwise the cast throws.
                        if (_contextData != null) //then it's a signature verification
                        {
                            var signature = (Signature)((object[])_contextData)[0];
                            this.SetSignature(signature);
                        }
                        else //then it's a signature capture
                        {
                            this.SetSignature(null);
                        }
                        break;
                    case ConfirmForm.ConfirmType.TIME_INTERVAL:
                        if (_contextData != null) {
                            // Dates come from array items 0 and 1. The time pickers take the
                            // TimeOfDay of the same values.
                            dpFromDate.Date = ((DateTime[])_contextData)[0];
                            dpToDate.Date = ((DateTime[])_contextData)[1];
                            tpFromTime.Time = ((DateTime[])_contextData)[0].TimeOfDay;
                            tpToTime.Time = ((DateTime[])_contextData)[1].TimeOfDay;
                        } else {
                            // Without context, start and end both default to the current time.
                            // Pressing Yes without changing them fails the start-before-end check
                            // in Result.
                            var defaultDateTime = DateTimeHelper.DateTimeNow();
                            dpFromDate.Date = defaultDateTime;
                            dpToDate.Date = defaultDateTime;
                            tpFromTime.Time = defaultDateTime.TimeOfDay;
                            tpToTime.Time = defaultDateTime.TimeOfDay;
                        }
                        break;
                }

                // Clearing the selection on both lists and on SelectedIndex lets a reused element
                // start with nothing selected.
                lbOKList.SelectedIndex = -1;
                lbYesNoList.SelectedIndex = -1;
                this.SelectedIndex = -1;

                var description = message;
                // For WEB_VIEW the message is document content given to SetDocumentText, so the
                // notification shows an empty string instead.
                if (type == ConfirmForm.ConfirmType.WEB_VIEW) {
                    description = String.Empty;
                }

                _confirmFormElementContentPage.NotificationContent = description;

                // SetType has to come before the following calls because they switch on _type.
                this.SetType(type);
                this.SetMessage(message, fontSize);
                this.SetWaiter(waitSeconds);
                this.SetDelayedButton(buttonDelay);
                this.SetInfo(type, list, text, later, nowText, laterText);

                if (type == ConfirmForm.ConfirmType.WEB_VIEW) {
                    // The context must be null or implement IEnumerable<DelegatedHandler>,
                    // otherwise the cast throws. Null skips registration. Each initialization
                    // registers the given handlers on the same JavascriptApi.
                    var handlers = (IEnumerable<DelegatedHandler>)_contextData;
                    if (handlers != null) {
                        foreach (var h in handlers) {
                            wbWebViewCFE.RegisterCallHandler(h);
                        }
                    }
                    // The page receives message and text as its document content.
                    wbWebViewCFE.SetDocumentText(message, text);
                }

                _used = true;
            });
        }

        /// <summary>
        /// Null means a new capture, so a blank Signature supplies the empty field values. Signee
        /// fills the contact box, Data the pad, and HtmlDescription the web view.
        /// </summary>
        private void SetSignature(Signature signature) {
            if (signature == null) {
                signature = new Signature();
            }
            this.tbSignatureContact.Text = signature.Signee;

            this.sgnSignature.LoadSignatureString(signature.Data);
            this.wbSignature.SetDocumentText("", signature.HtmlDescription);

            // The weights add up to 73 in both branches (0 plus 73, or 33 plus 40), so the pad
            // takes the height that a missing description frees.
            if (String.IsNullOrEmpty(signature.HtmlDescription)) {
                rowSignatureContent.Height = new GridLength (0, GridUnitType.Star);
                rowSignaturePad.Height = new GridLength (73, GridUnitType.Star);
            } else {
                rowSignatureContent.Height = new GridLength (33, GridUnitType.Star);
                rowSignaturePad.Height = new GridLength (40, GridUnitType.Star);
            }
        }

        private void InitAllUISizeOrLocation() {

        }

        /// <summary>
        /// Set by Dispose(bool) after base disposal has finished.
        /// </summary>
        bool _disposed = false;
        public bool IsDisposed {
            get { return (_disposed); }
        }

        /// <summary>
        /// Public entry that disposes managed resources through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// True for the three types that run a countdown, which OnSetDialogResult stops once a
        /// result is set.
        /// </summary>
        private bool IsWaitingType {
            get {
                bool bTmp = false;
                switch (_type) {
                    case ConfirmForm.ConfirmType.OK_TIMEOUT:
                    case ConfirmForm.ConfirmType.FORCEWAITING:
                    case ConfirmForm.ConfirmType.REBOOT:
                        bTmp = true;
                        break;
                    default:
                        break;
                }
                return (bTmp);
            }
        }

        public bool Used {
            get { return (_used); }
            set { _used = value; }
        }

        /// <summary>
        /// Setting true brings the form to the front. Either value also sets the focus timer. For
        /// OK_TIMEOUT and FORCEWAITING the countdown pauses while hidden and resumes when shown.
        /// REBOOT keeps counting while hidden.
        /// </summary>
        public bool Shown {
            get { return (_shown); }
            set {
                _shown = value;
                if (_shown) {
                    this.BringToFront();
                }
                _trFocus.Enabled = value;

                if (this.IsWaitingType && (_type != ConfirmForm.ConfirmType.REBOOT))
                {
                    if (this.Shown)
                    {
                        // ReStartWaiter checks the time left first. If it has already reached
                        // zero, the result fires at once and the timer is not restarted.
                        this.ReStartWaiter();
                    }
                    else
                    {
                        this.StopWaiter();
                    }
                }
            }
        }

        public int SelectedIndex {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        public object ContextData {
            get { return _contextData; }
        }


        /// <summary>
        /// Reads the message label of the current type. WEB_VIEW, SIGNATURE and TIME_INTERVAL have
        /// no case here and return an empty string.
        /// </summary>
        public String Message {
            get {
                var message = String.Empty;

                switch (_type) {
                    case ConfirmForm.ConfirmType.OK_TIMEOUT:
                    case ConfirmForm.ConfirmType.FORCEWAITING:
                        message = lForceWaiting.Text;
                        break;
                    case ConfirmForm.ConfirmType.OK:
                        message = lOk.Text;
                        break;
                    case ConfirmForm.ConfirmType.CANCEL:
                    case ConfirmForm.ConfirmType.BLOCKING:
                        message = lCancel.Text;
                        break;
                    case ConfirmForm.ConfirmType.OKLIST:
                        message = lOKList.Text;
                        break;
                    case ConfirmForm.ConfirmType.OKTEXT:
                        message = lOKText.Text;
                        break;
                    case ConfirmForm.ConfirmType.REBOOT:
                        message = lRebootText.Text;
                        break;
                    case ConfirmForm.ConfirmType.YESNO:
                        message = lYesNo.Text;
                        break;
                    case ConfirmForm.ConfirmType.YESNOLIST:
                        message = lYesNoList.Text;
                        break;
                    case ConfirmForm.ConfirmType.YESNOTEXT:
                        message = lYesNoText.Text;
                        break;
                    default:
                        break;
                }
                return (message);
            }
        }

        public ConfirmForm.ConfirmType Type {
            get {
                return (_type);
            }
        }



        /// <summary>
        /// Stores the type and brings its panel forward. BLOCKING hides pbCancel, so its panel
        /// shows no cancel button.
        /// </summary>
        private void SetType(ConfirmForm.ConfirmType type) {
            _type = type;
            switch (_type) {
                case ConfirmForm.ConfirmType.OK_TIMEOUT:
                case ConfirmForm.ConfirmType.FORCEWAITING:
                    this.ShowPanel(pnForceWaiting);
                    break;
                case ConfirmForm.ConfirmType.OK:
                    this.ShowPanel(pnOk);
                    break;
                case ConfirmForm.ConfirmType.CANCEL:
                case ConfirmForm.ConfirmType.BLOCKING:
                    pbCancel.Visible = (_type == ConfirmForm.ConfirmType.CANCEL);
                    this.ShowPanel(pnCancel);
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    this.ShowPanel(pnOKList);
                    break;
                case ConfirmForm.ConfirmType.OKTEXT:
                    this.ShowPanel(pnOKText);
                    break;
                case ConfirmForm.ConfirmType.YESNO:
                    this.ShowPanel(pnYesNo);
                    break;
                case ConfirmForm.ConfirmType.WEB_VIEW:
                    ShowPanel(pnYesNoWebViewCFE);
                    break;
                case ConfirmForm.ConfirmType.YESNOLIST:
                    this.ShowPanel(pnYesNoList);
                    break;
                case ConfirmForm.ConfirmType.YESNOTEXT:
                    this.ShowPanel(pnYesNoText);
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    this.ShowPanel(pnReboot);
                    break;
                case ConfirmForm.ConfirmType.SIGNATURE:
                    this.ShowPanel(pnYesNoSignature);
                    break;
                case ConfirmForm.ConfirmType.TIME_INTERVAL:
                    this.ShowPanel(pnYesNoTimeInterval);
                    break;
            }
        }

        /// <summary>
        /// Keeps each label's font name and style and replaces only the size with fontSize before
        /// setting the text. Types without a case keep the message only in _message.
        /// </summary>
        private void SetMessage(string message, int fontSize) {
            _message = message;

            switch (_type) {
                case ConfirmForm.ConfirmType.OK_TIMEOUT:
                case ConfirmForm.ConfirmType.FORCEWAITING:
                    lForceWaiting.Font = new Font(lForceWaiting.Font.Name, fontSize, lForceWaiting.Font.Style);
                    lForceWaiting.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.OK:
                    lOk.Font = new Font(lOk.Font.Name, fontSize, lOk.Font.Style);
                    lOk.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.CANCEL:
                case ConfirmForm.ConfirmType.BLOCKING:
                    lCancel.Font = new Font(lCancel.Font.Name, fontSize, lCancel.Font.Style);
                    lCancel.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    lOKList.Font = new Font(lOKList.Font.Name, fontSize, lOKList.Font.Style);
                    lOKList.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.OKTEXT:
                    lOKText.Font = new Font(lOKText.Font.Name, fontSize, lOKText.Font.Style);
                    lOKText.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.YESNO:
                    lYesNo.Font = new Font(lYesNo.Font.Name, fontSize, lYesNo.Font.Style);
                    lYesNo.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.YESNOLIST:
                    lYesNoList.Font = new Font(lYesNoList.Font.Name, fontSize, lYesNoList.Font.Style);
                    lYesNoList.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.YESNOTEXT:
                    lYesNoText.Font = new Font(lYesNoText.Font.Name, fontSize, lYesNoText.Font.Style);
                    lYesNoText.Text = _message;
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    lRebootText.Font = new Font(lRebootText.Font.Name, fontSize, lRebootText.Font.Style);
                    lRebootText.Text = _message;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// -1 means no countdown. Any other value starts one, including 0: the first tick takes the
        /// time to -1 and TestWaiter ends the dialog.
        /// </summary>
        private void SetWaiter(int waitSeconds) {
            if (waitSeconds != -1) {
                _waitSeconds = waitSeconds;
                this.SetWaiterRemainingTime(waitSeconds);
                this.InitWaiter(waitSeconds);
            }
        }

        /// <summary>
        /// Writes the seconds into the counter label of the countdown or reboot panel. Other types
        /// only store the value.
        /// </summary>
        private void SetWaiterRemainingTime(int waitSeconds) {
            _waiterRemainingTime = waitSeconds;
            switch (_type) {
                case ConfirmForm.ConfirmType.OK_TIMEOUT:
                case ConfirmForm.ConfirmType.FORCEWAITING:
                    lRemainingSeconds.Text = _waiterRemainingTime.ToString();
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    lRebootSecValue.Text = _waiterRemainingTime.ToString();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Non-reboot types tick every 1000 ms. REBOOT ticks every 300 ms and gets its remaining
        /// time from a RebootTimeCounter built with that interval.
        /// </summary>
        private void InitWaiter(int waitSeconds) {
            _trWaiting = ThreadHelper.CreateFormTimer(this.trWaiter_Tick, 1000);
            if (_type == ConfirmForm.ConfirmType.REBOOT) {
                _trWaiting.Interval = 300;
                _chrono = new RebootTimeCounter(_trWaiting.Interval);
                _chrono.Start();
            }
            this.StartTimer(_trWaiting);
        }

        /// <summary>
        /// Restarts the timer only when TestWaiter finds time left. A null timer is ignored by
        /// StartTimer.
        /// </summary>
        private void ReStartWaiter() {
            if (this.TestWaiter() == false)
            {
                this.StartTimer(_trWaiting);
            }
        }

        private void StopWaiter()
        {
            this.StopTimer(_trWaiting);
            this.StopChrono();
        }

        /// <summary>
        /// Returns true when the countdown is over and reports OK for REBOOT or Abort for the
        /// others, which also stops the timer through OnSetDialogResult. For example, with 5
        /// seconds the label shows 5, then 4, 3, 2 and 1, and the fifth tick reaches 0 and reports
        /// Abort without showing 0.
        /// </summary>
        private bool TestWaiter() {
            bool bTmp = false;
            if (_waiterRemainingTime <= 0) {
                bTmp = true;
                if (_type == ConfirmForm.ConfirmType.REBOOT) {
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.OK);
                } else {
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Abort);
                }
            } else {
                this.SetWaiterRemainingTime(_waiterRemainingTime);
            }
            return (bTmp);
        }

        /// <summary>
        /// 0 leaves the buttons as they are. Any other value hides them and starts a 1000 ms timer
        /// that counts the delay down.
        /// </summary>
        private void SetDelayedButton(int buttonDelay) {
            if (buttonDelay != 0) {
                this.ShowButtons(false);
                this.SetDelayedButtonRemainingTime(buttonDelay);
                this.InitDelayedButton(buttonDelay);
            }
        }

        private void SetDelayedButtonRemainingTime(int buttonDelay) {
            _buttonRemainingTime = buttonDelay;
        }

        private void InitDelayedButton(int buttonDelay) {
            _trDelayedButton = ThreadHelper.CreateFormTimer(this.trDelayedButton_Tick, 1000);
            this.StartTimer(_trDelayedButton);
        }

        /// <summary>
        /// With buttonDelay 3, the ticks leave 2, then 1, and the third tick reaches 0. It stops
        /// the timer and shows the buttons about three seconds after the start.
        /// </summary>
        private void TestDelayedButton() {
            _buttonRemainingTime--;
            if (_buttonRemainingTime <= 0) {
                this.StopTimer(_trDelayedButton);
                this.ShowButtons(true);
            } else {
                this.SetDelayedButtonRemainingTime(_buttonRemainingTime);
            }
        }

        /// <summary>
        /// Gives the list, text or reboot arguments to the types that use them. Other types ignore
        /// these arguments.
        /// </summary>
        private void SetInfo(ConfirmForm.ConfirmType type, ArrayList list, string text, bool later, string nowText, string laterText) {
            switch (type) {
                case ConfirmForm.ConfirmType.YESNOLIST:
                case ConfirmForm.ConfirmType.OKLIST:
                    this.InitList(list);
                    break;
                case ConfirmForm.ConfirmType.YESNOTEXT:
                case ConfirmForm.ConfirmType.OKTEXT:
                    this.InitText(text);
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    this.InitReboot(later, nowText, laterText);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears first so that a reused element does not add to old entries. For list types the
        /// list must not be null and every entry must be a string, because the foreach casts each
        /// item. Each item is shown with a leading space.
        /// </summary>
        private void InitList(ArrayList list) {
            this.ResetList();

            foreach (string item in list) {
                switch (_type) {
                    case ConfirmForm.ConfirmType.YESNOLIST:
                        lbYesNoList.Items.Add(new OpenNETCF.Windows.Forms.ListItemDerived((" " + item)));
                        break;
                    case ConfirmForm.ConfirmType.OKLIST:
                        lbOKList.Items.Add(new OpenNETCF.Windows.Forms.ListItemDerived((" " + item)));
                        break;
                    default:
                        break;
                }
            }
            this.ScrollManagement();
        }

        private void ResetList() {
            switch (_type) {
                case ConfirmForm.ConfirmType.YESNOLIST:
                    lbYesNoList.Items.Clear();
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    lbOKList.Items.Clear();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Links each list to its scrollbar again after a refill, with 0 passed as the starting
        /// position.
        /// </summary>
        private void ScrollManagement() {
            switch (_type) {
                case ConfirmForm.ConfirmType.YESNOLIST:
                    ListBoxHelper.ScrollbarManagement(lbYesNoList, vsYesNoList, 0);
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    ListBoxHelper.ScrollbarManagement(lbOKList, vsOKList, 0);
                    break;
                default:
                    break;
            }
        }

        private void InitReboot(bool later, string nowText, string laterText) {
            this.bRebootNow.Text = nowText;
            this.bRebootLater.Text = laterText;
            // The Later button shows only when later is true. While a button delay runs, it stays
            // hidden until ShowButtons shows it, again only when this flag is set.
            _later = later;
            this.bRebootLater.Visible = later && this.bRebootNow.Visible;
        }

        /// <summary>
        /// Stored in _text so that the Load handler can apply it again.
        /// </summary>
        private void InitText(string text) {
            _text = text;

            switch (_type) {
                case ConfirmForm.ConfirmType.YESNOTEXT:
                    tbYesNoText.Text = _text;
                    break;
                case ConfirmForm.ConfirmType.OKTEXT:
                    tbOKText.Text = _text;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For REBOOT the Later button also needs _later. OK_TIMEOUT always shows its button and
        /// FORCEWAITING always hides it, whatever show is. SIGNATURE and TIME_INTERVAL have no
        /// case, so a button delay does not hide their buttons.
        /// </summary>
        private void ShowButtons(bool show) {
            switch (_type) {
                case ConfirmForm.ConfirmType.OK_TIMEOUT:
                    this.pbOKTimeout.Visible = true;
                    break;
                case ConfirmForm.ConfirmType.FORCEWAITING:
                    this.pbOKTimeout.Visible = false;
                    break;
                case ConfirmForm.ConfirmType.OK:
                    this.pbOK.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.CANCEL:
                case ConfirmForm.ConfirmType.BLOCKING:
                    pbCancel.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.OKLIST:
                    pbOKList.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.WEB_VIEW:
                    pbWebViewCFEDone.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.OKTEXT:
                    pbOKText.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.YESNO:
                    pbYES.Visible = show;
                    pbNO.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.YESNOLIST:
                    pbYESList.Visible = show;
                    pbNOList.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.YESNOTEXT:
                    pbYESText.Visible = show;
                    pbNOText.Visible = show;
                    break;
                case ConfirmForm.ConfirmType.REBOOT:
                    bRebootNow.Visible = show;
                    bRebootLater.Visible = show && _later;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Last panel passed to ShowPanel.
        /// </summary>
        System.Windows.Forms.Panel _currentPanel = null;

        /// <summary>
        /// Moves the panel to the origin, makes it visible and raises it. Panels shown earlier are
        /// not hidden; they stay underneath.
        /// </summary>
        private void ShowPanel(System.Windows.Forms.Panel pn) {
            pn.Location = new System.Drawing.Point(0, 0);
            pn.Visible = true;
            pn.BringToFront();
            _currentPanel = pn;                     
        }

        /// <summary>
        /// Routes by the control's Name, set in InitializeComponent or the constructor. A name
        /// without a case reports None.
        /// </summary>
        private void Result(System.Windows.Forms.PictureBox button) {
            switch (button.Name) {
                case "pbOK":
                case "pbOKText":
                case "pbOKTimeout":
                case "pbWebViewCFEDone":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.OK);
                    break;
                case "pbCancel":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Cancel);
                    break;
                case "pbYES":
                case "pbYESText":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Yes);
                    break;
                case "pbNO":
                case "pbNOText":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.No);
                    break;
                case "pbOKList":
                    // List buttons copy the list's SelectedIndex, which is -1 when nothing is
                    // selected.
                    _selectedIndex = lbOKList.SelectedIndex;
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.OK);
                    break;
                case "pbYESList":
                    _selectedIndex = lbYesNoList.SelectedIndex;
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Yes);
                    break;
                case "pbNOList":
                    _selectedIndex = lbYesNoList.SelectedIndex;
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.No);
                    break;
                case "pbYesSignature":
                    // The pad's content as a string, compared with String.Empty below.
                    var signatureStr = this.sgnSignature.GetSignatureString();

                    bool isMandatory;
                    // When item 0 is not a Signature, the error is logged and the signature is
                    // treated as mandatory.
                    var contextData = _contextData == null ? null : ((object[])_contextData)[0];
                    var signatureObject = contextData as Signature;
                    if (signatureObject == null) {
                        string debugStr = "ConfirFormElement - pbYesSignature : cannot cast _contextData[0] as Signature : ";
                        if (contextData == null) {
                            debugStr += "oSignature is null";
                        } else {
                            debugStr += ("oSignature is of type " + contextData.GetType().FullName);
                        }
                        CompactLogManager.Logger.Error(debugStr);
                        isMandatory = true;
                    } else {
                        isMandatory = signatureObject.Mandatory;
                    }

                    // When the signature is mandatory, an empty pad or a contact made only of
                    // spaces shows a message and returns without a result, so the dialog stays
                    // open.
                    if (signatureStr == String.Empty && isMandatory)
                    {
                        ConfirmForm.ShowDialog(Utility.Translate("msgSignatureEmpty"), ConfirmForm.ConfirmType.OK);
                        return;
                    }

                    var signeeStr = this.tbSignatureContact.Text;
                    if (signeeStr.Trim() == String.Empty && isMandatory) 
                    {
                        ConfirmForm.ShowDialog(Utility.Translate("msgSignatureContactEmpty"), ConfirmForm.ConfirmType.OK);
                        return;
                    }

                    // The result is reported before the page is asked for its response. The
                    // callback runs later, when the page answers. It uses the pad string captured
                    // now and the contact text read at that later time. With null context no
                    // callback runs.
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Yes);

                    // Item 1 must be an Action<Signature> or null.
                    var callback = _contextData == null ? null : (Action<Signature>)((object[])_contextData)[1];
                    GetSignatureResponse(response => {
                        if (callback != null) {
                            var signature = new Signature(tbSignatureContact.Text, signatureStr, response.AsString);
                            callback(signature);
                        }
                    });
                    break;
                case "pbNoSignature":
                    OnSetDialogResult(System.Windows.Forms.DialogResult.No);

                    // No hands the Signature from the context back to the callback, or null when
                    // item 0 is not a Signature.
                    var closeCallback = _contextData == null ? null : (Action<Signature>)((object[])_contextData)[1];
                    if (closeCallback != null) {
                        var signature = ((object[])_contextData)[0] as Signature;
                        closeCallback(signature);
                    }
                    break;
                case "pbYesTimeInterval":
                    // Each bound combines the picker's year, month and day with the time picker's
                    // hours, minutes and seconds. Start 10:00 and end 10:00 on the same day are
                    // equal and rejected; an end of 10:01 passes.
                    var fromDate = new DateTime(dpFromDate.Date.Year, dpFromDate.Date.Month, dpFromDate.Date.Day, tpFromTime.Time.Hours, tpFromTime.Time.Minutes, tpFromTime.Time.Seconds);
                    var toDate = new DateTime(dpToDate.Date.Year, dpToDate.Date.Month, dpToDate.Date.Day, tpToTime.Time.Hours, tpToTime.Time.Minutes, tpToTime.Time.Seconds);
                    if (fromDate >= toDate) {
                        ConfirmForm.ShowDialog(Utility.Translate("msgFromMustBeBeforeTo"), ConfirmForm.ConfirmType.OK);
                        return;
                    }
                    // The chosen interval replaces the context, so the caller reads it from
                    // ContextData after Yes.
                    _contextData = new DateTime[] { fromDate, toDate };

                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Yes);
                    break;
                case "pbNoTimeInterval":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.No);
                    break;
                default:
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.None);
                    break;
            }
        }

        /// <summary>
        /// Now maps to OK and Later to Cancel. The end of the REBOOT countdown also gives OK in
        /// TestWaiter.
        /// </summary>
        private void Result(Button button) {
            switch (button.Name) {
                case "bRebootNow":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.OK);
                    break;
                case "bRebootLater":
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.Cancel);
                    break;
                default:
                    this.OnSetDialogResult(System.Windows.Forms.DialogResult.None);
                    break;
            }
        }

        /// <summary>
        /// The tick work runs through ThreadHelper.TimerTick under the name WaiterTick.
        /// </summary>
        private void trWaiter_Tick(object sender, EventArgs e) {
            ThreadHelper.TimerTick(this.WaiterTick, "WaiterTick");
        }

        /// <summary>
        /// For REBOOT with 60 seconds to wait and an Elapsed value of 12, the remaining time is 60
        /// minus 12, which is 48. Other types subtract one per tick.
        /// </summary>
        private void WaiterTick(object o)
        {
            if (_type == ConfirmForm.ConfirmType.REBOOT) {
                _chrono.Tick();
                _waiterRemainingTime = _waitSeconds - _chrono.Elapsed;
            } else {
                _waiterRemainingTime--;
            }
            this.TestWaiter();
        }

        private void trDelayedButton_Tick(object sender, EventArgs e) {
            ThreadHelper.TimerTick(this.DelayedButtonTick, "DelayedButtonTick");
        }

        private void DelayedButtonTick(object o)
        {
            this.TestDelayedButton();
        }

        /// <summary>
        /// Chooses the sender's type from _type. REBOOT clicks come from its Buttons, and the other
        /// types from PictureBoxes.
        /// </summary>
        private void button_Click(object sender, EventArgs e) {
            if (_type == ConfirmForm.ConfirmType.REBOOT) {
                this.Result((Button)sender);
            } else {
                this.Result((PictureBox)sender);
            }
        }

        /// <summary>
        /// The scrollbar value becomes the list's top index.
        /// </summary>
        private void vsYesNoList_ValueChanged(object sender, EventArgs e) {
            ListBoxHelper.SetTopIndex(lbYesNoList, vsYesNoList.Value);
        }

        private void vsOKList_ValueChanged(object sender, EventArgs e) {
            ListBoxHelper.SetTopIndex(lbOKList, vsOKList.Value);
        }

        /// <summary>
        /// Both timer helpers accept null, because timers exist only when a countdown or button
        /// delay was requested.
        /// </summary>
        private void StartTimer(Timer timer) {
            if (timer != null) {
                timer.Enabled = true;
            }
        }

        private void StopTimer(Timer timer) {
            if (timer != null) {
                timer.Enabled = false;
            }
        }

        private void StopChrono() {
            if (_chrono != null) {
                _chrono.Stop();
            }
        }

        /// <summary>
        /// The tick work runs through ThreadHelper.TimerTick under the name FocusTick.
        /// </summary>
        private void trFocus_Tick(object sender, EventArgs e) {
            ThreadHelper.TimerTick(FocusTick, "FocusTick");
        }

        private void FocusTick(object o)
        {
        }

        #region IInvokable Members

        /// <summary>
        /// Main-thread checks and invocation are delegated to Utility.
        /// </summary>
        public bool InvokeRequired {
            get {
                return (Utility.InvokeRequired);
            }
        }

        public object Invoke(Delegate method, params object[] args) {
            return (Utility.Invoke(method, args));
        }
        #endregion

        /// <summary>
        /// Plays the OK sound and opens the on-screen keyboard for the contact box, passing the
        /// label text along.
        /// </summary>
        private void bSignatureContact_Click(object sender, EventArgs e) {
            SoundManager.PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(tbSignatureContact, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, this.lSignatureContact.Text);
        }

        /// <summary>
        /// Hides the pad while a Yes/No question runs on a background thread, because ShowDialog
        /// returns only after an answer. The outcome is applied on the main thread: Yes clears the
        /// pad, and in both cases the pad reappears.
        /// </summary>
        private void pbSignatureClear_Click(object sender, EventArgs e) {
            SoundManager.PlaySound(SoundManager.Sound.ERROR);
            sgnSignature.IsVisible = false;

            var t = new System.Threading.Thread(() => {
                var result = ConfirmForm.ShowDialog(Utility.Translate("msgClearSignature"), ConfirmForm.ConfirmType.YESNO);

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    if (result == System.Windows.Forms.DialogResult.Yes) {
                        sgnSignature.Clear(true);
                        SoundManager.PlaySound(SoundManager.Sound.OK);
                    }
                    sgnSignature.IsVisible = true;
                });
            });

            t.Start();
        }

        /// <summary>
        /// Latest callback waiting for the page's response. Each GetSignatureResponse call replaces
        /// it.
        /// </summary>
        Action<XmlObject> _signatureResponseCallback;

        /// <summary>
        /// Stores the callback, then calls a function in the signature page. The answer comes back
        /// through the SignatureResponse handler.
        /// </summary>
        void GetSignatureResponse(Action<XmlObject> callback) {
            _signatureResponseCallback = callback;
            wbSignature.Call("__welrodexClientCodeGetSignatureResponse", String.Empty);
        }

        /// <summary>
        /// Passes the page's argument to the stored callback and returns null as the reply to the
        /// page.
        /// </summary>
        IJSONConvertible ReceiveSignatureResponse(XmlObject argument) {
            this._signatureResponseCallback(argument);

            return null;
        }

        /// <summary>
        /// Shared by all instances. Null means not loaded yet, and an empty string means loading
        /// failed.
        /// </summary>
        static string _signatureResponseJs;

        /// <summary>
        /// Read once from the embedded resource. On error it logs the exception and caches an empty
        /// string, so later instances do not try again.
        /// </summary>
        static string GetSignatureResponseJs() {
            if (_signatureResponseJs == null) {
                try {
                    using (var sr = new StreamReader(Utility.GetEmbeddedResourceStream("ConfirmForm.SignatureWebBrowser.js", "CompactProjects")))
                    {
                        _signatureResponseJs = sr.ReadToEnd();
                    }
                } catch (Exception e) {
                    Logger.Error("ConfirmFormElement - GetSignatureResponseJs : ERROR : " + e);
                    _signatureResponseJs = String.Empty;
                }
            }

            return _signatureResponseJs;
        }

        /// <summary>
        /// Components are disposed only when disposing is true. Base disposal follows, and the flag
        /// is set last. Logger calls are wrapped so that disposal still finishes when logging
        /// fails.
        /// </summary>
        protected override void Dispose(bool disposing) {
            try {
                Logger.Debug("ConfirmFormElement disposing.");
            } catch {
                // Do not care if Logger was not initialized to avoid "Null object has no value"
            }

            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            _disposed = true;

            try {
                Logger.Debug("ConfirmFormElement disposed.");
            } catch {

            }
        }

        #region INITCOMPONENT
        /// <summary>
        /// Creates the fixed panels, each 240x320, placed at x offsets from 0 to 1920 in steps of
        /// 240 inside a 2580-wide client area. All of them start hidden. Images come from the form
        /// resources, and every clickable picture box and reboot button is wired to button_Click.
        /// Layout is suspended during setup and resumed at the end.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmFormElement));
            pnCancel = new System.Windows.Forms.Panel();
            pbCancel = new PictureBox();
            lCancel = new Label();
            pnOk = new System.Windows.Forms.Panel();
            pbOK = new PictureBox();
            lOk = new Label();
            pnYesNo = new System.Windows.Forms.Panel();
            pbNO = new PictureBox();
            pbYES = new PictureBox();
            lYesNo = new Label();
            pnYesNoList = new System.Windows.Forms.Panel();
            vsYesNoList = new VScrollBar();
            lbYesNoList = new ListBox2Derived(this);
            pbNOList = new PictureBox();
            pbYESList = new PictureBox();
            lYesNoList = new Label();
            pnYesNoText = new System.Windows.Forms.Panel();
            tbYesNoText = new TextBox();
            pbNOText = new PictureBox();
            pbYESText = new PictureBox();
            lYesNoText = new Label();
            pnOKList = new System.Windows.Forms.Panel();
            pbOKList = new PictureBox();
            vsOKList = new VScrollBar();
            lbOKList = new ListBox2Derived(this);
            lOKList = new Label();
            pnOKText = new System.Windows.Forms.Panel();
            tbOKText = new TextBox();
            pbOKText = new PictureBox();
            lOKText = new Label();
            pnForceWaiting = new System.Windows.Forms.Panel();
            pbOKTimeout = new PictureBox();
            lRemainingSeconds = new Label();
            lForceWaiting = new Label();
            pnReboot = new System.Windows.Forms.Panel();
            bRebootLater = new Button();
            bRebootNow = new Button();
            lRebootTitle = new Label();
            lRebootText = new Label();
            lRebootSec = new Label();
            lRebootSecValue = new Label();
            this.pnCancel.SuspendLayout();
            this.pnOk.SuspendLayout();
            this.pnYesNo.SuspendLayout();
            this.pnYesNoList.SuspendLayout();
            this.pnYesNoText.SuspendLayout();
            this.pnOKList.SuspendLayout();
            this.pnOKText.SuspendLayout();
            this.pnForceWaiting.SuspendLayout();
            this.pnReboot.SuspendLayout();
            this.SuspendLayout();

            // 
            // panelCancel
            // 
            this.pnCancel.BackColor = System.Drawing.Color.Yellow;
            this.pnCancel.Controls.Add(this.pbCancel);
            this.pnCancel.Controls.Add(this.lCancel);
            this.pnCancel.Location = new System.Drawing.Point(1920, 0);
            this.pnCancel.Name = "pnCancel";
            this.pnCancel.Size = new System.Drawing.Size(240, 320);
            this.pnCancel.Visible = false;
            // 
            // pictureBoxCancel
            // 
            this.pbCancel.Image = ((System.Drawing.Image)(resources.GetObject("pbNO.Image")));
            this.pbCancel.Location = new System.Drawing.Point(96, 235);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(48, 48);
            this.pbCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCancel.Click += new System.EventHandler(this.button_Click);
            // 
            // labelCancel
            // 
            this.lCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lCancel.Location = new System.Drawing.Point(10, 10);
            this.lCancel.Name = "lCancel";
            this.lCancel.Size = new System.Drawing.Size(220, 200);
            this.lCancel.Text = "TEST";
            this.lCancel.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelOK
            // 
            this.pnOk.BackColor = System.Drawing.Color.Yellow;
            this.pnOk.Controls.Add(this.pbOK);
            this.pnOk.Controls.Add(this.lOk);
            this.pnOk.Location = new System.Drawing.Point(0, 0);
            this.pnOk.Name = "pnOk";
            this.pnOk.Size = new System.Drawing.Size(240, 320);
            this.pnOk.Visible = false;
            // 
            // pictureBoxOK
            // 
            this.pbOK.Image = ((System.Drawing.Image)(resources.GetObject("pbOK.Image")));
            this.pbOK.Location = new System.Drawing.Point(96, 235);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(48, 48);
            this.pbOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOK.Click += new System.EventHandler(this.button_Click);
            // 
            // labelOk
            // 
            this.lOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lOk.Location = new System.Drawing.Point(10, 10);
            this.lOk.Name = "lOk";
            this.lOk.Size = new System.Drawing.Size(220, 200);
            this.lOk.Text = "TEST";
            this.lOk.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelYesNo
            // 
            this.pnYesNo.BackColor = System.Drawing.Color.Yellow;
            this.pnYesNo.Controls.Add(this.pbNO);
            this.pnYesNo.Controls.Add(this.pbYES);
            this.pnYesNo.Controls.Add(this.lYesNo);
            this.pnYesNo.Location = new System.Drawing.Point(240, 0);
            this.pnYesNo.Name = "pnYesNo";
            this.pnYesNo.Size = new System.Drawing.Size(240, 320);
            this.pnYesNo.Visible = false;
            // 
            // pictureBoxNO
            // 
            this.pbNO.Image = ((System.Drawing.Image)(resources.GetObject("pbNO.Image")));
            this.pbNO.Location = new System.Drawing.Point(152, 235);
            this.pbNO.Name = "pbNO";
            this.pbNO.Size = new System.Drawing.Size(48, 48);
            this.pbNO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNO.Click += new System.EventHandler(this.button_Click);
            // 
            // pictureBoxYES
            // 
            this.pbYES.Image = ((System.Drawing.Image)(resources.GetObject("pbYES.Image")));
            this.pbYES.Location = new System.Drawing.Point(42, 235);
            this.pbYES.Name = "pbYES";
            this.pbYES.Size = new System.Drawing.Size(48, 48);
            this.pbYES.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbYES.Click += new System.EventHandler(this.button_Click);
            // 
            // labelYesNo
            // 
            this.lYesNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lYesNo.Location = new System.Drawing.Point(10, 10);
            this.lYesNo.Name = "lYesNo";
            this.lYesNo.Size = new System.Drawing.Size(220, 200);
            this.lYesNo.Text = "TEST";
            this.lYesNo.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelYesNoList
            // 
            this.pnYesNoList.BackColor = System.Drawing.Color.Yellow;
            this.pnYesNoList.Controls.Add(this.vsYesNoList);
            this.pnYesNoList.Controls.Add(this.lbYesNoList);
            this.pnYesNoList.Controls.Add(this.pbNOList);
            this.pnYesNoList.Controls.Add(this.pbYESList);
            this.pnYesNoList.Controls.Add(this.lYesNoList);
            this.pnYesNoList.Location = new System.Drawing.Point(480, 0);
            this.pnYesNoList.Name = "pnYesNoList";
            this.pnYesNoList.Size = new System.Drawing.Size(240, 320);
            this.pnYesNoList.Visible = false;
            // 
            // vScrollBarYesNoList
            // 
            this.vsYesNoList.Location = new System.Drawing.Point(198, 100);
            this.vsYesNoList.Name = "vsYesNoList";
            this.vsYesNoList.Size = new System.Drawing.Size(32, 120);
            this.vsYesNoList.TabIndex = 10;
            this.vsYesNoList.ValueChanged += new System.EventHandler(this.vsYesNoList_ValueChanged);
            // 
            // listBoxYesNoList
            // 
            this.lbYesNoList.BackgroundImage = null;
            this.lbYesNoList.DataSource = null;
            this.lbYesNoList.DisplayMember = null;
            this.lbYesNoList.EvenItemColor = System.Drawing.SystemColors.Control;
            this.lbYesNoList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.lbYesNoList.ImageList = null;
            this.lbYesNoList.ItemHeight = 20;
            this.lbYesNoList.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbYesNoList.Location = new System.Drawing.Point(10, 100);
            this.lbYesNoList.Name = "lbYesNoList";
            this.lbYesNoList.SelectedIndex = -1;
            this.lbYesNoList.ShowLines = true;
            this.lbYesNoList.ShowScrollbar = false;
            this.lbYesNoList.Size = new System.Drawing.Size(220, 120);
            this.lbYesNoList.TabIndex = 6;
            this.lbYesNoList.TopIndex = 0;
            this.lbYesNoList.WrapText = false;
            // 
            // pictureBoxNOList
            // 
            this.pbNOList.Image = ((System.Drawing.Image)(resources.GetObject("pbNOList.Image")));
            this.pbNOList.Location = new System.Drawing.Point(152, 235);
            this.pbNOList.Name = "pbNOList";
            this.pbNOList.Size = new System.Drawing.Size(48, 48);
            this.pbNOList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNOList.Click += new System.EventHandler(this.button_Click);
            // 
            // pictureBoxYESList
            // 
            this.pbYESList.Image = ((System.Drawing.Image)(resources.GetObject("pbYESList.Image")));
            this.pbYESList.Location = new System.Drawing.Point(42, 235);
            this.pbYESList.Name = "pbYESList";
            this.pbYESList.Size = new System.Drawing.Size(48, 48);
            this.pbYESList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbYESList.Click += new System.EventHandler(this.button_Click);
            // 
            // labelYesNoList
            // 
            this.lYesNoList.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lYesNoList.Location = new System.Drawing.Point(10, 10);
            this.lYesNoList.Name = "lYesNoList";
            this.lYesNoList.Size = new System.Drawing.Size(220, 80);
            this.lYesNoList.Text = "TEST";
            this.lYesNoList.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelYesNoText
            // 
            this.pnYesNoText.BackColor = System.Drawing.Color.Yellow;
            this.pnYesNoText.Controls.Add(this.tbYesNoText);
            this.pnYesNoText.Controls.Add(this.pbNOText);
            this.pnYesNoText.Controls.Add(this.pbYESText);
            this.pnYesNoText.Controls.Add(this.lYesNoText);
            this.pnYesNoText.Location = new System.Drawing.Point(720, 0);
            this.pnYesNoText.Name = "pnYesNoText";
            this.pnYesNoText.Size = new System.Drawing.Size(240, 320);
            this.pnYesNoText.Visible = false;
            // 
            // textBoxYesNoText
            // 
            this.tbYesNoText.Location = new System.Drawing.Point(10, 100);
            this.tbYesNoText.Multiline = true;
            this.tbYesNoText.Name = "tbYesNoText";
            this.tbYesNoText.ReadOnly = true;
            this.tbYesNoText.ScrollBars = ScrollBars.Vertical;
            this.tbYesNoText.Size = new System.Drawing.Size(220, 120);
            this.tbYesNoText.TabIndex = 14;
            // 
            // pictureBoxNOText
            // 
            this.pbNOText.Image = ((System.Drawing.Image)(resources.GetObject("pbNOText.Image")));
            this.pbNOText.Location = new System.Drawing.Point(152, 235);
            this.pbNOText.Name = "pbNOText";
            this.pbNOText.Size = new System.Drawing.Size(48, 48);
            this.pbNOText.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNOText.Click += new System.EventHandler(this.button_Click);
            // 
            // pictureBoxYESText
            // 
            this.pbYESText.Image = ((System.Drawing.Image)(resources.GetObject("pbYESText.Image")));
            this.pbYESText.Location = new System.Drawing.Point(42, 235);
            this.pbYESText.Name = "pbYESText";
            this.pbYESText.Size = new System.Drawing.Size(48, 48);
            this.pbYESText.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbYESText.Click += new System.EventHandler(this.button_Click);
            // labelYesNoText
            // 
            this.lYesNoText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lYesNoText.Location = new System.Drawing.Point(10, 10);
            this.lYesNoText.Name = "lYesNoText";
            this.lYesNoText.Size = new System.Drawing.Size(220, 80);
            this.lYesNoText.Text = "TEST";
            this.lYesNoText.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelOKList
            // 
            this.pnOKList.BackColor = System.Drawing.Color.Yellow;
            this.pnOKList.Controls.Add(this.pbOKList);
            this.pnOKList.Controls.Add(this.vsOKList);
            this.pnOKList.Controls.Add(this.lbOKList);
            this.pnOKList.Controls.Add(this.lOKList);
            this.pnOKList.Location = new System.Drawing.Point(960, 0);
            this.pnOKList.Name = "pnOKList";
            this.pnOKList.Size = new System.Drawing.Size(240, 320);
            this.pnOKList.Visible = false;
            // 
            // pictureBoxOKList
            // 
            this.pbOKList.Image = ((System.Drawing.Image)(resources.GetObject("pbOKList.Image")));
            this.pbOKList.Location = new System.Drawing.Point(96, 235);
            this.pbOKList.Name = "pbOKList";
            this.pbOKList.Size = new System.Drawing.Size(48, 48);
            this.pbOKList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOKList.Click += new System.EventHandler(this.button_Click);
            // 
            // vScrollBarOkList
            // 
            this.vsOKList.Location = new System.Drawing.Point(198, 100);
            this.vsOKList.Name = "vsOKList";
            this.vsOKList.Size = new System.Drawing.Size(32, 120);
            this.vsOKList.TabIndex = 10;
            this.vsOKList.ValueChanged += new System.EventHandler(this.vsOKList_ValueChanged);
            // 
            // listBoxOKList
            // 
            this.lbOKList.BackgroundImage = null;
            this.lbOKList.DataSource = null;
            this.lbOKList.DisplayMember = null;
            this.lbOKList.EvenItemColor = System.Drawing.SystemColors.Control;
            this.lbOKList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.lbOKList.ImageList = null;
            this.lbOKList.ItemHeight = 20;
            this.lbOKList.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbOKList.Location = new System.Drawing.Point(10, 100);
            this.lbOKList.Name = "lbOKList";
            this.lbOKList.SelectedIndex = -1;
            this.lbOKList.ShowLines = true;
            this.lbOKList.ShowScrollbar = false;
            this.lbOKList.Size = new System.Drawing.Size(220, 120);
            this.lbOKList.TabIndex = 6;
            this.lbOKList.TopIndex = 0;
            this.lbOKList.WrapText = false;
            // 
            // labelOKList
            // 
            this.lOKList.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lOKList.Location = new System.Drawing.Point(10, 10);
            this.lOKList.Name = "lOKList";
            this.lOKList.Size = new System.Drawing.Size(220, 80);
            this.lOKList.Text = "TEST";
            this.lOKList.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelOKText
            // 
            this.pnOKText.BackColor = System.Drawing.Color.Yellow;
            this.pnOKText.Controls.Add(this.tbOKText);
            this.pnOKText.Controls.Add(this.pbOKText);
            this.pnOKText.Controls.Add(this.lOKText);
            this.pnOKText.Location = new System.Drawing.Point(1200, 0);
            this.pnOKText.Name = "pnOKText";
            this.pnOKText.Size = new System.Drawing.Size(240, 320);
            this.pnOKText.Visible = false;
            // 
            // textBoxOKText
            // 
            this.tbOKText.Location = new System.Drawing.Point(10, 31);
            this.tbOKText.Multiline = true;
            this.tbOKText.Name = "tbOKText";
            this.tbOKText.ReadOnly = true;
            this.tbOKText.ScrollBars = ScrollBars.Vertical;
            this.tbOKText.Size = new System.Drawing.Size(220, 227);
            this.tbOKText.TabIndex = 14;
            // 
            // pictureBoxOKText
            // 
            this.pbOKText.Image = ((System.Drawing.Image)(resources.GetObject("pbOKText.Image")));
            this.pbOKText.Location = new System.Drawing.Point(96, 265);
            this.pbOKText.Name = "pbOKText";
            this.pbOKText.Size = new System.Drawing.Size(48, 48);
            this.pbOKText.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOKText.Click += new System.EventHandler(this.button_Click);
            // labelOKText
            // 
            this.lOKText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lOKText.Location = new System.Drawing.Point(10, 7);
            this.lOKText.Name = "lOKText";
            this.lOKText.Size = new System.Drawing.Size(220, 19);
            this.lOKText.Text = "TEST";
            this.lOKText.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelForceWaiting
            // 
            this.pnForceWaiting.BackColor = System.Drawing.Color.Yellow;
            this.pnForceWaiting.Controls.Add(this.pbOKTimeout);
            this.pnForceWaiting.Controls.Add(this.lRemainingSeconds);
            this.pnForceWaiting.Controls.Add(this.lForceWaiting);
            this.pnForceWaiting.Location = new System.Drawing.Point(1440, 0);
            this.pnForceWaiting.Name = "pnForceWaiting";
            this.pnForceWaiting.Size = new System.Drawing.Size(240, 320);
            this.pnForceWaiting.Visible = false;
            // pictureBoxOKTimeout
            //
            this.pbOKTimeout.Location = new System.Drawing.Point(96, 265);
            this.pbOKTimeout.Name = "pbOKTimeout";
            this.pbOKTimeout.Size = new System.Drawing.Size(48, 48);
            this.pbOKTimeout.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOKTimeout.Click += new System.EventHandler(this.button_Click);
            //labelRemainingSeconds
            //
            this.lRemainingSeconds.Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Bold);
            this.lRemainingSeconds.ForeColor = System.Drawing.Color.Red;
            this.lRemainingSeconds.Location = new System.Drawing.Point(10, 238);
            this.lRemainingSeconds.Name = "lRemainingSeconds";
            this.lRemainingSeconds.Size = new System.Drawing.Size(220, 20);
            this.lRemainingSeconds.Text = "5";
            this.lRemainingSeconds.TextAlign = ContentAlignment.TopCenter;
            // labelForceWaiting
            // 
            this.lForceWaiting.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lForceWaiting.Location = new System.Drawing.Point(10, 22);
            this.lForceWaiting.Name = "lForceWaiting";
            this.lForceWaiting.Size = new System.Drawing.Size(220, 198);
            this.lForceWaiting.Text = "TEST";
            this.lForceWaiting.TextAlign = ContentAlignment.TopCenter;
            // 
            // panelReboot
            // 
            this.pnReboot.BackColor = System.Drawing.Color.Yellow;
            this.pnReboot.Controls.Add(this.bRebootLater);
            this.pnReboot.Controls.Add(this.bRebootNow);
            this.pnReboot.Controls.Add(this.lRebootTitle);
            this.pnReboot.Controls.Add(this.lRebootText);
            this.pnReboot.Controls.Add(this.lRebootSec);
            this.pnReboot.Controls.Add(this.lRebootSecValue);
            this.pnReboot.Location = new System.Drawing.Point(1680, 0);
            this.pnReboot.Name = "pnReboot";
            this.pnReboot.Size = new System.Drawing.Size(240, 320);
            this.pnReboot.Visible = false;
            // 
            // bRebootLater
            // 
            this.bRebootLater.BackColor = System.Drawing.Color.Gainsboro;
            this.bRebootLater.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.bRebootLater.Location = new System.Drawing.Point(4, 263);
            this.bRebootLater.Name = "bRebootLater";
            this.bRebootLater.Size = new System.Drawing.Size(232, 52);
            this.bRebootLater.TabIndex = 12;
            this.bRebootLater.Text = "Plus Tard / Later";
            this.bRebootLater.Click += new System.EventHandler(this.button_Click);
            // 
            // bRebootNow
            // 
            this.bRebootNow.BackColor = System.Drawing.Color.Gainsboro;
            this.bRebootNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.bRebootNow.Location = new System.Drawing.Point(4, 205);
            this.bRebootNow.Name = "bRebootNow";
            this.bRebootNow.Size = new System.Drawing.Size(232, 52);
            this.bRebootNow.TabIndex = 13;
            this.bRebootNow.Text = "Maintenant / Nu";
            this.bRebootNow.Click += new System.EventHandler(this.button_Click);
            // 
            // labelRebootTitle
            // 
            this.lRebootTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lRebootTitle.Location = new System.Drawing.Point(4, 5);
            this.lRebootTitle.Name = "lRebootTitle";
            this.lRebootTitle.Size = new System.Drawing.Size(232, 24);
            this.lRebootTitle.Text = "Auto Reboot";
            this.lRebootTitle.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelRebootText
            // 
            this.lRebootText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lRebootText.Location = new System.Drawing.Point(4, 63);
            this.lRebootText.Name = "lRebootText";
            this.lRebootText.Size = new System.Drawing.Size(232, 138);
            this.lRebootText.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelRebootSec
            // 
            this.lRebootSec.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lRebootSec.Location = new System.Drawing.Point(122, 31);
            this.lRebootSec.Name = "lRebootSec";
            this.lRebootSec.Size = new System.Drawing.Size(78, 24);
            this.lRebootSec.Text = "Seconds";
            this.lRebootSec.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelRebootSecValue
            // 
            this.lRebootSecValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lRebootSecValue.Location = new System.Drawing.Point(62, 31);
            this.lRebootSecValue.Name = "lRebootSecValue";
            this.lRebootSecValue.Size = new System.Drawing.Size(54, 24);
            this.lRebootSecValue.Text = "1000";
            this.lRebootSecValue.TextAlign = ContentAlignment.TopCenter;
            // 
            // ConfirmFormElement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(2580, 320);
            this.ControlBox = false;
            this.Controls.Add(this.pnReboot);
            this.Controls.Add(this.pnForceWaiting);
            this.Controls.Add(this.pnOKText);
            this.Controls.Add(this.pnOKList);
            this.Controls.Add(this.pnYesNo);
            this.Controls.Add(this.pnYesNoList);
            this.Controls.Add(this.pnYesNoText);
            this.Controls.Add(this.pnOk);
            this.Controls.Add(this.pnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "ConfirmFormElement";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;

            this.pnCancel.ResumeLayout(false);
            this.pnOk.ResumeLayout(false);
            this.pnYesNo.ResumeLayout(false);
            this.pnYesNoList.ResumeLayout(false);
            this.pnYesNoText.ResumeLayout(false);
            this.pnOKList.ResumeLayout(false);
            this.pnOKText.ResumeLayout(false);
            this.pnForceWaiting.ResumeLayout(false);
            this.pnReboot.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


    }
}
