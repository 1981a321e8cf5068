/*
 * Loads the application's XML configuration from the stream that Utility.GetEmbeddedResourceStream
 * returns for _configFileName and copies its values into the fields of this partial MainFormBase.
 * ReadConfigBase does the main pass one section at a time, then hands the whole document to any
 * OnReadConfig subscribers and calls the overridable ReadConfig hook. ReadConfigNoMobileClient and
 * ReadConfigPollingInterval reread connection and polling values; the first builds paths on
 * _FLASH_DIR, which ReadConfigBase sets, so it depends on that pass having run. UpdateConfig
 * rewrites one attribute on disk behind a lock, with a backup copy. The remaining methods create
 * the form timers and add job-manager modules according to JobMgrConfig flags.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Android.OS;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using LicenseManager;
using ServiceLocation.Services;

namespace MobileProject
{
	public partial class MainFormBase: InvokableForm,
														 IUpdatable,
														 IConnectable,
														 ISynchronizable,
														 ILoggable,
														 IGeofencingable,
														 IJob,
														 IMessengerable<JavascriptApi>,
														 IModulable,
                             ModuleBase.IUser,
                             IInvokableForm,
                             ITranslatable,
                             ISignatureDetailsUser,
                             IMobileListManager,
                             IParametersProvider,
                             ICurrentJobProvider,
                             INavigationProvider,
                             ISynchroContainer,
                             IPhoneManager,
                             IUrlOpener,
                             LicenseManager.IMainForm

	{
		/// <summary>
		/// Reads the first element of each section with GetElementsByTagName, in fixed order. A
		/// missing element or attribute, or a value that fails to parse, throws and lands in the
		/// outer catch. That stops the pass, so fields read before the failure keep their new
		/// values and later ones keep their old ones. ReadConfig still runs afterwards.
		/// </summary>
		private void ReadConfigBase()
		{
			Logger.In();

			// Each section name is stored here and each attribute name appended before it is read,
			// so the error log shows the trail up to the failing key. For example, a missing group
			// attribute is logged as "id projectName group".
			string keyName = string.Empty;

			try
			{
				XmlDocument configFile = new XmlDocument();
				// Both fields and the subscribers' data come from this one in-memory document;
				// nothing is read from it after the method returns except through
				// _jobMgrConfigNode.
				configFile.Load(Utility.GetEmbeddedResourceStream(_configFileName));

				// ------------- ID CONFIG -------------
				// On va lire les infos d'identification du projet
				XmlNodeList idNl = configFile.DocumentElement.GetElementsByTagName("id");
				keyName = "id";

				keyName += " projectName";
				// GetElementsByTagName searches every descendant, so [0] is the first id element
				// anywhere in the document. On an empty list the indexer gives null and .Value
				// throws a NullReferenceException.
				_projectName = idNl[0].Attributes["projectName"].Value;
				keyName += " group";
				_group = idNl[0].Attributes["group"].Value;
				keyName += " name";
				_name = idNl[0].Attributes["name"].Value;
				keyName += " versionInfo";

			    // The version string is the configured versionInfo followed by the device
			    // manufacturer, model and Android release, joined by dashes. For example,
			    // versionInfo "2.1" gives "2.1-<manufacturer>-<model>-<release>".
			    _versionInfoFromConfig =	idNl[0].Attributes["versionInfo"].Value + "-" +
																			Build.Manufacturer + "-" + Build.Model + "-" +
																			Build.VERSION.Release;

				// ------------- SETTINGS CONFIG -------------
				// On va lire les paramètres minimums du projet
				XmlNodeList settingsNl = configFile.DocumentElement.GetElementsByTagName("settings");

				keyName = "settings";

				keyName += " dataserver";
				// Convert.ToBoolean on a string accepts only "True" or "False", ignoring case and
				// surrounding spaces; "1" or "yes" throws a FormatException and ends the pass
				// here.
				_dataServer = Convert.ToBoolean(settingsNl[0].Attributes["dataserver"].Value);
				keyName += "mobileClient";
				_mobileClient = Convert.ToBoolean(settingsNl[0].Attributes["mobileClient"].Value);
				keyName += " synchro";
				_synchronize = Convert.ToBoolean(settingsNl[0].Attributes["synchro"].Value);
				keyName += " bluetooth";
				_bluetooth =  Convert.ToBoolean(settingsNl[0].Attributes["bluetooth"].Value);
				keyName += " telephony";
				_telephony =  Convert.ToBoolean(settingsNl[0].Attributes["telephony"].Value);
				keyName += " enableUpdatesOnRoaming";
				_enableRoamingUpdateOption = Convert.ToBoolean(settingsNl[0].Attributes["enableRoamingUpdateOption"].Value);
				keyName += " forceUpdateWhenReady";
				_forceUpdateWhenReady = Convert.ToBoolean(settingsNl[0].Attributes["forceUpdateWhenReady"].Value);
				// The sms flag goes through XmlHelper and is written into _smsEnabled by reference
				// rather than assigned from a return value.
				XmlHelper.ConvertAttributeValue<bool>(settingsNl[0], "sms", Convert.ToBoolean, ref _smsEnabled);
				keyName += " gpsData";
				// The attribute name comes from the _gpsDataParamName field, not a literal, so the
				// key read here depends on that field's value at this point.
				_gpsData = Convert.ToBoolean(settingsNl[0].Attributes[_gpsDataParamName].Value);
				keyName += " picture";
				_picture = Convert.ToBoolean(settingsNl[0].Attributes["picture"].Value);
				keyName += " infoTrafic";
				_infoTraficEnabled = Convert.ToBoolean(settingsNl[0].Attributes["infoTrafic"].Value);

				// ------------- PARAM CONFIG -------------
				// On va lire les paramètres minimums du projet
				XmlNodeList paramNl = configFile.DocumentElement.GetElementsByTagName("param");

				keyName = "param";

				// The volume text is turned into a volume value by SoundManager.ToVolume; keyName
				// stays "param" with no attribute appended.
				_volume = SoundManager.ToVolume(paramNl[0].Attributes["volume"].Value);

				// ------------- GPS SETTINGS -------------
				// On va lire les paramètres gps
				XmlNodeList gpsSettingsNl = configFile.DocumentElement.GetElementsByTagName("gpsSettings");

				keyName = "gpsSettings";

				keyName += " gpsDbbGateway";
				_gpsDbbGateway =  Convert.ToBoolean(gpsSettingsNl[0].Attributes["gpsDbbGateway"].Value);
				keyName += " gpsBluetooth";
				_gpsBluetooth =  Convert.ToBoolean(gpsSettingsNl[0].Attributes["gpsBluetooth"].Value);
				keyName += " gpsGpsID";
				_gpsGpsID =  Convert.ToBoolean(gpsSettingsNl[0].Attributes["gpsGpsID"].Value);
				keyName += " virtualComPort";
				// Convert.ToInt32 parses decimal text; a non-number throws a FormatException and a
				// value outside Int32 throws an OverflowException.
				_gpsVirtualComPort = Convert.ToInt32(gpsSettingsNl[0].Attributes["virtualComPort"].Value);
				keyName += " gpsIDOverBT";
				_gpsIDOverBT =  Convert.ToBoolean(gpsSettingsNl[0].Attributes["gpsIDOverBT"].Value);

				// ------------- PICTURE SETTINGS -------------
				// On va lire les paramètres d'envoi d'images
				XmlNodeList pictureSettingsNl = configFile.DocumentElement.GetElementsByTagName("pictureSettings");

				keyName = "pictureSettings";

				keyName += " cameraCaptureDialogEnabled";
				_cameraCaptureDialogEnabled = Convert.ToBoolean(pictureSettingsNl[0].Attributes["cameraCaptureDialogEnabled"].Value);

				keyName += " internalModeEnabled";
				_pictureInternalModeEnabled = Convert.ToBoolean(pictureSettingsNl[0].Attributes["internalModeEnabled"].Value);

				// Position data counts as available when any of the three GPS sources is on. For
				// example, gateway false, bluetooth true, gpsID false gives true. This uses only
				// gpsSettings fields, which have all been read by this point.
				_gpsPosition = _gpsDbbGateway || _gpsBluetooth || _gpsGpsID;

				// ------------- DBB CONFIG -------------
				// On va lire les paramètres de la dbb
				XmlNodeList dbbNl = configFile.DocumentElement.GetElementsByTagName("dbb");

				keyName = "dbb";

				keyName += " enabled";
				_dbbEnabled = Convert.ToBoolean(dbbNl[0].Attributes["enabled"].Value);
				keyName += " type";
				_dbbType = dbbNl[0].Attributes["type"].Value;
				// The type comparison is exact and case-sensitive, so "gateway" leaves _dbbGateway
				// false even when the dbb is enabled.
				_dbbGateway = ( _dbbEnabled && _dbbType == "GATEWAY");

				keyName += " name";
				_dbbNamePrefix = dbbNl[0].Attributes["name"].Value;
				keyName += " pin";
				_dbbPin = dbbNl[0].Attributes["pin"].Value;
				keyName += " comPort";
				_dbbComPort = Convert.ToInt32(dbbNl[0].Attributes["comPort"].Value);
				keyName += " comBaud";
				_dbbComBaud = Convert.ToInt32(dbbNl[0].Attributes["comBaud"].Value);
				keyName += " serverip";
				_dbbServerIp = dbbNl[0].Attributes["serverip"].Value;
				keyName += " port";
				_dbbServerPort = Convert.ToInt32(dbbNl[0].Attributes["port"].Value);

				// ------------- WIFI CONFIG -------------
			  XmlNodeList wifiNl = configFile.DocumentElement.GetElementsByTagName("wifi");
			  keyName = "wifi";
				keyName += " enabled";
        _wifiEnabled = Convert.ToBoolean(wifiNl[0].Attributes["enabled"].Value);
			  keyName += " security";
        _wifiSecurity = wifiNl[0].Attributes["security"].Value;
			  keyName += " authentication";

				// ------------- INTERMEDIATE DRIVER CONFIG -------------
				XmlNodeList intermediateDriverNl = configFile.DocumentElement.GetElementsByTagName("gpsIntermediateDriver");

				keyName = "gpsIntermediateDriver";


				keyName += " enabled";
				_intermediateDriverEnabled = Convert.ToBoolean(intermediateDriverNl[0].Attributes["enabled"].Value);
				keyName += " hardPort";
				_hardComPort = Convert.ToInt32(intermediateDriverNl[0].Attributes["hardPort"].Value);
				keyName += " hardBaud";
				_hardBaud = Convert.ToInt32(intermediateDriverNl[0].Attributes["hardBaud"].Value);
				keyName += " softPort";
				_softComPort = Convert.ToInt32(intermediateDriverNl[0].Attributes["softPort"].Value);
				keyName += " driverName";
				_driverName = intermediateDriverNl[0].Attributes["driverName"].Value;

				// ------------- PATH CONFIG -------------
				// On va lire les infos de chemin des repertoires systemes.
				XmlNodeList pathNl = configFile.DocumentElement.GetElementsByTagName("path");

				keyName = "path";

				keyName += " flashDir";
			  // The flash directory comes from Utility, not from the path element, even though
			  // keyName records flashDir. Every path and connection string built below is rooted
			  // on this value.
			  _FLASH_DIR = Utility.GetWelrodexFlashDir();

			  keyName += " apnFile";
				// Path.Combine joins a relative value under _FLASH_DIR. A rooted value in apnFile
				// is returned as is and ignores _FLASH_DIR.
				_APN_FILE = Path.Combine(_FLASH_DIR, pathNl[0].Attributes["apnFile"].Value);

				keyName += " installDir";
				_INSTALL_DIR = pathNl[0].Attributes["installDir"].Value;

				keyName += " instructionFile";
				_INSTRUCTION_FILE = pathNl[0].Attributes["instructionFile"].Value;


				// ------------- DB CONNECTION CONFIG -------------
				// On va lire les paramètres de connections.
				XmlNodeList dbConnectionNl = configFile.DocumentElement.GetElementsByTagName("dbConnection");

				keyName = "dbConnection";

				keyName += " dbFileName";
				string getDbFileName = dbConnectionNl[0].Attributes["dbFileName"].Value;
				// An empty dbFileName leaves _dbFileName at whatever value it already held; the
				// connection string below is built either way.
				if (getDbFileName != string.Empty)
					_dbFileName = Path.Combine(_FLASH_DIR, getDbFileName);

				// For example, with _FLASH_DIR "F" and dbFileName "d", this gives "Data Source =
				// F/d;temp file directory=F", using the platform's path separator.
				_dbConnectionString = "Data Source = " + _dbFileName + ";temp file directory=" + _FLASH_DIR;

				keyName += " dbConType";
				_dbConnectorType = dbConnectionNl[0].Attributes["dbConType"].Value;

				keyName += " dbPersistFileName";
				string getDbPersistFileName = dbConnectionNl[0].Attributes["dbPersistFileName"].Value;
				// Same rule as dbFileName: an empty value keeps the current
				// _dbPersistenceFileName, which then goes into the persistence connection string.
				if (getDbPersistFileName != string.Empty)
				{
					_dbPersistenceFileName = Path.Combine(_FLASH_DIR,getDbPersistFileName);
				}
				_dbPersistenceConnectionString = "Data Source = " + _dbPersistenceFileName + ";temp file directory=" + _FLASH_DIR;

				keyName += " dbPersistConType";
				_dbPersistenceConnectorType = dbConnectionNl[0].Attributes["dbPersistConType"].Value;

				// ------------- WATCH CONFIG -------------
				keyName = "watch";

				XmlNodeList watchNl = configFile.DocumentElement.GetElementsByTagName("watch");

				keyName += " maxRebootToSendDb";
				// Integer limits for the watch section; both attributes are required and must
				// parse as Int32.
				_maxRebootToSendDb = Convert.ToInt32(watchNl[0].Attributes["maxRebootToSendDb"].Value);
				keyName += " maxZipSizeToSendDb";
				_maxZipSizeToSendDb = Convert.ToInt32(watchNl[0].Attributes["maxZipSizeToSendDb"].Value);

				// ------------- APN LIST CONFIG -------------
				XmlNodeList apnListNl = configFile.DocumentElement.GetElementsByTagName("apnList");

				keyName = "apnList";

				keyName += " enabled";
				_apnListEnabled = Convert.ToBoolean(apnListNl[0].Attributes["enabled"].Value);

				// ------------- GPS CONFIG -------------
				XmlNodeList gpsNl = configFile.DocumentElement.GetElementsByTagName("gps");

				keyName = "gps";

				keyName += " navigatorEnabled";
				_navigatorEnabled = Convert.ToBoolean(gpsNl[0].Attributes["navigatorEnabled"].Value);

				keyName += " refreshInterval";
				_GPSRefreshInterval = Convert.ToInt32(gpsNl[0].Attributes["refreshInterval"].Value);

				keyName += " navigatorType";
				_navigatorTypeFromCfg = gpsNl[0].Attributes["navigatorType"].Value;

				keyName += " sygicProductId";
			  _productId = gpsNl[0].Attributes["sygicProductId"].Value;

              keyName += " sendMinPosition";
              _sendMinPosition = Convert.ToInt32(gpsNl[0].Attributes["sendMinPosition"].Value);

			  _gpsMinQuality = Convert.ToInt32(gpsNl[0].Attributes["minQuality"].Value);

			  // ------------- GEOFENCING CONFIG -------------
				keyName = "geofencing";

				XmlNodeList geofencingNl = configFile.DocumentElement.GetElementsByTagName("geofencing");

				keyName += " enabled";
				_geofencingEnabled = Convert.ToBoolean(geofencingNl[0].Attributes["enabled"].Value);

				keyName += " geofencingNumberGpsPosToDrop";
				_geofencingNumberGpsPosToDrop = Convert.ToInt32(geofencingNl[0].Attributes["numberGpsPosToDrop"].Value);

				keyName += " interval";
				_geofencingInterval = Convert.ToInt32(geofencingNl[0].Attributes["interval"].Value);

				keyName += " duration";
				_geofencingDuration = Convert.ToInt32(geofencingNl[0].Attributes["duration"].Value);

				keyName += " percentage";
				_geofencingPercentage = Convert.ToInt32(geofencingNl[0].Attributes["percentage"].Value);

				// ------------- PING CONFIG -------------
				keyName = "ping";

				XmlNodeList pingNl = configFile.DocumentElement.GetElementsByTagName("ping");

				keyName += " checkRights";
				_checkRights = Convert.ToBoolean(pingNl[0].Attributes["checkRights"].Value);

				keyName += " autoCheckOut";
				_autoCheckOut = Convert.ToBoolean(pingNl[0].Attributes["autoCheckOut"].Value);

				keyName += " autoLogOff";
				_autoLogOff = Convert.ToBoolean(pingNl[0].Attributes["autoLogOff"].Value);

				keyName += " noActivityDuration";
				_noActivityDuration = Convert.ToInt32(pingNl[0].Attributes["noActivityDuration"].Value);

				keyName += " maxMemoryUsed";
				_maxMemoryUsed = Convert.ToInt32(pingNl[0].Attributes["maxMemoryUsed"].Value);

				keyName += " maxVirtualMemoryUsed";
				_maxVirtualMemoryUsed = Convert.ToInt32(pingNl[0].Attributes["maxVirtualMemoryUsed"].Value);

				keyName += " minBatteryLevel";
				_minBatteryLevelForCheckout = Convert.ToInt32(pingNl[0].Attributes["minBatteryLevel"].Value);


					// ------------- FORCERESTART CONFIG -------------
			  XmlNodeList forceRestartNl = configFile.DocumentElement.GetElementsByTagName("forceRestart");
			  keyName = "forceRestart";
			  keyName += " enabled";
				_forceRestartEnabled = Convert.ToBoolean(forceRestartNl[0].Attributes["enabled"].Value);
			  keyName += " restartSince";
				_forceRestartSince = Convert.ToInt32(forceRestartNl[0].Attributes["restartSince"].Value);
			  keyName += " restartMinInterval";
				_forceRestartMinInterval = Convert.ToInt32(forceRestartNl[0].Attributes["restartMinInterval"].Value);

				// ------------- LOGS CONFIG -------------
				XmlNodeList logsNl = configFile.DocumentElement.GetElementsByTagName("logs");

				keyName = "logs";

				keyName += " sendEnabled";
				_sendLogsEnabled = Convert.ToBoolean(logsNl[0].Attributes["sendEnabled"].Value);

				keyName += " linesKept";
				_logsLinesKept = Convert.ToInt32(logsNl[0].Attributes["linesKept"].Value);

				keyName += " traceEnabled";
				_traceEnabled = Convert.ToBoolean(logsNl[0].Attributes["traceEnabled"].Value);

				keyName += " debugLocalEnabled";
				_debugLocalEnabled = Convert.ToBoolean(logsNl[0].Attributes["debugLocalEnabled"].Value);

				keyName += " forceSendLogEvery";
				_forceSendLogDirEvery = Convert.ToInt32(logsNl[0].Attributes["forceSendLogEvery"].Value);

				keyName += " gpsEnabled";
				_logGpsDataEnabled = Convert.ToBoolean(logsNl[0].Attributes["gpsEnabled"].Value);

				// ------------- JOB MANAGER CONFIG -------------
				XmlNodeList jobManagerNl = configFile.DocumentElement.GetElementsByTagName("jobManager");

				keyName = "jobManager";
				// A reference to the jobManager element is kept in a field, so it stays attached
				// to this XmlDocument after the method returns.
				_jobMgrConfigNode = jobManagerNl[0];

				keyName += " enabled";
				_jobMgrEnabled = Convert.ToBoolean(_jobMgrConfigNode.Attributes["enabled"].Value);

				XmlHelper.ConvertOptionalNodeText<bool>(_jobMgrConfigNode, "showExecutedJobs", Convert.ToBoolean, ref _showExecutedJobs);

		  // ------------- TARGET CONFIG -------------
				XmlNodeList targetNl = configFile.DocumentElement.GetElementsByTagName("target");

				keyName = "target";

				keyName += " showbar";
				_showBar = Convert.ToBoolean(targetNl[0].Attributes["showbar"].Value);

				keyName += " showkeyboard";
				_showKeyboard = Convert.ToBoolean(targetNl[0].Attributes["showkeyboard"].Value);

				keyName += " hookKeyboard";
				// hookKeyboard is optional: when it is absent, _hookKeyboard keeps its previous
				// value instead of throwing.
				if (targetNl[0].Attributes["hookKeyboard"] != null)
					_hookKeyboard = Convert.ToBoolean(targetNl[0].Attributes["hookKeyboard"].Value);

		  // ------------- LANGUAGE CONFIG -------------
				XmlNodeList languageNl= configFile.DocumentElement.GetElementsByTagName("language");

				keyName = "language";

				keyName += " defaultCode";
				_defaultLanguageCode = languageNl[0].Attributes["defaultCode"].Value;

				keyName += " defaultDescription";
				_defaultLanguageDescription = languageNl[0].Attributes["defaultDescription"].Value;


              keyName = "lang";

				XmlNodeList langNl= configFile.DocumentElement.GetElementsByTagName("lang");

				// Every lang element in the document is appended in document order. The list is
				// not cleared here, so entries from an earlier call stay in it. A lang element
				// without code or description throws partway through, leaving the earlier
				// languages added.
				foreach (XmlNode node in langNl)
              {
                  // Language objects are built from the code and description attributes of each
                  // lang element.
                  _defaultLanguageList.Add(new Language(node.Attributes["code"].Value, node.Attributes["description"].Value));
              }

			  // ------------- MESSENGER CONFIG -------------
				XmlNodeList messengerNl = configFile.DocumentElement.GetElementsByTagName("messenger");

				keyName = "messenger";

				keyName += " replyEnabled";
				_messengerReplyEnabled = Convert.ToBoolean(messengerNl[0].Attributes["replyEnabled"].Value);

				keyName += " sendInMax";
				_messengerSendInMax = Convert.ToInt32(messengerNl[0].Attributes["sendInMax"].Value);

				keyName += " showConfirmForm";
				_messengerShowConfirmForm = Convert.ToBoolean(messengerNl[0].Attributes["showConfirmForm"].Value);

			  // ------------- FILE SYNCHRO CONFIG -------------
				XmlNodeList fileSynchroNl = configFile.DocumentElement.GetElementsByTagName("fileSynchro");

				keyName = "fileSynchro";

				keyName += " enabled";
				_fileSynchroEnabled = Convert.ToBoolean(fileSynchroNl[0].Attributes["enabled"].Value);

				keyName += " interval";
				_fileSynchroInterval = Convert.ToInt32(fileSynchroNl[0].Attributes["interval"].Value);

				// ------------- TAKE PICTURE BUTTON CONFIG -------------
				keyName = "picture";
				// The picture element is looked up through XmlHelper rather than
				// GetElementsByTagName.
				XmlNode pictureNode = XmlHelper.SelectSingleNode(configFile.DocumentElement, "picture");

				keyName += " menuButton";

				// The && short-circuits: when _picture is false the menuButton attribute is never
				// read, so a missing picture element cannot throw here. The flag is true only when
				// both the picture setting and menuButton are true.
				_pictureMenuButtonEnabled = _picture && 
																		Convert.ToBoolean(pictureNode.GetAttributeValue("menuButton"));

				// ------------- PRODUCT CONFIG -------------
				keyName = "product";
				// The product_config element is optional; when it is absent, _productConfig is
				// left unchanged.
				XmlNode productNode = configFile.DocumentElement.SelectSingleNode("product_config", false);
				if (productNode != null)
					_productConfig = ProductConfig.GetConfig(productNode);

			  
      // Subscribers are invoked only when every read above succeeded, and they receive the whole
      // document so they can read their own sections.
      if (OnReadConfig != null)
				{
					try
						{
						// A subscriber's exception is caught and logged here, so it does not reach
						// the outer catch, which would report it under the last keyName.
						OnReadConfig.Invoke(configFile);
						}
					catch (Exception e)
						{
						Logger.Error("OnReadConfig : " + e.ToString());
						}
              }
            }
			catch (Exception e)
			{
			  // The message carries the last keyName, which locates the failing section and
			  // attribute.
			  Logger.Error( nameof(ReadConfigBase) +
                      "('MobileCfg_prod.xml') - KEY = '" + keyName + "'\r\n" + e.ToString());
			}

		  Logger.Trace(nameof(ReadConfigBase));

		  try
		  {
		    // The hook runs even when the base pass failed. It receives the file name, not the
		    // loaded document, so an override that needs values must load the document itself.
		    ReadConfig(_configFileName);
		    Logger.Trace(nameof(ReadConfig));
		  }
		  catch (Exception e)
		  {
		    Logger.Error(nameof(ReadConfig) + "() : " + e.ToString());
		  }
		}

	  /// <summary>
	  /// Extension point for subclasses; this base version only logs entry and exit.
	  /// </summary>
	  protected virtual void ReadConfig(string configFileName)
	  {
	    Logger.In();

	    Logger.Out();
	  }

    // ReadConfig sans la gestion Cliente Mobile
    private void ReadConfigNoMobileClient()
    {
      Logger.In();

      // Reads connection, polling and retry settings. A failure is logged, not rethrown, and
      // fields read before it keep their new values.
      try
      {
        XmlDocument configFile = new XmlDocument();
        configFile.Load(Utility.GetEmbeddedResourceStream(_configFileName));

				// ------------- CONNECTION CONFIG -------------
        // On va lire les paramètres de connections.
        string atrnodes = "connection";

        // configFile["config"][name] returns the first child element with that name directly under
        // the root config element, unlike the descendant search in ReadConfigBase. GetAttribute
        // returns an empty string for a missing attribute.
        _server = configFile["config"][atrnodes].GetAttribute("server");
				_serverIp = configFile["config"][atrnodes].GetAttribute("serverip");
        // Convert.ToInt32 on an empty string, which is what a missing attribute gives, throws a
        // FormatException and ends this method at the catch.
        _port = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("port"));

        // ------------- DB CONNECTION MGR CONFIG -------------
        // On va lire les paramètres de connections.
        string getDbConMgrPersistenceFileName = configFile["config"]["dbConnection"].GetAttribute("dbConMgrPersistenceFileName");
        // The path is rooted on _FLASH_DIR, which ReadConfigBase assigns, so that pass must have
        // run first for this path to be correct.
        if (getDbConMgrPersistenceFileName != string.Empty)
        {
          _dbConMgrPersistenceFileName = Path.Combine(_FLASH_DIR, getDbConMgrPersistenceFileName);
        }
        _conMgrConnectionString = "Data Source = " + _dbConMgrPersistenceFileName + ";temp file directory=" + _FLASH_DIR;

        _conMgrConnectorType = configFile["config"]["dbConnection"].GetAttribute("dbConMgrConnectorType");

        // The five polling values are required, since an empty string from GetAttribute would
        // throw on conversion.
        _pollingBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingInterval"));
        _pollingNotBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingNotBusy"));
        _pollingReconnect = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingReconnect"));
        _pollingStartup = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingStartup"));
        _nbStartupPolling = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("nbStartupPolling"));
        // receiveBytesTimeout and maxMessages are read only when XmlHelper reports the attribute
        // exists; otherwise the fields keep their current values.
        if (XmlHelper.AttributeExist(configFile["config"][atrnodes], "receiveBytesTimeout"))
          _receiveBytesTimeout = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("receiveBytesTimeout"));
        if (XmlHelper.AttributeExist(configFile["config"][atrnodes], "maxMessages"))
          _maxMessages = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("maxMessages"));

        // ------------- MAX RETRY CONFIG -------------
        _maxRetryConnect = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("maxRetryConnect"));

        _waitRebootBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("waitRebootBusy"));
        _waitRebootNotBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("waitRebootNotBusy"));
      }
      catch (Exception e)
      {
        Logger.Error("ReadConfigNoMobileClient('MobileCfg_prod.xml') : " + e.ToString());
      }

      Logger.Out();
    }

    // ReadConfigPollingInterval connection a besoin pour l'initialisation de connectionManager
    private void ReadConfigPollingInterval()
    {
      Logger.In();
      // On va lire les infos de pollingInterval.
      try
      {
        // Rereads only the two polling intervals. Unlike the other readers, it wraps any failure
        // in an ApplicationException and throws it, so the caller must handle it, and Logger.Out
        // is then skipped.
        XmlDocument configFile = new XmlDocument();
        configFile.Load(Utility.GetEmbeddedResourceStream(_configFileName));

        string atrnodes = "connection";

        _pollingBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingInterval"));
		    _pollingNotBusy = Convert.ToInt32(configFile["config"][atrnodes].GetAttribute("pollingNotBusy"));
      }
      catch (Exception e)
      {
        throw new ApplicationException (nameof(ReadConfigPollingInterval) + "('MobileCfg_prod.xml') : " + e.ToString());
      }

      Logger.Out();
    }

    /// <summary>
    /// Sets one attribute and saves the configuration file in the current directory, holding the
    /// _updateConfig lock so concurrent callers run one at a time. Returns true only when the
    /// backup, load, edit and save all succeed; failing to delete the backup afterwards does not
    /// change the result.
    /// </summary>
    protected bool UpdateConfig(string elementName, string attributeName, string value)
    {
      Logger.In();

      bool flag = false;

      using (ThreadLock.Lock(_updateConfig))
      {
        try
        {
          // The existing file is copied to a .xmlOLD backup, overwriting any earlier one. If the
          // file is missing, this throws, the method returns false, and the restore attempt fails
          // silently.
          File.Copy(Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xml", Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xmlOLD", true);

          XmlDocument configFile = new XmlDocument();
          // The document is loaded from the same stream source as the readers, not from the file
          // copied above, and is then written over that file.
          configFile.Load(Utility.GetEmbeddedResourceStream(_configFileName));

          XmlNodeList elem = configFile.DocumentElement.GetElementsByTagName(elementName);
          // Only the first element with that tag name is changed. A missing element or attribute
          // throws a NullReferenceException, and no new attribute is created.
          elem[0].Attributes[attributeName].InnerText = value;

          // The file is written as UTF-16 with indented formatting, replacing the previous
          // contents.
          using (XmlTextWriter writer = new XmlTextWriter(Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xml", Encoding.Unicode))
          {
            writer.Formatting = System.Xml.Formatting.Indented;
            configFile.Save(writer);
          }

          try
          {
            File.Delete(Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xmlOLD");
          }
          catch { }

          flag = true;
        }
        catch (Exception e)
        {
          Logger.Error(nameof(UpdateConfig) + "('MobileCfg_prod.xml') : " + e.ToString());

          try
          {
            // The backup is copied back over a possibly half-written file and then deleted. Any
            // error here is swallowed, so the caller sees only false.
            File.Copy(Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xmlOLD", Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xml", true);
            File.Delete(Utility.GetCurrentDirectory() + "\\MobileCfg_prod.xmlOLD");
          }
          catch { }
        }
      }

      return flag;
    }

    // Init form timers
		private void InitFormTimers()
    {
      Logger.In();

      // Each timer gets its tick handler and interval from ThreadHelper.CreateFormTimer.
      // trSetVolumeMin takes the current value of _linkDbbRefreshInterval, so that field must be
      // set before this runs.
      trGeneral = ThreadHelper.CreateFormTimer(trGeneral_Tick, 500);
      trSystemTime = ThreadHelper.CreateFormTimer(trSystemTime_Tick, 1000); // Display hour/date
      trDebugLog = ThreadHelper.CreateFormTimer(trDebugLog_Tick, 1000);
      trGPRSEventLog = ThreadHelper.CreateFormTimer(trGPRSEventLog_Tick, 500);
      trStatusPage = ThreadHelper.CreateFormTimer(trStatusPage_Tick, 2000);
      trSetVolumeMin = ThreadHelper.CreateFormTimer(trSetVolumeMin_Tick, _linkDbbRefreshInterval);

      Logger.Out();
    }

    void SetupJobManagerModules()
    {
      Logger.In();

      // Nothing is set up unless the job manager is enabled; the JobMgrConfig flags are checked
      // only inside this branch.
      if (_jobMgrEnabled)
      {
        // Both the scan job barcode module and the job barcode anomaly module depend on the same
        // ScanJobBarcodeEnabled flag, so they are added together.
        if (JobMgrConfig.ScanJobBarcodeEnabled)
          SetupScanJobBarcodeModule();

        if (JobMgrConfig.ScanJobBarcodeEnabled)
          SetupJobBarcodeAnomalyModule();

        if (JobMgrConfig.UnloadingWarehouseEnabled)
        {
          SetupUnloadingWarehouseActivity();

          // The scan unloading warehouse module is added only when the unloading warehouse
          // activity is also enabled.
          if (JobMgrConfig.ScanUnloadingWarehouseEnabled)
          {
            SetupScanUnloadingWarehouseModule();
          }
		    }

	      // A single signature details module serves both cases and is set up once when either
	      // signature flag is on.
	      if (JobMgrConfig.SignatureAtLoadingEnabled || JobMgrConfig.SignatureAtUnloadingEnabled)
	      {
	        SetupSignatureDetailsModule();
	      }
      }

      Logger.Out();
    }

		private void UpdateComponent()
    {
      Logger.In();

      Logger.Out();
    }

  }
}
