/*
 * Declares a single method that checks the database and returns a string result.
 */
namespace CompactDatabaseManager
{
    public interface IDBHelper
    {
        string CheckDatabase();
    }
}
