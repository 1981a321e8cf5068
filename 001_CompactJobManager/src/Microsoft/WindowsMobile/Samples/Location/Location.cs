using System;

namespace Microsoft.WindowsMobile.Samples.Location
{
    /// <summary>
    /// Delegate used to handle LocationChanged events.
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="args">The event arguments</param>
    public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs args);
}
