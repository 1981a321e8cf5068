/*
 * Abstracts any source that can return its last known GPSPosition.
 */
using CompactGPSManager;

namespace CompactPositionManager
{
    public interface IGpsEngine
    {
        GPSPosition GetLastPosition();
    }
}
