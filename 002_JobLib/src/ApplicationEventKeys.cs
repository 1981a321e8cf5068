/*
 * Collects the key strings that name application events, with start and end keys paired for bad
 * state and for traffic jam.
 */
namespace JobLib
{
    public class ApplicationEventKeys
    {
        /// <summary>
        /// Being const, these values are compiled into the code that uses them, so changing one
        /// means rebuilding those callers.
        /// </summary>
        public const string _BAD_STATE = "BadState";
        public const string _END_BAD_STATE = "EndBadState";
        public const string _TRAFFIC_JAM = "TrafficJam";
        public const string _END_TRAFFIC_JAM = "EndTrafficJam";
        public const string _PLANNING_WRONG_ORDER = "PLANNING_WRONG_ORDER";
        public const string _MANUAL_CHASSIS_INPUT = "MANUAL_CHASSIS_INPUT";

        public ApplicationEventKeys() { }
    }
}
