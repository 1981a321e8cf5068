/*
 * Stores serialized values and ordered lists in two tables, using the query helpers inherited from
 * DBHelperTwoCon. persisted_value holds one row per value, found by type name and key, with its
 * payload serialized by Serializer. A list is itself a persisted_value row; its pv_id becomes the
 * paii_id that groups the list's elements in persisted_array_item_index. There, paii_elt_id points
 * at each element's own persisted_value row and paii_index gives that element's position. Methods
 * taking a DbCommand run inside the caller's transaction and let exceptions propagate, while the
 * overloads without one report failures through PersistenceMgr.PersistenceError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Collections;
using CompactDatabaseManager;
using CompactPersistenceManager.Attributes;
using CompactFormatter;

namespace CompactPersistenceManager
{
	public class DbHelper : DBHelperTwoCon
	{
        #region Constructor

        public DbHelper(String connectionString, String connectorType) : base(connectionString, connectorType)
		{

		}

        /// <summary>
        /// Only the SQLite connector type gets its tables created here on construction, and only
        /// those that are missing; other connector types get no schema work from this constructor.
        /// </summary>
        public DbHelper(String connectionString, String connectorType, String dbFileName) : base(connectionString, connectorType, dbFileName)
		{
			if(ToConnectorType(connectorType) == DBConnectorType.SQLITE)
			{
				CreateTable();
			}
		}

        #endregion

        public void CreateTable()
		{
			CreatePersistedValue();
			CreatePersistedArrayItemIndex();
		}

		/// <summary>
		/// Creates the value table when absent. pv_value allows NULL because list header rows from
		/// CreatePersistedArrayList are inserted without a payload.
		/// </summary>
		public void CreatePersistedValue()
		{
			try
			{
				if(!TableExists("persisted_value"))
				{
					string query = "CREATE TABLE persisted_value(pv_id INTEGER PRIMARY KEY AUTOINCREMENT,"+
									"pv_type nvarchar(25) NOT NULL,pv_key nvarchar(50) NOT NULL,pv_value image)";
					ExecuteNonQuery(query);
				}
			}
			catch (Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - CreatePersistedValue()", ex);
			}
		}

		public void CreatePersistedArrayItemIndex()
		{
			try
			{
				if(!TableExists("persisted_array_item_index"))
				{
					// The composite key (paii_id, paii_elt_id) lets a given element row appear at
					// most once in a list. The extra index serves the joins and subqueries that
					// match paii_elt_id against pv_id.
					string query = "CREATE TABLE persisted_array_item_index(paii_id int NOT NULL,"+
									"paii_elt_id int NOT NULL,paii_index int NOT NULL,"+
									"PRIMARY KEY(paii_id,paii_elt_id))";
					ExecuteNonQuery(query);

					query = "CREATE INDEX paii_indexEltId ON persisted_array_item_index(paii_elt_id)";
					ExecuteNonQuery(query);
				}
			}
			catch (Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - CreatePersistedArrayItemIndex()", ex);
			}
		}


		/// <summary>
		/// Empties both tables through the caller's command, removing every value and every list in
		/// one transaction.
		/// </summary>
		public void ClearPersistentData(System.Data.Common.DbCommand cmd)
		{
			string query = "DELETE FROM persisted_value";
			ExecuteTransactNonQuery(query, cmd);

			query = "DELETE FROM persisted_array_item_index";
			ExecuteTransactNonQuery(query, cmd);
		}

		/// <summary>
		/// Always returns a PersistedValue carrying the type name and key. Id and Value are filled
		/// in only when a row matches; if several rows match, only the first is read.
		/// </summary>
		public PersistedValue GetPersistedValue(Type type, String key, DbCommand cmd)
		{
			PersistedValue pValue = new PersistedValue(type.Name, key);

			ArrayList paraList = DBTools.GetParameterList(key,type.Name);
			string qry = "SELECT pv_id, pv_value FROM persisted_value "
						+" WHERE pv_key = ? AND pv_type = ?";
			DataTable table = ExecuteTransactQuery(qry, paraList, cmd);
			if(table != null && table.Rows.Count > 0)
			{
				DataRow dr = table.Rows[0];
				pValue.Id = Convert.ToInt32(dr["pv_id"]);
				pValue.Value = Serializer.Deserialize(new MemoryStream((byte[])dr["pv_value"]));
			}

			return pValue;
		}

		/// <summary>
		/// Same lookup as GetPersistedValue, but the type name comes from
		/// PersistentObject.GetTypeName() instead of a Type argument.
		/// </summary>
		public PersistedValue GetPersistedObject(String key, DbCommand cmd)
		{
			string typeName = PersistentObject.GetTypeName();

			PersistedValue pValue = new PersistedValue(typeName, key);

			ArrayList paraList = DBTools.GetParameterList(key,typeName);
			string qry = "SELECT pv_id, pv_value FROM persisted_value "
						+" WHERE pv_key = ? AND pv_type = ?";
			DataTable table = ExecuteTransactQuery(qry, paraList, cmd);
			if(table != null && table.Rows.Count > 0)
			{
				DataRow dr = table.Rows[0];
				pValue.Id = Convert.ToInt32(dr["pv_id"]);
				pValue.Value = Serializer.Deserialize(new MemoryStream((byte[])dr["pv_value"]));
			}

			return pValue;
		}

		/// <summary>
		/// Overwrites only pv_value of the row identified by Id, writing Value exactly as the
		/// caller holds it.
		/// </summary>
		public void UpdatePersistedValue(PersistedValue persistedValue, DbCommand cmd)
		{
			ArrayList paraList = DBTools.GetParameterList(persistedValue.Value, persistedValue.Id);
			string qry = "UPDATE persisted_value SET pv_value = ? WHERE pv_id = ?";
			ExecuteTransactNonQuery(qry, paraList, cmd);
		}

		/// <summary>
		/// Inserts a new row from Type, Key and Value; the generated pv_id is not read back into
		/// persistedValue.
		/// </summary>
		public void AddPersistedValue(PersistedValue persistedValue, DbCommand cmd)
		{
			ArrayList paraList = DBTools.GetParameterList(persistedValue.Type,persistedValue.Key,persistedValue.Value);
			string qry = "INSERT INTO persisted_value (pv_type, pv_key, pv_value) VALUES(?,?,?)";
			ExecuteTransactNonQuery(qry, paraList, cmd);
		}

		/// <summary>
		/// Stores the serialized item as its own persisted_value row under PersistenceMgr.ItemKey,
		/// then links it into the list at indexOfNewElt. For example, with elements at positions 0,
		/// 1 and 2, inserting at 1 moves the old 1 and 2 to 2 and 3, and the new element takes
		/// position 1.
		/// </summary>
		public void InsertPersistedArrayItem(object item, int indexOfNewElt,
		                                     int eventArrayListId, DbCommand cmd)
		{
			PersistedValue persistedValue = new PersistedValue(item.GetType().Name,
			                                                   PersistenceMgr.ItemKey, 
			                                                   Serializer.Serialize(item).ToArray());

			ArrayList paraList = DBTools.GetParameterList(persistedValue.Type, persistedValue.Key,
			                                             persistedValue.Value);
			string qry = "INSERT INTO persisted_value (pv_type, pv_key, pv_value) VALUES(?,?,?)";
			ExecuteTransactNonQuery(qry, paraList, cmd);

			int pvId = -1;
			// The highest pv_id is taken to be the row just inserted through the same command.
			qry = "SELECT max(pv_id) AS pvId FROM persisted_value";
			object obj = ExecuteTransactScalar(qry, cmd);
			if(obj != null) pvId = Convert.ToInt32(obj);
			if(pvId > 0)
			{
				// Positions are shifted before the new link is inserted, so the target position is
				// free when it is written.
				paraList = DBTools.GetParameterList(eventArrayListId, indexOfNewElt);
				qry = "UPDATE persisted_array_item_index SET paii_index = paii_index + 1 "
						+" WHERE paii_id = ? AND paii_index >= ?";
				ExecuteTransactNonQuery(qry, paraList, cmd);

				paraList = DBTools.GetParameterList(eventArrayListId, pvId, indexOfNewElt);
				qry = "INSERT INTO persisted_array_item_index VALUES (?,?,?)";
				ExecuteTransactNonQuery(qry, paraList, cmd);
			}
			else
			{
				string msg = "SELECT max(pv_id) returned no result";
				throw new ApplicationException("DbHelper - InsertPersistedArrayItem() - ERROR : "+msg);
			}
		}

		/// <summary>
		/// Finds the element row at the given list position and rewrites its type name and payload
		/// in place. The index table is left unchanged, so the element keeps its position. Throws
		/// when no element sits at that position.
		/// </summary>
		public void UpdatePersistedArrayItem(object item, int indexOfElt,
		                                     int eventArrayListId, DbCommand cmd)
		{
			int pvId = -1;
			ArrayList paraList = DBTools.GetParameterList(eventArrayListId, indexOfElt);
			string qry = "SELECT paii_elt_id FROM persisted_array_item_index WHERE paii_id = ? AND paii_index = ?";
			object obj = ExecuteTransactScalar(qry, paraList, cmd);
			if(obj != null) pvId = Convert.ToInt32(obj);
			
            if(pvId > 0)
			{
				string type = item.GetType().Name;
				byte[] arrayValue = Serializer.Serialize(item).ToArray();

				paraList = DBTools.GetParameterList(type, arrayValue, pvId);
				qry = "UPDATE persisted_value SET pv_type = ?, pv_value = ? WHERE pv_id = ?";
				ExecuteTransactNonQuery(qry, paraList, cmd);
			}
			else
			{
				string msg = "SELECT (paii_elt_id) returned no result";
				throw new ApplicationException("DbHelper - UpdatePersistedArrayItem() - ERROR : "+msg);
			}
		}

		/// <summary>
		/// The value row is deleted first, while its index row still identifies it. The index row
		/// is deleted next, and then later positions are decremented to close the gap. For example,
		/// removing position 1 from 0..3 turns positions 2 and 3 into 1 and 2. One parameter list
		/// serves all three statements, since each takes the list id and the index.
		/// </summary>
		public void RemovePersistedArrayItem(int index, int eventArrayListId, DbCommand cmd)
		{
			ArrayList paraList = DBTools.GetParameterList(eventArrayListId, index);
			string qry = "DELETE FROM persisted_value WHERE pv_id IN "
					   +" (SELECT paii_elt_id FROM persisted_array_item_index "
					   +" WHERE paii_id = ? AND paii_index = ?)";
			ExecuteTransactNonQuery(qry, paraList, cmd);

			qry = "DELETE FROM persisted_array_item_index WHERE paii_id = ? AND paii_index = ?";
			ExecuteTransactNonQuery(qry, paraList, cmd);

			qry = "UPDATE persisted_array_item_index SET paii_index = paii_index - 1 "
					+" WHERE paii_id = ? AND paii_index > ?";
			ExecuteTransactNonQuery(qry, paraList, cmd);
		}

		/// <summary>
		/// Inserts a header row with no payload. Its pv_id is read back as the highest id and
		/// serves as the list id; -1 is returned when that query yields null or DBNull.
		/// </summary>
		public int CreatePersistedArrayList(String key, DbCommand cmd)
		{
			int eventArrayListId = -1;

			ArrayList paraList = DBTools.GetParameterList(EventArrayList.GetTypeName(),key);
			string qry = "INSERT INTO persisted_value (pv_type, pv_key) VALUES(?,?)";
			ExecuteTransactNonQuery(qry, paraList, cmd);

			qry = "SELECT max(pv_id) FROM persisted_value";
			object obj = ExecuteTransactScalar(qry, cmd);
			if(obj != null && obj != DBNull.Value)
				eventArrayListId = Convert.ToInt32(obj);

			return eventArrayListId;
		}

		/// <summary>
		/// Removes every element row of the list and its index rows but keeps the header row, so
		/// the list id stays usable for later inserts.
		/// </summary>
		public void ClearPersistedArrayList(int eventArrayListId, DbCommand cmd)
		{
			ArrayList paraList = DBTools.GetParameterList(eventArrayListId);
			string qry = "DELETE FROM persisted_value WHERE pv_id IN "
							+" (SELECT paii_elt_id FROM persisted_array_item_index "
							+" WHERE paii_id = ?)";
			ExecuteTransactNonQuery(qry, paraList, cmd);

			qry = "DELETE FROM persisted_array_item_index WHERE paii_id = ?";
			ExecuteTransactNonQuery(qry, paraList, cmd);
		}

		/// <summary>
		/// Standalone variant. If the query or deserialization throws, the error is reported, and
		/// the result is null or a PersistedValue left partly filled, depending on where the
		/// failure happened.
		/// </summary>
		public PersistedValue GetPersistedValue(Type type, String key)
		{
			PersistedValue pValue = null;
			try
			{
				ArrayList paraList = DBTools.GetParameterList(key,type.Name);
				string qry = "SELECT pv_id, pv_value FROM persisted_value "
							+" WHERE pv_key = ? AND pv_type = ?";
				DataTable table = ExecuteQuery(qry, paraList);

				pValue = new PersistedValue(type.Name, key);
				if(table.Rows.Count > 0)
				{
					DataRow dr = table.Rows[0];
					pValue.Id = Convert.ToInt32(dr["pv_id"]);
					pValue.Value = Serializer.Deserialize(new MemoryStream((byte[])dr["pv_value"]));
				}
			}
			catch(Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - GetPersistedValue('"+type+"','"+key+"')", ex);
			}
			
			return pValue;
		}

		/// <summary>
		/// Standalone variant of the PersistentObject lookup, with the same error behaviour as
		/// GetPersistedValue above.
		/// </summary>
		public PersistedValue GetPersistedObject(String key)
		{
			PersistedValue pValue = null;
			string typeName = PersistentObject.GetTypeName();
			try
			{
				ArrayList paraList = DBTools.GetParameterList(key,typeName);
				string qry = "SELECT pv_id, pv_value FROM persisted_value "
						+" WHERE pv_key = ? AND pv_type = ?";
				DataTable table = ExecuteQuery(qry, paraList);

				pValue = new PersistedValue(typeName, key);
				if(table.Rows.Count > 0)
				{
					DataRow dr = table.Rows[0];
					pValue.Id = Convert.ToInt32(dr["pv_id"]);
					pValue.Value = Serializer.Deserialize(new MemoryStream((byte[])dr["pv_value"]));
				}
			}
			catch (Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - GetPersistedObject('"+typeName+"','"+key+"')", ex);
			}

			return pValue;
		}

		/// <summary>
		/// Returns the header row id for the key, or -1 when no row matches or the query fails.
		/// </summary>
		public int GetPersistedArrayListId(String key)
		{
			int ret = -1;
			try
			{
				ArrayList paraList = DBTools.GetParameterList(key,EventArrayList.GetTypeName());
				string qry = "SELECT pv_id FROM persisted_value "
						+" WHERE pv_key = ? AND pv_type = ?";
				object obj = ExecuteScalar(qry, paraList);
				if(obj != null) ret = Convert.ToInt32(obj);
			}
			catch (Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - GetPersistedArrayListId('"+key+"')", ex);
			}

			return ret;
		}

		/// <summary>
		/// Joins the index to the element rows and orders by paii_index, so items are added in
		/// stored position order. The result is an empty list when the list has no elements, and
		/// null after a reported failure.
		/// </summary>
		public EventArrayList RetrievePersistedArrayList(int eventArrayListId, String key)
		{
			EventArrayList elArray = new EventArrayList(key);
			try
			{
				ArrayList paraList = DBTools.GetParameterList(eventArrayListId);
				string qry = "SELECT pv_value FROM persisted_value, persisted_array_item_index "
								+"WHERE paii_id = ? AND paii_elt_id = pv_id "
								+" ORDER BY paii_index";
			    DataTable table = ExecuteQuery(qry, paraList);
			    foreach (DataRow dr in table.Rows)
			    {
			        object item = Serializer.Deserialize(new MemoryStream((byte[])dr["pv_value"]));
			        elArray.Add(item);
			    }
			}
			catch(Exception ex)
			{
				PersistenceMgr.PersistenceError("DbHelper - RetrievePersistedArrayList("
				                                           +eventArrayListId+",'"+key+"')", ex);
				return null;
			}
			
			return elArray;
		}
	}
}
