/*
 * Lists toolbar icon identifiers, covering navigation, editing, status, and GPS or GPRS connection
 * states.
 */
namespace CompactUtilities
{
    public enum ToolbarIcons
    {
        Back,
        Forward,
        List,
        Bubbles,
        Keyboard,
        Bubble,
        Delete,
        Globe,
        Gps_connected,
        Gps_disconnected,
        Gps_moving,
        Gprs_connected,
        Gprs_disconnected,
        Info,
        Ok,
        Refresh,
        Sign,
        Stop,
        Trash,
        Clock,
        Diafragm,
        WaitSign,
        Cancel, Previous, Hours, Instruction, pbLeft, pbList, pbNew,
        /// <summary>
        /// The LED entries cover GPS and GPRS states again, as values distinct from the Gps_ and
        /// Gprs_ icons.
        /// </summary>
        LEDGpsConnection, LEDGpsAcquiring, LEDGpsDisconnected, LEDGprsConnection, LEDGprsDisconnected
    }
}
