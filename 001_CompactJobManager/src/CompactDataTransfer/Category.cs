/*
 * Maps message categories between a text name and a one-byte code, and decides whether two
 * DataMessage payloads count as the same. GetCode and GetName are two hand-kept switch tables, and
 * a Category fills its name and code from whichever of the two it is built with. GetCode answers
 * UNDEFINED_BYTE when a name is not listed; GetName answers an empty string and logs an error when
 * a code is not listed. DataMessagesContentAreEqual first requires equal category names, then
 * compares contents by a per-category rule, and hands AskFile key arrays to KeysAreSame. A change
 * to one table needs the matching change in the other, and in message_type wherever the code
 * appears there.
 */
using System;

using CompactFormatter;

namespace CompactDataTransfer
{
	/// <summary>
	/// A Category holds a name and code pair fixed at construction: the fields are private and the
	/// properties have no setters, so the pair never changes for the life of the object.
	/// </summary>
	public class Category
	{
		
		#region [Constants]
		
		/// <summary>
		/// Holds category names as constants; LicenseApplication matches the GetCode key that
		/// yields 69, so it can be passed straight to the Category(string) constructor.
		/// </summary>
		public static class StringCategory 
    	{
        	public const string LicenseApplication = "LicenseApplication";
    	}
		
		private string _name = string.Empty;
		/// <summary>
		/// Stays UNDEFINED_BYTE for the parameterless constructor and for any name that GetCode
		/// does not list.
		/// </summary>
		private byte _code = CompactUtilities.Utility.UNDEFINED_BYTE;
		
		#endregion

		#region [Enum]
		/// <summary>
		/// Numeric values copy GetCode's codes for the same categories, e.g. MESSAGE_CLOCKSYNC = 2
		/// as for ClockSynch_V2 and MESSAGE_LICENSE_APPLICATION = 69 as for LicenseApplication; a
		/// code changed in GetCode must be changed here too.
		/// </summary>
		public enum message_type
		{
			MESSAGE_CLOCKSYNC = 2,
			
			/* Added for BinLog */
			MESSAGE_BATTERY = 62,
			MESSAGE_GPSDBB = 63, 
			
			/* LBS start */
			MESSAGE_LBS = 52, 
			MESSAGE_STATUS_1 = 53, 
			MESSAGE_STATUS_2 = 54, 
			MESSAGE_COMMAND = 55, 
			MESSAGE_PROFILE = 56, 
			MESSAGE_LOG_BIN = 57,
			MESSAGE_LOG_STR = 58,
			MESSAGE_ACC_SAMPLES = 59, 
			MESSAGE_DI = 60, 
			MESSAGE_POWERSOURCE = 61, 
			/* LBS end */
       
			MESSAGE_PDA_APP_EVENT = 64,
			MESSAGE_PDA_SIM_SERIAL = 65,
			MESSAGE_PDA_STARTED_V3 = 66,
			MESSAGE_VIRTUAL_MEMORY = 67,
			MESSAGE_ENVIRONMENT_AND_DEVICE_INFO = 68,
			MESSAGE_LICENSE_APPLICATION = 69,
    
			/// <summary>
			/// 255 sits apart from the 2 to 69 range, just as Emergency does in both switch tables.
			/// </summary>
			MESSAGE_EMERGENCY = 255									
		}
		#endregion		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CompactDataTransfer.Category"/> class.
		/// </summary>
		public Category(){}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CompactDataTransfer.Category"/> class.
		/// </summary>
		/// <param name="name">name of the category.</param>
		public Category(string name)
		{
			// The given name is kept even when it is unlisted, so Name can hold a string whose
			// Code is UNDEFINED_BYTE, e.g. "Error" or "SendAlive", which
			// DataMessagesContentAreEqual still matches by name.
			_name = name;
			_code = Category.GetCode(name);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CompactDataTransfer.Category"/> class.
		/// </summary>
		/// <param name="code">code of the category.</param>
		public Category(byte code)
		{
			// An unlisted code leaves Name empty and writes an error to the log, but the code
			// itself is stored unchanged.
			_name = GetName(code);
			_code = code;
		}
		
		#region [Properties]
		public string Name
		{
			get {return _name;}
		}
		
		public byte Code
		{
			get {return _code;}
		}
		#endregion
		
		#region [Methods]
		/// <summary>
		/// Gets the code from the name of the category.
		/// </summary>
		/// <param name="name">name of the category.</param>
		/// <returns>code of the category.</returns>
		public static byte GetCode(string name)
		{
			// Stays the result for any name with no case, including a null name, since a C# string
			// switch matches null to no case label.
			byte returnCode = CompactUtilities.Utility.UNDEFINED_BYTE;
			
			// Matching is the exact, case-sensitive comparison of a C# string switch, so "gpsdata"
			// gives UNDEFINED_BYTE while "GpsData" gives 7.
			switch (name)
			{
				case "Started_V2": {	returnCode = 0; break; }
				case "Authenticate_V2": {	returnCode = 1; break; }
				case "ClockSynch_V2": {	returnCode = 2; break; }
				case "SendLogDir": {	returnCode = 3; break; }
				case "SendLogDirDbb": {	returnCode = 4; break; }
				case "CheckUpdate": {	returnCode = 5; break; }
				case "SendAlive_V2": {	returnCode = 6; break; }
				case "GpsData": {	returnCode = 7; break; }
				case "CheckOut_V2": {	returnCode = 8; break; }
				case "BatteryLevel_V2": {	returnCode = 9; break; }
				case "Reboot_V2": {	returnCode = 10; break; }
				case "DbbName": {	returnCode = 11; break; }
				case "NewMsg_V2": {	returnCode = 12; break; }
				case "MsgRead_V2": {	returnCode = 13; break; }
				case "GET_SIRF3_EE_V2": {	returnCode = 14; break; }
				case "Error_V3": {	returnCode = 15; break; }
				case "Synchronize": {	returnCode = 16; break; }
				case "ClearCache": {	returnCode = 17; break; }
				case "Synchronization": {	returnCode = 18; break; }
				case "SetServerId": {	returnCode = 19; break; }
				case "VersionInfo": {	returnCode = 20; break; }
				case "UpdateAvailable": {	returnCode = 21; break; }
				case "Reset": {	returnCode = 22; break; }
				case "SendLog": {	returnCode = 23; break; }
				case "EnableTrace": {	returnCode = 24; break; }
				case "DisableTrace": {	returnCode = 25; break; }
				case "EnableSendLog": {	returnCode = 26; break; }
				case "DisableSendLog": {	returnCode = 27; break; }
				case "LogOff": {	returnCode = 28; break; }
				case "DbbConnection": {	returnCode = 29; break; }
				case "Login_V3": {	returnCode = 30; break; }
				case "Alert": {	returnCode = 31; break; }
				case "SendAlive_V3": {	returnCode = 32; break; }
				case "ConfigFileUpdate": {	returnCode = 33; break; }
				case "PurgeConfigFileErrors": {	returnCode = 34; break; }
				// ExecuteQuery and LogCommand share code 35, and GetName(35) returns only
				// LogCommand, so a Category built from ExecuteQuery and one rebuilt from its code
				// end up with different names.
				case "ExecuteQuery":
				case "LogCommand": {	returnCode = 35; break; }
				case "Login_V4": {	returnCode = 36; break; }
				case "LogOff_V2": {	returnCode = 37; break; }
				case "CustomNewMsg": {	returnCode = 38; break; }
				case "CustomMsgRead": {	returnCode = 39; break; }
				case "MQAck": {	returnCode = 40; break; }
				case "Error_V4": {	returnCode = 41; break; }
				case "CheckDatabase": {	returnCode = 42; break; }
				case "Login_V5": {	returnCode = 43; break; }
				case "LogOff_V3": {	returnCode = 44; break; }
				case "PictureMsg": {	returnCode = 45; break; }
				case "CabVersion": {	returnCode = 46; break; }
				case "AskFile": {	returnCode = 47; break; }
				case "GET_SIRF3_EE_V3": {	returnCode = 48; break; }
				case "MobileInfo": {	returnCode = 49; break; }
				case "PdaHasUpdate": {	returnCode = 50; break; }
				case "AskPlanning": {	returnCode = 51; break; }
				/*Added for BinLog*/
				case "LBS":	{	returnCode = 52; break; }
				case "Status1": {	returnCode = 53; break; }
				case "Status2":	{	returnCode = 54; break; }
				case "Command":	{	returnCode = 55; break; }
				case "Profile":	{	returnCode = 56; break; }
				case "LogBin":	{	returnCode = 57; break; }
				case "LogStr":	{	returnCode = 58; break; }
				case "AccSamples": {	returnCode = 59; break; }
				case "Di":	{	returnCode = 60; break; }
				case "Emergency":	{	returnCode = 255; break; }
				case "PowerSource":	{	returnCode = 61; break; }
				case "Battery":	{	returnCode = 62; break; }
				case "GpsDbb":	{	returnCode = 63; break; }
				case "ApplicationEvent":	{	returnCode = 64; break; }
				case "SimSerial": {	returnCode = 65; break; }
				case "Started_V3": {	returnCode = 66; break; }
				case "VirtualMemory": {	returnCode = 67; break; }
				case "EnvironmentAndDeviceInfo": {	returnCode = 68; break; }
				case "LicenseApplication": { returnCode = 69; break; }
			}
			return returnCode;
		}
    
		/// <summary>
		/// Gets the name of the category with its code.
		/// </summary>
		/// <param name="code">code of the category.</param>
		/// <returns>name of the category.</returns>
		public static string GetName(byte code)
		{
			// Empty is the result for codes without a case; with 0 to 69 and 255 listed, codes 70
			// to 254 fall to default.
			string returnCat = string.Empty;
			switch (code)
			{
				case  0: { returnCat = "Started_V2";					break; }
				case  1: { returnCat = "Authenticate_V2";			break; }
				case  2: { returnCat = "ClockSynch_V2";				break; }
				case  3: { returnCat = "SendLogDir";					break; }
				case  4: { returnCat = "SendLogDirDbb";				break; }
				case  5: { returnCat = "CheckUpdate";					break; }
				case  6: { returnCat = "SendAlive_V2";				break; }
				case  7: { returnCat = "GpsData";					break; }
				case  8: { returnCat = "CheckOut_V2";					break; }
				case  9: { returnCat = "BatteryLevel_V2";				break; }
				case 10: { returnCat = "Reboot_V2";					break; }
				case 11: { returnCat = "DbbName";						break; }
				case 12: { returnCat = "NewMsg_V2";					break; }
				case 13: { returnCat = "MsgRead_V2";					break; }
				case 14: { returnCat = "GET_SIRF3_EE_V2";				break; }
				case 15: { returnCat = "Error_V3";					break; }
				case 16: { returnCat = "Synchronize";					break; }
				case 17: { returnCat = "ClearCache";					break; }
				case 18: { returnCat = "Synchronization";				break; }
				case 19: { returnCat = "SetServerId";					break; }
				case 20: { returnCat = "VersionInfo";					break; }
				case 21: { returnCat = "UpdateAvailable";				break; }
				case 22: { returnCat = "Reset";						break; }
				case 23: { returnCat = "SendLog";					break; }
				case 24: { returnCat = "EnableTrace";					break; }
				case 25: { returnCat = "DisableTrace";				break; }
				case 26: { returnCat = "EnableSendLog";				break; }
				case 27: { returnCat = "DisableSendLog";				break; }
				case 28: { returnCat = "LogOff";						break; }
				case 29: { returnCat = "DbbConnection";				break; }
				case 30: { returnCat = "Login_V3";					break; }
				case 31: { returnCat = "Alert";						break; }
				case 32: { returnCat = "SendAlive_V3";					break; }
				case 33: { returnCat = "ConfigFileUpdate";				break; }
				case 34: { returnCat = "PurgeConfigFileErrors";			break; }
				case 35: { returnCat = "LogCommand";					break; }
				case 36: { returnCat = "Login_V4";					break; }
				case 37: { returnCat = "LogOff_V2";					break; }
				case 38: { returnCat = "CustomNewMsg";					break; }
				case 39: { returnCat = "CustomMsgRead";				break; }
				case 40: { returnCat = "MQAck";						break; }
				case 41: { returnCat = "Error_V4";					break; }
				case 42: { returnCat = "CheckDatabase";				break; }
				case 43: { returnCat = "Login_V5";					break; }
				case 44: { returnCat = "LogOff_V3";					break; }
				case 45: { returnCat = "PictureMsg";					break; }
				case 46: { returnCat = "CabVersion";					break; }
				case 47: { returnCat = "AskFile";						break; }
				case 48: { returnCat = "GET_SIRF3_EE_V3";				break; }
				case 49: { returnCat = "MobileInfo";					break; }
				case 50: { returnCat = "PdaHasUpdate";					break; }
				case 51: { returnCat = "AskPlanning";					break; }
				/* Added for BinLog */
				case 52: { returnCat = "LBS";							break; }
				case 53: { returnCat = "Status1";						break; }
				case 54: { returnCat = "Status2";						break; }
				case 55: { returnCat = "Command";						break; }
				case 56: { returnCat = "Profile";						break; }
				case 57: { returnCat = "LogBin";						break; }
				case 58: { returnCat = "LogStr";						break; }
				case 59: { returnCat = "AccSamples";					break; }
				case 60: { returnCat = "Di";							break; }
				case 255: { returnCat = "Emergency";						break; }
				case 61: { returnCat = "PowerSource";					break; }
				case 62: { returnCat = "Battery";						break; }
				case 63: { returnCat = "GpsDbb";						break; }
				case 64: { returnCat = "ApplicationEvent";				break; }
				case 65: { returnCat = "SimSerial";					break; }
				case 66: { returnCat = "Started_V3";					break; }
				case 67: { returnCat = "VirtualMemory";					break; }
				case 68: { returnCat = "EnvironmentAndDeviceInfo";		break; }
				case 69: { returnCat = "LicenseApplication";			break; }
					
				// Unknown codes are logged, not thrown, so callers must check for an empty name
				// themselves.
				default:
					CompactLogManager.Logger.Error("CompactDataTransfer - Category - GetName('" + code + "') : the category code '" + code + "' is not yet managed in the framework");
					break;
			}
			
			return returnCat;
		}

		
		/// <summary>
		/// Says if the two DataMessage have the same Content.
		/// </summary>
		/// <param name="m1">a DataMessage.</param>
		/// <param name="m2">another DataMessage.</param>
		/// <returns>true if the two DataMessages have the same Content, false if not.</returns>
		public static bool DataMessagesContentAreEqual(DataMessage m1, DataMessage m2)
		{
			// Stays false for any category without a case below, so only Error, the three
			// SendAlive names, CheckUpdate and AskFile can ever report equal contents.
			bool returnBool = false;
			// Names are compared rather than codes, so two categories sharing the UNDEFINED_BYTE
			// code but with different names never match.
			if (m1.CategoryName == m2.CategoryName)
			{
				switch (m1.CategoryName)
				{
					case "Error":
						// Both contents are cast to string; a non-string content throws
						// InvalidCastException, while two null contents compare equal.
						if ((string)m1.Content == (string)m2.Content)
						{
							returnBool = true;
						}
						break;
					// For these keep-alive categories, as for CheckUpdate below, the content is
					// not looked at: any two messages of the same category count as equal.
					case "SendAlive":
					case "SendAlive_V2":
					case "SendAlive_V3":
						returnBool = true;
						break;
					case "CheckUpdate": // checking always because the content is always = null !
						returnBool = true;
						break;
					// AskFile content must be an object[] whose element 0 is the file name string
					// and element 1 an object[] of key strings; any other shape throws on these
					// casts.
					case "AskFile":
						string file1 = (string)((object[])m1.Content)[0];
						string file2 = (string)((object[])m2.Content)[0];
						
						object[] keys1 = (object[])((object[])m1.Content)[1];
						object[] keys2 = (object[])((object[])m2.Content)[1];
						
						if (file1 == file2 && KeysAreSame(keys1, keys2))
						{
							returnBool = true;
						}
						break;
					// Planning requests are never treated as equal, even with identical content.
					case "AskPlanning":
						returnBool = false;
						break;
				}
			}
			return returnBool;
		}
		
		/// <summary>
		/// Says it the contents of the two arrays that contain the keys for the file to ask, are the same.
		/// </summary>
		/// <param name="keys1">first array.</param>
		/// <param name="keys2">second array.</param>
		/// <returns>true if the two arrays contain the same keys, false if not.</returns>
		private static bool KeysAreSame(object[] keys1, object[] keys2)
		{
			// Arrays of different lengths are unequal without any element being compared.
			bool res = false;
			if (keys1.Length == keys2.Length)
			{
				int i = 0;
				// Elements of keys1 are cast to string by foreach, so a non-string element throws
				// InvalidCastException; comparison is by string value, and two nulls at the same
				// index count as equal.
				foreach (string key1 in keys1)
				{
					if (key1 != (string)keys2[i])
					{
						break;
					}
					++i;
				}
				// i reaches keys1.Length only when no break happened; e.g. ["a","b"] against
				// ["a","c"] breaks at i = 1 and returns false, while two empty arrays give i = 0 =
				// Length and return true.
				if (i == keys1.Length)
				{
					res = true;
				}
			}
			
			return res;
		}
		
		#endregion
		
	}
	
}
