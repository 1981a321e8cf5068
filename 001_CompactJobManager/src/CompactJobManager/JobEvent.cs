/*
 * Describes one recorded job event as a set of readonly fields, plus a mapping from the
 * EventCategory enum to text. The constructor fills every field once, and no field can change
 * afterwards. Category is a plain string, so an enum value has to go through EventCategoryToString
 * to get the matching text.
 */
using System;


namespace CompactJobManager
{
    public class JobEvent
    {
        //
        // Nested Declarations
        //

        public enum EventCategory
        {
            /// <summary>
            /// NONE has no text mapping, and EventCategoryToString throws for it.
            /// </summary>
            NONE,
            PLANNING_RECEIVED,
            LOGIN,
            START_DRIVING,
            START_WAITING,
            START_ACTIVITY,
            SUSPENDED,
        };


        //
        // Public Members
        //

        public readonly int        Id;
        /// <summary>
        /// Kept as text rather than as EventCategory, so the strings produced by
        /// EventCategoryToString fit here.
        /// </summary>
        public readonly string     Category;
        public readonly int        JobId;
        public readonly int        ProjectId;
        public readonly int        DeviceId;
        public readonly int        DriverId;
        public readonly int        VehicleId;
        public readonly int        TrailerId;
        public readonly string     PlanningId;
        public readonly DateTime   Date;


        //
        // Public methods
        //

        public static string EventCategoryToString(JobEvent.EventCategory eventType)
        {
            string value = string.Empty;

            // Each handled member returns exactly its own name, so START_DRIVING gives
            // "START_DRIVING". NONE, or any int cast to the enum outside the listed members, falls
            // to default and throws ApplicationException instead of returning the empty string.
            switch (eventType)
            {
                case EventCategory.PLANNING_RECEIVED:
                    value = "PLANNING_RECEIVED";
                    break;
                case EventCategory.LOGIN:
                    value = "LOGIN";
                    break;
                case EventCategory.START_DRIVING:
                    value = "START_DRIVING";
                    break;
                case EventCategory.START_WAITING:
                    value = "START_WAITING";
                    break;
                case EventCategory.START_ACTIVITY:
                    value = "START_ACTIVITY";
                    break;
                case EventCategory.SUSPENDED:
                    value = "SUSPENDED";
                    break;
                default:
                    throw new ApplicationException("EventCategoryToString() ERROR : provided EventCategory '" + eventType.ToString() + "' is not yet managed.");
            }

            return value;
        }


        /// <summary>
        /// Sets each readonly field exactly once, and deviceProjectId lands in ProjectId.
        /// </summary>
        public JobEvent(int jeId, string jobEventCategory, int jobId, int deviceProjectId, int deviceId,
            int driverId, int vehicleId, int trailerId, string planningId, DateTime date)
        {
            Id        = jeId;
            Category  = jobEventCategory;
            JobId     = jobId;
            ProjectId = deviceProjectId;
            DeviceId  = deviceId;
            DriverId  = driverId;
            VehicleId = vehicleId;
            TrailerId = trailerId;
            PlanningId = planningId;
            Date      = date;
        }
    }
}
