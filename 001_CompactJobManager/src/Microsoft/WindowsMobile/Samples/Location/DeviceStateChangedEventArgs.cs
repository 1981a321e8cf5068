using System;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// Class containing the EventArgs denoting when Device State changes
    /// </summary>
    public class DeviceStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event arguments carrying the GPS device state at the time of the change.
        /// </summary>
        private GpsDeviceState deviceState;

        /// <summary>
        /// Constructor for DeviceStateChangedEventArgs
        /// </summary>
        /// <param name="deviceState">GpsDevice state that is returned as a member of DeviceStateArgs</param>
        public DeviceStateChangedEventArgs(GpsDeviceState deviceState)
        {
            this.deviceState = deviceState;
        }

        /// <summary>
        /// Property That returns GpsDeviceState object
        /// </summary>
        public GpsDeviceState DeviceState
        {
            get { return deviceState; }
        }     
    }
}
