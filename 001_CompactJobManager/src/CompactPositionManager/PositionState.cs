using CompactGPSManager;
// Pour sérialiser les structures en XML
using System.Xml.Serialization;
using CompactLogManager;

namespace CompactPositionManager
{
    /// <summary>
    /// Callback déclenché lorsqu'on reçoit une nouvelle information du GPS
    /// </summary>
    public delegate void OnGPSDataReceivedEventHandler(string data);
    /// <summary>
    /// Liste des états possibles pour le GPS
    /// </summary>
    public enum PositionState { UNKNOWN, DRIVING, STOPPED, Paused, Obtained, Requested, NEVER_CONNECTED, CONNECTED_BUT_COORD_NOT_UPDATED, CONNECTED_WITH_FRESH_COORD };

}
