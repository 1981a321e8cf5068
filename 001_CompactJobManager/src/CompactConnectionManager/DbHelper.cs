/*
 * Reads and removes data messages kept in two persistence tables: persisted_value holds each
 * message body under a pv_id, and persisted_array_item_index places each pv_id at a paii_index
 * within a list identified by paii_id. Every query runs through the wrapped
 * CompactPersistenceManager.DbHelper. The read methods turn any failure into a
 * DBHelperBase.DbException whose text starts with the method name. Deletion works in three steps:
 * the caller gets a command from GetTransactCommand, runs DeletePersistedItem on it, then passes
 * that same command to Commit or Rollback. DeletePersistedItem catches nothing, so its errors
 * reach the caller that owns the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CompactDatabaseManager;
using System.Data;
using System.Data.Common;
using System.Collections;
using CompactLogManager;
using CompactUtilities;

using CompactPersistenceManager;

/// <summary>
/// 
/// CompactConnectionManager
/// 
/// A Manager that handles receiving data messages in a queue
/// and pass then one by one to the UI using a delegate in a ReceiveMgr thread.
/// </summary>
namespace CompactConnectionManager
{
    /// <summary>
    /// CONNECTION DATABASE HANDLING
    /// <para>Contains oll specific methods to handle the database for the receiving part in the Compact Framework</para>
    /// </summary>    
    internal class DbHelper
    {
        //
        // Properties
        //
        private CompactPersistenceManager.DbHelper _persistenceDb = null;
        //
        // Constructor
        //
        internal DbHelper(CompactPersistenceManager.DbHelper persistenceDb)
        {
            // Stored without a null check; every query in this class goes through this helper.
            _persistenceDb = persistenceDb;
        }

        //
        // Methods
        //

        /// <summary>
        /// Check in the database if some data messages are waiting to be treated
        /// </summary>
        /// <returns>the number of object, 0 if no message</returns>
        internal int NumberOfDataMessages()
        {
            // Stays 0 when the scalar comes back null, so "no rows" and "no result" both read as
            // no waiting message.
            int counting = 0;
            try
            {
                // Counts index rows across every list, with no filter on paii_id, so the total
                // covers all lists at once.
                string query = "SELECT count(*) FROM persisted_array_item_index";
                object result = _persistenceDb.ExecuteScalar(query);
                if (result != null)
                {
                    // Convert.ToInt32 accepts whatever numeric type the provider returns for
                    // count(*), for example a boxed long.
                    counting = Convert.ToInt32(result);
                }
            }
            catch (Exception exc)
            {
                // The original exception's full ToString text, including its stack trace, is kept
                // inside the new message so the root cause is not lost.
                DBHelperBase.DbException newExc = new DBHelperBase.DbException("NumberOfDataMessages() ERROR : " + exc.ToString());
                throw (newExc);
            }
            return counting;
        }

        /// <summary>
        /// Get Data Messages From Persisted databse table
        /// </summary>
        /// <returns>A DataTable with the Data Message definition</returns>
        internal DataTable GetDataMessages()
        {
            // A failed query throws instead, so null is returned only if ExecuteQuery itself
            // returns null.
            DataTable resultTable = null;
            try
            {
                // Returns only message bodies, ordered by paii_index alone; rows from different
                // lists that share an index come out in no set order between them.
                string query = "SELECT pv_value FROM persisted_value " +
                               "JOIN persisted_array_item_index ON pv_id = paii_elt_id " +
                               "ORDER BY paii_index";

                resultTable = _persistenceDb.ExecuteQuery(query);
            }
            catch (Exception exc)
            {
                DBHelperBase.DbException newExc = new DBHelperBase.DbException("GetDataMessages() ERROR : " + exc.ToString());
                throw (newExc);
            }
            return resultTable;
        }


        /// <summary>
        /// Returns the pv_id stored under this key, or -1 when no row matches.
        /// </summary>
        internal int GetPersistedListId(string key)
        {
            int result = -1;
            try
            {
                // The single value in this list binds to the one '?' placeholder in the query
                // below.
                ArrayList parameterList = DBTools.GetParameterList(key);
                string query = "SELECT pv_id FROM persisted_value WHERE pv_key = ?";
                object tmpResult = _persistenceDb.ExecuteScalar(query, parameterList);
                if (tmpResult != null)
                {
                    result = Convert.ToInt32(tmpResult);
                }
            }
            catch (Exception exc)
            {
                // The key is echoed in the error text so a failed lookup can be traced to its
                // list.
                DBHelperBase.DbException newExc = new DBHelperBase.DbException("GetPersistedListId('" + key + "') ERROR : " + exc.ToString());
                throw (newExc);
            }
            return result;
        }

        /// <summary>
        /// Returns the element ids of list eventArrayListId in paii_index order; a list with no
        /// items yields an empty List rather than null.
        /// </summary>
        internal List<int> GetPersistedIds(int eventArrayListId)
        {
            List<int> resultList = new List<int>();
            try
            {
                ArrayList parameterList = DBTools.GetParameterList(eventArrayListId);
                string query = "SELECT paii_elt_id FROM persisted_array_item_index WHERE paii_id = ? ORDER BY paii_index";

                DataTable dt = _persistenceDb.ExecuteQuery(query, parameterList);
                foreach (DataRow dr in dt.Rows)
                {
                    resultList.Add(Convert.ToInt32(dr["paii_elt_id"]));
                }
            }
            catch (Exception exc)
            {
                DBHelperBase.DbException newExc = new DBHelperBase.DbException("GetPersistedIds() ERROR : " + exc.ToString());
                throw (newExc);
            }
            return resultList;
        }

        /// <summary>
        /// Get Data Message Value from Persisted table
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal byte[] GetPersistedValue(int id)
        {
            // Returns null when no row has this pv_id.
            byte[] resultValue = null;
            try
            {
                ArrayList parameterList = DBTools.GetParameterList(id);
                string query = "SELECT pv_value FROM persisted_value WHERE pv_id = ?";
                object result = _persistenceDb.ExecuteScalar(query, parameterList);
                if (result != null)
                {
                    // A direct cast, so the stored pv_value must come back from the provider as a
                    // byte array.
                    resultValue = (byte[])result;
                }
            }
            catch (Exception exc)
            {
                DBHelperBase.DbException newExc = new DBHelperBase.DbException("GetDataMessageValue(" + id + ") ERROR : " + exc.ToString());
                throw (newExc);
            }
            return resultValue;
        }

        /// <summary>
        /// Removes one element and closes the gap it leaves. For a list holding indices 0,1,2,3,
        /// removing the item at index 1 deletes its value and index row, then moves indices 2 and 3
        /// down to 1 and 2. All three statements run on the caller's transaction command and take
        /// effect only on Commit.
        /// </summary>
        internal void DeletePersistedItem(int id, int index, int eventArrayListId, DbCommand cmd)
        {
            ArrayList parameterList = DBTools.GetParameterList(id);
            string query = "DELETE FROM persisted_value WHERE pv_id = ?";
            // The same parameter list serves the next delete as well, because both statements
            // filter on the same element id.
            _persistenceDb.ExecuteTransactNonQuery(query, parameterList, cmd);

            query = "DELETE FROM persisted_array_item_index WHERE paii_elt_id = ?";
            _persistenceDb.ExecuteTransactNonQuery(query, parameterList, cmd);

            // Values are in placeholder order: list id first, then the index of the removed item.
            parameterList = DBTools.GetParameterList(eventArrayListId, index);
            // Only rows of the same list that sat above the removed index shift down, which keeps
            // each list's indices consecutive from 0.
            query = "UPDATE persisted_array_item_index SET paii_index = paii_index - 1 " +
                    "WHERE paii_id = ? AND paii_index > ?";
            _persistenceDb.ExecuteTransactNonQuery(query, parameterList, cmd);

        }


        /// <summary>
        /// The returned command carries the transaction; the same object must go to
        /// DeletePersistedItem and then to exactly one of Commit or Rollback.
        /// </summary>
        internal DbCommand GetTransactCommand()
        {
            return _persistenceDb.GetTransactCommand();
        }

        internal void Commit(DbCommand cmd)
        {
            _persistenceDb.Commit(cmd);
        }

        internal void Rollback(DbCommand cmd)
        {
            _persistenceDb.Rollback(cmd);
        }

    }
}
