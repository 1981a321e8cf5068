namespace CompactGPSManager
{
    /// <summary>
    /// Error model of a GPS receiver, used by GPSCalc to filter positions. The position error in
    /// metres is ErrorCoef * dop ^ ErrorExponent * Precison; distances are in metres, speeds in
    /// km/h and the acceleration in m/s².
    /// </summary>
    public class Antenna
    {
        private double _errorCoef;
        private double _errorExponent;
        private double _precison;
        private double _maxMinDist;
        private double _maxVelocityError;
        private double _minVelocityNocorrection;
        private double _maxAcceleration;

        public Antenna(double errorCoef, double errorExponent, double precison, double maxMinDist, double maxVelocityError, double minVelocityNocorrection, double maxAcceleration)
        {
            _errorCoef = errorCoef;
            _errorExponent = errorExponent;
            _precison = precison;
            _maxMinDist = maxMinDist;
            _maxVelocityError = maxVelocityError;
            _minVelocityNocorrection = minVelocityNocorrection;
            _maxAcceleration = maxAcceleration;
        }

        public double ErrorCoef { get { return _errorCoef; } }
        public double ErrorExponent { get { return _errorExponent; } }
        /// <summary>
        /// Metres of error per unit of dilution of precision.
        /// </summary>
        public double Precison { get { return _precison; } }
        /// <summary>
        /// Lowest value kept for a corrected distance; below 0 it lets GPSCalc see a jump smaller
        /// than the error.
        /// </summary>
        public double MaxMinDist { get { return _maxMinDist; } }
        public double MaxVelocityError { get { return _maxVelocityError; } }
        public double MinVelocityNocorrection { get { return _minVelocityNocorrection; } }
        public double MaxAcceleration { get { return _maxAcceleration; } }
    }
}
