using CompactGPSManager;
using Microsoft.WindowsMobile.Samples.Location;
using Xunit;

namespace MobileApp.Tests
{
    public class GpsTests
    {
        [Fact]
        public void DistanceBetweenTwoPositionsIsTheGreatCircleDistance()
        {
            // One degree of latitude on the 6376.5 km sphere.
            Assert.Equal(111.29, DistanceBetweenLocations.Calc(45.0, 6.0, 46.0, 6.0), 2);
            // Degrees and decimal minutes, south and west signs: N 45 30 E 6 0 to S 45 30 E 6 0 is 91 degrees.
            Assert.Equal(111.29 * 91, DistanceBetweenLocations.Calc("N", 45, 30, "E", 6, 0, "s", 45, 30, "e", 6, 0), 0);
        }

        [Fact]
        public void DegreesMinutesSecondsRoundTripsKeepingTheSign()
        {
            DegreesMinutesSeconds dms = new DegreesMinutesSeconds(-48.8584);
            Assert.False(dms.IsPositive);
            Assert.Equal(48u, dms.Degrees);
            Assert.Equal(51u, dms.Minutes);
            Assert.Equal(30.24, dms.Seconds, 6);
            Assert.Equal(-48.8584, dms.ToDecimalDegrees(), 9);
        }
    }
}
