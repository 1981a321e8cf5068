/*
 * Holds the login options as flags that are set once by the constructor and read only inside this
 * assembly. The constructor ties the kilometre flags to vehicle login: km entry requires vehicle
 * login, and mandatory km requires km entry.
 */
namespace CompactModuleManager
{
	public class LoginConfig
	{
		private bool _driverEnabled;
		private bool _vehicleEnabled;
		private bool _vehicleKmEnabled;
		private bool _vehicleKmMandatory;
		private bool _trailerEnabled;
		private bool _driverNeedsPassword;
		private bool _tripEnabled;

		internal LoginConfig(bool driverEnabled, bool vehicleEnabled, bool vehicleKmEnabled, bool vehicleKmMandatory, bool trailerEnabled, bool driverNeedsPassword, bool tripEnabled)
		{
			_driverEnabled = driverEnabled;
			_vehicleEnabled = vehicleEnabled;
			// Example: vehicleEnabled false with both km arguments true leaves VehicleKmEnabled
			// and VehicleKmMandatory false.
			_vehicleKmEnabled = vehicleEnabled & vehicleKmEnabled;
			_vehicleKmMandatory = _vehicleKmEnabled & vehicleKmMandatory;
			_trailerEnabled = trailerEnabled;
			_driverNeedsPassword = driverNeedsPassword;
			_tripEnabled = tripEnabled;
		}

		internal bool DriverEnabled
		{
			get { return _driverEnabled; }
		}
		internal bool VehicleEnabled
		{
			get { return _vehicleEnabled; }
		}
		internal bool VehicleKmEnabled
		{
			get { return _vehicleKmEnabled; }
		}
		internal bool VehicleKmMandatory
		{
			get { return _vehicleKmMandatory; }
		}
		internal bool TrailerEnabled
		{
			get { return _trailerEnabled; }
		}
		internal bool DriverNeedsPassword
		{
			get { return _driverNeedsPassword; }
		}
		internal bool TripEnabled
		{
			get { return _tripEnabled; }
		}
	}
}
