/*
 * Declares state recovery from an object and storing a value under a string key.
 */
namespace CompactPersistenceManager
{
    public interface IPersistable
    {
        bool RecoverState(object obj);
        void SetPersistedValue(object value, string key);
    }
}
