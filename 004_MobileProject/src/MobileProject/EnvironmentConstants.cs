/*
 * Holds one compile-time constant: the activity label text.
 */
namespace MobileProject
{
    class EnvironmentConstants
    {
        public const string _ACTIVITY_LABEL = "Driver App";
    }
}
