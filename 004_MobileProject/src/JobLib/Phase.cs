/*
 * Specializes PhaseBase with a fixed set of phase types, converts between those types and their
 * string names, and rebuilds phases from object tables. ToType accepts several alias spellings
 * (TANK, TOQG, LADENQG, AANAFKOPPELEN, ANDERE, POLITIEDOUANE) alongside the canonical names, while
 * TypeToString only ever produces canonical names, so a string passed through ToType and then
 * TypeToString comes back normalized. GetGpsState parses a type name and picks its default GPS
 * state. ToObjectTable wraps the base table in a one-element array, and ObjectTableToPhase unwraps
 * o[0] through the base helper before calling a constructor. The overrides of CreatePhase,
 * GetGpsStateForPhaseBase and ObjectTableToObject let base-class code create and rebuild Phase
 * instances through an existing instance.
 */
using System;

namespace JobLib
{
    /// <summary>
    /// Represent the general information for a phase
    /// </summary>
	public class Phase : CompactJobManager.PhaseBase
	{
		#region Constructor
		/// <summary>
		/// Create an empty phase
		/// </summary>
		public Phase(int sequence, Phase.PhaseType type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, bool canBeInterrupted, CompactJobManager.PhaseStateList allowedStates)
			: base(sequence, TypeToString(type), defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, canBeInterrupted, allowedStates) { }


		/// <summary>
		/// Create a full phase
		/// </summary>
		public Phase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, CompactJobManager.PhaseBase.StatusCode status, CompactJobManager.FromTo fromTo, CompactJobManager.FromToList fromTos, bool canBeInterrupted, CompactJobManager.PhaseStateList allowedStates, CompactUtilities.TimeCounter timeWatcher)
			: base(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher) { }


		/// <summary>
		/// Create a phase for start with the type and actual driver status
		/// </summary>
		public Phase(Phase.PhaseType type, string name, string description, CompactJobManager.FromToList fromTos, string defaultDriverStatus, CompactPositionManager.PositionMgr.PositionState gpsState)
			: this(TypeToString(type), name, description, fromTos, defaultDriverStatus, gpsState) { }


		/// <summary>
		/// Create a phase for start with the type and actual driver status. GPS state will be the default one.
		/// </summary>
		public Phase(string type, string name, string description, CompactJobManager.FromToList fromTos, string defaultDriverStatus)
			: base(type, name, description, fromTos, defaultDriverStatus, CompactPositionManager.PositionMgr.PositionState.On)
		{
		}

		/// <summary>
		/// Create a phase for start with the type and actual driver status. GPS state too.
		/// </summary>
		public Phase(string type, string name, string description, CompactJobManager.FromToList fromTos, string defaultDriverStatus, CompactPositionManager.PositionMgr.PositionState gpsState)
			: base(type, name, description, fromTos, defaultDriverStatus, gpsState)
		{
		}


		/// <summary>
		/// Create a complete phase
		/// </summary>
		public Phase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, CompactJobManager.PhaseBase.StatusCode status, CompactJobManager.FromTo fromTo, CompactJobManager.FromToList fromTos, bool canBeInterrupted, CompactJobManager.PhaseStateList allowedStates, CompactUtilities.TimeCounter timeWatcher, string defaultDriverStatus)
			: base(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher, defaultDriverStatus) { }

		/// <summary>
		/// Create a complete phase
		/// </summary>
		public Phase(int sequence, string type, string defaultDriverDrivingStatus, string defaultDriverStoppedStatus, string name, string description, CompactJobManager.PhaseBase.StatusCode status, CompactJobManager.FromTo fromTo, CompactJobManager.FromToList fromTos, bool canBeInterrupted, CompactJobManager.PhaseStateList allowedStates, CompactUtilities.TimeCounter timeWatcher, string defaultDriverStatus, CompactPositionManager.PositionMgr.PositionState gpsState)
			: base(sequence, type, defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher, defaultDriverStatus, gpsState) { }

		#endregion

		/// <summary>
		/// Convert a string to a type
		/// </summary>
		public static Phase.PhaseType ToType(string typeName)
		{
			// This starts as default(PhaseType), which is NONE (value 0), but it is never
			// returned: every matching case overwrites it and the default case throws.
			Phase.PhaseType result = new Phase.PhaseType();

			// Matching is exact and case-sensitive, so "drive" or " DRIVE" is rejected; a null
			// string matches no case and also reaches the default.
			switch (typeName)
			{
				case "NONE":			result = Phase.PhaseType.NONE; break;
				case "UNDEFINED":		result = Phase.PhaseType.UNDEFINED; break;
				case "DRIVE":			result = Phase.PhaseType.DRIVE; break;
				case "WAITLOADUNLOAD":	result = Phase.PhaseType.WAITLOADUNLOAD; break;
				case "LOAD":			result = Phase.PhaseType.LOAD; break;
				case "UNLOAD":			result = Phase.PhaseType.UNLOAD; break;
				case "TANKUP":			result = Phase.PhaseType.TANKUP; break;
				// Alias: "TANK" yields TANKUP, and TypeToString turns it back into "TANKUP", not
				// "TANK".
				case "TANK":			result = Phase.PhaseType.TANKUP; break;
				case "REST":			result = Phase.PhaseType.REST; break;
				case "SLEEP":			result = Phase.PhaseType.SLEEP; break;
				case "PRIVATE":			result = Phase.PhaseType.PRIVATE; break;
				case "WAIT":			result = Phase.PhaseType.WAIT; break;
				// Alias for DRIVETOQG; both spellings give the same member.
				case "TOQG":			result = Phase.PhaseType.DRIVETOQG; break;
				case "DRIVETOQG":		result = Phase.PhaseType.DRIVETOQG; break;
				// Alias: "LADENQG" maps to LOADQG.
				case "LADENQG":			result = Phase.PhaseType.LOADQG; break;
				case "LOADQG":			result = Phase.PhaseType.LOADQG; break;
				case "GARAGEQG":		result = Phase.PhaseType.GARAGEQG; break;
				// "AANAFKOPPELEN" maps to COUPLE, which is a separate member from COUPLING and
				// UNCOUPLING.
				case "AANAFKOPPELEN":	result = Phase.PhaseType.COUPLE; break;
				case "COUPLE":			result = Phase.PhaseType.COUPLE; break;
				// "ANDERE" and "OTHER" both give OTHER.
				case "ANDERE":			result = Phase.PhaseType.OTHER; break;
				case "OTHER":			result = Phase.PhaseType.OTHER; break;
				// "POLITIEDOUANE" and "POLICECUSTOMS" both give POLICECUSTOMS.
				case "POLITIEDOUANE":	result = Phase.PhaseType.POLICECUSTOMS; break;
				case "POLICECUSTOMS":	result = Phase.PhaseType.POLICECUSTOMS; break;
				case "LOADING_WAREHOUSE": result = Phase.PhaseType.LOADING_WAREHOUSE; break;
				case "UNLOADING_WAREHOUSE": result = Phase.PhaseType.UNLOADING_WAREHOUSE; break;
				case "BREAKDOWN": result = Phase.PhaseType.BREAKDOWN; break;
				case "UPLOAD_PICTURES": result = Phase.PhaseType.UPLOAD_PICTURES; break;
				case "COUPLING": result = Phase.PhaseType.COUPLING; break;
				case "UNCOUPLING": result = Phase.PhaseType.UNCOUPLING; break;
				case "CHECKLIST": result = Phase.PhaseType.CHECKLIST; break;
				// Any unlisted name ends here, so GetGpsState and ObjectTableToPhase, which call
				// ToType, pass this exception on to their callers.
				default: throw new ApplicationException("JobLib - Phase - ToType('" + typeName + "') : this type is not yet managed.");
			}

			return result;
		}

		/// <summary>
		/// To convert a type to a string
		/// </summary>
		/// <param name="type">enum description</param>
		/// <returns>Type name</returns>
		public static string TypeToString(Phase.PhaseType type)
		{
			// Never returned as is: each case assigns a name and the default throws, so callers
			// never receive an empty string.
			string result = string.Empty;

			// There is one case per enum member; a member added to PhaseType without a case here
			// throws in the default.
			switch (type)
			{
				case Phase.PhaseType.NONE:					result = "NONE"; break;
				case Phase.PhaseType.UNDEFINED:				result = "UNDEFINED"; break;
				case Phase.PhaseType.DRIVE:					result = "DRIVE"; break;
				case Phase.PhaseType.WAITLOADUNLOAD:		result = "WAITLOADUNLOAD"; break;
				case Phase.PhaseType.LOAD:					result = "LOAD"; break;
				case Phase.PhaseType.UNLOAD:				result = "UNLOAD"; break;
				case Phase.PhaseType.TANKUP:				result = "TANKUP"; break;
				case Phase.PhaseType.REST:					result = "REST"; break;
				case Phase.PhaseType.SLEEP:					result = "SLEEP"; break;
				case Phase.PhaseType.PRIVATE:				result = "PRIVATE"; break;
				case Phase.PhaseType.WAIT:					result = "WAIT"; break;
				case Phase.PhaseType.DRIVETOQG:				result = "DRIVETOQG"; break;
				case Phase.PhaseType.LOADQG:				result = "LOADQG"; break;
				case Phase.PhaseType.GARAGEQG:				result = "GARAGEQG"; break;
				case Phase.PhaseType.COUPLE:				result = "COUPLE"; break;
				case Phase.PhaseType.OTHER:					result = "OTHER"; break;
				case Phase.PhaseType.POLICECUSTOMS:			result = "POLICECUSTOMS"; break;
				case Phase.PhaseType.LOADING_WAREHOUSE:		result = "LOADING_WAREHOUSE"; break;
				case Phase.PhaseType.UNLOADING_WAREHOUSE:	result = "UNLOADING_WAREHOUSE"; break;

				case Phase.PhaseType.BREAKDOWN: result = "BREAKDOWN"; break;
				case Phase.PhaseType.UPLOAD_PICTURES: result = "UPLOAD_PICTURES"; break;
				case Phase.PhaseType.COUPLING: result = "COUPLING"; break;
				case Phase.PhaseType.UNCOUPLING: result = "UNCOUPLING"; break;
				case Phase.PhaseType.CHECKLIST: result = "CHECKLIST"; break;
				
				// Also reached by integers cast to PhaseType outside the declared range; for
				// example, (PhaseType)99 gives "99" in the message.
				default: throw new ApplicationException("JobLib - Phase - TypeToString('" + type.ToString() + "') : this type is not yet managed.");
			}
			return result;
		}

		/// <summary>
		/// By type, set default value for the GPS states.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public override CompactPositionManager.PositionMgr.PositionState GetGpsStateForPhaseBase(string typeName)
		{
			// Delegates to the static GetGpsState, so base-class code holding any phase instance
			// gets the same per-type default as a static caller.
			return GetGpsState(typeName);
		}

		/// <summary>
		/// Factory override that lets base-class code build a new Phase without naming the
		/// subclass; the arguments go unchanged to the six-argument string constructor.
		/// </summary>
		public override CompactJobManager.PhaseBase CreatePhase(string type, string name, string description, CompactJobManager.FromToList ftList, string defaultDriverStatus, CompactPositionManager.PositionMgr.PositionState gpsState)
		{
			return new Phase(type, name, description, ftList, defaultDriverStatus, gpsState);
		}


		/// <summary>
		/// By type, set default value for the GPS states.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public static CompactPositionManager.PositionMgr.PositionState GetGpsState(string typeName)
		{
			// On is also the value the UNDEFINED case assigns; every case that does not throw
			// overwrites it.
			CompactPositionManager.PositionMgr.PositionState result = CompactPositionManager.PositionMgr.PositionState.On;

			// The name is parsed first, so an unknown name throws inside ToType before this
			// switch, and aliases resolve here; for example, "TANK" becomes TANKUP and gives Off.
			switch (Phase.ToType(typeName))
			{
				case PhaseType.DRIVE:			
				case PhaseType.DRIVETOQG:
				// These three types get Always; every other handled type gets Off, except
				// UNDEFINED, which gets On.
				case PhaseType.OTHER:					result = CompactPositionManager.PositionMgr.PositionState.Always; break;

				case Phase.PhaseType.WAITLOADUNLOAD:
				case Phase.PhaseType.LOAD:				
				case Phase.PhaseType.UNLOAD:
				case Phase.PhaseType.TANKUP:			
				case Phase.PhaseType.REST:				
				case Phase.PhaseType.SLEEP:					
				case Phase.PhaseType.PRIVATE:			
				case Phase.PhaseType.WAIT:				
				case Phase.PhaseType.LOADQG:				
				case Phase.PhaseType.GARAGEQG:				
				case Phase.PhaseType.COUPLE:	
				case Phase.PhaseType.POLICECUSTOMS:	
				case Phase.PhaseType.LOADING_WAREHOUSE:	
				case Phase.PhaseType.UNLOADING_WAREHOUSE:
				case Phase.PhaseType.BREAKDOWN:
				case Phase.PhaseType.UPLOAD_PICTURES:
				case Phase.PhaseType.COUPLING:
				case Phase.PhaseType.UNCOUPLING:
				// Nineteen types share Off through fall-through; a type added to this list takes
				// the same value.
				case Phase.PhaseType.CHECKLIST:		result = CompactPositionManager.PositionMgr.PositionState.Off; break;

				// UNDEFINED is the only type that keeps On.
				case Phase.PhaseType.UNDEFINED:			result = CompactPositionManager.PositionMgr.PositionState.On; break;
				// ToType can return NONE, and NONE has no case in this switch, so
				// GetGpsState("NONE") ends here and throws.
				default: throw new ApplicationException("JobLib - Phase - GetGpsState('" + typeName + "') : this type is not yet managed.");
			}
			return result;
		}	// PositionMgr.PositionState GetGpsState()


		#region ObjectTableConversion
		/// <summary>
		/// Create a REAL phase for an object table
		/// </summary>
		/// <param name="o">Object table</param>
		/// <returns>Phase object if input is good</returns>
		public static Phase ObjectTableToPhase(object[] o)
		{
			// If no job
			if (o == null) return null;

			// Get parameters
			object[] parameters = CompactJobManager.PhaseBase.BaseObjectTableToPhaseObjectTable((object[])o[0]);
			// Indices follow the order of the flattened table from
			// BaseObjectTableToPhaseObjectTable. o must hold an object[] at index 0, and each cast
			// throws InvalidCastException if the entry has a different type.
			int sequence = (int)parameters[0];
			// The name is parsed, then converted back to a string for the constructor, so an
			// unknown name throws here and an alias is stored as its canonical name.
			Phase.PhaseType type = Phase.ToType((string)parameters[1]);
			string defaultDriverDrivingStatus = (string)parameters[2];
			string defaultDriverStoppedStatus = (string)parameters[3];
			string name = (string)parameters[4];
			string description = (string)parameters[5];
			// Enum and bool entries are unboxed, so the boxed value must be exactly that type.
			CompactJobManager.PhaseBase.StatusCode status = (CompactJobManager.PhaseBase.StatusCode)parameters[6];
			CompactJobManager.FromTo fromTo = (CompactJobManager.FromTo)parameters[7];
			CompactJobManager.FromToList fromTos = (CompactJobManager.FromToList)parameters[8];
			bool canBeInterrupted = (bool)parameters[9];
			CompactJobManager.PhaseStateList allowedStates = (CompactJobManager.PhaseStateList)parameters[10];
			CompactUtilities.TimeCounter timeWatcher = (CompactUtilities.TimeCounter)parameters[11];
			// Index 12 is not read; reading resumes at 13 and 14.
			string defaultDriverStatus = (string)parameters[13];
			CompactPositionManager.PositionMgr.PositionState gpsState = (CompactPositionManager.PositionMgr.PositionState)parameters[14];

			// Return job
			return new Phase(sequence, Phase.TypeToString(type), defaultDriverDrivingStatus, defaultDriverStoppedStatus, name, description, status, fromTo, fromTos, canBeInterrupted, allowedStates, timeWatcher, defaultDriverStatus, gpsState);
		}


		/// <summary>
		/// Create a REAL phase for an object table for the server
		/// </summary>
		/// <param name="o">Object table</param>
		/// <returns>Phase object if input is good</returns>
		public static Phase ObjectTableToPhaseForServer(object[] o)
		{
			// If no job
			if (o == null) return null;

			// Get parameters
			object[] parameters = CompactJobManager.PhaseBase.BaseObjectTableToPhaseObjectTableForServer((object[])o[0]);
			// The server table is shorter: six entries, with the type name at index 0 and the GPS
			// state at index 5.
			Phase.PhaseType type = Phase.ToType((string)parameters[0]);
			string name = (string)parameters[1];
			string description = (string)parameters[2];
			CompactJobManager.FromToList fromTos = (CompactJobManager.FromToList)parameters[3];
			string defaultDriverStatus = (string)parameters[4];
			// The GPS state comes from the table, not from GetGpsState, so a stored value takes
			// precedence over the per-type default.
			CompactPositionManager.PositionMgr.PositionState gpsState = (CompactPositionManager.PositionMgr.PositionState)parameters[5];

			// Return job
			return new Phase(type, name, description, fromTos, defaultDriverStatus, gpsState);
		}
		#endregion

		#region Interface
		#region Phase type
		/// <summary>
		/// Allowed type for phase
		/// </summary>
		public enum PhaseType
		{
            #region EXCLUDEFROMCOVERAGE
			/// <summary>
			/// Values come from position: NONE = 0 through CHECKLIST = 23. Inserting a member
			/// renumbers every member after it.
			/// </summary>
			NONE,
			UNDEFINED,
			DRIVE,
			WAITLOADUNLOAD,
			LOAD,
			UNLOAD,
			TANKUP,
			REST,
			SLEEP,
			PRIVATE,
			WAIT,
			DRIVETOQG,
			LOADQG,
			GARAGEQG,
			COUPLE,
			OTHER,
			POLICECUSTOMS,
			LOADING_WAREHOUSE,
			UNLOADING_WAREHOUSE,
            BREAKDOWN,
            UPLOAD_PICTURES,
            COUPLING,
            UNCOUPLING,
            CHECKLIST
            #endregion EXCLUDEFROMCOVERAGE
		};
		
		/// <summary>
		/// Strings to use for the types
		/// </summary>
		public static class TypeStrings
		{
            /// <summary>
            /// Only some types have a constant here; each value equals the canonical name that
            /// TypeToString returns and ToType accepts.
            /// </summary>
            public const string DRIVE = "DRIVE";
            public const string WAITLOADUNLOAD = "WAITLOADUNLOAD";
            public const string LOAD = "LOAD";
            public const string UNLOAD = "UNLOAD";
            public const string LOADING_WAREHOUSE = "LOADING_WAREHOUSE";
            public const string UNLOADING_WAREHOUSE = "UNLOADING_WAREHOUSE";
            public const string BREAKDOWN = "BREAKDOWN";
            public const string UPLOAD_PICTURES = "UPLOAD_PICTURES";
            public const string COUPLING = "COUPLING";
            public const string UNCOUPLING = "UNCOUPLING";
            public const string CHECKLIST = "CHECKLIST";
		}
		#endregion Phase type



		#region Variables
		#endregion Variables



		#region Constructors
		#endregion Constructors



		#region Constants
		#endregion Constants



		#region Properties
		#endregion Properties



		#region Functions
		#region ObjectTableConversion
		/// <summary>
		/// To convert a Phase into an object table
		/// </summary>
		/// <returns>Phase as an object table</returns>
		public override object[] ToObjectTable()
		{
			// The base table is nested as the only element of the outer array, which is where
			// ObjectTableToPhase reads it, at o[0].
			object[] parameters0 = (object[])this.BaseToObjectTable();

			// A one-element wrapper; the flattened fields stay inside parameters0.
			object[] parameters = new object[]
			{
				parameters0
			};


			// Return object
			return parameters;
		}


		/// <summary>
		/// To convert a Phase for server into an object table
		/// </summary>
		/// <returns>Phase as an object table</returns>
		public override object[] ToObjectTableForServer()
		{
			// Same wrapping for the server form; ObjectTableToPhaseForServer unwraps it at o[0].
			object[] parameters0 = (object[])this.BaseToObjectTableForServer();

			object[] parameters = new object[]
			{
				parameters0
			};


			// Return object
			return parameters;
		}


		/// <summary>
		/// To convert an Object table into a phase
		/// </summary>
		/// <returns>Phase object</returns>
		/// <param name="o">Phase as an object table</param>
		public override object ObjectTableToObject(object[] o)
		{
			// The instance is not used: a new Phase is built from o, and a null o gives null.
			return ObjectTableToPhase(o);
		}


		/// <summary>
		/// To convert an Object table into a phase for the server
		/// </summary>
		/// <returns>Phase object</returns>
		/// <param name="o">Phase as an object table</param>
		public override object ObjectTableToObjectForServer(object[] o)
		{
			// Like ObjectTableToObject, but it reads the six-entry server layout.
			return ObjectTableToPhaseForServer(o);
		}
		#endregion
		#endregion
		

		/// <summary>
		/// Log something
		/// </summary>
		/// <param name="error">What to log</param>
		protected override void LogFullFramework(string error)
		{
		}
		#endregion
	}

}
