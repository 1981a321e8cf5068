using System;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// A coordinate split into sign, degrees, minutes and seconds.
    /// </summary>
    public class DegreesMinutesSeconds
    {
        #region Member Variables

        private bool isPositive;
        private uint degrees;
        private uint minutes;
        private double seconds;

        #endregion

        #region Accessor

        public bool IsPositive
        {
            get { return isPositive; }
        }

        public uint Degrees
        {
            get { return degrees; }
        }

        public uint Minutes
        {
            get { return minutes; }
        }

        public double Seconds
        {
            get { return seconds; }
        }

        #endregion


        #region Constructor

        public DegreesMinutesSeconds(double decimalDegrees)
        {
            // Zero counts as not positive, so 0.0 converts back to -0.0.
            isPositive = decimalDegrees > 0;

            //Extract the number of whole degrees
            degrees = (uint)Math.Abs(decimalDegrees);

            //Multipy the decimal part by 60 to get minutes 
            //and keep the whole number portion
            double minutesDouble = (Math.Abs(decimalDegrees) - Math.Abs(degrees)) * 60;
            // Truncated toward zero; e.g. 48.8584 gives 48 degrees, minutesDouble 51.504, minutes
            // 51, seconds about 30.24.
            minutes = (uint)minutesDouble;

            //Multiply decimal part by 60 to get seconds.
            seconds = (minutesDouble - minutes) * 60;
        }

        /// <summary>
        /// The values are stored as given; minutes and seconds are not checked to be below 60.
        /// </summary>
        public DegreesMinutesSeconds(bool isPositive, uint degrees, uint minutes, double seconds)
        {
            this.isPositive = isPositive;
            this.degrees = degrees;
            this.minutes = minutes;
            this.seconds = seconds;
        }

        #endregion


        #region Methods

        public double ToDecimalDegrees()
        {
            //Calulate the decimal value of minutes and seconds and
            //add that to the whole degrees value.
            double decimalDegrees = degrees + (minutes / 60.0) + seconds / 3600.0;

            //Make the value negative if the direction is west or south.
            decimalDegrees = (isPositive) ? decimalDegrees : decimalDegrees * -1;

            return decimalDegrees;

        }

        public override string ToString()
        {
            // The sign is left out, so north and south values print the same.
            return degrees + "d " + minutes + "' " + seconds + "\"";
        }

        #endregion
    }
}
