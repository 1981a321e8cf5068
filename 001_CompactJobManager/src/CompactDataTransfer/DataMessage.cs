using System;
using System.Collections.Generic;

using CompactFormatter;
using CompactUtilities;

namespace CompactDataTransfer
{
	/// <summary>
	/// Description of DataMessage.
	/// </summary>
	public class DataMessage
	{
		
		#region [Constants]
		
		/// <summary>
		/// Named flags for the cached and unique constructor arguments; both are true, so they only
		/// make calls easier to read.
		/// </summary>
		public const bool CACHED = true;
		public const bool UNIQUE = true;
    
		#endregion
		
		
		#region [Enum]
		public enum DataMessageGroup
		{
			DEFAULT = 0,
			DBSYNCHRO = 1,
			ACK_ORDERED = 2,
			ACKNOWLEDGEMENT = 3,
			SPLITTED = 4,
			/// <summary>
			/// Like DBSYNCHRO and ACK_ORDERED, this group needs a subGroupCode and a subGroupName,
			/// or the constructor throws.
			/// </summary>
			SYNCHRONIZE = 5, // used to receive a confirmation that a category has been received by the server & the datas can be deleted from the cache
			MQUEUE = 6
		}
		#endregion		
	
		#region [Fields]
		
		//can not be readonly because we need to modify them
		// for passing through HTTP to CScape !
		// has to use cached datas (so new category for http sending),
		// use AES encryption,
		// and sent separated messages with the same GUID
		// (must be = to allow them to not be deleted !)
		
		private byte[] _guid = Guid.NewGuid().ToByteArray();
		private Category _category = new Category();
		private object _content;
		private bool _cached;
		private bool _unique;
		private DataMessageGroup _group;
		/// <summary>
		/// Messages with the same subgroup share one outcome, so once one of them is acknowledged a
		/// later one need not be sent.
		/// </summary>
		private byte _subGroupCode = CompactUtilities.Utility.UNDEFINED_BYTE; // usefull because we have some redondant messages (same categories are sent more than one time) : the first send is acknowledged by the server
		private string _subGroupName = string.Empty; // so we keep the same subGroup to know it's not useful to send the second (because the 'mobile' result is not useful to tell
										// because already has been informed by the 1st sending !)
		private bool _toSync; //for each of them, says if they are already sync with the webserver or not (if not they will be sent at once with synchroDataHandler())
		/// <summary>
		/// Chunk size for SPLITTED messages; it must be above zero for that group.
		/// </summary>
		private int _maxBytes;
		/// <summary>
		/// SentBytes and RemainingBytes track how far a SPLITTED payload has been sent.
		/// </summary>
		private int _sentBytes; // for sending a chunk of data at once
		private int _remainingBytes; // for sending a chunk of data at once
		private object _context;
		#endregion


		#region [Constructor]
		/// <summary>
		/// Leaves the default group and an empty Category; none of the checks in the main
		/// constructor run.
		/// </summary>
		public DataMessage(){}
		
		public DataMessage(string categoryName, object content) : this (categoryName, content, false)
		{
		}
		
		public DataMessage(string categoryName, object content, bool cached) : this (categoryName, content, cached, false)
		{
		}
		
		public DataMessage(string categoryName, object content, bool cached, bool unique) : this (categoryName, content, cached, unique, DataMessageGroup.DEFAULT)
		{
		}
		
		/// <summary>
		/// Each call gets a fresh GUID, so two messages built this way never match in HasSameGuid.
		/// </summary>
		public DataMessage(string categoryName, object content, bool cached, bool unique, DataMessageGroup group) : this (Guid.NewGuid().ToByteArray(), categoryName, content, cached, unique, group)
		{
		}
		
		public DataMessage(string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName) : this (Guid.NewGuid().ToByteArray(), categoryName, content, cached, unique, group, subGroupCode, subGroupName)
		{
		}
		
		public DataMessage(string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, int maxBytes) : this (Guid.NewGuid().ToByteArray(), categoryName, content, cached, unique, group, subGroupCode, subGroupName, false, maxBytes)
		{
		}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group) : this (guid, categoryName, content, cached, unique, group, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty)
		{
		}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName) : this (guid, categoryName, content, cached, unique, group, subGroupCode, subGroupName, false, 0)
		{
		}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync) : this (guid, categoryName, content, cached, unique, group, subGroupCode, subGroupName, toSync, 0)
		{
		}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, int maxBytes) : this (guid, categoryName, content, cached, unique, group, subGroupCode, subGroupName, false, maxBytes)
		{
		}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync, int maxBytes) : this(guid, categoryName, content, cached, unique, group, subGroupCode, subGroupName, toSync, maxBytes, 0)
		{ }
		
		/// <summary>
		/// Passes sentBytes as 0 and the category code as UNDEFINED_BYTE, so the name alone picks
		/// the category.
		/// </summary>
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync, int maxBytes, int remainingBytes) : this(guid, categoryName, CompactUtilities.Utility.UNDEFINED_BYTE, content, cached, unique, group, subGroupCode, subGroupName, toSync, maxBytes, 0, remainingBytes)
		{ }
			
		/// <summary>
		/// This overload always sets unique to false and maxBytes and sentBytes to 0; a SPLITTED
		/// group here therefore always throws.
		/// </summary>
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync, int remainingBytes) : this(guid, categoryName, categoryCode, content, cached, false, group, subGroupCode, subGroupName, toSync, 0, 0, remainingBytes)
		{}
		
		public DataMessage(byte[] guid, string categoryName, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync, int maxBytes, int sentBytes, int remainingBytes) : this(guid, categoryName, CompactUtilities.Utility.UNDEFINED_BYTE, content, cached, unique, group, subGroupCode, subGroupName, toSync, maxBytes, sentBytes, remainingBytes)
		{ }
		
		/// <summary>
		/// Main constructor; every other constructor ends here, so these checks apply to every
		/// message except one built by the parameterless constructor.
		/// </summary>
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached, bool unique, DataMessageGroup group, byte subGroupCode, string subGroupName, bool toSync, int maxBytes, int sentBytes, int remainingBytes)
		{
			// A name of null is not empty, so it passes this check and then GetCode(null) gives
			// UNDEFINED_BYTE.
			if (categoryName == string.Empty && categoryCode == CompactUtilities.Utility.UNDEFINED_BYTE)
			{
				throw new ApplicationException("CompactDataTransfer - DataMessage - CONSTRUCTOR : You must specify the 'categoryName' (or the 'categoryCode') for each DataMessage");
			}
			
			// The message fails if either the subgroup name or the subgroup code is missing, for
			// example a valid name with code UNDEFINED_BYTE.
			if ((group == DataMessageGroup.DBSYNCHRO || group == DataMessageGroup.ACK_ORDERED || group == DataMessageGroup.SYNCHRONIZE) && (subGroupName == string.Empty || subGroupCode == CompactUtilities.Utility.UNDEFINED_BYTE))
			{
				throw new ApplicationException("CompactDataTransfer - DataMessage - CONSTRUCTOR : You must specify the 'subGroupCode' and the 'subGroupName' for a DataMessage of type DBSYNCHRO (=> synchroName and synchroCode) or ACK_ORDERED");
			}
			
			_guid = guid;
			// The group must be set before Content, because the Content setter checks the group to
			// require a byte[] for SPLITTED.
			_group = group;
			_subGroupCode = subGroupCode;
			_subGroupName = subGroupName;
			// For SPLITTED a content that is not a byte[] throws here, and a null content throws a
			// NullReferenceException when the error message is built.
			Content = content;
			
			if (group == DataMessageGroup.SPLITTED)
			{
				if (maxBytes <= 0)
				{
					throw new ApplicationException("CompactDataTransfer - DataMessage - CONSTRUCTOR : You must specify a positive integer of 'maxBytes' to send at once, for a DataMessage of type SPLITTED");
				}
				
				// A SPLITTED message with no subgroup name takes its own GUID as the name, so its
				// chunks share a subgroup.
				if (subGroupName == string.Empty)
				{
					_subGroupName = new Guid(_guid).ToString();
				}
			}
			
			// The name wins when both are given; the code is only used when the name is empty.
			if (categoryName != string.Empty)
			{
				_category = new Category(categoryName);
			}
			else
			{
				_category = new Category(categoryCode);
			}
			
			_cached = cached;
			_unique = unique;
			_toSync = toSync;
			_maxBytes = maxBytes;
			_sentBytes = sentBytes;
			_remainingBytes = remainingBytes;
		}
		
		public DataMessage(byte[] guid, string categoryName, object content) : this (guid, categoryName, content, false)
		{ }
		
		/// <summary>
		/// Passes an undefined category code, so an empty categoryName throws in the main
		/// constructor.
		/// </summary>
		public DataMessage(byte[] guid, string categoryName, object content, bool cached) : this (guid, categoryName, CompactUtilities.Utility.UNDEFINED_BYTE, content, cached, false)
		{ }
		
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content) : this (guid, categoryName, categoryCode, content, false)
		{}
		
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, DataMessageGroup group) : this (guid, categoryName, categoryCode, content, false, group)
		{}
		
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached, DataMessageGroup group) : this (guid, categoryName, categoryCode, content, cached, group, false)
		{}
		
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached) : this (guid, categoryName, categoryCode, content, cached, false)
		{ }
		
		/// <summary>
		/// DBSYNCHRO, ACK_ORDERED, SYNCHRONIZE or SPLITTED throw through this overload, because it
		/// passes no subgroup and a maxBytes of 0.
		/// </summary>
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached, DataMessageGroup group, bool toSync) : this (guid, categoryName, categoryCode, content, cached, false, group, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, toSync, 0, 0, 0)
		{ }
		
		public DataMessage(byte[] guid, string categoryName, byte categoryCode, object content, bool cached, bool toSync) : this (guid, categoryName, categoryCode, content, cached, false, DataMessageGroup.DEFAULT, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, toSync, 0, 0, 0)
		{ }
		
		
		#endregion
		
		#region [Properties]
		public byte[] MessageGuid
		{
			get { return _guid; }
			// Setting this changes the identity that HasSameGuid and NotIn use.
			set { _guid = value; }
		}
		
		public string MessageGuidString
		{
			// Throws if the byte array is not exactly 16 bytes long.
			get { return new Guid(_guid).ToString(); }
		}
		
		public Category Category
		{
			get { return _category; }
			set { _category = value; }
		}
		
		public string CategoryName
		{
			get { return _category.Name; }
		}
		
		public byte CategoryCode
		{
			get { return _category.Code; }
		}
		
		public object Content
		{
			get { return _content; }
			// The check uses the current group, so setting Group to SPLITTED after Content skips
			// it.
			set
			{
				// if the msg is sent as "SPLITTED group" when it's too big,
				// we need to know if the object is a byte[] from the XPFTransaction.serializedPersistableObj of the parent msgs...
				// => So this test only works when we build ourself the msgs from the server (ways to know that the message will be sent as "SPLITTED")
				// => you MUST use the contructeur with "byte[] guid" to build it also !
				if (_group == DataMessageGroup.SPLITTED && ! (value is byte[]))
				{
					throw new Exception("CompactDataTransfer - DataMessage - 'Content' SETTER : the 'content' must be a byte[], for a DataMessage of type SPLITTED (not " + value.GetType() + ")");
				}
				_content = value;
			}
		}
		
		public bool Cached
		{
			get { return _cached; }
			set { _cached = value; }
		}
		
		public bool Unique
		{
			get { return _unique; }
			set { _unique = value; }
		}
		
		public DataMessageGroup Group
		{
			get { return _group; }
			set { _group = value; }
		}
		
		public byte SubGroupCode
		{
			get { return _subGroupCode; }
			set { _subGroupCode = value; }
		}
		
		public string SubGroupName
		{
			get { return _subGroupName; }
			set { _subGroupName = value; }
		}
		
		public bool ToSync
		{
			get { return _toSync; }
			set { _toSync = value; }
		}
		
		public int MaxBytes
		{
			get { return _maxBytes; }
			set { _maxBytes = value; }
		}
		
		public int SentBytes
		{
			get { return _sentBytes; }
			set { _sentBytes = value; }
		}
		
		public int RemainingBytes
		{
			get { return _remainingBytes; }
			set { _remainingBytes = value; }
		}
		
		public object Context
		{
			get { return _context; }
			set { _context = value; }
		}
			
		#endregion
		
		#region [Methods]
		
		/// <summary>
		/// Says if the DataMessage is in a list of DataMessage.
		/// </summary>
		/// <param name="msgs">List of DataMessage.</param>
		/// <returns>true if the current DataMessage is in the list, false if not.</returns>
		public bool NotIn(DataMessageList msgs)
		{
			bool isIn = false;
			foreach (DataMessage msg in msgs)
			{
				if (HasSameGuid(msg))
				{
					isIn = true;
					break;
				}
			}
      
			return !isIn;
		}
		
		
		/// <summary>
		/// Says if two DataMessage have the same GUID
		/// </summary>
		/// <param name="dataMsg">a DataMessage to compare with the current.</param>
		/// <returns>true if the dataMsg has the same GUID than the current DataMessage, false if not.</returns>
		public bool HasSameGuid(DataMessage dataMsg)
		{
			bool returnBool = true;
			
			// Arrays of different lengths never match; equal length is then compared byte by byte.
			if (this._guid.Length != dataMsg._guid.Length)
			{
				returnBool = false;
			}
			else
			{
				for (int i = 0; i < this._guid.Length; i++)
				{	
					// The bytes are compared as boxed values, which gives the same result as
					// comparing the bytes directly.
					if (! (this._guid.GetValue(i).Equals(dataMsg._guid.GetValue(i))) )
					{
						returnBool = false;
						break;
					}
				}
			}
			
			return returnBool;
		}
		
		
		/// <summary>
		/// Compute a new GUID for the current DataMessage.
		/// </summary>
		public void GetNewGuid()
		{
			_guid = Guid.NewGuid().ToByteArray();
		}
		
		/// <summary>
		/// Transform a DataMessage into an object[].
		/// </summary>
		/// <returns>an object[] which contains a DataMessage.</returns>
		public object[] ToObjectTable()
		{
			// Layout with 12 entries: guid, name, content, cached, unique, group as int,
			// subGroupCode, subGroupName, toSync, maxBytes, sentBytes, remainingBytes.
			// ObjectTableToDataMessage reads it back by these positions. Only the category name is
			// stored, so a category known only by its code comes back with an empty name.
			return new object[] {_guid, _category.Name, _content, _cached, _unique, (int) _group, _subGroupCode, _subGroupName, _toSync, _maxBytes, _sentBytes, _remainingBytes};
		}
		
		/// <summary>
		/// Transform an object[] into a DataMessage.
		/// </summary>
		/// <param name="msg">an object[] which contains a DataMessage.</param>
		/// <returns>a DataMessage.</returns>
		public static DataMessage ObjectTableToDataMessage(object[] msg)
		{
			// The 8 and 11 entry layouts have no subgroup code, so subGroupName is at index 6 and
			// every later field is one index earlier.
			if (msg.Length == 8 || msg.Length == 11) // DEPRECATED ! used for compatiblity with serialized datamessage (before the version 1.3.3 of Decisio (because I've put a byte code for the subGroupMessage in CompactDataTransfer, so my deserialization is not compatible with the byte serialized object ! )
			{
				// msg[5] must be an enum value here; a boxed int throws InvalidCastException when
				// unboxed to the enum.
				DataMessageGroup  group = (DataMessageGroup) msg[5];
				byte subGroupCode = CompactUtilities.Utility.UNDEFINED_BYTE;
				string subGroupName = (string) msg[6];
				
				if (group == DataMessageGroup.DBSYNCHRO)
				{
					// An old DBSYNCHRO name that is not in the lookup throws, and the whole array
					// is rejected.
					subGroupCode = GetPATCHEDSubGroupCodeForDbSynchro(subGroupName); // patch for Decisio
				}
				else if (group == DataMessageGroup.ACK_ORDERED)
				{
					subGroupCode = GetPATCHEDSubGroupCodeForAckOrdered(subGroupName); // patch for Decisio
				}
				
				int maxBytes = 0;
				int sentBytes = 0;
				int remainingBytes = 0;
				if (msg.Length == 11)
				{
					maxBytes = (int)msg[8];
					sentBytes = (int)msg[9];
					remainingBytes = (int)msg[10];
				}
				
        			// Rebuilding runs all constructor checks again, so a stored message that is no
        			// longer valid throws here.
        			return new DataMessage((byte[]) msg[0], (string) msg[1], msg[2], (bool) msg[3], (bool) msg[4], group, subGroupCode, subGroupName, (bool) msg[7], maxBytes, sentBytes, remainingBytes);
        		}
        		
        		// Any other length is read as the 12 entry layout; a shorter array throws
        		// IndexOutOfRangeException.
        		return new DataMessage((byte[]) msg[0], (string) msg[1], msg[2], (bool) msg[3], (bool) msg[4], (DataMessageGroup) msg[5], (byte) msg[6], (string) msg[7], (bool) msg[8], (int) msg[9], (int) msg[10], (int) msg[11]);
		}
		
		public string GroupToString()
		{
			switch(_group)
			{
				case DataMessageGroup.ACK_ORDERED:
					return "ACK_ORDERED";
				case DataMessageGroup.ACKNOWLEDGEMENT:
					return "ACKNOWLEDGEMENT";
				case DataMessageGroup.DBSYNCHRO:
					return "DBSYNCHRO";
				case DataMessageGroup.SPLITTED:
					return "SPLITTED";
				case DataMessageGroup.DEFAULT:
					return "DEFAULT";
				case DataMessageGroup.SYNCHRONIZE:
					return "SYNCHRONIZE";
				case DataMessageGroup.MQUEUE:
					return "MQUEUE";
				default: return "UNDEFINED : group not yet managed in the method GroupToString()";
			}
		}
		
		/// <summary>
		/// Copies the references to Category, Content and the GUID bytes, so the two messages share
		/// these objects; Context is not copied.
		/// </summary>
		public void CopyTo(DataMessage dm)
		{
      			dm.Cached = _cached;
      			dm.Category = _category;
      			// Content is set before Group, so the SPLITTED check in the setter uses dm's old
      			// group, not this one.
      			dm.Content = _content;
      			dm.Group = _group;
      			dm.MessageGuid = _guid;
      			dm.SubGroupCode = _subGroupCode;
      			dm.SubGroupName = _subGroupName;
      			dm.ToSync = _toSync;
      			dm.Unique = _unique;
      			dm.MaxBytes = _maxBytes;
      			dm.SentBytes = _sentBytes;
      			dm.RemainingBytes = _remainingBytes;
		}
		
		/// <summary>
		/// USED FOR DECISIO PROJECT ! Will be removed, but for backward compabilities with serialized old DataMessageList (in subGroup I had in CompactDataTransfer : string typeOfMessage). 
		/// Gets the code from the name of the subGroup from the DBSYNCHRO subgroup.
		/// </summary>
		/// <param name="subGroupName">name of the subGroup, integer code will be fixed in the code.</param>
		/// <returns>code of the subGroup.</returns>
		private static byte GetPATCHEDSubGroupCodeForDbSynchro(string subGroupName)
		{
			// Unknown names throw, so this lookup never returns UNDEFINED_BYTE.
			byte code = CompactUtilities.Utility.UNDEFINED_BYTE;
			
			switch (subGroupName)
			{
				case "Prinenor": code = 77; break;
				case "TAndTMessenger": code = 84; break;
					
				default:
				
					string err = "CompactDataTransfer - DataMessage - GetPATCHEDSubGroupCode('" + subGroupName +
					"' : this subgroupName is not yet managed for patching old version of your project. " +
					"Please fill this method to manage the new subGroupCode (byte code instead of a string for saving gprs). " +
					"Contact Jordan if you don't understand.)";
					
					CompactLogManager.Logger.Error(err);
					throw new ApplicationException(err);
			}
			
			return code;
		}
		
		/// <summary>
		/// USED FOR DECISIO PROJECT ! Will be removed, but for backward compabilities with serialized old DataMessageList (in subGroup I had in CompactDataTransfer : string typeOfMessage). 
		/// Gets the code from the name of the subGroup from the ACK_ORDERED subgroup.
		/// </summary>
		/// <param name="subGroupName">name of the subGroup, integer code will be fixed in the code.</param>
		/// <returns>code of the subGroup.</returns>
		private static byte GetPATCHEDSubGroupCodeForAckOrdered(string subGroupName)
		{
			byte code = CompactUtilities.Utility.UNDEFINED_BYTE;
			
			switch (subGroupName)
			{
				/* Decisio */
				case  "LoadCapacity": { code = 1; break; }
				case  "Parking": { code = 2; break; }
				/* TM */
				case  "JobStatusChanged": { code = 1; break; }
				case  "JobDone": { code = 2; break; }
					
				default:
					
					string err = "CompactDataTransfer - DataMessage - GetPATCHEDSubGroupCode('" + subGroupName +
					"' : this subgroupName is not yet managed for patching old version of your project. " +
					"Please fill this method to manage the new subGroupCode (byte code instead of a string for saving gprs). " +
					"Contact Jordan if you don't understand.)";
					
					CompactLogManager.Logger.Error(err);
					throw new ApplicationException(err);
			}
			
			return code;
		}
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a list of objects representing the data.
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">An array of objects that represent the datas.</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetSplittedDataMsg(string code, string categoryName, object[] data, int maxBytes)
		{
			// GetDataMsg sends SPLITTED messages with UNDEFINED_BYTE as the subgroup code whatever
			// is passed in.
			return GetDataMsg(code, categoryName, data, DataMessageGroup.SPLITTED, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, maxBytes);
		}
		
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a mobile to the server ! (not from the server to a mobile) like CheckOut_V2, ...
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">The datas (task that has been acknowledged).</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetAckDataMsg(string code, string categoryName, object data)
		{
			return GetDataMsg(code, categoryName, data, DataMessageGroup.ACKNOWLEDGEMENT, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, 0, false);
		}
		
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a mobile to the server ! (not from the server to a mobile) like CheckOut_V2, ...
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">The datas (task that has been acknowledged).</param>
		/// <param name="unique">if the msg is unique : means if no other 'equal' msg sent ?</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetAckDataMsg(string code, string categoryName, object data, bool unique)
		{
			return GetDataMsg(code, categoryName, data, DataMessageGroup.ACKNOWLEDGEMENT, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, 0, unique);
		}
		
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a mobile to the server ! (not from the server to a mobile) like CheckOut_V2, ...
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">The datas (task that has been acknowledged).</param>
		/// <param name="unique">if the msg is unique : means if no other 'equal' msg sent ?</param>
		/// <param name="cached">if the msg is not sent now, will it be sent later ?</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetAckDataMsg(string code, string categoryName, object data, bool unique, bool cached)
		{
			return GetDataMsg(code, categoryName, data, DataMessageGroup.ACKNOWLEDGEMENT, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, 0, unique, cached);
		}
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a task (from the server) which has to be launched from the PDA.
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">A task.</param>
		/// <param name="ackOrderedGroupCode">Name of the AckOrdered Group where the message has to be nested.</param>
		/// <param name="ackOrderedGroupName">Name of the AckOrdered Group where the message has to be nested.</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetAckOrderedDataMsg(string code, string categoryName, object data, byte ackOrderedGroupCode, string ackOrderedGroupName)
		{
			// The code and the name must both be set, or the ACK_ORDERED check in the constructor
			// throws.
			return GetDataMsg(code, categoryName, data, DataMessageGroup.ACK_ORDERED, ackOrderedGroupCode, ackOrderedGroupName, 0);
		}
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a mobile to the server ! (not from the server to a mobile) like CheckOut_V2, ...
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">A synchronized record (object[] of a record in the 'statement' => record['column_name']).</param>
		/// <param name="synchroCode">this code will help to remember into which SYNCHRONIZE_AGAIN, we need to set a 'is_to_sync_with_server' to 0 each time each DataMessage in this group is acknowledged!</param>
		/// <param name="synchroName">this name will help to remember into which SYNCHRONIZE_AGAIN, we need to set a 'is_to_sync_with_server' to 0 each time each DataMessage in this group is acknowledged!</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetDbSynchroDataMsg(string code, string categoryName, object data, byte synchroCode, string synchroName)
		{
			return GetDataMsg(code, categoryName, data, DataMessageGroup.DBSYNCHRO, synchroCode, synchroName, 0);
		}
		
		/// <summary>
		/// Gets a DataMessage to be sent, from a mobile to the server ! (not from the server to a mobile) like CheckOut_V2, ...
		/// This data will be sent using the MQueue module when the 'modem' is connected (not by the 'Sender').
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">The datas (task that has been acknowledged).</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetMQueueDataMsg(string code, string categoryName, object data)
		{
			return GetDataMsg(code, categoryName, data, DataMessageGroup.MQUEUE, CompactUtilities.Utility.UNDEFINED_BYTE, string.Empty, 0, false);
		}
		
		/// <summary>
		/// The most common used method to create a DataMessage to be sent by the mobile. You should use Get???DataMsg() methods, which are a facility to call only this method.
		/// </summary>
		/// <param name="code">The code of the procedure in the JSON file on the distant PC, that will read the data.</param>
		/// <param name="categoryName">Name of the 'category sent' in the 'forWebService' file.</param>
		/// <param name="data">An array of objects that represent the datas.</param>
		/// <param name="msgGroup">The group (type) of the DataMessage. Must be one of the DataMessage.DataMessageGroup types.</param>
		/// <param name="subGroupCode">When you want to take a decision ONLY based on the result of the last data sent in the group, in this subgroup (all the other past messages will be deleted, from the cache).</param>
		/// <param name="subGroupName">When you want to take a decision ONLY based on the result of the last data sent in the group, in this subgroup (all the other past messages will be deleted, from the cache).</param>
		/// <param name="maxBytes">Length by chunk of byte[] in which the RootByteArray will be splitted, IF YOU USE THE METHOD GetSplittedDataMsg().</param>
		/// <returns>A DataMessage.</returns>
		public static DataMessage GetDataMsg(string code, string categoryName, object data, DataMessageGroup msgGroup, byte subGroupCode, string subGroupName, int maxBytes)
		{
			return GetDataMsg(code, categoryName, data, msgGroup, subGroupCode, subGroupName, maxBytes, false);
		}
		
		public static DataMessage GetDataMsg(string code, string categoryName, object data, DataMessageGroup msgGroup, byte subGroupCode, string subGroupName, int maxBytes, bool unique)
		{
			return GetDataMsg(code, categoryName, data, msgGroup, subGroupCode, subGroupName, maxBytes, unique, false);
		}
		
		public static DataMessage GetDataMsg(string code, string categoryName, object data, DataMessageGroup msgGroup, byte subGroupCode, string subGroupName, int maxBytes, bool unique, bool cached)
		{
			// The payload is always a two-item array: the procedure code at index 0, the data at
			// index 1.
			object[] dataMsg = new object[2] {code, data};
			if (msgGroup == DataMessageGroup.SPLITTED)
			{
				// The payload is serialized to a byte[] because SPLITTED content must be bytes.
				// Each call gets a new GUID.
				return new DataMessage(categoryName, Serializer.Serialize(dataMsg).ToArray(), cached, unique, msgGroup, CompactUtilities.Utility.UNDEFINED_BYTE, subGroupName, maxBytes);
			}
			else
			{
				return new DataMessage(categoryName, dataMsg, cached, unique, msgGroup, subGroupCode, subGroupName);
			}
		}
		
		#endregion
		
	}
	
	
}
