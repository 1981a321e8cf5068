/*
 * Declares conversion to and from an object array, plus a Clone method.
 */
namespace CompactPersistenceManager
{
    public interface IPersistentObject
    {
        object[] ToObjectTable();
        object ObjectTableToObject(object[] objectTable);
        object Clone();
    }
}
