using CompactGPSManager;
// Pour sérialiser les structures en XML
using System.Xml.Serialization;
using CompactLogManager;

namespace CompactPositionManager
{
    /// <summary>
    /// Callback déclenché lorsqu'on détecte que le GPS est présent
    /// </summary>
    public delegate void OnGPSConnectedEventHandler();
    /// <summary>
    /// Callback déclenché lorsqu'on reçoit une nouvelle position valide
    /// </summary>
    /// <param name="p"></param>
    public delegate void OnNewGPSPositionEventHandler(GPSPosition p);
    /// <summary>
    /// Callback déclenché lorsqu'on a perdu le signal GPS
    /// </summary>
    public delegate void OnGPSLostEventHandler();
    /// <summary>
    /// Callback déclenché lorsqu'on détecte que le driver intermédiaire a été redémarré
    /// </summary>
    public delegate void OnGpsIntermediateDriverRestartedEventHandler();
    /// <summary>
    /// Callback déclenché lorsqu'on reçoit une nouvelle information du GPS
    /// </summary>
    public delegate void OnGPSDataReceivedEventHandler(string data);
    /// <summary>
    /// Callback déclenché lorsqu'on a identifié un changement de status
    /// </summary>
    /// <param name="p">le statut identifié</param>
    public delegate void OnStateChangedEventHandler(PositionMgr.PositionState p);
    /// <summary>
    /// Liste des états possibles pour le GPS
    /// </summary>
    public enum PositionState { UNKNOWN, DRIVING, STOPPED };

}
