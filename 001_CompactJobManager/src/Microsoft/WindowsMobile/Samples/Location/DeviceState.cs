using System;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// Delegate used to handle DeviceStateChanged events.
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="args">The event arguments</param>
    public delegate void DeviceStateChangedEventHandler(object sender, DeviceStateChangedEventArgs args);
}
