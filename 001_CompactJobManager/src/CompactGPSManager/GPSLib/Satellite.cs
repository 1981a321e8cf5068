/*
 * Holds one satellite's readings as mutable properties and converts them to and from a six-slot
 * object array for the persistence layer. ToObjectTable writes the slots in a fixed order and
 * ToSatellite reads them back in that same order. Clone makes an independent copy.
 */
using CompactPersistenceManager;

namespace CompactGPSManager.GPSLib
{
	public class Satellite:IPersistentObject
	{
		int id;
		int snr;
		int elevation;
		int azimuth;
		bool active;
		int channel;

		public Satellite()
		{
		}

		public int ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id=value;
			}
		}

		public int SNR
		{
			get
			{
				return this.snr;
			}
			set
			{
				this.snr=value;
			}
		}

		public int Elevation
		{
			get
			{
				return this.elevation;
			}
			set
			{
				this.elevation=value;
			}
		}

		public int Azimuth
		{
			get
			{
				return this.azimuth;
			}
			set
			{
				this.azimuth=value;
			}
		}

		public bool Active
		{
			get
			{
				return this.active;
			}
			set
			{
				this.active=value;
			}
		}

		public int Channel
		{
			get
			{
				return this.channel;
			}
			set
			{
				this.channel=value;
			}
		}

		public object ObjectTableToObject(object[] objectTable)
		{
			return Satellite.ToSatellite(objectTable);
		}
		
		/// <summary>
		/// A null array returns null. Otherwise slots 0–5 are unboxed in the order ToObjectTable
		/// writes them. An array with fewer than six slots throws IndexOutOfRangeException, and a
		/// slot that holds another boxed type, such as a long, throws InvalidCastException.
		/// </summary>
		public static Satellite ToSatellite(object[] o)
		{
			if (o==null)
				return null;
			Satellite s=new Satellite();
			s.id=(int)o[0];
			s.snr=(int)o[1];
			s.elevation=(int)o[2];
			s.azimuth=(int)o[3];
			s.active=(bool)o[4];
			s.channel=(int)o[5];
			return s;
			
		}
		
		public object[] ToObjectTable()
		{
			
			// The slot order here is the contract that ToSatellite depends on, so reordering one
			// side breaks the other.
			return new object[] {this.id,
								this.snr,
								this.elevation,
								this.azimuth,
								this.active,
								this.channel};
		}


		public object Clone()
		{
			Satellite s=new Satellite();
			s.id=this.id;
			s.snr=this.snr;
			s.elevation=this.elevation;
			s.azimuth=this.azimuth;
			s.active=this.active;
			s.channel=this.channel;
			return s;
		}
	}
}
