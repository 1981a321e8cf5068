/*
 * Holds a postal address as five free-text parts, empty by default, and joins them into a single
 * display line.
 */
namespace JobLib
{	
	public class GpsAddress 
	{
		private string _street = string.Empty;
		private string _number = string.Empty;
		private string _zip = string.Empty;
		private string _city = string.Empty;
		private string _country = string.Empty;

		public GpsAddress() {}
		
		public GpsAddress(string street, string number, string zip, string city, string country)
		{
			_street = street;
			_number = number;
			_zip = zip;
			_city = city;
			_country = country;
		}
		
		
		#region accessors	
		public string Street
		{
			get {
				return _street;
			}
			set {
				_street = value;
			}
		}
		
		
		public string Number
		{
			get {
				return _number;
			}
			set {
				_number = value;
			}
		}
		
		
		public string Zip
		{
			get {
				return _zip;
			}
			set {
				_zip = value;
			}
		}		
		
		
		public string City
		{
			get {
				return _city;
			}
			set {
				_city = value;
			}
		}		
		
		
		public string Country
		{
			get {
				return _country;
			}
			set {
				_country = value;
			}
		}
		#endregion
		
		public string ToString()
		{			
			// With street "Main", number "4", zip "1000", city "Town" and country "XY", this gives
			// "Main,4  1000 Town (XY)": there is no space after the comma and two spaces before
			// the zip. Null parts come out as empty text.
			return _street + "," + _number +  "  " + _zip +  " " + _city + " (" + _country  +  ")";
		}
	}
}
