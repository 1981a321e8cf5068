namespace JobLib
{
	/// <summary>
	/// Declares its own Id, Name and Reference, hiding Entity's; only the constructor with id, name
	/// and reference also sets Entity's, other values set here are not seen through an Entity reference.
	/// </summary>
	public class Vehicle : Entity
	{
		private int _id = -1;
		private string _name = string.Empty;
		private string _reference = string.Empty;
		
		public Vehicle()
		{}
		
		public Vehicle(int id, string name) 
		{
			_id = id;
			_name = name;
		}
				
		/// <summary>
		/// Id stays -1 when only a name and reference are given.
		/// </summary>
		public Vehicle(string name, string reference) 
		{
			_name = name;
			_reference = reference;
		}
		
		public Vehicle(int id, string name, string reference) : base(id, name, reference, string.Empty, EntityCategory.VEHICLE)
		{
			_id = id;
			_name = name;
			_reference = reference;
		}
		
		
		#region accessors
		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}


		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}


		public string Reference
		{
			get
			{
				return _reference;
			}
			set
			{
				_reference = value;
			}
		}
		
		#endregion
		
		#region object table
		
		/// <summary>
		/// Reads the layout written by ToObjectTable: int id, string name, string reference; a null
		/// array gives null.
		/// </summary>
		public static Vehicle ObjectTableToVehicle(object[] o)
		{
			if (o==null)
				return null;
			
			int id = (int) o[0];
			string name = (string) o[1];
			string reference = (string) o[2];
			
			return new Vehicle(id, name, reference);
		}
		
		public object[] ToObjectTable()
		{
			return new object[] {_id, _name, _reference};
		}		
		#endregion		
	}	
}
