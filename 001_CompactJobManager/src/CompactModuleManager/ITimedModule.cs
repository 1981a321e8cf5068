/*
 * Declares one method that receives elapsed and time values, both passed as strings.
 */
namespace CompactModuleManager
{
    public interface ITimedModule 
    {
        void SetTime(string elapsed, string time);
    }
}
