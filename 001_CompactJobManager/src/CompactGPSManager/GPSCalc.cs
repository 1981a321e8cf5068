/*
 * Turns one batch of raw GPS fixes into a single GPSPosition. The batch holds either GpsIDPosition
 * entries or GPSData entries, and the type of the first entry decides which. Calc blends the whole
 * batch using weights of 1/HDOP², while GetBestPosition keeps only the valid entry with the lowest
 * HDOP. Both then compare the result with the previous position in the shared _arPositions
 * circular buffer, found through _pointer, and use the connected antenna's error settings from
 * GPSMgr to derive distance, speed error and acceleration and to zero out speeds judged false. The
 * batch is cloned at construction, and the positions array is only read here.
 */
using System;
using System.Collections;

using CompactLogManager;
using Microsoft.WindowsMobile.Samples.Location;

namespace CompactGPSManager
{
    /// <summary>
    /// GPS position computing component : this component computes one position according to the satellite response.
    /// </summary>
    public class GPSCalc
    {
        #region VARIABLES

        /// <summary>
        /// Converts knots to km/h, for example 10 knots × 1.852 = 18.52 km/h, which is then rounded
        /// to two decimals where it is used.
        /// </summary>
        public const float _knotToKphCoef = 1.852f;

        /// <summary>
        /// Supplies the antenna settings: XMLAntennas indexed by XMLAntennaConnectedDeviceIndex
        /// gives the ErrorCoef, ErrorExponent, Precison and limit values used by the filtering in
        /// both methods.
        /// </summary>
        private GPSMgr _gpsM;
        private ArrayList _alSource = new ArrayList();
        /// <summary>
        /// Holds earlier computed positions and is shared by reference with the caller. _pointer -
        /// 1 is read as the previous position, and the filtering reads slots Length-1 down to
        /// Length-5, so the array needs at least five slots.
        /// </summary>
        private GPSPosition[] _arPositions;
        private int _pointer;

        /// <summary>
        /// Sums the weights 1/HDOP² over the batch; this is the denominator of every weighted
        /// average once the loop ends.
        /// </summary>
        private double _invSquaredDopSum = 0;

        /// <summary>
        /// These running sums are fields that start at zero and are not cleared anywhere in Calc,
        /// so Calc gives a correct result only on its first call per instance. After the loop they
        /// hold the finished averages.
        /// </summary>
        private double _invCurrentSquaredDop = 0;
        private double _averageDop = 0;
        private double _latitudeWeightedAverage = 0; // Average latitude
        private double _longitudeWeightedAverage = 0;
        private double _speedWeightedAverage = 0;
        private double _altitudeWeightedAverage = 0;
        private double _headingWeightedAverage = 0;
        private long _averageTimeStamp = 0;
        private double _satNumberWeightedAverage = 0;
        #endregion
        //////////////////////////////////////////
        public GPSCalc( GPSMgr gpsM, ArrayList alDatas, GPSPosition[] arPositions, int pointer )
        {
            _gpsM = gpsM;
            // Takes a shallow, synchronized copy, so adding or removing entries in the caller's
            // list afterwards does not change the batch being computed; the entry objects
            // themselves are still shared.
            _alSource = ArrayList.Synchronized(( ArrayList )alDatas.Clone());
            _arPositions = arPositions;
            _pointer = pointer;
        }
        //////////////////////////////////////////
        public GPSPosition Calc()
        {
            // The batch must hold at least one entry, because element 0 is read to pick the format
            // and Count later divides the sums.
            int iCount = _alSource.Count;
            bool nmea = false;
            // detect if nmea or dll
            if (_alSource[0].GetType() == typeof(GpsIDPosition))
                nmea = true;

            decimal hdop = 0;                // Horizontal Dilution of precision
            System.DateTime timestamp;       // Time of the satellite response
            double currDop;                  // Quality
            double dist, speed, speedError, acceleration, dt, currSpeed, speedDelta;
            GPSPoint ptLocation;

            // compute attributs for each positions
            for (int i = 0; i < iCount; i++)
            {
                   // default values
                currDop = 50;
                // Per-entry defaults: an invalid or zero HDOP leaves currDop at 50, which gives
                // the entry a weight of 1/2500 so it barely moves the averages. An invalid speed,
                // altitude or heading counts as 0 and a missing satellite count as 0.
                decimal satNum = new decimal(0);
                double Latitude = 0, Longitude = 0;
                decimal Speed = new decimal(0), Altitude = new decimal(0), Heading = 0;
                System.DateTime time = DateTime.MinValue;
   
                if (nmea)
                {
                    GpsIDPosition data = (GpsIDPosition)_alSource[i];

                    // values are invalid if nothing appeared as serial response
                    if (data.HorizontalDilutionOfPrecisionValid)
                        hdop = Convert.ToDecimal(Math.Round(data.HorizontalDilutionOfPrecision, 2));
                        else
                        hdop = new decimal(50);

                    // Each value is taken only when its validity flag is set; otherwise the
                    // default from the start of the iteration stays.
                    if (data.SatelliteCountValid)
                        satNum = (decimal)data.SatelliteCount;

                    Latitude = data.Latitude;
                    Longitude = data.Longitude;

                    // The raw speed is in knots, so it is converted to km/h to match the GPSData
                    // branch, which reads SpeedKph.
                    if (data.SpeedValid)
                        Speed = Convert.ToDecimal(Math.Round(data.Speed * _knotToKphCoef, 2));

                    if (data.SeaLevelAltitudeValid)
                        Altitude = Convert.ToDecimal(Math.Round(data.SeaLevelAltitude,2));

                    if (data.HeadingValid)
                        Heading = Convert.ToDecimal(Math.Round(data.Heading, 2));

                    time = data.Time;
                }
                else
                {
                    GPSData data = (GPSData)_alSource[i];
                    hdop = data.HDop;

                    if (data.Satellites != null)
                    {
                        // Counts the active satellites in the first 30 slots, so a non-null
                        // Satellites array must hold at least 30 entries.
                        for (int j = 0; j < 30; j++)
                        {
                            if (data.Satellites[j].Active)
                            {
                                satNum++;
                            }
                        }
                    }

                    Latitude = (double)data.Position.Latitude_Decimal;
                    Longitude = (double)data.Position.Longitude_Decimal;
                    Speed = data.Movement.SpeedKph;
                    Altitude = data.Position.Altitude;
                    Heading = data.Movement.Track;
                    // Rebuilds the timestamp from the separate date and time parts at whole-second
                    // precision.
                    time = new System.DateTime(data.Position.SatDate.Year, data.Position.SatDate.Month, data.Position.SatDate.Day,
                                                     data.Position.SatTime.Hour, data.Position.SatTime.Minute, data.Position.SatTime.Second);
                }

                // A zero HDOP would make 1/dop² infinite, so it keeps the default of 50 instead.
                if (Convert.ToDouble(hdop) != 0)
                    currDop = Convert.ToDouble(hdop);

                // _averageDop is a plain arithmetic mean of the DOPs, unlike the weighted averages
                // below; it feeds the uncertainty formulas and the returned quality.
                _averageDop += currDop;
                _invCurrentSquaredDop = 1 / (currDop * currDop);
                _invSquaredDopSum += _invCurrentSquaredDop;

                // Filtering and computing attributes
                  _latitudeWeightedAverage   += _invCurrentSquaredDop * Latitude;
                _longitudeWeightedAverage  += _invCurrentSquaredDop * Longitude;
                _speedWeightedAverage      += _invCurrentSquaredDop * (double)Speed;
                _altitudeWeightedAverage    += _invCurrentSquaredDop * (double)Altitude;
                _headingWeightedAverage     += _invCurrentSquaredDop * (double)Heading;
                _satNumberWeightedAverage   += _invCurrentSquaredDop * ( double )satNum;
                // Adds up Unix timestamps so that they can be divided by the count after the loop
                // to give the batch's mean time.
                _averageTimeStamp           += UnixtimeStamp.FromDateTime(time);
          }

            // The timestamp sum is a long, so this division truncates to whole units.
            _averageDop /= iCount;
            _averageTimeStamp /= iCount;

               // Worked example: two entries with HDOP 1 and 2 get weights 1 and 0.25. Latitudes
               // 10 and 20 then average to (10 + 5) / 1.25 = 12, which lies close to the more
               // precise fix.
               _latitudeWeightedAverage   /=  _invSquaredDopSum;
              _longitudeWeightedAverage   /= _invSquaredDopSum;
              _speedWeightedAverage       /= _invSquaredDopSum;
               _altitudeWeightedAverage    /= _invSquaredDopSum;
               _headingWeightedAverage     /= _invSquaredDopSum;
              _satNumberWeightedAverage   /= _invSquaredDopSum;

            // Avoid wrong date
            DateTime tmp = UnixtimeStamp.ToDateTime(_averageTimeStamp);
            // A mean year more than two years away from the current UTC year is replaced by
            // UtcNow. If the current year is Y, a mean year of Y-3 is replaced, while Y-2 is kept.
            if( tmp.Year + 2 < DateTime.UtcNow.Year || tmp.Year - 2 > DateTime.UtcNow.Year ) 
                tmp = DateTime.UtcNow;

            timestamp = tmp;

            // Handling "false" Speeds and bad precision points
            dist        = 0;
            // The weighted average is the filtered speed unless one of the branches below sets it
            // to 0; the unfiltered average is returned separately as well.
            speed       = _speedWeightedAverage;                    // Default value
            speedError  = 0;
            acceleration = 0;
            dt        = 0;
            currSpeed = 0;
            speedDelta = 0;

            // Filtering needs a previous position: either the pointer is past slot 1 or the buffer
            // has wrapped (last slot filled). With pointer 0 after a wrap, the previous position
            // is the last slot.
            if( _pointer > 1 || _arPositions[ _arPositions.Length - 1 ] != null ) // Premier point déjà calculé
            {
                // This write changes the _pointer field itself, so the slot lookups later in this
                // call use the wrapped value.
                if( _pointer == 0 )
                    _pointer = _arPositions.Length;

                GPSPosition gpsp = ( GPSPosition )_arPositions[ _pointer - 1 ];
                // Casts the configured antenna for the connected device. Its values scale every
                // uncertainty term below.
                Antenna ant = (Antenna)_gpsM.XMLAntennas[_gpsM.XMLAntennaConnectedDeviceIndex];

                 // Movement based on the previous Latitude and the current one
                 dist = DistanceBetweenLocations.Calc( gpsp.Point.Latitude, // prev latitude
                                                          gpsp.Point.Longitude, // prev longitude
                                         _latitudeWeightedAverage, // current latitude
                                        _longitudeWeightedAverage); // current longitude
                 dist *= 1000;    // in meter

                // Removing uncertainty
                dist -= ant.ErrorCoef * Math.Pow( ( _averageDop + gpsp.Quality ) / 2, ant.ErrorExponent ) * ant.Precison;
                // Subtracts ErrorCoef × ((mean DOP + previous Quality) / 2)^ErrorExponent ×
                // Precison. For example, with coef 1, exponent 1, Precison 5 and DOPs 2 and 4, 15
                // is removed. The result is then raised to at least MaxMinDist.
                if (dist < ant.MaxMinDist)
                    dist = ant.MaxMinDist;

                // Speed
                DateTime dateTimePrevSat;
                if (nmea)
                {
                    // The time of the last entry in the batch is paired with the previous
                    // position's DateTimeSat to give the elapsed time dt.
                    GpsIDPosition data = (GpsIDPosition)_alSource[iCount-1];
                    dateTimePrevSat = data.Time;
                }
                else
                {
                    GPSData data = (GPSData)_alSource[iCount-1];
                    dateTimePrevSat = new System.DateTime(data.Position.SatDate.Year, data.Position.SatDate.Month, data.Position.SatDate.Day,
                                                     data.Position.SatTime.Hour, data.Position.SatTime.Minute, data.Position.SatTime.Second);
                }

                // Previous speed minus the current average, so the value is positive when the
                // vehicle slows down.
                speedDelta = gpsp.Speed - _speedWeightedAverage;
                TimeSpan dtOffset = dateTimePrevSat - gpsp.DateTimeSat;     // Seconds
                dt = dtOffset.TotalSeconds;
                // A zero dt becomes 1 so the divisions below stay finite; a negative dt is left as
                // it is.
                if (dt == 0)    // Case missing timestamp due to degraded GPS
                    dt = 1;

                // Uncertainty
                speedError = ant.ErrorCoef * Math.Pow(_averageDop, ant.ErrorExponent) * ant.Precison / dt * 3.6;
                // Speed uncertainty is the same error term over dt, scaled by 3.6. For example,
                // coef 1, exponent 1, Precison 5, mean DOP 2 and dt 2 give 1×2×5/2×3.6 = 18, which
                // is then capped at MaxVelocityError.
                if (speedError > ant.MaxVelocityError)
                   speedError = ant.MaxVelocityError;

                // currSpeed can drop below zero when the error exceeds the average speed.
                currSpeed = _speedWeightedAverage - speedError;
                // Divides by 3.6 to turn km/h into m/s, then by dt. For example, a 36 km/h drop
                // over 2 s gives 10/2 = 5 m/s².
                acceleration = Math.Abs(speedDelta / 3.6 / dt);  // m/s2

                // Can not make sure the real speed to 0, because we need to know if the car goes in a tunnel a short moment...
                bool laststill = false;
                // All four checks test the same previous position's InitialSpeed, so laststill
                // ends up true when that speed is at most 15 and any of slots Length-2 to Length-5
                // is filled.
                if (_arPositions[_arPositions.Length - 2] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                    laststill = true;
                if (_arPositions[_arPositions.Length - 3] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                    laststill = true;
                if (_arPositions[_arPositions.Length - 4] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                    laststill = true;
                if(_arPositions[_arPositions.Length - 5] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                    laststill = true;
                
                // The branches are tried in order: a standstill wins first, the position blend
                // happens only in the second branch, and the third only zeros the speed.
                if (laststill || (gpsp.InitialSpeed <= 15 && _speedWeightedAverage  <= 15))
                {
                    // Only the speed is zeroed here; the position, distance and acceleration are
                    // still returned unchanged.
                    speed   = 0;
                }
                // Cas des erreurs de mouvement sur un arrêt
                else if (dist < 0 && currSpeed < ant.MinVelocityNocorrection)
                {
                    if (dist < 0 || currSpeed <= 0 || acceleration > ant.MaxAcceleration)
                    {
                        speed = 0;
                    }

                    // Use the more acurate one
                    _latitudeWeightedAverage = ((1 / (gpsp.Quality * gpsp.Quality)) * gpsp.Point.Latitude + (1 / (_averageDop * _averageDop)) * _latitudeWeightedAverage) / ((1 / (gpsp.Quality * gpsp.Quality)) + (1 / (_averageDop * _averageDop)));
                    // Like latitude, longitude becomes a mix of the previous point and the new
                    // average, weighted by 1/Quality² and 1/DOP². For example, previous Quality 1
                    // and DOP 2 give weights 1 and 0.25, placing the result 80% of the way toward
                    // the previous point.
                    _longitudeWeightedAverage = ((1 / (gpsp.Quality * gpsp.Quality)) * gpsp.Point.Longitude + (1 / (_averageDop * _averageDop)) * _longitudeWeightedAverage) / ((1 / (gpsp.Quality * gpsp.Quality)) + (1 / (_averageDop * _averageDop)));

                    // The reported DOP takes the better of the two values, because the blended
                    // point leans on the previous one.
                    if (_averageDop > gpsp.Quality)
                        _averageDop = gpsp.Quality;
                }
                // Cas des accélérations très fortes, des précisions faibles,
                // des vitesses faibles ou des mouvements brutaux (positifs ou négatifs)
                else if (acceleration > ant.MaxAcceleration || currSpeed == 0 || _speedWeightedAverage < 5 || dist > 1000)
                {
                    // The speed is zeroed on acceleration above MaxAcceleration, a currSpeed of
                    // exactly 0, an average speed under 5 km/h, or a distance above 1000 in the
                    // scaled unit.
                    speed = 0;
                }
            }

            // The coordinates may be the blended ones from the second filter branch.
            ptLocation = new GPSPoint(_latitudeWeightedAverage, _longitudeWeightedAverage );

            // -1 sits in the slot that GetBestPosition fills with the chosen entry's index, since
            // this result comes from the whole batch. The weighted speed is passed both as the
            // unfiltered speed and again further on.
            return new GPSPosition( 0, timestamp, ptLocation,
                                           speed,
                                           System.Convert.ToDouble(_speedWeightedAverage),
                                           _altitudeWeightedAverage,
                                           _averageDop,
                                           System.Convert.ToDouble(_headingWeightedAverage),
                                           _alSource, -1, _speedWeightedAverage,
                                           dist, currSpeed, _satNumberWeightedAverage, acceleration, speedDelta );
        }

        /// <summary>
        /// Picks the single valid entry with the lowest HDOP instead of averaging, then applies the
        /// same comparison with the previous position as Calc. It returns null when no entry
        /// qualifies.
        /// </summary>
        public GPSPosition GetBestPosition()
        {
            GPSPosition gps = null;
            int iCount = _alSource.Count;
            // detect if nmea or dll
            bool nmea = false;
            if (_alSource[0].GetType() == typeof(GpsIDPosition))
                nmea = true;

            int bestPositionIndex = -1;
            // Starting at 50, the value an invalid HDOP maps to, means a candidate needs an HDOP
            // below 50, or exactly 50 with a timestamp later than the current best.
            double bestHdop = 50;
            DateTime bestTS = DateTime.MinValue;

            bool bestPosFound = false;
            decimal hdop;
            int satNumber = 0;

            double latitude = 0;
            double longitude = 0;
            decimal speed = new decimal(0);                // Speed
            decimal altitude = new decimal(0);
            decimal heading = new decimal(0);

            // Compute camcell responses. Choose the first one depending on the precision and the time
            for (int i = 0; i < iCount; i++)
            {
                hdop = new decimal(0);
                System.DateTime ts = DateTime.MinValue;
                bool validData = false;
                GpsIDPosition gpsIDData = null;
                GPSData data = null;

                if (nmea)
                {
                    gpsIDData = (GpsIDPosition)_alSource[i];
                    // Entries that are not IsValid are skipped entirely and can never be chosen.
                    if (gpsIDData.IsValid)
                    {
                        validData = true;

                        if (gpsIDData.HorizontalDilutionOfPrecisionValid)
                            hdop = Convert.ToDecimal(Math.Round(gpsIDData.HorizontalDilutionOfPrecision, 2));
                        else
                            hdop = new decimal(50);

                        ts = gpsIDData.Time;
                    }
                }
                else
                {
                    data = (GPSData)_alSource[i];
                    if (data.IsValid)
                    {
                        validData = true;
                        hdop = data.HDop;
                        // A zero HDOP is treated as missing and becomes 50, so it cannot win by
                        // looking perfect.
                        if (hdop == 0)
                            hdop = new decimal(50);

                        ts = new System.DateTime(data.Position.SatDate.Year, data.Position.SatDate.Month, data.Position.SatDate.Day,
                                                     data.Position.SatTime.Hour, data.Position.SatTime.Minute, data.Position.SatTime.Second);
                    }
                }

                if( validData )
                {
                    double currDop = Convert.ToDouble(hdop);
                    // Ties go to the later fix. For example, HDOP 1.2 at 10:00:01 and 1.2 at
                    // 10:00:03 pick the second, while 0.9 at any time beats both.
                    if( currDop < bestHdop || ( currDop == bestHdop && DateTime.Compare( ts, bestTS ) > 0 ) ) // Résultats négatifs possibles
                    {
                        bestPosFound = true;
                        bestPositionIndex = i;
                        bestHdop = currDop;
                        bestTS = ts;

#region GetDatas

                        // default values
                        if (nmea)
                        {
                            // Attributes are copied only when an entry becomes the new best, so
                            // after the loop they describe the chosen entry.
                            if (gpsIDData.SatelliteCountValid)
                                satNumber = gpsIDData.SatelliteCount;

                            latitude = gpsIDData.Latitude;
                            longitude = gpsIDData.Longitude;

                            if (gpsIDData.SpeedValid)
                                speed = Convert.ToDecimal(Math.Round(gpsIDData.Speed * _knotToKphCoef, 2));

                            if (gpsIDData.SeaLevelAltitudeValid)
                                altitude = Convert.ToDecimal(Math.Round(gpsIDData.SeaLevelAltitude,2));

                            if (gpsIDData.HeadingValid)
                                heading = Convert.ToDecimal(Math.Round(gpsIDData.Heading,2));
                        }
                        else
                        {
                            if (data.Satellites != null)
                            {
                                // The count is reset before counting so that a previous best's
                                // satellites are not added in.
                                satNumber = 0;
                                for (int j = 0; j < 30; j++)
                                {
                                    if (data.Satellites[j].Active)
                                    {
                                        satNumber++;
                                    }
                                }
                            }

                            latitude = (double)data.Position.Latitude_Decimal;
                            longitude = (double)data.Position.Longitude_Decimal;
                            speed = data.Movement.SpeedKph;
                            altitude = data.Position.Altitude;
                            heading = data.Movement.Track;
                        }
#endregion GetDatas
                    }
                }// Si donnée valide
            }// Fin première boucle

            if (bestPosFound)
            {
#region Filtering

                double dist = 0;
                // The filtered speed starts at the chosen entry's raw speed, and the branches
                // below may set it to 0.
                double filteredSpeed = System.Convert.ToDouble(speed);
                double currSpeed = 0;
                double speedError = 0, speedDeltaKmh = 0, acceleration = 0, deltaTSec = 0;

                // Uses the same previous-position test and pointer wrap as Calc, including the
                // write to _pointer.
                if (_pointer > 1 || _arPositions[_arPositions.Length - 1] != null) // Premier point déjà calculé
                {
                    if(_pointer == 0)
                        _pointer = _arPositions.Length;
                    GPSPosition gpsp = (GPSPosition)_arPositions[_pointer - 1];
                    Antenna ant = (Antenna)_gpsM.XMLAntennas[_gpsM.XMLAntennaConnectedDeviceIndex];

                    // Movement based on the previous Latitude and the current one
                    dist = DistanceBetweenLocations.Calc(gpsp.Point.Latitude, gpsp.Point.Longitude, latitude, longitude);
                    dist *= 1000; // en m

                    // Removing uncertainty
                    dist -= ant.ErrorCoef * Math.Pow( ( bestHdop + gpsp.Quality ) / 2, ant.ErrorExponent ) * ant.Precison;
                    // Same distance correction as Calc, but using the chosen entry's HDOP in place
                    // of a batch mean.
                    if (dist < ant.MaxMinDist)
                        dist = ant.MaxMinDist;

                    // Speed
                    DateTime dateTimePrevSat;
                    if (nmea)
                    {
                        GpsIDPosition gpsid = (GpsIDPosition)_alSource[iCount - 1];
                        dateTimePrevSat = gpsid.Time;
                    }
                    else
                    {
                        GPSData data = (GPSData)_alSource[iCount - 1];
                        dateTimePrevSat = new System.DateTime(data.Position.SatDate.Year, data.Position.SatDate.Month, data.Position.SatDate.Day,
                                                         data.Position.SatTime.Hour, data.Position.SatTime.Minute, data.Position.SatTime.Second);
                    }
                    // The speed difference uses the chosen entry's raw speed, not a weighted
                    // average.
                    speedDeltaKmh   = gpsp.Speed - System.Convert.ToDouble(speed);
                     TimeSpan dtOffset = dateTimePrevSat - gpsp.DateTimeSat;         // Seconds
                     deltaTSec         = dtOffset.TotalSeconds;
                     if( deltaTSec == 0 )        // Case missing timestamp due to degraded GPS
                           deltaTSec = 1;

                        // Uncertainty
                    speedError = ant.ErrorCoef * Math.Pow( bestHdop, ant.ErrorExponent ) * ant.Precison / deltaTSec * 3.6;
                    // Same speed-uncertainty formula as Calc, with bestHdop in place of the mean
                    // DOP.
                    if (speedError > ant.MaxVelocityError)
                        speedError = ant.MaxVelocityError;

                    currSpeed = System.Convert.ToDouble(speed) - speedError;

                    acceleration = Math.Abs( speedDeltaKmh / 3.6 / deltaTSec );  // m/s2

                    // Can not make sure the real speed to 0, because we need to know if the car goes in a tunnel a short moment...
                    bool laststill = false;
                    if (_arPositions[_arPositions.Length - 2] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                        laststill = true;
                    if (_arPositions[_arPositions.Length - 3] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                        laststill = true;
                    if (_arPositions[_arPositions.Length - 4] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                        laststill = true;
                    if (_arPositions[_arPositions.Length - 5] != null && _arPositions[_pointer - 1].InitialSpeed <= 15)
                        laststill = true;

                    // The standstill test compares the raw decimal speed against 15 km/h.
                    if (laststill || (gpsp.InitialSpeed <= 15 && speed <= new decimal(15)))
                    {
                            filteredSpeed = 0;
                    }
                    // Cas des erreurs de mouvement sur un arrêt
                    else if (dist < 0 && currSpeed < ant.MinVelocityNocorrection)
                    {
                        if (dist < 0 || currSpeed <= 0 || acceleration > ant.MaxAcceleration)
                        {
                            filteredSpeed = 0;
                        }

                        // Use the more acurate one
                        latitude  = ((1 / (gpsp.Quality * gpsp.Quality)) * gpsp.Point.Latitude  + (1 / (bestHdop * bestHdop)) * latitude) / ((1 / (gpsp.Quality * gpsp.Quality)) + (1 / (bestHdop * bestHdop)));
                        // The blend weights use bestHdop, and bestHdop is then lowered to the
                        // previous quality if that is better.
                        longitude = ((1 / (gpsp.Quality * gpsp.Quality)) * gpsp.Point.Longitude + (1 / (bestHdop * bestHdop)) * longitude) / ((1 / (gpsp.Quality * gpsp.Quality)) + (1 / (bestHdop * bestHdop)));

                        if (bestHdop > gpsp.Quality)
                            bestHdop = gpsp.Quality;
                    }
                    // Cas des accélérations très fortes, des précisions faibles,
                    // des vitesses faibles ou des mouvements brutaux (positifs ou négatifs)
                    else if (acceleration > ant.MaxAcceleration || currSpeed == 0 || speed < new decimal(5) || dist > 1000 )
                        {
                            // This is reached through the third condition set, which here tests
                            // the raw speed against 5 km/h.
                            filteredSpeed = 0;
                        }
                }// Premier point déjà calculé
#endregion Filtering

#region Calcul final des attributs de GPSPosition

                GPSPoint ptLocation = new GPSPoint(latitude, longitude);

                // bestTS is used as received, without the year range check that Calc applies. The
                // chosen entry's index is passed where Calc passes -1.
                gps = new GPSPosition( 0, bestTS, ptLocation, filteredSpeed,
                System.Convert.ToDouble(speed), System.Convert.ToDouble(altitude),
                bestHdop,
                System.Convert.ToDouble(heading),
                _alSource, bestPositionIndex, System.Convert.ToDouble(speed),
                dist, System.Convert.ToDouble(currSpeed), System.Convert.ToDouble(satNumber), acceleration, speedDeltaKmh );
#endregion Calcul final des attributs de GPSPosition
            } // if valid data

           // Returns null when no valid entry beat the starting HDOP of 50, so callers must handle
           // null.
           return gps;
        }
    }
}
