/*
 * Wraps a GpsServiceState value for the receiver; it is fixed at construction and only read
 * through DeviceState afterwards.
 */
namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// State of the GPS receiver.
    /// </summary>
    public class GpsDeviceState
    {
        private GpsServiceState deviceState;

        public GpsDeviceState(GpsServiceState deviceState)
        {
            this.deviceState = deviceState;
        }

        public GpsServiceState DeviceState
        {
            get { return deviceState; }
        }
    }
}
