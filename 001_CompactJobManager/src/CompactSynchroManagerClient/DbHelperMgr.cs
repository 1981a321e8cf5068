/*
 * Wraps a DBHelperBase and forwards transaction and query calls to it. It adds helpers that read
 * and rewrite reference ids inside a transaction command supplied by the caller. A caller gets a
 * command from GetTransactCommand, passes it to the query and update methods, then ends it with
 * Commit or Rollback. A projectId of -1 means no project parameter is bound; any other value is
 * appended as the last parameter.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using CompactDatabaseManager;

namespace CompactSynchroManagerClient
{
    public class DbHelperMgr
    {
        /// <summary>
        /// Every method delegates to this helper, which is set only by the constructor.
        /// </summary>
        private DBHelperBase _db = null;

        public DbHelperMgr(DBHelperBase db) {
            _db = db;
        }

        public DbCommand GetTransactCommand()
        {
            return _db.GetTransactCommand();
        }
        public void Commit(DbCommand cmd)
        {
            _db.Commit(cmd);
        }
        public void Rollback(DbCommand cmd)
        {
            _db.Rollback(cmd);
        }

        public int ExecuteTransactNonQuery(string query, ArrayList parameters, DbCommand cmd)
        {
            return _db.ExecuteTransactNonQuery(query, parameters, cmd);
        }
        public int ExecuteTransactNonQuery(string query, DbCommand cmd)
        {
            return _db.ExecuteTransactNonQuery(query, cmd);          
        }

        public Object ExecuteScalar(string query, ArrayList parameters)
        {
            return _db.ExecuteScalar(query, parameters);
        }

        /// <summary>
        /// Runs the query within the transaction and collects the serverId column of every row as
        /// an int, so the query must return a column named serverId.
        /// </summary>
        public ArrayList GetReferencedServerIdToUpdate(string query, int projectId, DbCommand cmd)
        {
            ArrayList list = new ArrayList();
            DataTable dt;
            if (projectId != -1)
            {
                ArrayList parameters = DBTools.GetParameterList(projectId);
                dt = _db.ExecuteTransactQuery(query, parameters, cmd);
            }
            else
            {
                dt = _db.ExecuteTransactQuery(query, cmd);
            }

            foreach (DataRow row in dt.Rows)
            {
                list.Add(Convert.ToInt32(row["serverId"]));
            }       

            return list;
        }

        /// <summary>
        /// Stays -1 when the scalar call returns null; otherwise the first value is converted to an
        /// int.
        /// </summary>
        public int GetReferenceMobileIdOnServerId(string query, int serverId, int projectId, DbCommand cmd)
        {
            int referenceMobileId = -1;

            ArrayList parameters;
            if (projectId != -1)
            {
                parameters = DBTools.GetParameterList(serverId, projectId);
            }
            else
            {
                parameters = DBTools.GetParameterList(serverId);
            }
     
            object scal = _db.ExecuteTransactScalar(query, parameters, cmd);
            if (scal != null)
            {
                referenceMobileId = Convert.ToInt32(scal);
            }
            return referenceMobileId;
        }

        /// <summary>
        /// Parameters are bound as mobile id, then server id, then project id, so the update
        /// query's placeholders must follow that order.
        /// </summary>
        public void UpdateReferenceMobileId(string updateQuery, int referenceMobileId, int referencedServerIdToUpdate, int projectId, DbCommand cmd)
        {
            ArrayList parameters;
            if (projectId != -1)
            {
                parameters = DBTools.GetParameterList(referenceMobileId, referencedServerIdToUpdate, projectId);
            }
            else
            {
                parameters = DBTools.GetParameterList(referenceMobileId, referencedServerIdToUpdate);
            }

            ExecuteTransactNonQuery(updateQuery, parameters, cmd);
        }
    }
}
