using System;
using System.Globalization;

namespace CompactGPSManager.GPSLib
{
	/// <summary>
	/// NMEA 0183 parser for the $GPRMC and $GPGGA sentences. It keeps what the sentences parsed so
	/// far have told: RMC gives the position, date, time, speed and track; GGA the altitude, HDOP,
	/// the number of satellites in use and the fix quality.
	/// </summary>
	public class GPS
	{
		private const int MaxSatellites=30;
		private static readonly CultureInfo inv=CultureInfo.InvariantCulture;

		private Position pos=new Position(0,0,0,DateTime.MinValue,DateTime.MinValue);
		private Movement mov=new Movement(0,0);
		private decimal hdop;
		private Satellite[] satellites=NewSatellites(0);
		private StatusType gpsState=StatusType.NotSet;
		private Fix_TypeMode fixTypeMode=Fix_TypeMode.NotSet;

		public Position Pos
		{
			get { return this.pos; }
		}

		public Movement Mov
		{
			get { return this.mov; }
		}

		public decimal Hdop
		{
			get { return this.hdop; }
		}

		/// <summary>
		/// Only $GPGSA carries the VDOP, and it is not parsed: always 0.
		/// </summary>
		public decimal Vdop
		{
			get { return 0; }
		}

		/// <summary>
		/// 30 slots; GGA gives only how many satellites are in use, so the first that many slots
		/// are active, without ids.
		/// </summary>
		public Satellite[] Satellites
		{
			get { return this.satellites; }
		}

		/// <summary>
		/// RMC status: OK for A (valid fix), Warning for V.
		/// </summary>
		public StatusType GpsState
		{
			get { return this.gpsState; }
		}

		/// <summary>
		/// GGA fix quality; NotSet means no fix.
		/// </summary>
		internal Fix_TypeMode FixTypeMode
		{
			get { return this.fixTypeMode; }
		}

		/// <summary>
		/// Parses one sentence, from '$' to the checksum (a trailing CR is allowed). Returns false,
		/// leaving the state as it was, for another sentence type, a wrong checksum or a malformed
		/// field. needUpdate is true for an RMC sentence with a valid fix; stateChanged when
		/// GpsState changed.
		/// </summary>
		public bool ProcessSentence(string sentence,out bool stateChanged,out bool needUpdate)
		{
			stateChanged=false;
			needUpdate=false;
			string[] f=Fields(sentence);
			if (f==null)
				return false;

			try
			{
				if (f[0]=="$GPRMC")
				{
					StatusType state=(f[2]=="A" ? StatusType.OK : StatusType.Warning);
					if (state==StatusType.OK)
					{
						Position p=new Position(Coordinate(f[3],f[4]),Coordinate(f[5],f[6]),this.pos.Altitude,DateTime.ParseExact(f[9],"ddMMyy",inv),Time(f[1]));
						this.mov=new Movement(Number(f[7]),Number(f[8]));
						this.pos=p;
					}
					stateChanged=(state!=this.gpsState);
					this.gpsState=state;
					needUpdate=(state==StatusType.OK);
					return true;
				}
				if (f[0]=="$GPGGA")
				{
					Fix_TypeMode fix=(Fix_TypeMode)int.Parse(f[6],inv);
					if (fix!=Fix_TypeMode.NotSet)
					{
						Position p=new Position(Coordinate(f[2],f[3]),Coordinate(f[4],f[5]),Number(f[9]),this.pos.SatDate,Time(f[1]));
						Satellite[] s=NewSatellites(int.Parse(f[7],inv));
						this.hdop=Number(f[8]);
						this.pos=p;
						this.satellites=s;
					}
					this.fixTypeMode=fix;
					return true;
				}
			}
			catch (FormatException)
			{
			}
			catch (IndexOutOfRangeException)
			{
			}
			catch (ArgumentOutOfRangeException)
			{
			}
			return false;
		}

		/// <summary>
		/// The comma-separated fields, the first being "$GPxxx"; null when the sentence does not
		/// start with '$' or its checksum (XOR of the characters between '$' and '*') is wrong.
		/// </summary>
		private static string[] Fields(string sentence)
		{
			sentence=sentence.TrimEnd('\r','\n',' ');
			if (!sentence.StartsWith("$"))
				return null;

			int star=sentence.IndexOf('*');
			if (star>=0)
			{
				int sum=0;
				for (int i=1;i<star;i++)
					sum^=sentence[i];
				int expected;
				if (!int.TryParse(sentence.Substring(star+1),NumberStyles.HexNumber,inv,out expected) || expected!=sum)
					return null;
				sentence=sentence.Substring(0,star);
			}
			return sentence.Split(',');
		}

		/// <summary>
		/// An empty field gives 0.
		/// </summary>
		private static decimal Number(string field)
		{
			return field.Length==0 ? 0 : decimal.Parse(field,NumberStyles.Float,inv);
		}

		/// <summary>
		/// NMEA [d]ddmm.mmmm with its hemisphere letter to decimal degrees, e.g. 4807.038,N gives
		/// 48.1173.
		/// </summary>
		private static decimal Coordinate(string value,string hemisphere)
		{
			decimal v=Number(value);
			decimal degrees=Math.Floor(v/100);
			decimal d=degrees+(v-degrees*100)/60;
			return (hemisphere=="S" || hemisphere=="W") ? -d : d;
		}

		/// <summary>
		/// hhmmss[.sss] as a time of day on 0001-01-01.
		/// </summary>
		private static DateTime Time(string field)
		{
			return DateTime.MinValue.AddHours(int.Parse(field.Substring(0,2),inv)).AddMinutes(int.Parse(field.Substring(2,2),inv)).AddSeconds(double.Parse(field.Substring(4),NumberStyles.Float,inv));
		}

		private static Satellite[] NewSatellites(int inUse)
		{
			Satellite[] s=new Satellite[MaxSatellites];
			for (int i=0;i<MaxSatellites;i++)
			{
				s[i]=new Satellite();
				s[i].Active=(i<inUse);
				s[i].Channel=i+1;
			}
			return s;
		}
	}
}
