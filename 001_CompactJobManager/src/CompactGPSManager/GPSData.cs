/*
 * Holds one GPS reading and converts it to and from the flat object table used for persistence.
 * ToObjectTable writes twelve slots: latitude, longitude, altitude, date, time, speed in knots,
 * track, VDOP, HDOP, the satellites' own table, the state as an int, and validity. ToGPSData reads
 * them back by the same indexes, so the two methods must change together.
 */
using System;

using CompactGPSManager.GPSLib;
using CompactPersistenceManager;

namespace CompactGPSManager
{
    /// <summary>
    /// One reading of the NMEA parser (GPS), as given to GPSMgr.
    /// </summary>
    public class GPSData : IPersistentObject
    {
        private Position _position;
        private Movement _movement;
        /// <summary>
        /// The VDOP is stored, persisted and cloned, but no property exposes it.
        /// </summary>
        private decimal _vDop;
        private decimal _hDop;
        private Satellite[] _satellites;
        private StatusType _state;
        private bool _isValid;

        /// <summary>
        /// isValid tells whether the reading holds a valid fix.
        /// </summary>
        public GPSData(Position position, Movement movement, decimal vDop, decimal hDop, Satellite[] satellites, StatusType state, bool isValid)
        {
            _position = position;
            _movement = movement;
            _vDop = vDop;
            _hDop = hDop;
            _satellites = satellites;
            _state = state;
            _isValid = isValid;
        }

        public Position Position { get { return _position; } }
        public Movement Movement { get { return _movement; } }
        public decimal HDop { get { return _hDop; } }
        public Satellite[] Satellites { get { return _satellites; } }
        public bool IsValid { get { return _isValid; } }

        /// <summary>
        /// Entry point for the persistence interface. It ignores this instance's own data and
        /// builds a new reading from the table.
        /// </summary>
        public object ObjectTableToObject(object[] objectTable)
        {
            return GPSData.ToGPSData(objectTable);
        }

        /// <summary>
        /// Slots follow ToObjectTable; a null table gives null.
        /// </summary>
        public static GPSData ToGPSData(object[] o)
        {
            if (o == null)
                return null;

            // If this conversion gives a null list, Satellites stays null below rather than
            // becoming an empty array.
            SatelliteList satellites = SatelliteList.ObjectTableToSatelliteList((object[])o[9]);
            // These are unboxing casts, so each slot must hold exactly the stored type. For
            // example, a latitude read back as a boxed double instead of a decimal throws
            // InvalidCastException. Slot 10 holds the state as an int and is cast back to
            // StatusType.
            return new GPSData(new Position((decimal)o[0], (decimal)o[1], (decimal)o[2], (DateTime)o[3], (DateTime)o[4]),
                new Movement((decimal)o[5], (decimal)o[6]), (decimal)o[7], (decimal)o[8],
                satellites == null ? null : satellites.ToArray(), (StatusType)o[10], (bool)o[11]);
        }

        public object[] ToObjectTable()
        {
            return new object[] { _position.Latitude_Decimal, _position.Longitude_Decimal, _position.Altitude, _position.SatDate, _position.SatTime,
                _movement.SpeedKnots, _movement.Track, _vDop, _hDop,
                _satellites == null ? null : new SatelliteList(_satellites).ToObjectTable(), (int)_state, _isValid };
        }

        /// <summary>
        /// Position and Movement never change, so they are shared; the satellites are copied.
        /// </summary>
        public object Clone()
        {
            return new GPSData(_position, _movement, _vDop, _hDop,
                _satellites == null ? null : new SatelliteList(_satellites).Clone().ToArray(), _state, _isValid);
        }
    }
}
