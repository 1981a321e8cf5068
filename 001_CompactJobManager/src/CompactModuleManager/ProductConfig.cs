/*
 * Reads the product's feature switches from an XML configuration node and keeps them behind
 * read-only properties. The switches are grouped into LoginConfig, SynchroBasedOnConfig and
 * MenuConfig, plus two plain flags. GetConfig selects the login, synchroBasedOn, scanPreparation,
 * menu and close child nodes and converts their attributes with Convert.ToBoolean. It calls the
 * private constructor only after every read succeeds, and it rethrows any failure as an
 * ApplicationException that names the attribute path it reached.
 */
using System.Xml;
using CompactUtilities;
using System;

namespace CompactModuleManager
{
	public class ProductConfig
	{
		private LoginConfig _loginConfig;
		private SynchroBasedOnConfig _synchroBasedOnConfig;
		private bool _scanPreparationEnabled;
		private MenuConfig _menuConfig;
		private bool _logoffOnClose;

		/// <summary>
		/// The parameters are split into the three sub-configurations, and LoginConfig derives its
		/// km flags from the ones it receives.
		/// </summary>
		private ProductConfig(bool loginDriverEnabled, bool loginVehicleEnabled, bool loginVehicleKmEnabled, bool loginVehicleKmMandatory, bool loginTrailerEnabled, bool driverNeedsPassword, bool tripEnabled, bool synchroBasedOnDriver, bool synchroBasedOnVehicle, bool synchroBasedOnTrailer, bool synchroBasedOnTrip, bool scanPreparationEnabled, bool stopsEnabled, bool toOfficeEnabled, bool logoffOnClose)
		{
			_loginConfig = new LoginConfig(loginDriverEnabled, loginVehicleEnabled, loginVehicleKmEnabled, loginVehicleKmMandatory, loginTrailerEnabled, driverNeedsPassword, tripEnabled);
			_synchroBasedOnConfig = new SynchroBasedOnConfig(synchroBasedOnDriver, synchroBasedOnVehicle, synchroBasedOnTrailer, synchroBasedOnTrip);
			_scanPreparationEnabled = scanPreparationEnabled;
			_menuConfig = new MenuConfig(stopsEnabled, toOfficeEnabled);
			_logoffOnClose = logoffOnClose;
		}

		public bool LoginDriverEnabled
		{
			get { return _loginConfig.DriverEnabled; }
		}
		public bool LoginVehicleEnabled
		{
			get { return _loginConfig.VehicleEnabled; }
		}
		/// <summary>
		/// Already combined with vehicle login by LoginConfig, so this is false when vehicle login
		/// is off even if the XML enables km entry.
		/// </summary>
		public bool VehicleKmEnabled
		{
			get { return _loginConfig.VehicleKmEnabled; }
		}
		public bool VehicleKmMandatory
		{
			get { return _loginConfig.VehicleKmMandatory; }
		}
		public bool LoginTrailerEnabled
		{
			get { return _loginConfig.TrailerEnabled; }
		}
		public bool DriverNeedsPassword
		{
			get { return _loginConfig.DriverNeedsPassword; }
		}
		public bool LoginTripEnabled
		{
			get { return _loginConfig.TripEnabled; }
		}
		public bool SynchroBasedOnDriver
		{
			get { return _synchroBasedOnConfig.Driver; }
		}
		public bool SynchroBasedOnVehicle
		{
			get { return _synchroBasedOnConfig.Vehicle; }
		}
		public bool SynchroBasedOnTrailer
		{
			get { return _synchroBasedOnConfig.Trailer; }
		}
		public bool SynchroBasedOnTrip
		{
			get { return _synchroBasedOnConfig.Trip; }
		}
		public bool ScanPreparationEnabled
		{
			get{ return _scanPreparationEnabled; }
		}
		public bool StopsEnabled
		{
			get { return _menuConfig.StopsEnabled; }
		}
		public bool ToOfficeEnabled
		{
			get { return _menuConfig.ToOfficeEnabled; }
		}
		public bool LogoffOnClose
		{
			get { return _logoffOnClose; }
		}

		public static ProductConfig GetConfig(XmlNode configNode)
		{
			ProductConfig config = null;
			// Trail of node and attribute names, extended before each read so that on failure its
			// last name is the one being read; each new node restarts it from prefix. Example: a
			// failure on vehicleKmEnabled gives ' login driverEnabled vehicleEnabled
			// vehicleKmEnabled'.
			string key = string.Empty;

			try
			{
				string prefix;

				bool loginDriverEnabled = false;
				bool loginVehicleEnabled = false;
				bool loginVehicleKmEnabled = false;
				bool loginVehicleKmMandatory = false;
				bool loginTrailerEnabled = false;

				bool driverNeedsPassword = false;
				bool loginTripEnabled = false;

				bool synchroBasedOnDriver = false;
				bool synchroBasedOnVehicle = false;
				bool synchroBasedOnTrailer = false;
				bool synchroBasedOnTrip = false;

				bool scanPreparationEnabled = false;

				bool stopsEnabled = false;
				bool toOfficeEnabled = false;

				bool logoffOnClose = false;

				prefix = key;
				key += " login";
				XmlNode loginNode = XmlHelper.SelectSingleNode(configNode, "login");

				key += " driverEnabled";
				loginDriverEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "driverEnabled"));

				key += " vehicleEnabled";
				loginVehicleEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "vehicleEnabled"));

				key += " vehicleKmEnabled";
				loginVehicleKmEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "vehicleKmEnabled"));

				key += " vehicleKmMandatory";
				loginVehicleKmMandatory = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "vehicleKmMandatory"));

				key += " trailerEnabled";
				loginTrailerEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "trailerEnabled"));

				// driverNeedsPassword is read only when driver login is enabled; otherwise it
				// stays false whatever the XML holds.
				if (loginDriverEnabled)
				{
					key += " driverNeedsPassword";
					driverNeedsPassword = Convert.ToBoolean(XmlHelper.GetAttributeValue(loginNode, "driverNeedsPassword"));
				}

				key += " tripEnabled";
				// Unlike the attributes above, tripEnabled goes through ConvertAttributeValue,
				// with the variable passed by reference and starting at false.
				XmlHelper.ConvertAttributeValue<bool>(loginNode, "tripEnabled", new Converter<string, bool>(Convert.ToBoolean), ref loginTripEnabled);


				key = prefix + " synchroBasedOn";
				XmlNode synchroBasedNode = XmlHelper.SelectSingleNode(configNode, "synchroBasedOn");

				key += " driver";
				synchroBasedOnDriver = Convert.ToBoolean(XmlHelper.GetAttributeValue(synchroBasedNode, "driver"));

				key += " vehicle";
				synchroBasedOnVehicle = Convert.ToBoolean(XmlHelper.GetAttributeValue(synchroBasedNode, "vehicle"));

				key += " trailer";
				synchroBasedOnTrailer = Convert.ToBoolean(XmlHelper.GetAttributeValue(synchroBasedNode, "trailer"));

				key += " trip";
				XmlHelper.ConvertAttributeValue<bool>(synchroBasedNode, "trip", new Converter<string, bool>(Convert.ToBoolean), ref synchroBasedOnTrip);


				key = prefix + " scanPreparation";
				XmlNode scanPreparationNode = XmlHelper.SelectSingleNode(configNode, "scanPreparation");

				key += " enabled";
				scanPreparationEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(scanPreparationNode, "enabled"));


				key = prefix + " menu";
				XmlNode menuNode = XmlHelper.SelectSingleNode(configNode, "menu");

				key += " stopsEnabled";
				stopsEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(menuNode, "stopsEnabled"));

				key += " toOfficeEnabled";
				toOfficeEnabled = Convert.ToBoolean(XmlHelper.GetAttributeValue(menuNode, "toOfficeEnabled"));


				key = prefix + " close";
				XmlNode closeNode = XmlHelper.SelectSingleNode(configNode, "close");

				key += " logoffOnClose";
				logoffOnClose = Convert.ToBoolean(XmlHelper.GetAttributeValue(closeNode, "logoffOnClose"));

				config = new ProductConfig(
					loginDriverEnabled, loginVehicleEnabled, loginVehicleKmEnabled, loginVehicleKmMandatory, loginTrailerEnabled, driverNeedsPassword, loginTripEnabled,
					synchroBasedOnDriver, synchroBasedOnVehicle, synchroBasedOnTrailer, synchroBasedOnTrip,
					scanPreparationEnabled,
					stopsEnabled, toOfficeEnabled,
					logoffOnClose);
			}
			catch (Exception ex)
			{
				// The key path is left out only when the exception is exactly ArgumentException;
				// any other type, subclasses included, gets it, followed on a new line by the
				// caught exception's text.
				throw new ApplicationException("ProductConfig - GetConfig()" + ((ex.GetType() != typeof(ArgumentException)) ? " - KEY = '" + key + "'" : string.Empty) + "\r\n" + ex.ToString());
			}

			return config;
		}
	}
}
