using System.Collections;

using Microsoft.WindowsMobile.Samples.Location;

namespace CompactGPSManager
{
    /// <summary>
    /// Turns the readings of the GPS receiver into GPSPositions: every READINGS_PER_POSITION
    /// readings, GPSCalc computes one position (the HDOP-weighted average when all readings are
    /// valid, else the best valid one), filtered against the previous positions, and
    /// NewGPSPositionNotifier gets it.
    /// </summary>
    public class GPSMgr
    {
        public delegate void LogGpsData(string log);

        private const int READINGS_PER_POSITION = 5;

        private static GPSMgr _instance = null;
        private static readonly object _instanceLock = new object();

        private object _lock = new object();
        private ArrayList _readings = new ArrayList();
        private GPSPosition[] _positions = new GPSPosition[10];   // ring buffer; _pointer is the next slot
        private int _pointer = 0;
        private GPSData _lastGpsData = null;
        private GpsIDPosition _lastGpsIDPosition = null;

        // Error model of a phone-grade receiver: about 5 m of error per unit of DOP.
        private ArrayList _antennas = new ArrayList(new Antenna[] { new Antenna(1, 1, 5, -100, 10, 20, 6) });
        private int _antennaConnectedDeviceIndex = 0;

        public event OnNewGPSPositionEventHandler NewGPSPositionNotifier;

        private GPSMgr()
        {
        }

        public static GPSMgr GetInstance()
        {
            lock (_instanceLock)
            {
                if (_instance == null)
                    _instance = new GPSMgr();

                return _instance;
            }
        }

        public GPSData LastGpsData
        {
            get { return _lastGpsData; }
        }

        public GpsIDPosition LastGpsIDPosition
        {
            get { return _lastGpsIDPosition; }
        }

        /// <summary>
        /// Error models of the receivers; XMLAntennaConnectedDeviceIndex is the one in use.
        /// </summary>
        public ArrayList XMLAntennas
        {
            get { return _antennas; }
        }

        public int XMLAntennaConnectedDeviceIndex
        {
            get { return _antennaConnectedDeviceIndex; }
        }

        /// <summary>
        /// A reading from the NMEA parser. minQuality is the highest HDOP accepted (-1: any);
        /// a reading above it is dropped.
        /// </summary>
        public void AddGPSData(GPSData data, int minQuality, LogGpsData log)
        {
            _lastGpsData = data;
            AddReading(data, data.IsValid && minQuality >= 0 && data.HDop > minQuality, data.HDop, log);
        }

        /// <summary>
        /// A reading from the Gps receiver; minQuality as above.
        /// </summary>
        public void AddGPSData(GpsIDPosition data, int minQuality, LogGpsData log)
        {
            _lastGpsIDPosition = data;
            AddReading(data, data.IsValid && minQuality >= 0 && data.HorizontalDilutionOfPrecision > minQuality, (decimal)data.HorizontalDilutionOfPrecision, log);
        }

        private void AddReading(object reading, bool tooBad, decimal hdop, LogGpsData log)
        {
            if (tooBad)
            {
                log("GPSMgr - reading dropped : HDOP " + hdop);
                return;
            }

            GPSPosition position = null;
            lock (_lock)
            {
                // A batch holds readings of one kind only.
                if (_readings.Count > 0 && _readings[0].GetType() != reading.GetType())
                    _readings.Clear();

                _readings.Add(reading);
                if (_readings.Count < READINGS_PER_POSITION)
                    return;

                GPSCalc calc = new GPSCalc(this, _readings, _positions, _pointer);
                position = AllValid() ? calc.Calc() : calc.GetBestPosition();
                _readings.Clear();

                if (position != null)
                {
                    _positions[_pointer] = position;
                    _pointer = (_pointer + 1) % _positions.Length;
                }
            }

            if (position == null)
            {
                log("GPSMgr - no valid reading in the last " + READINGS_PER_POSITION);
                return;
            }

            log("GPSMgr - position " + position.Point.Latitude + " " + position.Point.Longitude + " speed " + position.Speed + " quality " + position.Quality);
            if (NewGPSPositionNotifier != null)
                NewGPSPositionNotifier(position);
        }

        private bool AllValid()
        {
            foreach (object o in _readings)
            {
                GPSData d = o as GPSData;
                if (d != null ? !d.IsValid : !((GpsIDPosition)o).IsValid)
                    return false;
            }
            return true;
        }
    }
}
