/*
 * Applies server synchronization data to the local database using SQL statements read from the
 * embedded SynchroConfig.xml. Each objectQueryReference element in that file becomes an
 * ObjectQueryReference, filed under its synchroName. ClearData, Synchronize and SetServerId each
 * take one transaction command from DbHelperMgr and run all their statements on it. They commit on
 * success; on any exception they log through SynchroError, roll back and return false instead of
 * throwing. Synchronize can first empty the selected tables, then applies INSERT, DELETE and
 * UPDATE rows per object, and finally calls ManageReferences to rewrite cross-object reference
 * fields using the mobile ids found for referenced server ids.
 */
using System;
using System.Collections;
using System.Xml;

using CompactDatabaseManager;
using System.Data.Common;
using CompactLogManager;
using CompactUtilities;
using System.Runtime.CompilerServices;

/// <summary>
/// 
/// CompactSynchroManagerClient
/// 
/// A Manager that handles the synchronization between the server and a Pocket PC
/// with using a xml file giving the intruction for each queries
/// </summary>
namespace CompactSynchroManagerClient
{
    /// <summary>
    /// Synchropnisation manager for client side
    /// </summary>
    public class SynchroMgr
    {
        //
        // Properties
        //
        private const string _namespace = "CompactSynchroManagerClient";
        /// <summary>
        /// Loaded as an embedded resource through Utility.GetEmbeddedResourceStream, not from the
        /// file system.
        /// </summary>
        private const string _CONFIG_XML_FILE = "SynchroConfig.xml";
        private const bool _REFERENCE = true;
        /// <summary>
        /// Separates entries in referencedIn and in the reference-query attributes, for example
        /// "Job:query1#Task:query2".
        /// </summary>
        private const char _PARAMSSEPARATOR1 = '#';
        /// <summary>
        /// Separates the object name from its query inside one entry. Because of these two
        /// separators, a query stored in such an attribute cannot itself contain ':' or '#' without
        /// being cut at that character.
        /// </summary>
        private const char _PARAMSSEPARATOR2 = ':';

        /// <summary>
        /// Every statement in this class runs through this helper.
        /// </summary>
        private DbHelperMgr _dbMgr = null;

        private bool _isProduct = false;
        /// <summary>
        /// No code in this private class assigns this field, so -1 is what reaches every
        /// ObjectQueryReference and the reference lookups in ManageReferences.
        /// </summary>
        private int _projectId = -1;

        /// <summary>
        /// Maps each synchroName to an ArrayList of ObjectQueryReference, kept in the order the
        /// elements appear in the XML file.
        /// </summary>
        private Hashtable _listOfObjectQueryReference = null;

        /// <summary>
        /// SynchroException
        /// </summary>
        public class SynchroException : Exception
        {
            public SynchroException()
            {
            }

            /// <summary>
            /// Each message is prefixed with a line break, so it starts on a fresh line when the
            /// exception text is logged.
            /// </summary>
            public SynchroException(string message)
                : base("\r\n" + message)
            {
            }
        }

        //
        // Main Methods
        //

        /// <summary>
        /// INITIALIZATIONS
        /// </summary>
        /// <param name="db"></param>
        public SynchroMgr(DBHelperBase db)
        {
            // The helper is created before the configuration is read; the configuration is read
            // once per SynchroMgr instance.
            _dbMgr = new DbHelperMgr(db);
            _listOfObjectQueryReference = LoadObjectQueryReferenceList();
        }

        /// <summary>
        /// INITIALIZATIONS
        /// </summary>
        private Hashtable LoadObjectQueryReferenceList()
        {
            // Filled in place as elements are read, so a failure partway through still returns the
            // entries read before it.
            Hashtable listOfObjectQueryReference = new Hashtable();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The whole configuration is parsed in memory before any element is processed.
                xmlDoc.Load(Utility.GetEmbeddedResourceStream(_CONFIG_XML_FILE));

                // GetElementsByTagName matches at any depth below the root, not only direct
                // children.
                XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("objectQueryReference");

                for (int i = 0; i < nodeList.Count; i++)
                {
                    // String values
                    string synchroName = nodeList[i].Attributes.GetNamedItem("synchroName").Value;
                    // The attributes from synchroName through deleteAllQuery are required. When
                    // one is missing, GetNamedItem returns null, reading Value throws, and the
                    // catch below stops loading at that element.
                    string objectName = nodeList[i].Attributes.GetNamedItem("objectName").Value;
                    string insertQuery = nodeList[i].Attributes.GetNamedItem("insertQuery").Value;
                    string deleteQuery = nodeList[i].Attributes.GetNamedItem("deleteQuery").Value;
                    string updateQuery = nodeList[i].Attributes.GetNamedItem("updateQuery").Value;
                    string deleteAllQuery = nodeList[i].Attributes.GetNamedItem("deleteAllQuery").Value;
                    // This attribute and the ones after it are optional and default to an empty
                    // string.
                    string setServerIdQuery = nodeList[i].Attributes.GetNamedItem("setServerIdQuery") == null ? string.Empty : nodeList[i].Attributes.GetNamedItem("setServerIdQuery").Value;
                    // The default is the literal text "NULL", which ManageReferences and
                    // SetServerId treat as "referenced nowhere". An explicitly empty referencedIn
                    // attribute instead makes those methods throw.
                    string referencedIn = nodeList[i].Attributes.GetNamedItem("referencedIn") == null ? "NULL" : nodeList[i].Attributes.GetNamedItem("referencedIn").Value;
                    string setReferenceServerIdQuery = nodeList[i].Attributes.GetNamedItem("setReferenceServerIdQuery") == null ? string.Empty : nodeList[i].Attributes.GetNamedItem("setReferenceServerIdQuery").Value;
                    string setReferenceMobileIdQuery = nodeList[i].Attributes.GetNamedItem("setReferenceMobileIdQuery") == null ? string.Empty : nodeList[i].Attributes.GetNamedItem("setReferenceMobileIdQuery").Value;
                    string selectReferencedServerIdToUpdateQuery = nodeList[i].Attributes.GetNamedItem("selectReferencedServerIdToUpdateQuery") == null ? string.Empty : nodeList[i].Attributes.GetNamedItem("selectReferencedServerIdToUpdateQuery").Value;
                    string selectMobileIdOnServerId = nodeList[i].Attributes.GetNamedItem("selectMobileIdOnServerId") == null ? string.Empty : nodeList[i].Attributes.GetNamedItem("selectMobileIdOnServerId").Value;

                    // Creation of an element : objectQueryReference
                    ObjectQueryReference objQueryReference = new ObjectQueryReference(objectName,
                                                                                      insertQuery,
                                                                                      deleteQuery,
                                                                                      updateQuery,
                                                                                      deleteAllQuery,
                                                                                      setServerIdQuery,
                                                                                      referencedIn,
                                                                                      setReferenceServerIdQuery,
                                                                                      setReferenceMobileIdQuery,
                                                                                      selectReferencedServerIdToUpdateQuery,
                                                                                      selectMobileIdOnServerId,
                                                                                      _projectId);
                    // If the synchroName already exist the objQueryReference is add into the list, else a new arraylist
                    // is created and add to the HashTable
                    if (listOfObjectQueryReference.ContainsKey(synchroName))
                    {
                        ((ArrayList)listOfObjectQueryReference[synchroName]).Add(objQueryReference);
                    }
                    else
                    {
                        // The first element seen for a synchroName starts that name's group.
                        ArrayList alTmp = new ArrayList();
                        alTmp.Add(objQueryReference);
                        listOfObjectQueryReference.Add(synchroName, alTmp);
                    }
                }
            }
            catch (Exception exc)
            {
                // Logged rather than rethrown, so the constructor completes with whatever table
                // was built so far; a missing or malformed resource leaves it empty.
                SynchroError("LoadObjectQueryReferenceList() from xml - ERROR", exc);
            }

            return listOfObjectQueryReference;
        }

        /// <summary>
        /// An empty name returns all groups combined into a new list whose order follows Hashtable
        /// enumeration. Any other name returns the stored ArrayList itself, or null for an unknown
        /// name; the loops that follow then throw, and the caller's catch turns that into a
        /// rollback.
        /// </summary>
        private ArrayList GetListOfObjectQueryReference(string synchroName)
        {
            ArrayList filteredListOfObjectQueryReference = new ArrayList();
            if (synchroName == string.Empty)
            {
                // No filter for the synchroName : all the list_of_objectQueryReference will be retrieve
                foreach (ArrayList synchroList in _listOfObjectQueryReference.Values)
                {
                    filteredListOfObjectQueryReference.AddRange(synchroList);
                }
            }
            else
                filteredListOfObjectQueryReference = (ArrayList)_listOfObjectQueryReference[synchroName];
            return filteredListOfObjectQueryReference;
        }

        /// <summary>
        /// SYNCHRO : clear data from table
        /// </summary>
        public bool ClearData(SynchroClientStatusList synchroStatusList)
        {
            // The empty name selects every group in the configuration.
            return ClearData(string.Empty, synchroStatusList);
        }


        /// <summary>
        /// SYNCHRO : clear data from table
        /// </summary>
        /// <param name="synchroName"></param>
        public bool ClearData(string synchroName, SynchroClientStatusList synchroStatusList)
        {
            bool resultatOk = false;

            // Begin Transaction
            DbCommand cmd = null;
            try
            {
                // Opens the transaction that every statement below shares.
                cmd = _dbMgr.GetTransactCommand();

                ArrayList filteredListOfObjectQueryReference = GetListOfObjectQueryReference(synchroName);
                if (synchroName == string.Empty)
                {
                    // The status list is reset for every group when no name is given, and
                    // otherwise only for the named group.
                    synchroStatusList.Reset();
                }
                else
                {
                    synchroStatusList.Reset(synchroName);
                }
                    // Runs each selected object's deleteAllQuery in list order.
                    DeleteAll(filteredListOfObjectQueryReference, cmd);
                // Commit Transaction
                _dbMgr.Commit(cmd);
                // Set only after Commit returns, so any failure leaves the result false.
                resultatOk = true;
            }
            catch (Exception exc)
            {
                // Rollback Transaction
                SynchroError("ClearData('" + synchroName + "') ERROR : Rollback() must be done", exc);
                // Called with whatever cmd holds at this point, which is still null if
                // GetTransactCommand was the step that failed.
                _dbMgr.Rollback(cmd);
            }

            // Callers learn about failure only from this false value; the details go to the log.
            return resultatOk;
        }


        /// <summary>
        /// SYNCHRO : Synchronize data
        /// </summary>
        /// <param name="synchroData"></param>
        /// <param name="syncAll"></param>
        public bool Synchronize(object[] synchroData, bool syncAll, string synchroName)
        {
            // synchroData holds one object[] per object: item 0 is the object name and item 1 is
            // an object[] of row entries. Each entry is itself an object[] made of a command
            // string and an ArrayList of data.
            bool resultatOk = false;
            // Begin Transaction
            DbCommand cmd = null;
            try
            {
                cmd = _dbMgr.GetTransactCommand();

                ArrayList filteredListOfObjectQueryReference = GetListOfObjectQueryReference(synchroName);
                // With syncAll, every table in the selected groups is emptied first, so the rows
                // that follow rebuild them from scratch inside the same transaction.
                if (syncAll)
                {
                    DeleteAll(filteredListOfObjectQueryReference, cmd);
                }

                foreach (object[] synchroResult in synchroData)
                {
                    string objectName = (string)synchroResult[0];
                    foreach (object[] rows in (object[])synchroResult[1])
                    {
                        // Null entries in the row array are skipped.
                        if (rows != null)
                        {
                            string command = (string)rows[0];
                            ArrayList data = (ArrayList)rows[1];
                            // An unknown object name or command throws, which rolls back the whole
                            // synchronization, including the deletes above.
                            Synchronize(synchroName, objectName, command, data, filteredListOfObjectQueryReference, cmd);
                        }
                    }
                }

                // References are resolved only after all rows are applied, so both the referencing
                // and the referenced objects are present when their ids are matched.
                ManageReferences(filteredListOfObjectQueryReference, cmd);

                // Commit Transaction
                _dbMgr.Commit(cmd);

                resultatOk = true;

            }
            catch (Exception exc)
            {
                // Rollback Transaction
                SynchroError("Synchronize(" + syncAll.ToString() + ") ERROR : Rollback() must be done", exc);
                _dbMgr.Rollback(cmd);
            }
            return resultatOk;
        }

        /// <summary>
        /// Executes one deleteAllQuery per reference, in the list's order, on the shared
        /// transaction.
        /// </summary>
        private void DeleteAll(ArrayList filteredListOfObjectQueryReference, DbCommand cmd)
        {
            foreach (ObjectQueryReference objectQueryReference in filteredListOfObjectQueryReference)
            {
                _dbMgr.ExecuteTransactNonQuery(objectQueryReference.DeleteAllQuery, cmd);
            }
        }

        private void Synchronize(string synchroName, string objectName, string command, ArrayList data, ArrayList filteredListOfObjectQueryReference, DbCommand cmd)
        {
            // The object must belong to the selected groups; a reference that exists only under
            // another synchroName is not found here.
            ObjectQueryReference objectQueryReference = GetObjectQueryReference(objectName, filteredListOfObjectQueryReference);
            if (objectQueryReference != null)
            {
                // Commands are matched by exact, case-sensitive text.
                switch (command)
                {
                    case "INSERT":
                        Insert(objectQueryReference, data, cmd);
                        break;
                    case "DELETE":
                        Delete(objectQueryReference, data, cmd);
                        break;
                    case "UPDATE":
                        Update(objectQueryReference, data, cmd);
                        break;
                    default:
                        throw new ApplicationException("Synchronize(" + objectName + "," + command + ") ERROR : Wrong command");
                }
            }
            else
            {
                throw new ApplicationException("Synchronize(" + objectName + ") : objectQueryReference not found for this objectName (Check the XML config file)");
            }
        }

        /// <summary>
        /// Linear scan that returns the first reference with this exact ObjectName, or null when
        /// none matches.
        /// </summary>
        private ObjectQueryReference GetObjectQueryReference(string objectName, ArrayList listOfObjectQueryReference)
        {
            foreach (ObjectQueryReference objQueryReference in listOfObjectQueryReference)
            {
                if (objQueryReference.ObjectName == objectName)
                {
                    return objQueryReference;
                }
            }
            return null;
        }

        /// <summary>
        /// Each data entry is an object[] whose values fill the insert query's placeholders in
        /// order. Every insert must affect exactly one row, or the whole synchronization fails.
        /// </summary>
        private void Insert(ObjectQueryReference objectQueryReference, ArrayList data, DbCommand cmd)
        {
            foreach (object[] row in data)
            {
                ArrayList tmpParams = new ArrayList();
                foreach (object param in row)
                {
                    tmpParams.Add(param);
                }
                int result = _dbMgr.ExecuteTransactNonQuery(objectQueryReference.InsertQuery, tmpParams, cmd);
                if (result != 1)
                {
                    // Used only for the error text; the cast requires row[0] to be a boxed Int32.
                    int id = (Int32)row[0];
                    throw new ApplicationException("Insert(" + objectQueryReference.ObjectName + ", " + id + ") : returned resultset is not equal to 1. Insert failed.");
                }
            }
        }

        /// <summary>
        /// Each data entry is a single key value, bound as the only parameter of the delete query;
        /// each delete must remove exactly one row.
        /// </summary>
        private void Delete(ObjectQueryReference objectQueryReference, ArrayList data, DbCommand cmd)
        {
            foreach (object row in data)
            {
                ArrayList tmpParams = new ArrayList();
                tmpParams.Add(row);
                int result = _dbMgr.ExecuteTransactNonQuery(objectQueryReference.DeleteQuery, tmpParams, cmd);
                if (result != 1)
                {
                    throw new ApplicationException("Delete(" + objectQueryReference.ObjectName + ", " + row + ") : returned resultset is not equal to 1. Delete failed.");
                }
            }
        }

        /// <summary>
        /// Each row carries the server id first, followed by the new column values.
        /// </summary>
        private void Update(ObjectQueryReference objectQueryReference, ArrayList data, DbCommand cmd)
        {
            foreach (object[] row in data)
            {
                ArrayList tmpParams = new ArrayList();

                // Add all parameter except the first one that is 
                for (int index = 1; index < row.Length; index++)
                {
                    // Copies the values after the server id, keeping their order.
                    tmpParams.Add(row[index]);
                }

                // The first parameter (row[0]) is the serverId used for reference
                int serverId = Convert.ToInt32(row[0]);
                // The server id goes last, matching an update query whose WHERE placeholder
                // follows the SET values. For example, row {42, "a", "b"} becomes parameters {"a",
                // "b", 42}.
                tmpParams.Add(serverId);
                int result = _dbMgr.ExecuteTransactNonQuery(objectQueryReference.UpdateQuery, tmpParams, cmd);

                // An update that touches no row is accepted as long as the row exists, for example
                // when the provider counts only rows whose values changed.
                if (result != 1)
                {
                    // The existence probe reuses the delete query's WHERE clause: "DELETE FROM t
                    // WHERE id = ?" becomes "SELECT * FROM t WHERE id = ?", with the server id as
                    // its one parameter.
                    string selectQuery = objectQueryReference.DeleteQuery.Replace("DELETE FROM", "SELECT * FROM");
                    tmpParams = new ArrayList();
                    tmpParams.Add(serverId);
                    if (_dbMgr.ExecuteScalar(selectQuery, tmpParams) == null)
                        throw new ApplicationException("Update('" + objectQueryReference.ObjectName + "', " + serverId + ") : row doesn't exist"); ;
                }
            }
        }

        /// <summary>
        /// Called by PCA to ask server Ids when in online mode
        /// </summary>
        public bool SetServerId(string synchroName, string objectName, int mobileId, int serverId)
        {
            // Sets the server id on the local object identified by mobileId. It then repeats that
            // change in every object listed in the object's referencedIn, binding the same
            // (serverId, mobileId) parameters to each statement. Each statement must affect
            // exactly one row, or everything rolls back.
            bool resultatOk = false;

            // Begin Transaction
            DbCommand cmd = null;
            try
            {
                cmd = _dbMgr.GetTransactCommand();

                ArrayList filteredListOfObjectQueryReference = GetListOfObjectQueryReference(synchroName);

                ObjectQueryReference objectQueryReference = GetObjectQueryReference(objectName, filteredListOfObjectQueryReference);
                if (objectQueryReference != null)
                {
                    string setObjectServerMobileIdQuery = objectQueryReference.SetServerIdQuery;
                    // An empty setServerIdQuery is a configuration error for this call.
                    if (setObjectServerMobileIdQuery != string.Empty)
                    {
                        ArrayList tmpParams = new ArrayList();
                        tmpParams.Add(serverId);
                        tmpParams.Add(mobileId);

                        int resultOk = _dbMgr.ExecuteTransactNonQuery(setObjectServerMobileIdQuery, tmpParams, cmd);
                        if (resultOk != 1)
                        {
                            throw new ApplicationException("SetServerId(" + objectName + ") : returned resultset is not equal to 1. SetServerId failed.");
                        }

                        // An empty referencedIn throws below, while "NULL" skips the reference
                        // step and commits the server id alone.
                        if (objectQueryReference.ReferencedIn != string.Empty)
                        {
                            if (objectQueryReference.ReferencedIn != "NULL")
                            {
                                // Each '#'-separated name is an object whose table holds a
                                // reference to this object.
                                foreach (string objectQueryReferenceWhereReferencedInTmp in objectQueryReference.ReferencedIn.Split(_PARAMSSEPARATOR1))
                                {
                                    ObjectQueryReference objectQueryReferenceWhereReferencedIn = GetObjectQueryReference(objectQueryReferenceWhereReferencedInTmp, filteredListOfObjectQueryReference);
                                    if (objectQueryReferenceWhereReferencedIn != null)
                                    {
                                        // Picks, from the referencing object's settings, the entry
                                        // for this object's name; an empty result means no entry
                                        // matched.
                                        string setReferenceObjectServerMobileIdQuery = GetQuery(objectQueryReferenceWhereReferencedIn.SetReferenceServerIdQuery, objectQueryReference.ObjectName);
                                        if (!setReferenceObjectServerMobileIdQuery.Equals(string.Empty))
                                        {
                                            // The referencing row must match exactly one row for
                                            // this mobile id.
                                            resultOk = _dbMgr.ExecuteTransactNonQuery(setReferenceObjectServerMobileIdQuery, tmpParams, cmd);
                                            if (resultOk != 1)
                                            {
                                                throw new ApplicationException("SetReferenceServerId(" + objectName + ") : returned resultset is not equal to 1. SetReferenceServerId failed.");
                                            }
                                        }
                                        else
                                        {
                                            throw new ApplicationException("Referenced in '" + objectQueryReferenceWhereReferencedInTmp + "' - no reference query for this objectName (Check the XML config file)");
                                        }
                                    }
                                    else
                                    {
                                        throw new ApplicationException("objectQueryReferenceWhereReferencedIn not found for objectName '" + objectQueryReferenceWhereReferencedInTmp + "' (Check the XML config file)");
                                    }
                                }
                            }
                        }
                        else
                        {
                            throw new ApplicationException("referencedIn is empty for this objectName (Check the XML config file)");
                        }
                    }
                    else
                    {
                        throw new ApplicationException("no setServerId query found for this objectName (Check the XML config file)");
                    }
                }
                else
                {
                    throw new ApplicationException("objectQueryReference not found for this objectName (Check the XML config file)");
                }

                // Commit Transaction
                _dbMgr.Commit(cmd);

                // True only after every statement succeeded and the commit returned.
                resultatOk = true;
            }
            catch (Exception exc)
            {
                // Rollback Transaction
                SynchroError("SetServerId('" + synchroName + "','" + objectName + "'," + mobileId + "," + serverId + ") ERROR : SetServerId will be aborted.", exc);
                _dbMgr.Rollback(cmd);
            }
            return resultatOk;
        }

        //
        // Other Methods
        //

        /// <summary>
        /// 
        /// </summary>
        /// <param name="filteredListOfObjectQueryReference"></param>
        /// <param name="cmd"></param>
        public void ManageReferences(ArrayList filteredListOfObjectQueryReference, DbCommand cmd)
        {
            // Runs inside the caller's transaction command. For each object X and each object Y
            // listed in X's referencedIn, it takes Y's select query for X and runs it to find the
            // X server ids that Y refers to. For each such server id, it looks up X's mobile id
            // with X's SelectMobileIdOnServerId, then runs Y's SetReferenceMobileIdQuery for X
            // with that mobile id. An empty referencedIn throws, and "NULL" skips the object.
            foreach (ObjectQueryReference objectQueryReference in filteredListOfObjectQueryReference)
            {
                string objectNameWhereReferenced = objectQueryReference.ReferencedIn;
                if (objectNameWhereReferenced != string.Empty)
                {
                    if (objectNameWhereReferenced != "NULL")
                    {
                        foreach (string objectQueryReferenceWhereReferencedInTmp in objectNameWhereReferenced.Split(_PARAMSSEPARATOR1))
                        {
                            ObjectQueryReference objectQueryReferenceWhereReferencedIn = GetObjectQueryReference(objectQueryReferenceWhereReferencedInTmp, filteredListOfObjectQueryReference);

                            if (objectQueryReferenceWhereReferencedIn != null)
                            {
                                // The query is picked by X's name out of Y's '#'/':' list, so Y
                                // can hold a different select for each object it refers to.
                                string query = GetQuery(objectQueryReferenceWhereReferencedIn.SelectReferencedServerIdToUpdateQuery, objectQueryReference.ObjectName);
                                if (!query.Equals(string.Empty))
                                {
                                    // SELECT the serverId from the REFERENCE object
                                    // thanks to "objectName" table and thanks to an INNER JOIN applied on the mobileId of an object,  
                                    // which references this REFERENCE object.
                                    foreach (int referencedServerIdToUpdate in _dbMgr.GetReferencedServerIdToUpdate(query, _projectId, cmd))
                                    {
                                        // X's own lookup query turns each referenced server id
                                        // back into X's local mobile id.
                                        query = objectQueryReference.SelectMobileIdOnServerId;
                                        if (!query.Equals(string.Empty))
                                        {
                                            // For the found serverId (referencedServerIdToUpdate), retrieve the mobileID 
                                            // (name of the "resultat" variable is in adequacy with the function nature : microsoft Sql stored procedure)
                                            int resultat = _dbMgr.GetReferenceMobileIdOnServerId(query, referencedServerIdToUpdate, _projectId, cmd);
                                            // Only a positive mobile id counts as found; 0 or a
                                            // negative value stops the whole transaction.
                                            if (resultat > 0)
                                            {
                                                // the "resultat" variable correspond to the position of the parameter of the "selectObjectQrSetServerIdQueryString"
                                                query = GetQuery(objectQueryReferenceWhereReferencedIn.SetReferenceMobileIdQuery, objectQueryReference.ObjectName);
                                                if (!query.Equals(string.Empty))
                                                {
                                                    // thanks to selected mobileID, update the field's reference of an object
                                                    _dbMgr.UpdateReferenceMobileId(query, resultat, referencedServerIdToUpdate, _projectId, cmd);
                                                }
                                                else
                                                {
                                                    throw new ApplicationException("ManageReferences() - Referenced in " + objectQueryReferenceWhereReferencedIn.ObjectName + " : no SetReferenceMobileId query for this objectName (Check the XML config file)");
                                                }
                                            }
                                            else
                                            {
                                                throw new ApplicationException("ManageReferences() - Reference " + objectQueryReference.ObjectName + " : mobileId not found for serverId " + referencedServerIdToUpdate);
                                            }
                                        }
                                        else
                                        {
                                            throw new ApplicationException("ManageReferences() - Reference " + objectQueryReference.ObjectName + " : no SelectMobileIdOnServerId query for this objectName (Check the XML config file)");
                                        }
                                    }
                                }
                                else
                                {
                                    throw new ApplicationException("ManageReferences() - Referenced in " + objectQueryReferenceWhereReferencedInTmp + " : no SelectReferencedServerIdToUpdate query for this objectName (Check the XML config file)");
                                }
                            }
                            else
                            {
                                throw new ApplicationException("ManageReferences() : objectQueryReferenceWhereReferencedIn not found for objectName " + objectQueryReferenceWhereReferencedInTmp + " (Check the XML config file)");
                            }
                        }
                    }
                }
                else
                {
                    throw new ApplicationException("ManageReferences() : referencedIn is empty for objectName " + objectQueryReference.ObjectName + " (Check the XML config file)");
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="paramsToParse"></param>
        /// <param name="objectName"></param>
        private string GetQuery(string paramsToParse, string objectName)
        {
            // for one objectName we can receive one or more query param
            string[] parametersList = paramsToParse.Split(_PARAMSSEPARATOR1);
            foreach (string param in parametersList)
            {
                string[] objectQuery = param.Split(_PARAMSSEPARATOR2);
                for (int i = 0; i < objectQuery.Length; i++)
                {
                    if (objectQuery[i] == objectName)
                    {
                        if (i + 1 < objectQuery.Length && objectQuery[i + 1] != null)
                            return objectQuery[i + 1];
                    }
                }

            }
            // An empty string means no entry named this object; callers treat that as a
            // configuration error.
            return string.Empty;
        }

        /// <summary>
        /// Log for synchronization
        /// </summary>
        /// <param name="msg"></param>
        public static void SynchroError(string msg)
        {
            // Wraps a placeholder exception so that log lines without a real exception keep the
            // same format.
            SynchroError(msg, new SynchroException("NO EXCEPTION : surely an ELSE statement managed by the programmer."));
        }

        /// <summary>
        /// Log for synchronization
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        public static void SynchroError(string msg, Exception ex)
        {
            // The caller's message and the full text of the original exception are joined into a
            // single log entry.
            string exception =
                "CompactSynchroManagerClient - SynchroMgr - " +
                msg +
                " - \r\n\r\nEXCEPTION : " + ex.ToString();

            try
            {
                // Throwing and catching gives the logged SynchroException a stack trace, which its
                // ToString output includes; nothing leaves this method.
                throw new SynchroException(exception);
            }
            catch (Exception e)
            {
                // The comparison is on the exact type, so only DbRebootingException itself is
                // logged at debug level; any other exception, including subclasses, is logged as
                // an error.
                if (ex.GetType() == typeof(DBHelperBase.DbRebootingException))
                {
                    Logger.Debug(e.ToString());
                }
                else
                {
                    Logger.Error(e.ToString());
                }
            }
        }
    }

    /// <summary>
    /// class contains all informations about query
    /// </summary>
    public class ObjectQueryReference
    {
        //
        // Properties
        //
        private const string _projectField = "pro_id";
        private const string _isProductField = "is_product";

        // Object Name
        private string _objectName = string.Empty;
        /// <summary>
        /// The constructor does not set this field, so it stays empty unless the setter is used.
        /// </summary>
        private string _categoryName = string.Empty;

        // Queries for Synchronisation
        private string _insertQuery = string.Empty;
        private string _deleteQuery = string.Empty;
        private string _updateQuery = string.Empty;
        private string _deleteAllQuery = string.Empty;

        // References between objects
        private string _setServerIdQuery = string.Empty;
        /// <summary>
        /// Holds either '#'-separated object names, the literal "NULL", or an empty string; the
        /// synchronization code treats each of the three differently.
        /// </summary>
        private string _referencedIn = string.Empty;
        /// <summary>
        /// Each of the four reference queries below is stored as raw "objectName:query" entries
        /// joined by '#', and is resolved per object by GetQuery.
        /// </summary>
        private string _setReferenceServerIdQuery = string.Empty;
        private string _setReferenceMobileIdQuery = string.Empty;
        private string _selectReferencedServerIdToUpdateQuery = string.Empty;
        private string _selectMobileIdOnServerId = string.Empty;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="insertQuery"></param>
        /// <param name="deleteQuery"></param>
        /// <param name="updateQuery"></param>
        /// <param name="deleteAllQuery"></param>
        public ObjectQueryReference(
             string objectName,
             string insertQuery,
             string deleteQuery,
             string updateQuery,
             string deleteAllQuery,
             string setServerIdQuery,
             string referencedIn,
             string setReferenceServerIdQuery,
             string setReferenceMobileIdQuery,
             string selectReferencedServerIdToUpdateQuery,
             string selectMobileIdOnServerId,
             int projectId)
        {
            // Object Name
            _objectName = objectName;

            // Queries for Synchronisation
            _insertQuery = insertQuery;
            _deleteQuery = deleteQuery;
            _updateQuery = updateQuery;
            _deleteAllQuery = deleteAllQuery;

            // referenceParam
            _setServerIdQuery = setServerIdQuery;
            _referencedIn = referencedIn;
            _setReferenceServerIdQuery = setReferenceServerIdQuery;
            _setReferenceMobileIdQuery = setReferenceMobileIdQuery;
            _selectReferencedServerIdToUpdateQuery = selectReferencedServerIdToUpdateQuery;
            _selectMobileIdOnServerId = selectMobileIdOnServerId;
        }

        // Properties

        // Object Name
        public string ObjectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        // Queries for Synchronisation
        public string InsertQuery
        {
            get { return _insertQuery; }
            set { _insertQuery = value; }
        }

        public string DeleteQuery
        {
            get { return _deleteQuery; }
            set { _deleteQuery = value; }
        }

        public string UpdateQuery
        {
            get { return _updateQuery; }
            set { _updateQuery = value; }
        }

        public string DeleteAllQuery
        {
            get { return _deleteAllQuery; }
            set { _deleteAllQuery = value; }
        }

        // References between objects
        public string SetServerIdQuery
        {
            get { return _setServerIdQuery; }
            set { _setServerIdQuery = value; }
        }

        public string ReferencedIn
        {
            get { return _referencedIn; }
            set { _referencedIn = value; }
        }

        public string SetReferenceServerIdQuery
        {
            get { return _setReferenceServerIdQuery; }
            set { _setReferenceServerIdQuery = value; }
        }

        public string SetReferenceMobileIdQuery
        {
            get { return _setReferenceMobileIdQuery; }
            set { _setReferenceMobileIdQuery = value; }
        }

        public string SelectReferencedServerIdToUpdateQuery
        {
            get { return _selectReferencedServerIdToUpdateQuery; }
            set { _selectReferencedServerIdToUpdateQuery = value; }
        }

        public string SelectMobileIdOnServerId
        {
            get { return _selectMobileIdOnServerId; }
            set { _selectMobileIdOnServerId = value; }
        }
    }
}
