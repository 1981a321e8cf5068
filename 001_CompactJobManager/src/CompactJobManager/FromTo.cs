/*
 * FromTo holds a From and a To moment together with outcome data for them. That data is a
 * cancelled flag, problem and anomaly codes with their descriptions, partial details and a
 * JobInfoList. Every constructor except the parameterless one chains into the sixteen-argument
 * one, which fills missing ids with -1, strings with empty, partial with false and 0, and job
 * infos with a new list. ToObjectTable flattens the record into thirteen items.
 * ObjectTableToFromTo and ObjectTableForServerToFromTo rebuild it, choosing a layout from the
 * table length and from what item 1 or 2 holds. The job info methods forward to the JobInfos list.
 */
using System;
using CompactUtilities;
using CompactJobManager;

namespace CompactJobManager
{

	/// <summary>
	/// Summary description for FromTo.
	/// </summary>
	public class FromTo
	{
		#region Fields
		private From _from;
		private To _to;
		private bool _cancelled;
		private bool _isPartial;
		private int _partialNumberParcels;

		/// <summary>
		/// -1 marks an id that is not set. The field initializers and the chained constructors use
		/// the same -1, so the parameterless constructor gives the same defaults as the others.
		/// </summary>
		private int _id = -1;
		private int _projectId = -1;
		private int _phaseId = -1;
		private int _driverId = -1;

		private string _problemCode = string.Empty;
		private string _problemDescription = string.Empty;
		/// <summary>
		/// Starts as an empty list, so the job info helpers work on a FromTo built with the
		/// parameterless constructor. The setter and the full constructor can still store null
		/// here.
		/// </summary>
		private JobInfoList _jobInfoList = new JobInfoList ();

		private string _anomalyCode = string.Empty;
		private string _anomalyDescription = string.Empty;
		private string _partialCodeAnomaly = string.Empty;
		private string _partialAnomalyDescription = string.Empty;
		#endregion

		#region Constructors
		public FromTo ()
		{
		}

		public FromTo (int id, int phaseId, From from, To to, bool cancelled)
			: this (id, -1, phaseId, -1, from, to, cancelled, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		public FromTo (int id, int phaseId, int driverId, From from, To to, bool cancelled)
			: this (id, -1, phaseId, driverId, from, to, cancelled, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		/// <summary>
		/// Leaves From and To null, and ToObjectTable then writes null into items 1 and 2.
		/// </summary>
		public FromTo (int driverId)
			: this (-1, -1, -1, driverId, null, null, false, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		public FromTo (int driverId, From from)
			: this (-1, -1, -1, driverId, from, null, false, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		public FromTo (int driverId, From from, To to)
			: this (-1, -1, -1, driverId, from, to, false, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		public FromTo (int driverId, From from, To to, bool cancelled, string problemCode, string problemDescription, string anomalyCode, string anomalyDescription, bool isPartial, string partialCodeAnomaly, int partialNumberParcels, string partialAnomalyDescription)
			: this (-1, -1, -1, driverId, from, to, cancelled, problemCode, problemDescription, anomalyCode, anomalyDescription, isPartial, partialCodeAnomaly, partialNumberParcels, partialAnomalyDescription, new JobInfoList ())
		{
		}
		
		public FromTo (int driverId, From from, To to, bool cancelled, string problemCode, string problemDescription, string anomalyCode, string anomalyDescription, bool isPartial, string partialCodeAnomaly, int partialNumberParcels, string partialAnomalyDescription, JobInfoList jobInfos)
			: this (-1, -1, -1, driverId, from, to, cancelled, problemCode, problemDescription, anomalyCode, anomalyDescription, isPartial, partialCodeAnomaly, partialNumberParcels, partialAnomalyDescription, jobInfos)
		{
		}
		
		public FromTo (int id, int projectId, int phaseId, int driverId, From from, To to, bool cancelled, 
				string problemCode, string problemDescription, string anomalyCode, string anomalyDescription) 
			: this (id, projectId, phaseId, driverId, from, to, cancelled, problemCode, problemDescription, anomalyCode, anomalyDescription, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}

		public FromTo (int id, int phaseId, int driverId, From from, To to, bool cancelled, 
				string problemCode, string problemDescription, string anomalyCode, string anomalyDescription)
			: this (id, -1, phaseId, driverId, from, to, cancelled, problemCode, problemDescription, anomalyCode, anomalyDescription, false, string.Empty, 0, string.Empty, new JobInfoList ())
		{
		}
		
		public FromTo (int id, int phaseId, int driverId, From from, To to, bool cancelled, 
				string problemCode, string problemDescription, string anomalyCode, string anomalyDescription, bool isPartial, 
				string partialCodeAnomaly, int partialNumberParcels, string partialAnomalyDescription)
			: this (id, -1, phaseId, driverId, from, to, cancelled, problemCode, problemDescription, anomalyCode, anomalyDescription, isPartial, partialCodeAnomaly, partialNumberParcels, partialAnomalyDescription, new JobInfoList ())
		{
		}
		
		/// <summary>
		/// This is the only constructor that assigns fields. The job info list passed in is stored
		/// as it is, not copied, so the caller and this object share it.
		/// </summary>
		public FromTo (int id, int projectId, int phaseId, int driverId, From from, To to, bool cancelled, 
				string problemCode, string problemDescription, string anomalyCode, string anomalyDescription, bool isPartial, 
				string partialCodeAnomaly, int partialNumberParcels, string partialAnomalyDescription, JobInfoList jobInfos)
		{
			_id = id;
			_projectId = projectId;
			_phaseId = phaseId;
			_driverId = driverId;
			_from = from;
			_to = to;
			_cancelled = cancelled;
			_problemCode = problemCode;
			_problemDescription = problemDescription;
			_anomalyCode = anomalyCode;
			_anomalyDescription = anomalyDescription;
			_isPartial = isPartial;
			_partialCodeAnomaly = partialCodeAnomaly;
			_partialNumberParcels = partialNumberParcels;
			_partialAnomalyDescription = partialAnomalyDescription;
			_jobInfoList = jobInfos;
		}
		#endregion	

		#region Attributes
		public int Id
		{
			get{return _id;}
			set{_id = value;}
		}
		
		public int ProjectId
		{				
			get{return _projectId;}
			set{_projectId = value;}
		}

		public int DriverId
		{				
			get{return _driverId;}
			set{_driverId = value;}
		}

		public From From
		{	
			get{return _from;}
			set{_from = value;}
		}

		public To To
		{	
			get{return _to;}
			set{_to = value;}
		}

		public bool Cancelled 
		{
			get{return _cancelled;}
			set{_cancelled = value;}
		}

		public string ProblemCode
		{
			get{return _problemCode;}
			set{_problemCode = value;}
		}

		public string ProblemDescription
		{
			get{return _problemDescription;}
			set{_problemDescription = value;}
		}
		
		public string AnomalyCode
		{
			get{return _anomalyCode;}
			set{_anomalyCode = value;}
		}

		public string AnomalyDescription
		{
			get{return _anomalyDescription;}
			set{_anomalyDescription = value;}
		}

		
		public bool IsPartial
		{
			get{return _isPartial;}
			set{_isPartial = value;}
		}
			
		public string PartialCodeAnomaly
		{
			get{return _partialCodeAnomaly;}
			set{_partialCodeAnomaly = value;}
		}

		public int PartialNumberParcels 
		{
			get{return _partialNumberParcels;}
			set{_partialNumberParcels = value;}
		}

		public string PartialAnomalyDescription
		{
			get{return _partialAnomalyDescription;}
			set{_partialAnomalyDescription = value;}
		}

		public JobInfoList JobInfos
		{
			get{return _jobInfoList;}
			set{_jobInfoList = value;}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Recording a problem also cancels the pair. SetAnomaly does the same, while SetPartial
		/// only raises IsPartial and leaves Cancelled as it was.
		/// </summary>
		internal void SetProblem (string code, string description)
		{
			ProblemCode = code;
			ProblemDescription = description;
			Cancelled = true;
		}

		internal void SetAnomaly (string code, string description)
		{
			AnomalyCode = code;
			AnomalyDescription = description;
			Cancelled = true;
		}

		internal void SetPartial (string code, int nbParcel, string description)
		{
			PartialCodeAnomaly = code;
			PartialNumberParcels = nbParcel;
			PartialAnomalyDescription = description;
			IsPartial = true;
		}

		public object[] ToObjectTable ()
		{
			// Item order: 0 is the driver id; 1 and 2 are the From and To tables or null; 3 is
			// cancelled; 4 and 5 are the problem code and description; 6 and 7 are the anomaly
			// code and description; 8 to 11 are the partial flag, code, parcel count and
			// description; 12 is the job infos. The readers index by these positions. Id,
			// ProjectId and the phase id are not written, so an object rebuilt from this table has
			// -1 for all three.
			return new object [] { _driverId, 
					(_from == null)? null: _from.ToObjectTable (),
					(_to == null)? null: _to.ToObjectTable (),
					_cancelled,
					_problemCode,
					_problemDescription,
					_anomalyCode,
					_anomalyDescription,
					_isPartial,
					_partialCodeAnomaly,
					_partialNumberParcels,
					_partialAnomalyDescription,
					_jobInfoList.ToObjectTable ()
			};
		}
		
		/// <summary>
		/// The table length picks the layout. 13 items include job infos, 12 stop at the partial
		/// description, 8 stop at the anomaly description, and any other length gives only the
		/// driver id, From and To. A null table returns null.
		/// </summary>
		public static FromTo ObjectTableToFromTo (object[] o) 
		{
			if (o == null)
				return null;

			// When item 1 is null or an object table of any length other than six, items 1 and 2
			// are moment tables for From and To. A six-item item 1 instead falls through to the
			// next check, where both items are read by DateHelper as date tables.
			if ((o.Length == 13) && ((o[1] == null) || (((object[])o[1]).Length != 6)))
				return new FromTo ((int)o[0], 
					From.ObjectTableToFrom ((object[])o[1]),
					To.ObjectTableToTo ((object[])o[2]),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11],
					JobInfoList.ObjectTableToJobInfoList ((object[])o[12]));

			if (o.Length == 13)
				return new FromTo ((int)o[0], 
					new From (DateHelper.ObjectTableToDateTime ((object[])o[1])),
					new To (DateHelper.ObjectTableToDateTime ((object[])o[2])),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11],
					JobInfoList.ObjectTableToJobInfoList ((object[])o[12]));
			
			if ((o.Length == 12) && ((o[1] == null) || (((object[])o[1]).Length != 6)))
				return new FromTo ((int)o[0], 
					From.ObjectTableToFrom ((object[])o[1]),
					To.ObjectTableToTo ((object[])o[2]),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11]);

			if (o.Length == 12)
				return new FromTo ((int)o[0], 
					new From (DateHelper.ObjectTableToDateTime ((object[])o[1])),
					new To (DateHelper.ObjectTableToDateTime ((object[])o[2])),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11]);
			
			// With eight items the partial fields take false, empty and 0, and JobInfos starts as
			// a new empty list.
			if (o.Length == 8)
				return new FromTo ((int)o[0], 
					new From (DateHelper.ObjectTableToDateTime ((object[])o[1])),
					new To (DateHelper.ObjectTableToDateTime ((object[])o[2])),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					false,
					string.Empty,
					0,
					string.Empty);

			// For any other length only items 0 to 2 are read. Cancelled is then false, every code
			// and description is empty, and From and To are always read as date tables.
			return new FromTo ((int)o[0], 
				new From (DateHelper.ObjectTableToDateTime ((object[])o[1])),
				new To (DateHelper.ObjectTableToDateTime ((object[])o[2])));
		}

		/// <summary>
		/// This returns the same table as ToObjectTable, whose items 1 and 2 are object tables, not
		/// DateTime values. ObjectTableForServerToFromTo therefore reads it through its final
		/// fallback.
		/// </summary>
		public object[] ToObjectTableForServer ()
		{
			return ToObjectTable ();
		}

		/// <summary>
		/// Server tables of 13 or 12 items are recognised by a DateTime in item 1. Anything that
		/// does not match falls back to ObjectTableToFromTo, which casts items 1 and 2 to object[].
		/// </summary>
		public static FromTo ObjectTableForServerToFromTo (object[] o) 
		{
			if (o == null)
				return null;

			// From and To are built from the date alone through their date constructors.
			if ((o.Length == 13) && (o[1] is System.DateTime))
				return new FromTo ((int)o[0], 
					new From ((System.DateTime)o[1]),
					new To ((System.DateTime)o[2]),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11],
					JobInfoList.ObjectTableToJobInfoList ((object[])o[12]));

			if ((o.Length == 12) && (o[1] is System.DateTime))
				return new FromTo ((int)o[0], 
					new From ((System.DateTime)o[1]),
					new To ((System.DateTime)o[2]),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					(bool)o[8],
					(string)o[9],
					(int)o[10],
					(string)o[11]);
			
			if ((o.Length == 8) && (o[2] is System.DateTime))
				return new FromTo ((int)o[0], 
					new From ((System.DateTime)o[1]),
					new To ((System.DateTime)o[2]),
					(bool)o[3], 
					(string)o[4],
					(string)o[5],
					(string)o[6],
					(string)o[7],
					false,
					string.Empty,
					0,
					string.Empty);

			// Case JobLib V2 to be able to open file saved with JobLib V1
			return ObjectTableToFromTo (o);
		}
		#endregion

		public FromTo Clone ()
		{
			// From, To and the job info list are copied through their own Clone methods, and a
			// null stays null. Ids, flags and strings are copied as values.
			return new FromTo (_id, _projectId, _phaseId, _driverId, _from == null? null: _from.Clone (), _to == null? null: _to.Clone (), _cancelled,
				_problemCode, _problemDescription, _anomalyCode, _anomalyDescription, _isPartial, _partialCodeAnomaly, _partialNumberParcels, _partialAnomalyDescription, _jobInfoList == null? null: _jobInfoList.Clone ());
		}

		#region Job infos
		internal void AddJobInfo (JobInfo jobInfo)
		{
			this.JobInfos.Add (jobInfo);
		}

		internal void RemoveJobInfo (string key)
		{
			this.JobInfos.RemoveAll (key);
		}

		internal JobInfoList GetJobInfo (JobInfoFilter filter)
		{
			return this.JobInfos.GetJobInfo (filter);
		}

		/// <summary>
		/// The single-key overloads pass an empty valuePart. What an empty valuePart matches is
		/// decided by JobInfoList.
		/// </summary>
		internal JobInfoList GetJobInfo (string key)
		{
			return this.JobInfos.GetJobInfo (key, string.Empty);
		}

		internal JobInfoList GetJobInfo (string key, string valuePart)
		{
			return this.JobInfos.GetJobInfo (key, valuePart);
		}

		internal JobInfo GetLastJobInfo (string key, string valuePart)
		{
			return this.JobInfos.GetLastJobInfo (key, valuePart);
		}

		internal JobInfo GetUniqueJobInfo (string key)
		{
			return GetUniqueJobInfo (key, string.Empty);
		}

		internal JobInfo GetUniqueJobInfo (string key, string valuePart)
		{
			return this.JobInfos.GetUniqueJobInfo (key, valuePart);
		}
		#endregion
	}
}
