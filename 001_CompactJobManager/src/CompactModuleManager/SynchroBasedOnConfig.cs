/*
 * Holds four flags, set once by the constructor, for whether synchronisation is based on driver,
 * vehicle, trailer or trip. ProductConfig builds it from the synchroBasedOn node and exposes each
 * flag publicly.
 */
namespace CompactModuleManager
{
	public class SynchroBasedOnConfig
	{
		private bool _driver;
		private bool _vehicle;
		private bool _trailer;
		private bool _trip;

		internal SynchroBasedOnConfig(bool driver, bool vehicle, bool trailer, bool trip)
		{
			_driver = driver;
			_vehicle = vehicle;
			_trailer = trailer;
			_trip = trip;
		}

		internal bool Driver
		{
			get{return _driver;}
		}
		internal bool Vehicle
		{
			get{return _vehicle;}
		}
		internal bool Trailer
		{
			get{return _trailer;}
		}
		internal bool Trip
		{
			get{return _trip;}
		}
	}
}
