/*
 * Lists the scopes a synchronised parameter can belong to.
 */
namespace CompactUtilities.SynchronizedParameters
{
    public enum ParameterType
    {
        PROJECT,
        DEVICE,
        DEVICE_OR_PROJECT,
        LONG_PARAMETER
    }
}
