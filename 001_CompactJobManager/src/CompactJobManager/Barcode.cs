/*
 * Scan holds one barcode with its timestamp, position index and scanned flag, and converts to and
 * from an XML SCAN element with BARCODE and DATE children. Every constructor chains into the
 * private four-argument one, and any value not passed defaults to the current time, index -1 and
 * not scanned. ScanList keys scans by barcode, numbers them in insertion order, deep-clones itself
 * and converts to a GoodOrScanList.
 */
using System;
using System.Xml;
using System.Globalization;
using CompactUtilities;
using TimeZoneHelper;

namespace CompactJobManager
{
	/// <summary>
	/// Represent a barcode scannable, in the XML format or an empty good. Which means a GoodOrScan
	/// </summary>
	public class Scan
	{
		/// <summary>
		/// Element names shared by GetXmlDescription, XmlToScan and AppendChild, so the writer and
		/// the readers agree on the tags.
		/// </summary>
		private   const string _SCAN = "SCAN";
		private   const string _BARCODE = "BARCODE";
		private   const string _DATE = "DATE";
		private bool _isScanned = false;

		/// <summary>
		/// Chains to the barcode-only constructor, which stamps the current time and index -1, then
		/// overwrites the index with the one given.
		/// </summary>
		internal Scan(string barcode, int index) : this(barcode)
		{
			_index = index;
		}

		public Scan(string barcode) : this(barcode,TimeZoneHelper.TimeZoneHelper.DateTimeNow())
		{

		}

		public Scan(string barcode, DateTime date, bool isScanned) : this(barcode, date, -1, isScanned)
		{
		}

		public Scan(string barcode, DateTime date) : this(barcode, date, -1)
		{
		}

		private string _barcode = string.Empty;
		public string Barcode
		{
			get { return _barcode; }
		}

		private DateTime _date = DateTime.MinValue;
		public DateTime Date
		{
			get { return _date; }
		}

		public bool IsScanned
		{
			get
			{
				return _isScanned;
			}
		}

		private readonly int _index = -1;
		public int Index
		{
			get
			{
				return _index;
			}
		}

		private Scan(string barcode, DateTime date, int index) : this(barcode, date, index, false)
		{
		}

		private Scan(string barcode, DateTime date, int index, bool isScanned)
		{
			_barcode = barcode;
			_date = date;
			_index = index;
			_isScanned = isScanned;
		}

		public Scan(GoodOrScan scan) : this(scan.Barcode, scan.Date, scan.Index, scan.IsScanned)
		{
		}

		public Scan Clone()
		{
			// The object initializer restores the scanned flag, because the three-argument private
			// constructor resets it to false; barcode, date and index are kept unchanged.
			return new Scan(_barcode, _date, _index){_isScanned = this._isScanned};
		}

		public string GetXmlDescription()
		{
			XmlDocument xmlDocument = new XmlDocument();

			XmlElement scanElement = xmlDocument.CreateElement(Scan._SCAN);

			XmlElement barcodeElement = xmlDocument.CreateElement(Scan._BARCODE);
			XmlElement dateElement = xmlDocument.CreateElement(Scan._DATE);
			scanElement.AppendChild(barcodeElement);	
			scanElement.AppendChild(dateElement);	
			barcodeElement.InnerText = this.Barcode;
			// Written with the invariant culture, which XmlToScan also uses to parse it, so the
			// date reads back whatever the device culture is.
			dateElement.InnerText = this.Date.ToString(System.Globalization.CultureInfo.InvariantCulture);
			xmlDocument.AppendChild(scanElement);

			return xmlDocument.InnerXml;
		}

		public static Scan XmlToScan(string xmlContent)
		{
			// Stays null when the text has no SCAN node; index and scanned flag are not in the
			// XML, so a parsed scan has index -1 and is not scanned.
			Scan scan = null;

			XmlNode scanNode = XmlHelper.SelectSingleNode(XmlHelper.LoadXmlString(xmlContent), Scan._SCAN);

			if (scanNode != null)
			{
				string barcode		= XmlHelper.SelectSingleNodeText(scanNode, Scan._BARCODE);
				DateTime date		= Convert.ToDateTime(XmlHelper.SelectSingleNodeText(scanNode, Scan._DATE), CultureInfo.InvariantCulture);

				scan = new Scan(barcode, date);
			}

			return scan;
		}

		public static void AppendChild(string xmlDescription, ref XmlElement xmlElt)
		{
			Scan.AppendChild(xmlDescription, ref xmlElt, string.Empty);
		}

		public static void AppendChild(string xmlDescription, ref XmlElement xmlElt, string dateTimePattern)
		{
			XmlNode scanNode = XmlHelper.SelectSingleNode(XmlHelper.LoadXmlString(xmlDescription), Scan._SCAN);

			if (scanNode != null)
			{
				// An empty pattern keeps the DATE text as stored; otherwise it is reparsed with
				// the invariant culture and rewritten with the pattern under the current culture.
				if (dateTimePattern != string.Empty)
				{
					DateTime date = Convert.ToDateTime(XmlHelper.SelectSingleNodeText(scanNode, Scan._DATE), CultureInfo.InvariantCulture);

					string dateStr = date.ToString(dateTimePattern);
					XmlHelper.SetSingleNodeText(scanNode, Scan._DATE, dateStr);
				}

				XmlElement newScanElt = XmlHelper.AppendChild(xmlElt, Scan._SCAN);
				// The inner XML is copied, so the BARCODE and DATE child elements are kept.
				newScanElt.InnerXml = scanNode.InnerXml;
			}
		}

		public void UpdateScanStateAndTimestamp(bool isScanned)
		{
			_isScanned = isScanned;
			// The timestamp is refreshed on every call, whether the flag is turned on or off.
			_date = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
		}
		
		public static int CompareByDate(Scan x, Scan y)
		{
			return x.Date.CompareTo(y.Date);
		}
		
		public static string GetBarcode(Scan s)
		{
			return s.Barcode;
		}
	}

	/// <summary>
	/// Liste of scan elements.
	/// </summary>
	public class ScanList : System.Collections.Generic.Dictionary<string, Scan>
	{
		public ScanList(){}

		public ScanList(System.Collections.Generic.List<Scan> listOfScan)
		{
			foreach (Scan scan in listOfScan)
			{
				this.Add(scan);
			}
		}

		public ScanList(System.Collections.ArrayList listOfScan)
		{
			foreach (string barcode in listOfScan)
			{
				this.Add(barcode);
			}
		}

		public Scan Add(string barcode)
		{
			// The index is the count before insertion, so barcodes added to an empty list get 0, 1
			// and 2; indexes are not renumbered when a scan is removed. A barcode already present
			// makes Dictionary.Add throw.
			Scan scan = new Scan(barcode, this.Count);
			this.Add(barcode, scan);
			return scan;
		}

		public bool Contains(string barcode)
		{
			return this.ContainsKey(barcode);
		}

		public Scan GetItem(string barcode)
		{
			Scan scan = null;
			if(this.Contains(barcode))
				scan = this[barcode];

			return scan;
		}

		public void Remove(Scan scan)
		{
			// Removes by barcode key, so whatever scan is stored under that barcode goes, not only
			// this instance.
			if (this.Contains(scan.Barcode))
				this.Remove(scan.Barcode);
		}

		public ScanList Clone()
		{
			ScanList result = new ScanList();
			foreach (Scan scan in this.Values)
			{
				result.Add(scan.Clone());
			}
			return result;
		}

		public void Add(Scan scan)
		{
			this.Add(scan.Barcode, scan);
		}

		public GoodOrScanList ToGoodOrScanList()
		{
			GoodOrScanList list = new GoodOrScanList();

			// Items come in the dictionary's enumeration order, which Dictionary does not
			// guarantee to be insertion order.
			foreach (Scan scan in this.Values)
			{
				list.Add(scan);
			}

			return list;
		}
	}

}
