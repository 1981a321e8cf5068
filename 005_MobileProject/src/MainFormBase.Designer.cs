namespace MobileProject
{
	using System;
	using System.Windows.Forms;


	using Xamarin.Forms;
	using OpenNETCF.Windows.Forms;
	using CompactMessenger;
	using CrossPlatformModule.Utils.JsApi;
	using CrossPlatformModule.Controls;
	using CompactConnectionManager;
	using CompactFormManager;
	using CompactJobManager;
	using CompactLogManager;
	using CompactModuleManager;
	using CompactSynchroManagerClient;
	using CompactUpdateManager;
	using CompactUtilities;
	using CompactGPSManager;
	using CompactTranslationManager;
	using LicenseManager;
	using ServiceLocation.Services;
	using ServiceLocation;
    using System.Drawing;
    using XPFAndroidModules.ControlAdapters;
    using IWebBrowser = CrossPlatformModule.Controls.IWebBrowser;

    /// <summary>
    ///     class representing the main form of the application.
    /// </summary>
    public partial class MainFormBase 
	:	InvokableForm
	,	IUpdatable
	,	IConnectable
	,	ISynchronizable
	,	ILoggable
	,	IGeofencingable
	,	IJob
	,	IMessengerable<JavascriptApi>
	,	IModulable
	,	ModuleBase.IUser
	,	IInvokableForm
	,	OpenNETCF.Windows.Forms.IInvokable
	,	ITranslatable
	,	ISignatureDetailsUser
	,	System.IDisposable
	,	IMobileListManager
	,	IParametersProvider
	,	ICurrentJobProvider
	,	INavigationProvider
	,	ISynchroContainer
	,	IPhoneManager
	,	IUrlOpener
	,	LicenseManager.IMainForm
    {
		/// <summary>
		/// Builds every panel of the form. Panels are laid out side by side on a 2400x1036 client
		/// area, with many hidden until needed. Layout is suspended on every panel before children
		/// are added and resumed after, so no panel lays out half-built. The messenger's
		/// "MessengerUrl" script call reuses the browser's DocumentCompleted path, so pages loaded
		/// from script go through the same handler as normal navigation.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormBase));
			pnParking = new System.Windows.Forms.Panel();
			pbParkingBack = new System.Windows.Forms.PictureBox();
			lParking = new System.Windows.Forms.Label();
			pbParkingFwd = new System.Windows.Forms.PictureBox();
			vsParking = new System.Windows.Forms.VScrollBar();
			lbParking = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
			pnWait = new System.Windows.Forms.Panel();
			lWait = new System.Windows.Forms.Label();
			bTitle = new OpenNETCF.Windows.Forms.Button2();
			pnInitWait = new System.Windows.Forms.Panel();
			pnGpsStateDriving = new System.Windows.Forms.Panel();
			pnGpsStateUnknown = new System.Windows.Forms.Panel();
			pnTitleDisconnected = new System.Windows.Forms.Panel();
			pnGpsStateStopped = new System.Windows.Forms.Panel();
			pnTitleConnected = new System.Windows.Forms.Panel();
			pnUpdate = new System.Windows.Forms.Panel();
			lDownloading = new System.Windows.Forms.Label();
			pnNotif = new System.Windows.Forms.Panel();
			lNotif = new System.Windows.Forms.Label();
			pnDebug = new System.Windows.Forms.Panel();
			bOther = new System.Windows.Forms.Button();
			bSynchro = new System.Windows.Forms.Button();
			bBack = new System.Windows.Forms.Button();
			bLog = new System.Windows.Forms.Button();
			bDebugPoll = new System.Windows.Forms.Button();
			tbLog = new System.Windows.Forms.TextBox();
			bBackGPRSEvent = new System.Windows.Forms.Button();
			pnGPRSEvent = new System.Windows.Forms.Panel();
			tbGPRSEvent = new System.Windows.Forms.TextBox();
			bNotConnected = new System.Windows.Forms.Button();
			pnCannotWork = new System.Windows.Forms.Panel();
			lCannotWork = new System.Windows.Forms.Label();
			pnLinkDbb = new System.Windows.Forms.Panel();
			pbLinkDbbBack = new System.Windows.Forms.PictureBox();
			vsLinkDbb = new System.Windows.Forms.VScrollBar();
			pbLinkDbbRefresh = new System.Windows.Forms.PictureBox();
			pbLinkDbbFwd = new System.Windows.Forms.PictureBox();
			lbLinkDbb = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
			lLinkDbb = new System.Windows.Forms.Label();
			pnGPSDebug = new System.Windows.Forms.Panel();
			bGPSDebugEndSimulation = new System.Windows.Forms.Button();
			bGPSDebugUnknown = new System.Windows.Forms.Button();
			bGPSDebugStop = new System.Windows.Forms.Button();
			bGPSDebugDrive = new System.Windows.Forms.Button();
			pnDial = new System.Windows.Forms.Panel();
			pbDialBack = new System.Windows.Forms.PictureBox();
			bDialRepertoire = new System.Windows.Forms.Button();
			bDialC = new System.Windows.Forms.Button();
			pbDialDec = new System.Windows.Forms.PictureBox();
			bDial0 = new System.Windows.Forms.Button();
			bDial9 = new System.Windows.Forms.Button();
			bDial8 = new System.Windows.Forms.Button();
			bDial7 = new System.Windows.Forms.Button();
			bDial6 = new System.Windows.Forms.Button();
			bDial5 = new System.Windows.Forms.Button();
			bDial4 = new System.Windows.Forms.Button();
			bDial3 = new System.Windows.Forms.Button();
			bDial2 = new System.Windows.Forms.Button();
			bDial1 = new System.Windows.Forms.Button();
			tbDial = new System.Windows.Forms.TextBox();
			bDialStar = new System.Windows.Forms.Button();
			bDialSquare = new System.Windows.Forms.Button();
			pnCalling = new System.Windows.Forms.Panel();
			pbCallingRac = new System.Windows.Forms.PictureBox();
			lCallingGsm = new System.Windows.Forms.Label();
			lCalling = new System.Windows.Forms.Label();
			pnCall = new System.Windows.Forms.Panel();
			pbCallSettings = new System.Windows.Forms.PictureBox();
			bTelephonyDTMF0 = new System.Windows.Forms.Button();
			bTelephonyDTMF9 = new System.Windows.Forms.Button();
			bTelephonyDTMF8 = new System.Windows.Forms.Button();
			bTelephonyDTMF7 = new System.Windows.Forms.Button();
			bTelephonyDTMF6 = new System.Windows.Forms.Button();
			bTelephonyDTMF5 = new System.Windows.Forms.Button();
			bTelephonyDTMF4 = new System.Windows.Forms.Button();
			bTelephonyDTMF3 = new System.Windows.Forms.Button();
			bTelephonyDTMF2 = new System.Windows.Forms.Button();
			bTelephonyDTMF1 = new System.Windows.Forms.Button();
			pnCallRac = new System.Windows.Forms.PictureBox();
			lCallTimer = new System.Windows.Forms.Label();
			lCallGsm = new System.Windows.Forms.Label();
			bTelephonyDTMFStar = new System.Windows.Forms.Button();
			bTelephonyDTMFDiez = new System.Windows.Forms.Button();
			pnIncomingCall = new System.Windows.Forms.Panel();
			pbIncomingCallMissedCall = new System.Windows.Forms.PictureBox();
			pbIncomingCallDec = new System.Windows.Forms.PictureBox();
			pbIncomingCallRac = new System.Windows.Forms.PictureBox();
			lIncomingCallGsm = new System.Windows.Forms.Label();
			lIncomingCall = new System.Windows.Forms.Label();
			pnMissedCall = new System.Windows.Forms.Panel();
			pbMissedCallBack = new System.Windows.Forms.PictureBox();
			vsMissedCall = new System.Windows.Forms.VScrollBar();
			lbMissedCall = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
			pbMissedCallCallBack = new System.Windows.Forms.PictureBox();
			lMissedCall = new System.Windows.Forms.Label();
			pnRepertoire = new System.Windows.Forms.Panel();
			pbRepertoireBack = new System.Windows.Forms.PictureBox();
			bTelephonyRefreshRep = new System.Windows.Forms.PictureBox();
			vsRepertoire = new System.Windows.Forms.VScrollBar();
			lbRepertoire = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
			pbRepertoireCall = new System.Windows.Forms.PictureBox();
			lRepertoire = new System.Windows.Forms.Label();
			bGPSState = new System.Windows.Forms.Button();
			pnPhoneSettings = new System.Windows.Forms.Panel();
			bMicro2 = new System.Windows.Forms.Button();
			bMicro1 = new System.Windows.Forms.Button();
			bSpeaker9 = new System.Windows.Forms.Button();
			bSpeaker8 = new System.Windows.Forms.Button();
			bSpeaker7 = new System.Windows.Forms.Button();
			bSpeaker6 = new System.Windows.Forms.Button();
			bSpeaker5 = new System.Windows.Forms.Button();
			bSpeaker4 = new System.Windows.Forms.Button();
			bSpeaker3 = new System.Windows.Forms.Button();
			bSpeaker2 = new System.Windows.Forms.Button();
			bSpeaker1 = new System.Windows.Forms.Button();
			lSpeaker = new System.Windows.Forms.Label();
			lMicro = new System.Windows.Forms.Label();
			pbPhoneSettingsBack = new System.Windows.Forms.PictureBox();
			pbPhoneSettingsFwd = new System.Windows.Forms.PictureBox();
			pnStatusPage = new System.Windows.Forms.Panel();
			pnGpsSatellite = new System.Windows.Forms.Panel();
			pnGpsA = new System.Windows.Forms.Panel();
			lGpsA = new System.Windows.Forms.Label();
			pnGpsD = new System.Windows.Forms.Panel();
			lGpsD = new System.Windows.Forms.Label();
			pnGpsE = new System.Windows.Forms.Panel();
			lGpsE = new System.Windows.Forms.Label();
			pnGpsC = new System.Windows.Forms.Panel();
			lGpsC = new System.Windows.Forms.Label();
			pnGpsF = new System.Windows.Forms.Panel();
			lGpsF = new System.Windows.Forms.Label();
			pnGpsB = new System.Windows.Forms.Panel();
			lGpsB = new System.Windows.Forms.Label();
			pnGpsG = new System.Windows.Forms.Panel();
			lGpsG = new System.Windows.Forms.Label();
			pnGpsL = new System.Windows.Forms.Panel();
			lGpsL = new System.Windows.Forms.Label();
			pnGpsI = new System.Windows.Forms.Panel();
			lGpsI = new System.Windows.Forms.Label();
			pnGpsK = new System.Windows.Forms.Panel();
			lGpsK = new System.Windows.Forms.Label();
			pnGpsJ = new System.Windows.Forms.Panel();
			lGpsJ = new System.Windows.Forms.Label();
			pnGpsH = new System.Windows.Forms.Panel();
			lGpsH = new System.Windows.Forms.Label();
			pbStatusPageBack = new System.Windows.Forms.PictureBox();
			tbStatusWifi = new System.Windows.Forms.TextBox();
			lStatusWifi = new System.Windows.Forms.Label();
			tbStatusInternet = new System.Windows.Forms.TextBox();
			lStatusInternet = new System.Windows.Forms.Label();
			tbStatusDBB = new System.Windows.Forms.TextBox();
			tbStatusNetwork = new System.Windows.Forms.TextBox();
			lStatusDBB = new System.Windows.Forms.Label();
			bStatusNetwork = new System.Windows.Forms.Button();
			tbStatusBluetooth = new System.Windows.Forms.TextBox();
			lStatusBluetooth = new System.Windows.Forms.Label();
			tbStatusGPS = new System.Windows.Forms.TextBox();
			lStatusGPS = new System.Windows.Forms.Label();
			tbStatusServer = new System.Windows.Forms.TextBox();
			lStatusServer = new System.Windows.Forms.Label();
			pnPresavedMsg = new System.Windows.Forms.Panel();
			pbPresavedMsgBack = new System.Windows.Forms.PictureBox();
			vsPresavedMsg = new System.Windows.Forms.VScrollBar();
			lbPresavedMsg = new OpenNETCF.Windows.Forms.ListBox2Derived(this);
			pnMessages = new System.Windows.Forms.Panel();
			pbMsgBack = new System.Windows.Forms.PictureBox();
			wbMessenger = new System.Windows.Forms.WebBrowser();
			_wbMessengerJsApi = new JavascriptApi(new WebBrowserAdapter(wbMessenger), "wbMessenger");
			_wbMessengerJsApi.GeneratePhoneLinks = true;
			_wbMessengerJsApi.GenerateHyperlinks = true;
			_wbMessengerJsApi.RegisterCallHandler("MessengerUrl", new System.Converter<XmlObject, JsonLib.IJSONConvertible>(input => {
				string url = input.AsString;
				((CompactUtilities.HybridWebBrowser)wbMessenger).FireDocumentCompleted(url);
				return null;
			}));
			bMessageKeyb = new System.Windows.Forms.Button();
			bPresavedMsg = new System.Windows.Forms.Button();
			pnDebugOther = new System.Windows.Forms.Panel();
			bSyncAll = new System.Windows.Forms.Button();
			bBackOther = new System.Windows.Forms.Button();
			bSendLog = new System.Windows.Forms.Button();
			pnParking.SuspendLayout();
			pnWait.SuspendLayout();
			pnInitWait.SuspendLayout();
			pnUpdate.SuspendLayout();
			pnNotif.SuspendLayout();
			pnDebug.SuspendLayout();
			pnGPRSEvent.SuspendLayout();
			pnCannotWork.SuspendLayout();
			pnLinkDbb.SuspendLayout();
			pnGPSDebug.SuspendLayout();
			pnDial.SuspendLayout();
			pnCalling.SuspendLayout();
			pnCall.SuspendLayout();
			pnIncomingCall.SuspendLayout();
			pnMissedCall.SuspendLayout();
			pnRepertoire.SuspendLayout();
			pnPhoneSettings.SuspendLayout();
			pnStatusPage.SuspendLayout();
			pnGpsSatellite.SuspendLayout();
			pnGpsA.SuspendLayout();
			pnGpsD.SuspendLayout();
			pnGpsE.SuspendLayout();
			pnGpsC.SuspendLayout();
			pnGpsF.SuspendLayout();
			pnGpsB.SuspendLayout();
			pnGpsG.SuspendLayout();
			pnGpsL.SuspendLayout();
			pnGpsI.SuspendLayout();
			pnGpsK.SuspendLayout();
			pnGpsJ.SuspendLayout();
			pnGpsH.SuspendLayout();
			pnPresavedMsg.SuspendLayout();
			pnMessages.SuspendLayout();
			pnDebugOther.SuspendLayout();
			SuspendLayout();
			// 
			// pnParking
			// 
			pnParking.BackColor = System.Drawing.Color.Lavender;
			pnParking.Controls.Add(pbParkingBack);
			pnParking.Controls.Add(lParking);
			pnParking.Controls.Add(pbParkingFwd);
			pnParking.Controls.Add(vsParking);
			pnParking.Controls.Add(lbParking);
			pnParking.Location = new System.Drawing.Point(537, 724);
			pnParking.Name = "pnParking";
			pnParking.Size = new System.Drawing.Size(240, 294);
			pnParking.Visible = false;
			// 
			// pbParkingBack
			// 
			pbParkingBack.Image = (System.Drawing.Image)resources.GetObject("pbParkingBack.Image");
			pbParkingBack.Location = new System.Drawing.Point(2, 252);
			pbParkingBack.Name = "pbParkingBack";
			pbParkingBack.Size = new System.Drawing.Size(55, 40);
			pbParkingBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbParkingBack.Click += new System.EventHandler(pbParkingBack_Click);
			// 
			// lParking
			// 
			lParking.Font = new System.Drawing.Font("Tahoma", 13f, System.Drawing.FontStyle.Regular);
			lParking.Location = new System.Drawing.Point(9, 2);
			lParking.Name = "lParking";
			lParking.Size = new System.Drawing.Size(229, 26);
			lParking.Text = "Where Are You ? ";
			// 
			// pbParkingFwd
			// 
			pbParkingFwd.Image = (System.Drawing.Image)resources.GetObject("pbParkingFwd.Image");
			pbParkingFwd.Location = new System.Drawing.Point(183, 252);
			pbParkingFwd.Name = "pbParkingFwd";
			pbParkingFwd.Size = new System.Drawing.Size(55, 40);
			pbParkingFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbParkingFwd.Click += new System.EventHandler(pbParkingFwd_Click);
			// 
			// vsParking
			// 
			vsParking.Location = new System.Drawing.Point(206, 49);
			vsParking.Maximum = 15;
			vsParking.Name = "vsParking";
			vsParking.Size = new System.Drawing.Size(32, 180);
			vsParking.TabIndex = 29;
			vsParking.ValueChanged += new System.EventHandler(vsParking_ValueChanged);
			// 
			// lbParking
			// 
			lbParking.EvenItemColor = System.Drawing.SystemColors.Control;
			lbParking.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lbParking.ItemHeight = _defaultNumberCharactersToDisplay;
			lbParking.LineColor = System.Drawing.SystemColors.ControlText;
			lbParking.Location = new System.Drawing.Point(2, 49);
			lbParking.Name = "lbParking";
			lbParking.SelectedIndex = -1;
			lbParking.ShowLines = true;
			lbParking.ShowScrollbar = true;
			lbParking.Size = new System.Drawing.Size(236, 180);
			lbParking.TabIndex = 28;
			lbParking.TopIndex = 0;
			lbParking.WrapText = false;
			lbParking.Click += new System.EventHandler(lbParking_Click);
			lbParking.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(lbParking_DrawItem);
			// 
			// pnWait
			// 
			pnWait.BackColor = System.Drawing.SystemColors.Control;
			pnWait.Controls.Add(lWait);
			pnWait.Location = new System.Drawing.Point(14, 130);
			pnWait.Name = "pnWait";
			pnWait.Size = new System.Drawing.Size(204, 56);
			pnWait.Visible = false;
			// 
			// lWait
			// 
			lWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
			lWait.Location = new System.Drawing.Point(36, 18);
			lWait.Name = "lWait";
			lWait.Size = new System.Drawing.Size(146, _deltaBatteryForWarn);
			lWait.Text = "Please, wait....";
			// 
			// bTitle
			// 
			bTitle.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
			bTitle.ForeColor = System.Drawing.Color.White;
			bTitle.ImageIndex = -1;
			bTitle.Location = new System.Drawing.Point(0, 0);
			bTitle.Name = "bTitle";
			bTitle.Size = new System.Drawing.Size(240, 26);
			bTitle.TabIndex = 1;
			bTitle.Text = "Title";
			bTitle.Visible = false;
			// 
			// pnInitWait
			// 
			pnInitWait.BackColor = System.Drawing.Color.White;
			pnInitWait.Controls.Add(pnWait);
			pnInitWait.Location = new System.Drawing.Point(0, 0);
			pnInitWait.Name = "pnInitWait";
			pnInitWait.Size = new System.Drawing.Size(240, 320);
			// 
			// pnGpsStateDriving
			// 
			pnGpsStateDriving.BackColor = System.Drawing.Color.LightGreen;
			pnGpsStateDriving.Location = new System.Drawing.Point(0, 0);
			pnGpsStateDriving.Name = "pnGpsStateDriving";
			pnGpsStateDriving.Size = new System.Drawing.Size(40, 26);
			// 
			// pnGpsStateUnknown
			// 
			pnGpsStateUnknown.BackColor = System.Drawing.Color.Yellow;
			pnGpsStateUnknown.Location = new System.Drawing.Point(0, 0);
			pnGpsStateUnknown.Name = "pnGpsStateUnknown";
			pnGpsStateUnknown.Size = new System.Drawing.Size(40, 26);
			// 
			// pnTitleDisconnected
			// 
			pnTitleDisconnected.BackColor = System.Drawing.Color.Red;
			pnTitleDisconnected.Location = new System.Drawing.Point(0, 0);
			pnTitleDisconnected.Name = "pnTitleDisconnected";
			pnTitleDisconnected.Size = new System.Drawing.Size(240, 26);
			// 
			// pnGpsStateStopped
			// 
			pnGpsStateStopped.BackColor = System.Drawing.Color.LightGray;
			pnGpsStateStopped.Location = new System.Drawing.Point(0, 0);
			pnGpsStateStopped.Name = "pnGpsStateStopped";
			pnGpsStateStopped.Size = new System.Drawing.Size(40, 26);
			// 
			// pnTitleConnected
			// 
			pnTitleConnected.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
			pnTitleConnected.Location = new System.Drawing.Point(0, 0);
			pnTitleConnected.Name = "pnTitleConnected";
			pnTitleConnected.Size = new System.Drawing.Size(240, 26);
			// 
			// pnUpdate
			// 
			pnUpdate.BackColor = System.Drawing.Color.Red;
			pnUpdate.Controls.Add(lDownloading);
			pnUpdate.Location = new System.Drawing.Point(4, 140);
			pnUpdate.Name = "pnUpdate";
			pnUpdate.Size = new System.Drawing.Size(232, 36);
			pnUpdate.Visible = false;
			// 
			// lDownloading
			// 
			lDownloading.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular);
			lDownloading.Location = new System.Drawing.Point(8, 8);
			lDownloading.Name = "lDownloading";
			lDownloading.Size = new System.Drawing.Size(232, 24);
			lDownloading.Text = "Downloading update, please wait...";
			lDownloading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnNotif
			// 
			pnNotif.BackColor = System.Drawing.Color.Orange;
			pnNotif.Controls.Add(lNotif);
			pnNotif.Location = new System.Drawing.Point(0, 614);
			pnNotif.Name = "pnNotif";
			pnNotif.Size = new System.Drawing.Size(200, 94);
			pnNotif.Visible = false;
			// 
			// lNotif
			// 
			lNotif.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular);
			lNotif.Location = new System.Drawing.Point(10, 10);
			lNotif.Name = "lNotif";
			lNotif.Size = new System.Drawing.Size(180, 70);
			lNotif.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnGPRSEvent
			// 
			pnGPRSEvent.BackColor = System.Drawing.Color.Silver;
			pnGPRSEvent.Controls.Add(bBackGPRSEvent);
			pnGPRSEvent.Controls.Add(tbGPRSEvent);
			pnGPRSEvent.Location = new System.Drawing.Point(0, 320);
			pnGPRSEvent.Name = "pnGPRSEvent";
			pnGPRSEvent.Size = new System.Drawing.Size(240, 294);
			pnGPRSEvent.Visible = false;
			// 
			// bBackGPRSEvent
			// 
			bBackGPRSEvent.BackColor = System.Drawing.Color.Orange;
			bBackGPRSEvent.Location = new System.Drawing.Point(4, 252);
			bBackGPRSEvent.Name = "bBackGPRSEvent";
			bBackGPRSEvent.Size = new System.Drawing.Size(60, 40);
			bBackGPRSEvent.TabIndex = 17;
			bBackGPRSEvent.Text = "Back";
			bBackGPRSEvent.Click += new System.EventHandler(bBackGPRSEvent_Click);
			// 
			// tbGPRSEvent
			// 
			tbGPRSEvent.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Bold);
			tbGPRSEvent.Location = new System.Drawing.Point(0, 0);
			tbGPRSEvent.Multiline = true;
			tbGPRSEvent.Name = "tbGPRSEvent";
			tbGPRSEvent.ReadOnly = true;
			tbGPRSEvent.ScrollBars = System.Windows.Forms.ScrollBars.None;
			tbGPRSEvent.Size = new System.Drawing.Size(240, 244);
			tbGPRSEvent.TabIndex = 10;
			// 
			// pnDebug
			// 
			pnDebug.BackColor = System.Drawing.Color.Silver;
			pnDebug.Controls.Add(bOther);
			pnDebug.Controls.Add(bSynchro);
			pnDebug.Controls.Add(bBack);
			pnDebug.Controls.Add(bLog);
			pnDebug.Controls.Add(bDebugPoll);
			pnDebug.Controls.Add(tbLog);
			pnDebug.Location = new System.Drawing.Point(0, 320);
			pnDebug.Name = "pnDebug";
			pnDebug.Size = new System.Drawing.Size(240, 294);
			pnDebug.Visible = false;
			// 
			// bOther
			// 
			bOther.BackColor = System.Drawing.Color.DarkSeaGreen;
			bOther.Location = new System.Drawing.Point(185, 270);
			bOther.Name = "bOther";
			bOther.Size = new System.Drawing.Size(50, _deltaBatteryForWarn);
			bOther.TabIndex = 19;
			bOther.Text = "Other";
			bOther.Click += new System.EventHandler(bOther_Click);
			// 
			// bSynchro
			// 
			bSynchro.Location = new System.Drawing.Point(124, 247);
			bSynchro.Name = "bSynchro";
			bSynchro.Size = new System.Drawing.Size(50, _deltaBatteryForWarn);
			bSynchro.TabIndex = 18;
			bSynchro.Text = "Sync";
			bSynchro.Click += new System.EventHandler(bSynchro_Click);
			// 
			// bBack
			// 
			bBack.BackColor = System.Drawing.Color.Orange;
			bBack.Location = new System.Drawing.Point(4, 252);
			bBack.Name = "bBack";
			bBack.Size = new System.Drawing.Size(60, 40);
			bBack.TabIndex = 17;
			bBack.Text = "Back";
			bBack.Click += new System.EventHandler(bBack_Click);
			// 
			// bLog
			// 
			bLog.Location = new System.Drawing.Point(124, 270);
			bLog.Name = "bLog";
			bLog.Size = new System.Drawing.Size(50, _deltaBatteryForWarn);
			bLog.TabIndex = 13;
			bLog.Text = "Log";
			bLog.Click += new System.EventHandler(bLog_Click);
			// 
			// bDebugPoll
			// 
			bDebugPoll.Location = new System.Drawing.Point(69, 247);
			bDebugPoll.Name = "bDebugPoll";
			bDebugPoll.Size = new System.Drawing.Size(50, _deltaBatteryForWarn);
			bDebugPoll.TabIndex = 11;
			bDebugPoll.Text = "Poll";
			bDebugPoll.Click += new System.EventHandler(bDebugPoll_Click);
			// 
			// tbLog
			// 
			tbLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Bold);
			tbLog.Location = new System.Drawing.Point(0, 0);
			tbLog.Multiline = true;
			tbLog.Name = "tbLog";
			tbLog.ReadOnly = true;
			tbLog.ScrollBars = System.Windows.Forms.ScrollBars.None;
			tbLog.Size = new System.Drawing.Size(240, 244);
			tbLog.TabIndex = 10;
			// 
			// bNotConnected
			// 
			bNotConnected.BackColor = System.Drawing.Color.Red;
			bNotConnected.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
			bNotConnected.ForeColor = System.Drawing.Color.LawnGreen;
			bNotConnected.Location = new System.Drawing.Point(40, 0);
			bNotConnected.Name = "bNotConnected";
			bNotConnected.Size = new System.Drawing.Size(25, 26);
			bNotConnected.TabIndex = 37;
			bNotConnected.Text = "!!!";
			bNotConnected.Visible = false;
			// 
			// pnCannotWork
			// 
			pnCannotWork.BackColor = System.Drawing.Color.Orange;
			pnCannotWork.Controls.Add(lCannotWork);
			pnCannotWork.Location = new System.Drawing.Point(480, 0);
			pnCannotWork.Name = "pnCannotWork";
			pnCannotWork.Size = new System.Drawing.Size(240, 320);
			// 
			// lCannotWork
			// 
			lCannotWork.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Regular);
			lCannotWork.ForeColor = System.Drawing.Color.White;
			lCannotWork.Location = new System.Drawing.Point(8, 59);
			lCannotWork.Name = "lCannotWork";
			lCannotWork.Size = new System.Drawing.Size(224, 211);
			lCannotWork.Text = "The Pda is locked for administrative reasons, please contact your administrator.";
			lCannotWork.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnLinkDbb
			// 
			pnLinkDbb.BackColor = System.Drawing.Color.DarkSeaGreen;
			pnLinkDbb.Controls.Add(pbLinkDbbBack);
			pnLinkDbb.Controls.Add(vsLinkDbb);
			pnLinkDbb.Controls.Add(pbLinkDbbRefresh);
			pnLinkDbb.Controls.Add(pbLinkDbbFwd);
			pnLinkDbb.Controls.Add(lbLinkDbb);
			pnLinkDbb.Controls.Add(lLinkDbb);
			pnLinkDbb.Location = new System.Drawing.Point(480, 320);
			pnLinkDbb.Name = "pnLinkDbb";
			pnLinkDbb.Size = new System.Drawing.Size(240, 294);
			// 
			// pbLinkDbbBack
			// 
			pbLinkDbbBack.Image = (System.Drawing.Image)resources.GetObject("pbLinkDbbBack.Image");
			pbLinkDbbBack.Location = new System.Drawing.Point(2, 252);
			pbLinkDbbBack.Name = "pbLinkDbbBack";
			pbLinkDbbBack.Size = new System.Drawing.Size(65, 40);
			pbLinkDbbBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbLinkDbbBack.Click += new System.EventHandler(pbLinkDbbBack_Click);
			// 
			// vsLinkDbb
			// 
			vsLinkDbb.Location = new System.Drawing.Point(206, 29);
			vsLinkDbb.Maximum = 15;
			vsLinkDbb.Name = "vsLinkDbb";
			vsLinkDbb.Size = new System.Drawing.Size(32, 220);
			vsLinkDbb.TabIndex = _deltaBatteryForWarn;
			vsLinkDbb.Visible = false;
			vsLinkDbb.ValueChanged += new System.EventHandler(vsLinkDbb_ValueChanged);
			// 
			// pbLinkDbbRefresh
			// 
			pbLinkDbbRefresh.Image = (System.Drawing.Image)resources.GetObject("pbLinkDbbRefresh.Image");
			pbLinkDbbRefresh.Location = new System.Drawing.Point(MAX_ROWS, 252);
			pbLinkDbbRefresh.Name = "pbLinkDbbRefresh";
			pbLinkDbbRefresh.Size = new System.Drawing.Size(40, 40);
			pbLinkDbbRefresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbLinkDbbRefresh.Click += new System.EventHandler(pbLinkDbbRefresh_Click);
			// 
			// pbLinkDbbFwd
			// 
			pbLinkDbbFwd.Image = (System.Drawing.Image)resources.GetObject("pbLinkDbbFwd.Image");
			pbLinkDbbFwd.Location = new System.Drawing.Point(173, 252);
			pbLinkDbbFwd.Name = "pbLinkDbbFwd";
			pbLinkDbbFwd.Size = new System.Drawing.Size(65, 40);
			pbLinkDbbFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbLinkDbbFwd.Click += new System.EventHandler(pbLinkDbbFwd_Click);
			// 
			// lbLinkDbb
			// 
			lbLinkDbb.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Bold);
			lbLinkDbb.ItemHeight = _deltaBatteryForWarn;
			lbLinkDbb.Location = new System.Drawing.Point(2, 29);
			lbLinkDbb.Name = "lbLinkDbb";
			lbLinkDbb.Size = new System.Drawing.Size(236, 220);
			lbLinkDbb.TabIndex = 15;
			// 
			// lLinkDbb
			// 
			lLinkDbb.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
			lLinkDbb.Location = new System.Drawing.Point(2, 6);
			lLinkDbb.Name = "lLinkDbb";
			lLinkDbb.Size = new System.Drawing.Size(233, _deltaBatteryForWarn);
			lLinkDbb.Text = "Select a Dark Blue Box";
			// 
			// pnGPSDebug
			// 
			pnGPSDebug.BackColor = System.Drawing.Color.Silver;
			pnGPSDebug.Controls.Add(bGPSDebugEndSimulation);
			pnGPSDebug.Controls.Add(bGPSDebugUnknown);
			pnGPSDebug.Controls.Add(bGPSDebugStop);
			pnGPSDebug.Controls.Add(bGPSDebugDrive);
			pnGPSDebug.Location = new System.Drawing.Point(1683, 320);
			pnGPSDebug.Name = "pnGPSDebug";
			pnGPSDebug.Size = new System.Drawing.Size(240, 294);
			// 
			// bGPSDebugEndSimulation
			// 
			bGPSDebugEndSimulation.Location = new System.Drawing.Point(27, 219);
			bGPSDebugEndSimulation.Name = "bGPSDebugEndSimulation";
			bGPSDebugEndSimulation.Size = new System.Drawing.Size(186, 65);
			bGPSDebugEndSimulation.TabIndex = _deltaBatteryForWarn;
			bGPSDebugEndSimulation.Text = "SIMULATION OFF";
			bGPSDebugEndSimulation.Click += new System.EventHandler(bGPSDebugEndSimulation_Click);
			// 
			// bGPSDebugUnknown
			// 
			bGPSDebugUnknown.Location = new System.Drawing.Point(27, 143);
			bGPSDebugUnknown.Name = "bGPSDebugUnknown";
			bGPSDebugUnknown.Size = new System.Drawing.Size(186, 65);
			bGPSDebugUnknown.TabIndex = 19;
			bGPSDebugUnknown.Text = "UNKNOWN";
			bGPSDebugUnknown.Click += new System.EventHandler(bGPSDebugUnknown_Click);
			// 
			// bGPSDebugStop
			// 
			bGPSDebugStop.Location = new System.Drawing.Point(27, 75);
			bGPSDebugStop.Name = "bGPSDebugStop";
			bGPSDebugStop.Size = new System.Drawing.Size(186, 65);
			bGPSDebugStop.TabIndex = 18;
			bGPSDebugStop.Text = "STOP";
			bGPSDebugStop.Click += new System.EventHandler(bGPSDebugStop_Click);
			// 
			// bGPSDebugDrive
			// 
			bGPSDebugDrive.Location = new System.Drawing.Point(27, 7);
			bGPSDebugDrive.Name = "bGPSDebugDrive";
			bGPSDebugDrive.Size = new System.Drawing.Size(186, 65);
			bGPSDebugDrive.TabIndex = 17;
			bGPSDebugDrive.Text = "DRIVE";
			bGPSDebugDrive.Click += new System.EventHandler(bGPSDebugDrive_Click);
			// 
			// pnDial
			// 
			pnDial.BackColor = System.Drawing.Color.Transparent;
			pnDial.Controls.Add(pbDialBack);
			pnDial.Controls.Add(bDialRepertoire);
			pnDial.Controls.Add(bDialC);
			pnDial.Controls.Add(pbDialDec);
			pnDial.Controls.Add(bDial0);
			pnDial.Controls.Add(bDial9);
			pnDial.Controls.Add(bDial8);
			pnDial.Controls.Add(bDial7);
			pnDial.Controls.Add(bDial6);
			pnDial.Controls.Add(bDial5);
			pnDial.Controls.Add(bDial4);
			pnDial.Controls.Add(bDial3);
			pnDial.Controls.Add(bDial2);
			pnDial.Controls.Add(bDial1);
			pnDial.Controls.Add(tbDial);
			pnDial.Controls.Add(bDialStar);
			pnDial.Controls.Add(bDialSquare);
			pnDial.Location = new System.Drawing.Point(959, 320);
			pnDial.Name = "pnDial";
			pnDial.Size = new System.Drawing.Size(240, 294);
			// 
			// pbDialBack
			// 
			pbDialBack.Image = (System.Drawing.Image)resources.GetObject("pbDialBack.Image");
			pbDialBack.Location = new System.Drawing.Point(2, 242);
			pbDialBack.Name = "pbDialBack";
			pbDialBack.Size = new System.Drawing.Size(58, 50);
			pbDialBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbDialBack.Click += new System.EventHandler(pbDialBack_Click);
			// 
			// bDialRepertoire
			// 
			bDialRepertoire.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDialRepertoire.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDialRepertoire.Location = new System.Drawing.Point(179, 242);
			bDialRepertoire.Name = "bDialRepertoire";
			bDialRepertoire.Size = new System.Drawing.Size(58, 50);
			bDialRepertoire.TabIndex = 16;
			bDialRepertoire.Text = "R";
			bDialRepertoire.Click += new System.EventHandler(bDialRepertoire_Click);
			// 
			// bDialC
			// 
			bDialC.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDialC.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDialC.Location = new System.Drawing.Point(_MENU_THIRD_ROW, 242);
			bDialC.Name = "bDialC";
			bDialC.Size = new System.Drawing.Size(58, 50);
			bDialC.TabIndex = 14;
			bDialC.Text = "C";
			bDialC.Click += new System.EventHandler(bDialC_Click);
			// 
			// pbDialDec
			// 
			pbDialDec.BackColor = System.Drawing.Color.Transparent;
			pbDialDec.Image = (System.Drawing.Image)resources.GetObject("pbDialDec.Image");
			pbDialDec.Location = new System.Drawing.Point(61, 242);
			pbDialDec.Name = "pbDialDec";
			pbDialDec.Size = new System.Drawing.Size(58, 50);
			pbDialDec.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbDialDec.Click += new System.EventHandler(pbDialDec_Click);
			// 
			// bDial0
			// 
			bDial0.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial0.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial0.Location = new System.Drawing.Point(82, 191);
			bDial0.Name = "bDial0";
			bDial0.Size = new System.Drawing.Size(76, 50);
			bDial0.TabIndex = 11;
			bDial0.Text = "0";
			bDial0.Click += new System.EventHandler(bDial0_Click);
			// 
			// bDial9
			// 
			bDial9.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial9.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial9.Location = new System.Drawing.Point(161, 139);
			bDial9.Name = "bDial9";
			bDial9.Size = new System.Drawing.Size(76, 50);
			bDial9.TabIndex = 9;
			bDial9.Text = "9";
			bDial9.Click += new System.EventHandler(bDial9_Click);
			// 
			// bDial8
			// 
			bDial8.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial8.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial8.Location = new System.Drawing.Point(82, 139);
			bDial8.Name = "bDial8";
			bDial8.Size = new System.Drawing.Size(76, 50);
			bDial8.TabIndex = 8;
			bDial8.Text = "8";
			bDial8.Click += new System.EventHandler(bDial8_Click);
			// 
			// bDial7
			// 
			bDial7.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial7.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial7.Location = new System.Drawing.Point(3, 139);
			bDial7.Name = "bDial7";
			bDial7.Size = new System.Drawing.Size(76, 50);
			bDial7.TabIndex = 7;
			bDial7.Text = "7";
			bDial7.Click += new System.EventHandler(bDial7_Click);
			// 
			// bDial6
			// 
			bDial6.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial6.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial6.Location = new System.Drawing.Point(161, 87);
			bDial6.Name = "bDial6";
			bDial6.Size = new System.Drawing.Size(76, 50);
			bDial6.TabIndex = 6;
			bDial6.Text = "6";
			bDial6.Click += new System.EventHandler(bDial6_Click);
			// 
			// bDial5
			// 
			bDial5.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial5.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial5.Location = new System.Drawing.Point(82, 87);
			bDial5.Name = "bDial5";
			bDial5.Size = new System.Drawing.Size(76, 50);
			bDial5.TabIndex = 5;
			bDial5.Text = "5";
			bDial5.Click += new System.EventHandler(bDial5_Click);
			// 
			// bDial4
			// 
			bDial4.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial4.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial4.Location = new System.Drawing.Point(3, 87);
			bDial4.Name = "bDial4";
			bDial4.Size = new System.Drawing.Size(76, 50);
			bDial4.TabIndex = 4;
			bDial4.Text = "4";
			bDial4.Click += new System.EventHandler(bDial4_Click);
			// 
			// bDial3
			// 
			bDial3.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial3.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial3.Location = new System.Drawing.Point(161, 35);
			bDial3.Name = "bDial3";
			bDial3.Size = new System.Drawing.Size(76, 50);
			bDial3.TabIndex = 3;
			bDial3.Text = "3";
			bDial3.Click += new System.EventHandler(bDial3_Click);
			// 
			// bDial2
			// 
			bDial2.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial2.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial2.Location = new System.Drawing.Point(82, 35);
			bDial2.Name = "bDial2";
			bDial2.Size = new System.Drawing.Size(76, 50);
			bDial2.TabIndex = 2;
			bDial2.Text = "2";
			bDial2.Click += new System.EventHandler(bDial2_Click);
			// 
			// bDial1
			// 
			bDial1.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDial1.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDial1.Location = new System.Drawing.Point(3, 35);
			bDial1.Name = "bDial1";
			bDial1.Size = new System.Drawing.Size(76, 50);
			bDial1.TabIndex = 1;
			bDial1.Text = "1";
			bDial1.Click += new System.EventHandler(bDial1_Click);
			// 
			// tbDial
			// 
			tbDial.Font = new System.Drawing.Font("Tahoma", 16f, System.Drawing.FontStyle.Regular);
			tbDial.Location = new System.Drawing.Point(2, 2);
			tbDial.Multiline = true;
			tbDial.Name = "tbDial";
			tbDial.Size = new System.Drawing.Size(236, 32);
			tbDial.TabIndex = 0;
			tbDial.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bDialStar
			// 
			bDialStar.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDialStar.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDialStar.Location = new System.Drawing.Point(3, 191);
			bDialStar.Name = "bDialStar";
			bDialStar.Size = new System.Drawing.Size(76, 50);
			bDialStar.TabIndex = _NB_PARAMS_GPSDATA;
			bDialStar.Text = "*";
			bDialStar.Click += new System.EventHandler(bDialStar_Click);
			// 
			// bDialSquare
			// 
			bDialSquare.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bDialSquare.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bDialSquare.Location = new System.Drawing.Point(161, 191);
			bDialSquare.Name = "bDialSquare";
			bDialSquare.Size = new System.Drawing.Size(76, 50);
			bDialSquare.TabIndex = 10;
			bDialSquare.Text = "#";
			bDialSquare.Click += new System.EventHandler(bDialSquare_Click);
			// 
			// pnCalling
			// 
			pnCalling.BackColor = System.Drawing.Color.Transparent;
			pnCalling.Controls.Add(pbCallingRac);
			pnCalling.Controls.Add(lCallingGsm);
			pnCalling.Controls.Add(lCalling);
			pnCalling.Location = new System.Drawing.Point(1199, 320);
			pnCalling.Name = "pnCalling";
			pnCalling.Size = new System.Drawing.Size(240, 294);
			// 
			// pbCallingRac
			// 
			pbCallingRac.BackColor = System.Drawing.Color.Transparent;
			pbCallingRac.Image = (System.Drawing.Image)resources.GetObject("pbCallingRac.Image");
			pbCallingRac.Location = new System.Drawing.Point(_MENU_SECOND_COLUMN, 242);
			pbCallingRac.Name = "pbCallingRac";
			pbCallingRac.Size = new System.Drawing.Size(58, 50);
			pbCallingRac.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbCallingRac.Click += new System.EventHandler(pbCallingRac_Click);
			// 
			// lCallingGsm
			// 
			lCallingGsm.Font = new System.Drawing.Font("Tahoma", 16f, System.Drawing.FontStyle.Regular);
			lCallingGsm.Location = new System.Drawing.Point(3, 111);
			lCallingGsm.Name = "lCallingGsm";
			lCallingGsm.Size = new System.Drawing.Size(235, 114);
			lCallingGsm.Text = "0470000000";
			lCallingGsm.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lCalling
			// 
			lCalling.Font = new System.Drawing.Font("Tahoma", 20f, System.Drawing.FontStyle.Regular);
			lCalling.Location = new System.Drawing.Point(2, 59);
			lCalling.Name = "lCalling";
			lCalling.Size = new System.Drawing.Size(235, 32);
			lCalling.Text = "Calling ...";
			lCalling.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnCall
			// 
			pnCall.BackColor = System.Drawing.Color.Transparent;
			pnCall.Controls.Add(pbCallSettings);
			pnCall.Controls.Add(bTelephonyDTMF0);
			pnCall.Controls.Add(bTelephonyDTMF9);
			pnCall.Controls.Add(bTelephonyDTMF8);
			pnCall.Controls.Add(bTelephonyDTMF7);
			pnCall.Controls.Add(bTelephonyDTMF6);
			pnCall.Controls.Add(bTelephonyDTMF5);
			pnCall.Controls.Add(bTelephonyDTMF4);
			pnCall.Controls.Add(bTelephonyDTMF3);
			pnCall.Controls.Add(bTelephonyDTMF2);
			pnCall.Controls.Add(bTelephonyDTMF1);
			pnCall.Controls.Add(pnCallRac);
			pnCall.Controls.Add(lCallTimer);
			pnCall.Controls.Add(lCallGsm);
			pnCall.Controls.Add(bTelephonyDTMFStar);
			pnCall.Controls.Add(bTelephonyDTMFDiez);
			pnCall.Location = new System.Drawing.Point(1439, 320);
			pnCall.Name = "pnCall";
			pnCall.Size = new System.Drawing.Size(240, 294);
			// 
			// pbCallSettings
			// 
			pbCallSettings.BackColor = System.Drawing.Color.Transparent;
			pbCallSettings.Image = (System.Drawing.Image)resources.GetObject("pbCallSettings.Image");
			pbCallSettings.Location = new System.Drawing.Point(181, 242);
			pbCallSettings.Name = "pbCallSettings";
			pbCallSettings.Size = new System.Drawing.Size(58, 50);
			pbCallSettings.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbCallSettings.Click += new System.EventHandler(pbCallSettings_Click);
			// 
			// bTelephonyDTMF0
			// 
			bTelephonyDTMF0.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF0.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF0.Location = new System.Drawing.Point(82, 191);
			bTelephonyDTMF0.Name = "bTelephonyDTMF0";
			bTelephonyDTMF0.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF0.TabIndex = 23;
			bTelephonyDTMF0.Text = "0";
			bTelephonyDTMF0.Click += new System.EventHandler(bTelephonyDTMF0_Click);
			// 
			// bTelephonyDTMF9
			// 
			bTelephonyDTMF9.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF9.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF9.Location = new System.Drawing.Point(161, 139);
			bTelephonyDTMF9.Name = "bTelephonyDTMF9";
			bTelephonyDTMF9.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF9.TabIndex = 21;
			bTelephonyDTMF9.Text = "9";
			bTelephonyDTMF9.Click += new System.EventHandler(bTelephonyDTMF9_Click);
			// 
			// bTelephonyDTMF8
			// 
			bTelephonyDTMF8.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF8.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF8.Location = new System.Drawing.Point(82, 139);
			bTelephonyDTMF8.Name = "bTelephonyDTMF8";
			bTelephonyDTMF8.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF8.TabIndex = _deltaBatteryForWarn;
			bTelephonyDTMF8.Text = "8";
			bTelephonyDTMF8.Click += new System.EventHandler(bTelephonyDTMF8_Click);
			// 
			// bTelephonyDTMF7
			// 
			bTelephonyDTMF7.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF7.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF7.Location = new System.Drawing.Point(3, 139);
			bTelephonyDTMF7.Name = "bTelephonyDTMF7";
			bTelephonyDTMF7.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF7.TabIndex = 19;
			bTelephonyDTMF7.Text = "7";
			bTelephonyDTMF7.Click += new System.EventHandler(bTelephonyDTMF7_Click);
			// 
			// bTelephonyDTMF6
			// 
			bTelephonyDTMF6.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF6.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF6.Location = new System.Drawing.Point(161, 87);
			bTelephonyDTMF6.Name = "bTelephonyDTMF6";
			bTelephonyDTMF6.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF6.TabIndex = 18;
			bTelephonyDTMF6.Text = "6";
			bTelephonyDTMF6.Click += new System.EventHandler(bTelephonyDTMF6_Click);
			// 
			// bTelephonyDTMF5
			// 
			bTelephonyDTMF5.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF5.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF5.Location = new System.Drawing.Point(82, 87);
			bTelephonyDTMF5.Name = "bTelephonyDTMF5";
			bTelephonyDTMF5.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF5.TabIndex = 17;
			bTelephonyDTMF5.Text = "5";
			bTelephonyDTMF5.Click += new System.EventHandler(bTelephonyDTMF5_Click);
			// 
			// bTelephonyDTMF4
			// 
			bTelephonyDTMF4.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF4.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF4.Location = new System.Drawing.Point(3, 87);
			bTelephonyDTMF4.Name = "bTelephonyDTMF4";
			bTelephonyDTMF4.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF4.TabIndex = 16;
			bTelephonyDTMF4.Text = "4";
			bTelephonyDTMF4.Click += new System.EventHandler(bTelephonyDTMF4_Click);
			// 
			// bTelephonyDTMF3
			// 
			bTelephonyDTMF3.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF3.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF3.Location = new System.Drawing.Point(161, 35);
			bTelephonyDTMF3.Name = "bTelephonyDTMF3";
			bTelephonyDTMF3.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF3.TabIndex = 15;
			bTelephonyDTMF3.Text = "3";
			bTelephonyDTMF3.Click += new System.EventHandler(bTelephonyDTMF3_Click);
			// 
			// bTelephonyDTMF2
			// 
			bTelephonyDTMF2.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF2.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF2.Location = new System.Drawing.Point(82, 35);
			bTelephonyDTMF2.Name = "bTelephonyDTMF2";
			bTelephonyDTMF2.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF2.TabIndex = 14;
			bTelephonyDTMF2.Text = "2";
			bTelephonyDTMF2.Click += new System.EventHandler(bTelephonyDTMF2_Click);
			// 
			// bTelephonyDTMF1
			// 
			bTelephonyDTMF1.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMF1.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMF1.Location = new System.Drawing.Point(3, 35);
			bTelephonyDTMF1.Name = "bTelephonyDTMF1";
			bTelephonyDTMF1.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMF1.TabIndex = 13;
			bTelephonyDTMF1.Text = "1";
			bTelephonyDTMF1.Click += new System.EventHandler(bTelephonyDTMF1_Click);
			// 
			// pnCallRac
			// 
			pnCallRac.BackColor = System.Drawing.Color.Transparent;
			pnCallRac.Image = (System.Drawing.Image)resources.GetObject("pnCallRac.Image");
			pnCallRac.Location = new System.Drawing.Point(_MENU_SECOND_COLUMN, 242);
			pnCallRac.Name = "pnCallRac";
			pnCallRac.Size = new System.Drawing.Size(58, 50);
			pnCallRac.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pnCallRac.Click += new System.EventHandler(pnCallRac_Click);
			// 
			// lCallTimer
			// 
			lCallTimer.Font = new System.Drawing.Font("Tahoma", 16f, System.Drawing.FontStyle.Regular);
			lCallTimer.Location = new System.Drawing.Point(3, 252);
			lCallTimer.Name = "lCallTimer";
			lCallTimer.Size = new System.Drawing.Size(112, 32);
			lCallTimer.Text = "00:00:00";
			lCallTimer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lCallGsm
			// 
			lCallGsm.Font = new System.Drawing.Font("Tahoma", 16f, System.Drawing.FontStyle.Regular);
			lCallGsm.Location = new System.Drawing.Point(6, 2);
			lCallGsm.Name = "lCallGsm";
			lCallGsm.Size = new System.Drawing.Size(235, 32);
			lCallGsm.Text = "0470000000";
			lCallGsm.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// bTelephonyDTMFStar
			// 
			bTelephonyDTMFStar.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMFStar.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMFStar.Location = new System.Drawing.Point(3, 191);
			bTelephonyDTMFStar.Name = "bTelephonyDTMFStar";
			bTelephonyDTMFStar.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMFStar.TabIndex = 24;
			bTelephonyDTMFStar.Text = "*";
			bTelephonyDTMFStar.Click += new System.EventHandler(bTelephonyDTMFStar_Click);
			// 
			// bTelephonyDTMFDiez
			// 
			bTelephonyDTMFDiez.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			bTelephonyDTMFDiez.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
			bTelephonyDTMFDiez.Location = new System.Drawing.Point(161, 191);
			bTelephonyDTMFDiez.Name = "bTelephonyDTMFDiez";
			bTelephonyDTMFDiez.Size = new System.Drawing.Size(76, 50);
			bTelephonyDTMFDiez.TabIndex = 22;
			bTelephonyDTMFDiez.Text = "#";
			bTelephonyDTMFDiez.Click += new System.EventHandler(bTelephonyDTMFDiez_Click);
			// 
			// pnIncomingCall
			// 
			pnIncomingCall.BackColor = System.Drawing.Color.Transparent;
			pnIncomingCall.Controls.Add(pbIncomingCallMissedCall);
			pnIncomingCall.Controls.Add(pbIncomingCallDec);
			pnIncomingCall.Controls.Add(pbIncomingCallRac);
			pnIncomingCall.Controls.Add(lIncomingCallGsm);
			pnIncomingCall.Controls.Add(lIncomingCall);
			pnIncomingCall.Location = new System.Drawing.Point(720, 26);
			pnIncomingCall.Name = "pnIncomingCall";
			pnIncomingCall.Size = new System.Drawing.Size(240, 294);
			// 
			// pbIncomingCallMissedCall
			// 
			pbIncomingCallMissedCall.Location = new System.Drawing.Point(1, 0);
			pbIncomingCallMissedCall.Name = "pbIncomingCallMissedCall";
			pbIncomingCallMissedCall.Size = new System.Drawing.Size(_deltaBatteryForWarn, _deltaBatteryForWarn);
			// 
			// pbIncomingCallDec
			// 
			pbIncomingCallDec.BackColor = System.Drawing.Color.Transparent;
			pbIncomingCallDec.Image = (System.Drawing.Image)resources.GetObject("pbIncomingCallDec.Image");
			pbIncomingCallDec.Location = new System.Drawing.Point(61, 242);
			pbIncomingCallDec.Name = "pbIncomingCallDec";
			pbIncomingCallDec.Size = new System.Drawing.Size(58, 50);
			pbIncomingCallDec.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbIncomingCallDec.Click += new System.EventHandler(pbIncomingCallDec_Click);
			// 
			// pbIncomingCallRac
			// 
			pbIncomingCallRac.BackColor = System.Drawing.Color.Transparent;
			pbIncomingCallRac.Image = (System.Drawing.Image)resources.GetObject("pbIncomingCallRac.Image");
			pbIncomingCallRac.Location = new System.Drawing.Point(_MENU_SECOND_COLUMN, 242);
			pbIncomingCallRac.Name = "pbIncomingCallRac";
			pbIncomingCallRac.Size = new System.Drawing.Size(58, 50);
			pbIncomingCallRac.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbIncomingCallRac.Click += new System.EventHandler(pbIncomingCallRac_Click);
			// 
			// lIncomingCallGsm
			// 
			lIncomingCallGsm.Font = new System.Drawing.Font("Tahoma", 16f, System.Drawing.FontStyle.Regular);
			lIncomingCallGsm.Location = new System.Drawing.Point(3, 111);
			lIncomingCallGsm.Name = "lIncomingCallGsm";
			lIncomingCallGsm.Size = new System.Drawing.Size(235, 32);
			lIncomingCallGsm.Text = "0470000000";
			lIncomingCallGsm.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lIncomingCall
			// 
			lIncomingCall.Font = new System.Drawing.Font("Tahoma", 20f, System.Drawing.FontStyle.Regular);
			lIncomingCall.Location = new System.Drawing.Point(2, 59);
			lIncomingCall.Name = "lIncomingCall";
			lIncomingCall.Size = new System.Drawing.Size(235, 32);
			lIncomingCall.Text = "Incoming call ...";
			lIncomingCall.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnMissedCall
			// 
			pnMissedCall.BackColor = System.Drawing.Color.Transparent;
			pnMissedCall.Controls.Add(pbMissedCallBack);
			pnMissedCall.Controls.Add(vsMissedCall);
			pnMissedCall.Controls.Add(lbMissedCall);
			pnMissedCall.Controls.Add(pbMissedCallCallBack);
			pnMissedCall.Controls.Add(lMissedCall);
			pnMissedCall.Location = new System.Drawing.Point(960, 26);
			pnMissedCall.Name = "pnMissedCall";
			pnMissedCall.Size = new System.Drawing.Size(240, 294);
			// 
			// pbMissedCallBack
			// 
			pbMissedCallBack.Image = (System.Drawing.Image)resources.GetObject("pbMissedCallBack.Image");
			pbMissedCallBack.Location = new System.Drawing.Point(2, 242);
			pbMissedCallBack.Name = "pbMissedCallBack";
			pbMissedCallBack.Size = new System.Drawing.Size(58, 50);
			pbMissedCallBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbMissedCallBack.Click += new System.EventHandler(pbMissedCallBack_Click);
			// 
			// vsMissedCall
			// 
			vsMissedCall.Location = new System.Drawing.Point(205, 37);
			vsMissedCall.Maximum = 15;
			vsMissedCall.Name = "vsMissedCall";
			vsMissedCall.Size = new System.Drawing.Size(32, 200);
			vsMissedCall.TabIndex = 21;
			vsMissedCall.Visible = false;
			vsMissedCall.ValueChanged += new System.EventHandler(vsMissedCall_ValueChanged);
			// 
			// lbMissedCall
			// 
			lbMissedCall.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Bold);
			lbMissedCall.ItemHeight = _deltaBatteryForWarn;
			lbMissedCall.Location = new System.Drawing.Point(2, 37);
			lbMissedCall.Name = "lbMissedCall";
			lbMissedCall.Size = new System.Drawing.Size(236, 200);
			lbMissedCall.TabIndex = 17;
			lbMissedCall.Click += new System.EventHandler(lbMissedCall_Click);
			// 
			// pbMissedCallCallBack
			// 
			pbMissedCallCallBack.BackColor = System.Drawing.Color.Transparent;
			pbMissedCallCallBack.Image = (System.Drawing.Image)resources.GetObject("pbMissedCallCallBack.Image");
			pbMissedCallCallBack.Location = new System.Drawing.Point(61, 242);
			pbMissedCallCallBack.Name = "pbMissedCallCallBack";
			pbMissedCallCallBack.Size = new System.Drawing.Size(58, 50);
			pbMissedCallCallBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbMissedCallCallBack.Click += new System.EventHandler(pbMissedCallCallBack_Click);
			// 
			// lMissedCall
			// 
			lMissedCall.Font = new System.Drawing.Font("Tahoma", 20f, System.Drawing.FontStyle.Regular);
			lMissedCall.Location = new System.Drawing.Point(2, 5);
			lMissedCall.Name = "lMissedCall";
			lMissedCall.Size = new System.Drawing.Size(235, 32);
			lMissedCall.Text = "Missed call ...";
			lMissedCall.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnRepertoire
			// 
			pnRepertoire.BackColor = System.Drawing.Color.Transparent;
			pnRepertoire.Controls.Add(pbRepertoireBack);
			pnRepertoire.Controls.Add(bTelephonyRefreshRep);
			pnRepertoire.Controls.Add(vsRepertoire);
			pnRepertoire.Controls.Add(lbRepertoire);
			pnRepertoire.Controls.Add(pbRepertoireCall);
			pnRepertoire.Controls.Add(lRepertoire);
			pnRepertoire.Location = new System.Drawing.Point(1200, 26);
			pnRepertoire.Name = "pnRepertoire";
			pnRepertoire.Size = new System.Drawing.Size(240, 294);
			// 
			// pbRepertoireBack
			// 
			pbRepertoireBack.Image = (System.Drawing.Image)resources.GetObject("pbRepertoireBack.Image");
			pbRepertoireBack.Location = new System.Drawing.Point(2, 242);
			pbRepertoireBack.Name = "pbRepertoireBack";
			pbRepertoireBack.Size = new System.Drawing.Size(58, 50);
			pbRepertoireBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbRepertoireBack.Click += new System.EventHandler(pbRepertoireBack_Click);
			// 
			// bTelephonyRefreshRep
			// 
			bTelephonyRefreshRep.Image = (System.Drawing.Image)resources.GetObject("bTelephonyRefreshRep.Image");
			bTelephonyRefreshRep.Location = new System.Drawing.Point(181, 242);
			bTelephonyRefreshRep.Name = "bTelephonyRefreshRep";
			bTelephonyRefreshRep.Size = new System.Drawing.Size(57, 50);
			bTelephonyRefreshRep.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			bTelephonyRefreshRep.Click += new System.EventHandler(bTelephonyRefreshRep_Click);
			// 
			// vsRepertoire
			// 
			vsRepertoire.Location = new System.Drawing.Point(205, 37);
			vsRepertoire.Maximum = 15;
			vsRepertoire.Name = "vsRepertoire";
			vsRepertoire.Size = new System.Drawing.Size(32, 200);
			vsRepertoire.TabIndex = 21;
			vsRepertoire.Visible = false;
			vsRepertoire.ValueChanged += new System.EventHandler(vsRepertoire_ValueChanged);
			// 
			// lbRepertoire
			// 
			lbRepertoire.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Bold);
			lbRepertoire.ItemHeight = 40;
			lbRepertoire.Location = new System.Drawing.Point(2, 37);
			lbRepertoire.Name = "lbRepertoire";
			lbRepertoire.Size = new System.Drawing.Size(236, 200);
			lbRepertoire.TabIndex = 17;
			lbRepertoire.Click += new System.EventHandler(lbRepertoire_Click);
			// 
			// pbRepertoireCall
			// 
			pbRepertoireCall.BackColor = System.Drawing.Color.Transparent;
			pbRepertoireCall.Image = (System.Drawing.Image)resources.GetObject("pbRepertoireCall.Image");
			pbRepertoireCall.Location = new System.Drawing.Point(61, 242);
			pbRepertoireCall.Name = "pbRepertoireCall";
			pbRepertoireCall.Size = new System.Drawing.Size(58, 50);
			pbRepertoireCall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbRepertoireCall.Click += new System.EventHandler(pbRepertoireCall_Click);
			// 
			// lRepertoire
			// 
			lRepertoire.Font = new System.Drawing.Font("Tahoma", 20f, System.Drawing.FontStyle.Regular);
			lRepertoire.Location = new System.Drawing.Point(2, 5);
			lRepertoire.Name = "lRepertoire";
			lRepertoire.Size = new System.Drawing.Size(235, 32);
			lRepertoire.Text = "Contacts";
			lRepertoire.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// bGPSState
			// 
			bGPSState.BackColor = System.Drawing.Color.Yellow;
			bGPSState.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			bGPSState.ForeColor = System.Drawing.Color.Black;
			bGPSState.Location = new System.Drawing.Point(0, 0);
			bGPSState.Name = "bGPSState";
			bGPSState.Size = new System.Drawing.Size(40, 26);
			bGPSState.TabIndex = 45;
			bGPSState.Visible = false;
			// 
			// pnPhoneSettings
			// 
			pnPhoneSettings.BackColor = System.Drawing.Color.FromArgb(98, 168, 201);
			pnPhoneSettings.Controls.Add(bMicro2);
			pnPhoneSettings.Controls.Add(bMicro1);
			pnPhoneSettings.Controls.Add(bSpeaker9);
			pnPhoneSettings.Controls.Add(bSpeaker8);
			pnPhoneSettings.Controls.Add(bSpeaker7);
			pnPhoneSettings.Controls.Add(bSpeaker6);
			pnPhoneSettings.Controls.Add(bSpeaker5);
			pnPhoneSettings.Controls.Add(bSpeaker4);
			pnPhoneSettings.Controls.Add(bSpeaker3);
			pnPhoneSettings.Controls.Add(bSpeaker2);
			pnPhoneSettings.Controls.Add(bSpeaker1);
			pnPhoneSettings.Controls.Add(lSpeaker);
			pnPhoneSettings.Controls.Add(lMicro);
			pnPhoneSettings.Controls.Add(pbPhoneSettingsBack);
			pnPhoneSettings.Controls.Add(pbPhoneSettingsFwd);
			pnPhoneSettings.Location = new System.Drawing.Point(720, 320);
			pnPhoneSettings.Name = "pnPhoneSettings";
			pnPhoneSettings.Size = new System.Drawing.Size(240, 294);
			// 
			// bMicro2
			// 
			bMicro2.BackColor = System.Drawing.Color.Red;
			bMicro2.Location = new System.Drawing.Point(26, 181);
			bMicro2.Name = "bMicro2";
			bMicro2.Size = new System.Drawing.Size(72, 25);
			bMicro2.TabIndex = 38;
			bMicro2.Text = "2";
			bMicro2.Click += new System.EventHandler(bMicro2_Click);
			// 
			// bMicro1
			// 
			bMicro1.BackColor = System.Drawing.Color.LimeGreen;
			bMicro1.Location = new System.Drawing.Point(26, 206);
			bMicro1.Name = "bMicro1";
			bMicro1.Size = new System.Drawing.Size(72, 25);
			bMicro1.TabIndex = 37;
			bMicro1.Text = "1";
			bMicro1.Click += new System.EventHandler(bMicro1_Click);
			// 
			// bSpeaker9
			// 
			bSpeaker9.BackColor = System.Drawing.Color.Red;
			bSpeaker9.Location = new System.Drawing.Point(126, 4);
			bSpeaker9.Name = "bSpeaker9";
			bSpeaker9.Size = new System.Drawing.Size(72, 25);
			bSpeaker9.TabIndex = 36;
			bSpeaker9.Text = "9";
			bSpeaker9.Click += new System.EventHandler(bSpeaker9_Click);
			// 
			// bSpeaker8
			// 
			bSpeaker8.BackColor = System.Drawing.Color.Red;
			bSpeaker8.Location = new System.Drawing.Point(126, 29);
			bSpeaker8.Name = "bSpeaker8";
			bSpeaker8.Size = new System.Drawing.Size(72, 25);
			bSpeaker8.TabIndex = 35;
			bSpeaker8.Text = "8";
			bSpeaker8.Click += new System.EventHandler(bSpeaker8_Click);
			// 
			// bSpeaker7
			// 
			bSpeaker7.BackColor = System.Drawing.Color.Red;
			bSpeaker7.Location = new System.Drawing.Point(126, _MENU_ROW_HEIGHT);
			bSpeaker7.Name = "bSpeaker7";
			bSpeaker7.Size = new System.Drawing.Size(72, 25);
			bSpeaker7.TabIndex = 34;
			bSpeaker7.Text = "7";
			bSpeaker7.Click += new System.EventHandler(bSpeaker7_Click);
			// 
			// bSpeaker6
			// 
			bSpeaker6.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker6.Location = new System.Drawing.Point(126, 79);
			bSpeaker6.Name = "bSpeaker6";
			bSpeaker6.Size = new System.Drawing.Size(72, 25);
			bSpeaker6.TabIndex = 33;
			bSpeaker6.Text = "6";
			bSpeaker6.Click += new System.EventHandler(bSpeaker6_Click);
			// 
			// bSpeaker5
			// 
			bSpeaker5.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker5.Location = new System.Drawing.Point(126, 104);
			bSpeaker5.Name = "bSpeaker5";
			bSpeaker5.Size = new System.Drawing.Size(72, 25);
			bSpeaker5.TabIndex = 32;
			bSpeaker5.Text = "5";
			bSpeaker5.Click += new System.EventHandler(bSpeaker5_Click);
			// 
			// bSpeaker4
			// 
			bSpeaker4.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker4.Location = new System.Drawing.Point(126, 129);
			bSpeaker4.Name = "bSpeaker4";
			bSpeaker4.Size = new System.Drawing.Size(72, 25);
			bSpeaker4.TabIndex = 31;
			bSpeaker4.Text = "4";
			bSpeaker4.Click += new System.EventHandler(bSpeaker4_Click);
			// 
			// bSpeaker3
			// 
			bSpeaker3.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker3.Location = new System.Drawing.Point(126, 154);
			bSpeaker3.Name = "bSpeaker3";
			bSpeaker3.Size = new System.Drawing.Size(72, 25);
			bSpeaker3.TabIndex = _defaultNumberCharactersToDisplay;
			bSpeaker3.Text = "3";
			bSpeaker3.Click += new System.EventHandler(bSpeaker3_Click);
			// 
			// bSpeaker2
			// 
			bSpeaker2.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker2.Location = new System.Drawing.Point(126, 179);
			bSpeaker2.Name = "bSpeaker2";
			bSpeaker2.Size = new System.Drawing.Size(72, 25);
			bSpeaker2.TabIndex = 29;
			bSpeaker2.Text = "2";
			bSpeaker2.Click += new System.EventHandler(bSpeaker2_Click);
			// 
			// bSpeaker1
			// 
			bSpeaker1.BackColor = System.Drawing.Color.LimeGreen;
			bSpeaker1.Location = new System.Drawing.Point(126, 204);
			bSpeaker1.Name = "bSpeaker1";
			bSpeaker1.Size = new System.Drawing.Size(72, 25);
			bSpeaker1.TabIndex = 28;
			bSpeaker1.Text = "1";
			bSpeaker1.Click += new System.EventHandler(bSpeaker1_Click);
			// 
			// lSpeaker
			// 
			lSpeaker.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
			lSpeaker.Location = new System.Drawing.Point(107, 229);
			lSpeaker.Name = "lSpeaker";
			lSpeaker.Size = new System.Drawing.Size(106, _deltaBatteryForWarn);
			lSpeaker.Text = "Volume";
			lSpeaker.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lMicro
			// 
			lMicro.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
			lMicro.Location = new System.Drawing.Point(39, 229);
			lMicro.Name = "lMicro";
			lMicro.Size = new System.Drawing.Size(56, _deltaBatteryForWarn);
			lMicro.Text = "Micro";
			// 
			// pbPhoneSettingsBack
			// 
			pbPhoneSettingsBack.Image = (System.Drawing.Image)resources.GetObject("pbPhoneSettingsBack.Image");
			pbPhoneSettingsBack.Location = new System.Drawing.Point(2, 252);
			pbPhoneSettingsBack.Name = "pbPhoneSettingsBack";
			pbPhoneSettingsBack.Size = new System.Drawing.Size(65, 40);
			pbPhoneSettingsBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbPhoneSettingsBack.Click += new System.EventHandler(pbPhoneSettingsBack_Click);
			// 
			// pbPhoneSettingsFwd
			// 
			pbPhoneSettingsFwd.Image = (System.Drawing.Image)resources.GetObject("pbPhoneSettingsFwd.Image");
			pbPhoneSettingsFwd.Location = new System.Drawing.Point(173, 252);
			pbPhoneSettingsFwd.Name = "pbPhoneSettingsFwd";
			pbPhoneSettingsFwd.Size = new System.Drawing.Size(65, 40);
			pbPhoneSettingsFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbPhoneSettingsFwd.Click += new System.EventHandler(pbPhoneSettingsFwd_Click);
			// 
			// pnStatusPage
			// 
			pnStatusPage.BackColor = System.Drawing.Color.Azure;
			pnStatusPage.Controls.Add(pnGpsSatellite);
			pnStatusPage.Controls.Add(pbStatusPageBack);
			pnStatusPage.Controls.Add(tbStatusWifi);
			pnStatusPage.Controls.Add(lStatusWifi);
			pnStatusPage.Controls.Add(tbStatusInternet);
			pnStatusPage.Controls.Add(lStatusInternet);
			pnStatusPage.Controls.Add(tbStatusDBB);
			pnStatusPage.Controls.Add(tbStatusNetwork);
			pnStatusPage.Controls.Add(lStatusDBB);
			pnStatusPage.Controls.Add(bStatusNetwork);
			pnStatusPage.Controls.Add(tbStatusBluetooth);
			pnStatusPage.Controls.Add(lStatusBluetooth);
			pnStatusPage.Controls.Add(tbStatusGPS);
			pnStatusPage.Controls.Add(lStatusGPS);
			pnStatusPage.Controls.Add(tbStatusServer);
			pnStatusPage.Controls.Add(lStatusServer);
			pnStatusPage.Location = new System.Drawing.Point(1443, 27);
			pnStatusPage.Name = "pnStatusPage";
			pnStatusPage.Size = new System.Drawing.Size(240, 294);
			// 
			// pnGpsSatellite
			// 
			pnGpsSatellite.BackColor = System.Drawing.Color.White;
			pnGpsSatellite.Controls.Add(pnGpsA);
			pnGpsSatellite.Controls.Add(pnGpsD);
			pnGpsSatellite.Controls.Add(pnGpsE);
			pnGpsSatellite.Controls.Add(pnGpsC);
			pnGpsSatellite.Controls.Add(pnGpsF);
			pnGpsSatellite.Controls.Add(pnGpsB);
			pnGpsSatellite.Controls.Add(pnGpsG);
			pnGpsSatellite.Controls.Add(pnGpsL);
			pnGpsSatellite.Controls.Add(pnGpsI);
			pnGpsSatellite.Controls.Add(pnGpsK);
			pnGpsSatellite.Controls.Add(pnGpsJ);
			pnGpsSatellite.Controls.Add(pnGpsH);
			pnGpsSatellite.Location = new System.Drawing.Point(_MENU_SECOND_COLUMN, 185);
			pnGpsSatellite.Name = "pnGpsSatellite";
			pnGpsSatellite.Size = new System.Drawing.Size(107, 35);
			// 
			// pnGpsA
			// 
			pnGpsA.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsA.Controls.Add(lGpsA);
			pnGpsA.Location = new System.Drawing.Point(0, 0);
			pnGpsA.Name = "pnGpsA";
			pnGpsA.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsA
			// 
			lGpsA.BackColor = System.Drawing.Color.LightGreen;
			lGpsA.Location = new System.Drawing.Point(0, 23);
			lGpsA.Name = "lGpsA";
			lGpsA.Size = new System.Drawing.Size(8, _NB_PARAMS_GPSDATA);
			// 
			// pnGpsD
			// 
			pnGpsD.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsD.Controls.Add(lGpsD);
			pnGpsD.Location = new System.Drawing.Point(27, 0);
			pnGpsD.Name = "pnGpsD";
			pnGpsD.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsD
			// 
			lGpsD.BackColor = System.Drawing.Color.LightGreen;
			lGpsD.Location = new System.Drawing.Point(0, _NB_PARAMS_GPSDATA);
			lGpsD.Name = "lGpsD";
			lGpsD.Size = new System.Drawing.Size(8, 23);
			// 
			// pnGpsE
			// 
			pnGpsE.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsE.Controls.Add(lGpsE);
			pnGpsE.Location = new System.Drawing.Point(36, 0);
			pnGpsE.Name = "pnGpsE";
			pnGpsE.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsE
			// 
			lGpsE.BackColor = System.Drawing.Color.Yellow;
			lGpsE.Location = new System.Drawing.Point(0, 15);
			lGpsE.Name = "lGpsE";
			lGpsE.Size = new System.Drawing.Size(8, _deltaBatteryForWarn);
			// 
			// pnGpsC
			// 
			pnGpsC.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsC.Controls.Add(lGpsC);
			pnGpsC.Location = new System.Drawing.Point(18, 0);
			pnGpsC.Name = "pnGpsC";
			pnGpsC.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsC
			// 
			lGpsC.BackColor = System.Drawing.Color.LightGreen;
			lGpsC.Location = new System.Drawing.Point(0, _deltaBatteryForWarn);
			lGpsC.Name = "lGpsC";
			lGpsC.Size = new System.Drawing.Size(8, 15);
			// 
			// pnGpsF
			// 
			pnGpsF.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsF.Controls.Add(lGpsF);
			pnGpsF.Location = new System.Drawing.Point(45, 0);
			pnGpsF.Name = "pnGpsF";
			pnGpsF.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsF
			// 
			lGpsF.BackColor = System.Drawing.Color.LightGray;
			lGpsF.Location = new System.Drawing.Point(0, 9);
			lGpsF.Name = "lGpsF";
			lGpsF.Size = new System.Drawing.Size(8, 26);
			// 
			// pnGpsB
			// 
			pnGpsB.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsB.Controls.Add(lGpsB);
			pnGpsB.Location = new System.Drawing.Point(9, 0);
			pnGpsB.Name = "pnGpsB";
			pnGpsB.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsB
			// 
			lGpsB.BackColor = System.Drawing.Color.LightGray;
			lGpsB.Location = new System.Drawing.Point(0, 8);
			lGpsB.Name = "lGpsB";
			lGpsB.Size = new System.Drawing.Size(8, 27);
			// 
			// pnGpsG
			// 
			pnGpsG.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsG.Controls.Add(lGpsG);
			pnGpsG.Location = new System.Drawing.Point(_MENU_ROW_HEIGHT, 0);
			pnGpsG.Name = "pnGpsG";
			pnGpsG.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsG
			// 
			lGpsG.BackColor = System.Drawing.Color.LightGray;
			lGpsG.Location = new System.Drawing.Point(0, 11);
			lGpsG.Name = "lGpsG";
			lGpsG.Size = new System.Drawing.Size(8, 24);
			// 
			// pnGpsL
			// 
			pnGpsL.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsL.Controls.Add(lGpsL);
			pnGpsL.Location = new System.Drawing.Point(99, 0);
			pnGpsL.Name = "pnGpsL";
			pnGpsL.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsL
			// 
			lGpsL.BackColor = System.Drawing.Color.Yellow;
			lGpsL.Location = new System.Drawing.Point(0, 16);
			lGpsL.Name = "lGpsL";
			lGpsL.Size = new System.Drawing.Size(8, 19);
			// 
			// pnGpsI
			// 
			pnGpsI.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsI.Controls.Add(lGpsI);
			pnGpsI.Location = new System.Drawing.Point(72, 0);
			pnGpsI.Name = "pnGpsI";
			pnGpsI.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsI
			// 
			lGpsI.BackColor = System.Drawing.Color.LightGray;
			lGpsI.Location = new System.Drawing.Point(0, 14);
			lGpsI.Name = "lGpsI";
			lGpsI.Size = new System.Drawing.Size(8, 21);
			// 
			// pnGpsK
			// 
			pnGpsK.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsK.Controls.Add(lGpsK);
			pnGpsK.Location = new System.Drawing.Point(90, 0);
			pnGpsK.Name = "pnGpsK";
			pnGpsK.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsK
			// 
			lGpsK.BackColor = System.Drawing.Color.Yellow;
			lGpsK.Location = new System.Drawing.Point(0, 25);
			lGpsK.Name = "lGpsK";
			lGpsK.Size = new System.Drawing.Size(8, 10);
			// 
			// pnGpsJ
			// 
			pnGpsJ.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsJ.Controls.Add(lGpsJ);
			pnGpsJ.Location = new System.Drawing.Point(81, 0);
			pnGpsJ.Name = "pnGpsJ";
			pnGpsJ.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsJ
			// 
			lGpsJ.BackColor = System.Drawing.Color.Yellow;
			lGpsJ.Location = new System.Drawing.Point(0, _defaultNumberCharactersToDisplay);
			lGpsJ.Name = "lGpsJ";
			lGpsJ.Size = new System.Drawing.Size(8, 5);
			// 
			// pnGpsH
			// 
			pnGpsH.BackColor = System.Drawing.Color.WhiteSmoke;
			pnGpsH.Controls.Add(lGpsH);
			pnGpsH.Location = new System.Drawing.Point(63, 0);
			pnGpsH.Name = "pnGpsH";
			pnGpsH.Size = new System.Drawing.Size(8, 35);
			// 
			// lGpsH
			// 
			lGpsH.BackColor = System.Drawing.Color.Yellow;
			lGpsH.Location = new System.Drawing.Point(0, 6);
			lGpsH.Name = "lGpsH";
			lGpsH.Size = new System.Drawing.Size(8, 29);
			// 
			// pbStatusPageBack
			// 
			pbStatusPageBack.Image = (System.Drawing.Image)resources.GetObject("pbStatusPageBack.Image");
			pbStatusPageBack.Location = new System.Drawing.Point(4, 250);
			pbStatusPageBack.Name = "pbStatusPageBack";
			pbStatusPageBack.Size = new System.Drawing.Size(55, 40);
			pbStatusPageBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbStatusPageBack.Click += new System.EventHandler(pbStatusPageBack_Click);
			// 
			// tbStatusWifi
			// 
			tbStatusWifi.Location = new System.Drawing.Point(114, 69);
			tbStatusWifi.Name = "tbStatusWifi";
			tbStatusWifi.ReadOnly = true;
			tbStatusWifi.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusWifi.TabIndex = 61;
			// 
			// lStatusWifi
			// 
			lStatusWifi.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusWifi.Location = new System.Drawing.Point(4, 69);
			lStatusWifi.Name = "lStatusWifi";
			lStatusWifi.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusWifi.Text = "WIFI  :";
			lStatusWifi.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbStatusInternet
			// 
			tbStatusInternet.Location = new System.Drawing.Point(114, 9);
			tbStatusInternet.Name = "tbStatusInternet";
			tbStatusInternet.ReadOnly = true;
			tbStatusInternet.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusInternet.TabIndex = 37;
			// 
			// lStatusInternet
			// 
			lStatusInternet.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusInternet.Location = new System.Drawing.Point(4, 9);
			lStatusInternet.Name = "lStatusInternet";
			lStatusInternet.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusInternet.Text = "INTERNET :";
			lStatusInternet.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbStatusDBB
			// 
			tbStatusDBB.Location = new System.Drawing.Point(114, 129);
			tbStatusDBB.Name = "tbStatusDBB";
			tbStatusDBB.ReadOnly = true;
			tbStatusDBB.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusDBB.TabIndex = 31;
			// 
			// tbStatusNetwork
			// 
			tbStatusNetwork.Location = new System.Drawing.Point(114, 129);
			tbStatusNetwork.Name = "tbStatusNetwork";
			tbStatusNetwork.ReadOnly = true;
			tbStatusNetwork.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusNetwork.TabIndex = 31;
			// 
			// lStatusDBB
			// 
			lStatusDBB.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusDBB.Location = new System.Drawing.Point(4, 129);
			lStatusDBB.Name = "lStatusDBB";
			lStatusDBB.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusDBB.Text = "DBB :";
			lStatusDBB.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// bStatusNetwork
			// 
			bStatusNetwork.BackColor = System.Drawing.Color.LightGray;
			bStatusNetwork.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			bStatusNetwork.Location = new System.Drawing.Point(4, 125);
			bStatusNetwork.Name = "bStatusNetwork";
			bStatusNetwork.Size = new System.Drawing.Size(MAX_ROWS, 29);
			bStatusNetwork.TabIndex = 17;
			bStatusNetwork.Text = "PHONE :";
			bStatusNetwork.Click += new System.EventHandler(bStatusNetwork_Click);
			// 
			// tbStatusBluetooth
			// 
			tbStatusBluetooth.Location = new System.Drawing.Point(114, 99);
			tbStatusBluetooth.Name = "tbStatusBluetooth";
			tbStatusBluetooth.ReadOnly = true;
			tbStatusBluetooth.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusBluetooth.TabIndex = 28;
			// 
			// lStatusBluetooth
			// 
			lStatusBluetooth.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusBluetooth.Location = new System.Drawing.Point(4, 99);
			lStatusBluetooth.Name = "lStatusBluetooth";
			lStatusBluetooth.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusBluetooth.Text = "BLUETOOTH :";
			lStatusBluetooth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbStatusGPS
			// 
			tbStatusGPS.Location = new System.Drawing.Point(114, 158);
			tbStatusGPS.Name = "tbStatusGPS";
			tbStatusGPS.ReadOnly = true;
			tbStatusGPS.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusGPS.TabIndex = 25;
			// 
			// lStatusGPS
			// 
			lStatusGPS.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusGPS.Location = new System.Drawing.Point(4, 158);
			lStatusGPS.Name = "lStatusGPS";
			lStatusGPS.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusGPS.Text = "GPS :";
			lStatusGPS.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbStatusServer
			// 
			tbStatusServer.Location = new System.Drawing.Point(114, 39);
			tbStatusServer.Name = "tbStatusServer";
			tbStatusServer.ReadOnly = true;
			tbStatusServer.Size = new System.Drawing.Size(_MENU_THIRD_ROW, 21);
			tbStatusServer.TabIndex = 22;
			// 
			// lStatusServer
			// 
			lStatusServer.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Regular);
			lStatusServer.Location = new System.Drawing.Point(4, 39);
			lStatusServer.Name = "lStatusServer";
			lStatusServer.Size = new System.Drawing.Size(MAX_ROWS, 29);
			lStatusServer.Text = "SERVER :";
			lStatusServer.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnPresavedMsg
			// 
			pnPresavedMsg.BackColor = System.Drawing.Color.RosyBrown;
			pnPresavedMsg.Controls.Add(pbPresavedMsgBack);
			pnPresavedMsg.Controls.Add(vsPresavedMsg);
			pnPresavedMsg.Controls.Add(lbPresavedMsg);
			pnPresavedMsg.Location = new System.Drawing.Point(1078, 692);
			pnPresavedMsg.Name = "pnPresavedMsg";
			pnPresavedMsg.Size = new System.Drawing.Size(240, 294);
			// 
			// pbPresavedMsgBack
			// 
			pbPresavedMsgBack.Image = (System.Drawing.Image)resources.GetObject("pbPresavedMsgBack.Image");
			pbPresavedMsgBack.Location = new System.Drawing.Point(8, 251);
			pbPresavedMsgBack.Name = "pbPresavedMsgBack";
			pbPresavedMsgBack.Size = new System.Drawing.Size(65, 40);
			pbPresavedMsgBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbPresavedMsgBack.Click += new System.EventHandler(pbPresavedMsgBack_Click);
			// 
			// vsPresavedMsg
			// 
			vsPresavedMsg.Location = new System.Drawing.Point(200, 3);
			vsPresavedMsg.Maximum = 15;
			vsPresavedMsg.Name = "vsPresavedMsg";
			vsPresavedMsg.Size = new System.Drawing.Size(32, 245);
			vsPresavedMsg.TabIndex = 1;
			vsPresavedMsg.ValueChanged += new System.EventHandler(vsPresavedMsg_ValueChanged);
			// 
			// lbPresavedMsg
			// 
			lbPresavedMsg.BackColor = System.Drawing.Color.White;
			lbPresavedMsg.EvenItemColor = System.Drawing.SystemColors.Control;
			lbPresavedMsg.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Bold);
			lbPresavedMsg.ItemHeight = 35;
			lbPresavedMsg.LineColor = System.Drawing.SystemColors.ControlText;
			lbPresavedMsg.Location = new System.Drawing.Point(8, 3);
			lbPresavedMsg.Name = "lbPresavedMsg";
			lbPresavedMsg.SelectedIndex = -1;
			lbPresavedMsg.ShowLines = true;
			lbPresavedMsg.ShowScrollbar = true;
			lbPresavedMsg.Size = new System.Drawing.Size(224, 245);
			lbPresavedMsg.TabIndex = 0;
			lbPresavedMsg.TopIndex = 0;
			lbPresavedMsg.WrapText = false;
			lbPresavedMsg.Click += new System.EventHandler(lbPresavedMsg_Click);
			// 
			// pnMessages
			// 
			pnMessages.AutoScroll = true;
			pnMessages.BackColor = System.Drawing.Color.RosyBrown;
			pnMessages.Controls.Add(pbMsgBack);
			pnMessages.Controls.Add(wbMessenger);
			pnMessages.Controls.Add(bMessageKeyb);
			pnMessages.Controls.Add(bPresavedMsg);
			pnMessages.Location = new System.Drawing.Point(838, 692);
			pnMessages.Name = "pnMessages";
			pnMessages.Size = new System.Drawing.Size(240, 294);
			// 
			// pbMsgBack
			// 
			pbMsgBack.Image = (System.Drawing.Image)resources.GetObject("pbMsgBack.Image");
			pbMsgBack.Location = new System.Drawing.Point(4, 250);
			pbMsgBack.Name = "pbMsgBack";
			pbMsgBack.Size = new System.Drawing.Size(65, 40);
			pbMsgBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			pbMsgBack.Visible = false;
			pbMsgBack.Click += new System.EventHandler(pbMsgBack_Click);
			// 
			// wbMessenger
			// 
			wbMessenger.Location = new System.Drawing.Point(0, 3);
			wbMessenger.Name = "wbMessenger";
			wbMessenger.Size = new System.Drawing.Size(240, 244);
			wbMessenger.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(wbMessages_DocumentCompleted);
			// 
			// bMessageKeyb
			// 
			bMessageKeyb.Location = new System.Drawing.Point(195, 250);
			bMessageKeyb.Name = "bMessageKeyb";
			bMessageKeyb.Size = new System.Drawing.Size(41, 40);
			bMessageKeyb.TabIndex = 33;
			bMessageKeyb.Text = "...";
			bMessageKeyb.Click += new System.EventHandler(bMessageKeyb_Click);
			// 
			// bPresavedMsg
			// 
			bPresavedMsg.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
			bPresavedMsg.Location = new System.Drawing.Point(147, 250);
			bPresavedMsg.Name = "bPresavedMsg";
			bPresavedMsg.Size = new System.Drawing.Size(41, 40);
			bPresavedMsg.TabIndex = 0;
			bPresavedMsg.Text = "List";
			bPresavedMsg.Click += new System.EventHandler(bPresavedMsg_Click);
			// 
			// pnDebugOther
			// 
			pnDebugOther.BackColor = System.Drawing.Color.Silver;
			pnDebugOther.Controls.Add(bSyncAll);
			pnDebugOther.Controls.Add(bBackOther);
			pnDebugOther.Controls.Add(bSendLog);
			pnDebugOther.Location = new System.Drawing.Point(240, 320);
			pnDebugOther.Name = "pnDebugOther";
			pnDebugOther.Size = new System.Drawing.Size(240, 294);
			pnDebugOther.Visible = false;
			// 
			// bSyncAll
			// 
			bSyncAll.Location = new System.Drawing.Point(18, 124);
			bSyncAll.Name = "bSyncAll";
			bSyncAll.Size = new System.Drawing.Size(75, _deltaBatteryForWarn);
			bSyncAll.TabIndex = 29;
			bSyncAll.Text = "SyncAll";
			bSyncAll.Click += new System.EventHandler(bSyncAll_Click);
			// 
			// bBackOther
			// 
			bBackOther.BackColor = System.Drawing.Color.Orange;
			bBackOther.Location = new System.Drawing.Point(4, 252);
			bBackOther.Name = "bBackOther";
			bBackOther.Size = new System.Drawing.Size(60, 40);
			bBackOther.TabIndex = 27;
			bBackOther.Text = "Back";
			bBackOther.Click += new System.EventHandler(bBackOther_Click);
			// 
			// bSendLog
			// 
			bSendLog.Location = new System.Drawing.Point(18, 181);
			bSendLog.Name = "bSendLog";
			bSendLog.Size = new System.Drawing.Size(75, _deltaBatteryForWarn);
			bSendLog.TabIndex = 24;
			bSendLog.Text = "SendLog";
			bSendLog.Click += new System.EventHandler(bSendLog_Click);
			// 
			// MainFormBase
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(2400, 1036);
			ControlBox = false;
			Controls.Add(pnParking);
			Controls.Add(pnDebugOther);
			Controls.Add(pnPresavedMsg);
			Controls.Add(pnMessages);
			Controls.Add(pnUpdate);
			Controls.Add(pnGpsStateStopped);
			Controls.Add(pnGpsStateDriving);
			Controls.Add(pnStatusPage);
			Controls.Add(pnPhoneSettings);
			Controls.Add(bGPSState);
			Controls.Add(pnRepertoire);
			Controls.Add(pnDial);
			Controls.Add(pnCall);
			Controls.Add(pnMissedCall);
			Controls.Add(pnIncomingCall);
			Controls.Add(pnCalling);
			Controls.Add(pnLinkDbb);
			Controls.Add(bNotConnected);
			Controls.Add(bTitle);
			Controls.Add(pnGpsStateUnknown);
			Controls.Add(pnTitleDisconnected);
			Controls.Add(pnTitleConnected);
			Controls.Add(pnCannotWork);
			Controls.Add(pnDebug);
			Controls.Add(pnGPRSEvent);
			Controls.Add(pnNotif);
			Controls.Add(pnInitWait);
			Controls.Add(pnGPSDebug);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			KeyPreview = true;
			Location = new System.Drawing.Point(0, 0);
			Name = "MainFormBase";
			WindowState = System.Windows.Forms.FormWindowState.Maximized;
			Closed += new System.EventHandler(MainFormBase_Closed);
			KeyDown += new System.Windows.Forms.KeyEventHandler(MainFormBase_KeyDown);
			Load += new System.EventHandler(MainForm_Load);
			GotFocus += new System.EventHandler(MainFormBase_GotFocus);
			Closing += new System.ComponentModel.CancelEventHandler(MainFormBase_Closing);
			pnParking.ResumeLayout(false);
			pnWait.ResumeLayout(false);
			pnInitWait.ResumeLayout(false);
			pnUpdate.ResumeLayout(false);
			pnNotif.ResumeLayout(false);
			pnDebug.ResumeLayout(false);
			pnGPRSEvent.ResumeLayout(false);
			pnCannotWork.ResumeLayout(false);
			pnLinkDbb.ResumeLayout(false);
			pnGPSDebug.ResumeLayout(false);
			pnDial.ResumeLayout(false);
			pnCalling.ResumeLayout(false);
			pnCall.ResumeLayout(false);
			pnIncomingCall.ResumeLayout(false);
			pnMissedCall.ResumeLayout(false);
			pnRepertoire.ResumeLayout(false);
			pnPhoneSettings.ResumeLayout(false);
			pnStatusPage.ResumeLayout(false);
			pnGpsSatellite.ResumeLayout(false);
			pnGpsA.ResumeLayout(false);
			pnGpsD.ResumeLayout(false);
			pnGpsE.ResumeLayout(false);
			pnGpsC.ResumeLayout(false);
			pnGpsF.ResumeLayout(false);
			pnGpsB.ResumeLayout(false);
			pnGpsG.ResumeLayout(false);
			pnGpsL.ResumeLayout(false);
			pnGpsI.ResumeLayout(false);
			pnGpsK.ResumeLayout(false);
			pnGpsJ.ResumeLayout(false);
			pnGpsH.ResumeLayout(false);
			pnPresavedMsg.ResumeLayout(false);
			pnMessages.ResumeLayout(false);
			pnDebugOther.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
