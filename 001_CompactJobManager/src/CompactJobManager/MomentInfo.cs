/*
 * Captures a snapshot of a vehicle at one moment: a date, a DbbName text, CAN readings, a GPS
 * point and position state, driver, vehicle and trailer ids, and extra GPS info. Constructors
 * without a date stamp the snapshot with TimeZoneHelper.DateTimeNow(), and the full constructors
 * funnel into the nine-argument one. UpdateInfo merges a newer snapshot into this one.
 * ToObjectTable and ObjectTableToMomentInfo convert to and from a positional object array, and
 * Clone copies the nested objects through their own Clone methods.
 */
using System;
using TimeZoneHelper;
using JobLib;
using CompactDataTransfer;
using CompactGPSManager;
using CompactPositionManager;


namespace CompactJobManager
{
    public class MomentInfo
    {
        //
        // Constructors
        //

        public MomentInfo()
        { }


        /// <summary>
        /// Passes the source's CanInfo, GpsPoint and GpsInfo objects on as they are. Use Clone when
        /// separate nested copies are needed.
        /// </summary>
        public MomentInfo(MomentInfo mi)
            : this(mi.Date, mi.DbbName, mi.CanInfo, mi.GpsPoint, mi.GpsState, mi.DriverId, mi.VehicleId, mi.TrailerId, mi.GpsInfo)
        {}


        /// <summary>
        /// Takes the current time from TimeZoneHelper and supplies a new GpsInfo.
        /// </summary>
        public MomentInfo(string dbbName, CanInfo canInfo, GPSPoint gpsPoint, PositionMgr.PositionState gpsState,
            int driverId, int vehicleId, int trailerId)
            : this(TimeZoneHelper.TimeZoneHelper.DateTimeNow(), dbbName, canInfo, gpsPoint, gpsState, driverId, vehicleId, trailerId, new GpsInfo())
        { }


        public MomentInfo(string dbbName, CanInfo canInfo, GPSPoint gpsPoint, PositionMgr.PositionState gpsState,
            int driverId, int vehicleId, int trailerId, GpsInfo gpsInfo)
            : this(TimeZoneHelper.TimeZoneHelper.DateTimeNow(), dbbName, canInfo, gpsPoint, gpsState, driverId, vehicleId, trailerId, gpsInfo)
        { }


        /// <summary>
        /// Sets only the date. The rest keep their defaults: ids -1, an empty DbbName, null nested
        /// objects and the default PositionState.
        /// </summary>
        public MomentInfo(DateTime date)
        {
            _date = date;
        }


        public MomentInfo(DateTime date, string dbbName, CanInfo canInfo, GPSPoint gpsPoint, PositionMgr.PositionState gpsState,
            int driverId, int vehicleId, int trailerId)
            : this(date, dbbName, canInfo, gpsPoint, gpsState, driverId, vehicleId, trailerId, new GpsInfo())
        { }


        public MomentInfo(DateTime date, string dbbName, CanInfo canInfo, GPSPoint gpsPoint, PositionMgr.PositionState gpsState,
            int driverId, int vehicleId, int trailerId, GpsInfo gpsInfo)
        {
            _date = date;
            _dbbName = dbbName;
            _canInfo = canInfo;
            _gpsPoint = gpsPoint;
            _gpsState = gpsState;
            _driverId = driverId;
            _vehicleId = vehicleId;
            _trailerId = trailerId;
            _gpsInfo = gpsInfo;
        }


        //
        // Members
        //

        private DateTime _date = DateTime.MinValue;
        private string _dbbName = string.Empty;
        private CanInfo _canInfo;
        private GPSPoint _gpsPoint;
        private PositionMgr.PositionState _gpsState;
        private int _driverId = -1;
        private int _vehicleId = -1;
        private int _trailerId = -1;
        private GpsInfo _gpsInfo;

        //
        // Properties
        //

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public string DbbName
        {
            get { return _dbbName; }
        }
        public CanInfo CanInfo
        {
            get { return _canInfo; }
            set { _canInfo = value; }
        }
        public GPSPoint GpsPoint
        {
            get { return _gpsPoint; }
            set { _gpsPoint = value; }
        }
        public PositionMgr.PositionState GpsState
        {
            get { return _gpsState; }
        }
        public int DriverId
        {
            get { return _driverId; }
        }
        public int VehicleId
        {
            get { return _vehicleId; }
        }
        public int TrailerId
        {
            get { return _trailerId; }
        }
        public GpsInfo GpsInfo
        {
            get { return _gpsInfo; }
        }

        //
        // Methods
        //

        public void UpdateInfo(MomentInfo momentInfo, bool notCanInfo)
        {
            // The date is taken from the update even when notCanInfo is true.
            _date = momentInfo.Date;

            // When notCanInfo is true, DbbName and CAN data are skipped entirely and the current
            // values stay in place.
            if (!notCanInfo)
            {
                // An empty DbbName in the update keeps the current one.
                if (momentInfo.DbbName != string.Empty)
                {
                    _dbbName = momentInfo.DbbName;
                }

                if (momentInfo.CanInfo != null)
                {
                    // Only positive totals overwrite the stored ones, so an update reading 0 keeps
                    // the last known total. For example, a current UsedFuelTotal of 120 stays 120
                    // after an update of 0 and becomes 125 after an update of 125. A CanInfo is
                    // created on first use when none exists yet.
                    if (momentInfo.CanInfo.UsedFuelTotal > 0)
                    {
                        if (_canInfo == null)
                        {
                            _canInfo = new CanInfo();
                        }

                        _canInfo.UsedFuelTotal = momentInfo.CanInfo.UsedFuelTotal;
                    }

                    if (momentInfo.CanInfo.DistanceTotal > 0)
                    {
                        if (_canInfo == null)
                        {
                            _canInfo = new CanInfo();
                        }

                        _canInfo.DistanceTotal = momentInfo.CanInfo.DistanceTotal;
                    }
                }
            }

            // Position, state and ids are replaced unconditionally, including with a null GpsPoint
            // or -1 ids from the update.
            _gpsPoint = momentInfo.GpsPoint;
            _gpsState = momentInfo.GpsState;
            _driverId = momentInfo.DriverId;
            _vehicleId = momentInfo.VehicleId;
            _trailerId = momentInfo.TrailerId;
        }


        public static MomentInfo ObjectTableToMomentInfo(object[] o)
        {
            if (o == null)
            {
                return null;
            }

            // Four items hold the date, DbbName and two CAN values, passed as a double and an int
            // to the CanInfo constructor. Position data is absent, so the GPS fields get null and
            // UNKNOWN and the ids get -1.
            if (o.Length == 4)
            {
                return new MomentInfo((DateTime)o[0], (string)o[1], new CanInfo((double)o[2], (int)o[3]),
                    null, PositionMgr.PositionState.UNKNOWN, -1, -1, -1, (GpsInfo)null);
            }
            else if (o.Length == 8)
            {
                // Eight items carry everything except GpsInfo, which stays null.
                return new MomentInfo((DateTime)o[0], (string)o[1], CanInfo.ToCanInfo((object[])o[2]),
                    GPSPoint.ToGPSPoint((object[])o[3]), (PositionMgr.PositionState)o[4], (int)o[5], (int)o[6], (int)o[7], (GpsInfo)null);
            }
            else
            {
                // Any other length is read as the nine-item layout that ToObjectTable writes, with
                // GpsInfo at index 8.
                return new MomentInfo((DateTime)o[0], (string)o[1], CanInfo.ToCanInfo((object[])o[2]),
                    GPSPoint.ToGPSPoint((object[])o[3]), (PositionMgr.PositionState)o[4], (int)o[5], (int)o[6], (int)o[7],
                    GpsInfo.ToGpsInfo((object[])o[8]));
            }
        }

        public object[] ToObjectTable()
        {
            // Nested objects are stored as their own object arrays, or as null when absent.
            object[] gpsInfo = GpsInfo == null ? null : (object[])GpsInfo.ToObjectTable();

            // The item order must match ObjectTableToMomentInfo: date, DbbName, CAN, GPS point,
            // state, driver, vehicle, trailer, GpsInfo. The state is written as an int, which
            // unboxes back to PositionState when read.
            return new object[]
            {
                _date, _dbbName, _canInfo != null ? _canInfo.ToObjectTable() : null,
                _gpsPoint != null ? _gpsPoint.ToObjectTable() : null, (int)_gpsState,
                _driverId, _vehicleId, _trailerId, gpsInfo
            };
        }


        /// <summary>
        /// Unlike the copy constructor, this builds the CanInfo, GPSPoint and GpsInfo values
        /// through their Clone methods and keeps nulls as null.
        /// </summary>
        public MomentInfo Clone()
        {
            MomentInfo momentInfo = new MomentInfo(this.Date, this.DbbName,
                this.CanInfo == null ? null : (CanInfo)this.CanInfo.Clone(),
                this.GpsPoint == null ? null : (GPSPoint)this.GpsPoint.Clone(),
                this.GpsState,
                this.DriverId, this.VehicleId, this.TrailerId,
                this.GpsInfo == null ? null : this.GpsInfo.Clone());

            return momentInfo;
        }
    }
}
