/*
 * Carries three kinds of data between XML, in-memory objects and a local database. PictureJobInfo
 * reads a job's Picture XML into either inline base64 bytes or a file reference, and
 * UpdateXmlValue rewrites it into the file-reference form once the bytes are stored elsewhere.
 * Good holds an identifier, quantity, unit type, date and scans, and turns to and from a GOOD XML
 * element. GoodList indexes goods by Id. GoodOrScanList flattens goods into one row per scan, or
 * one row per good when there are no scans, and ToGoodList regroups those rows. DbHelperMgr
 * creates the list tables when given a SQLite connector, migrates their schema version and reads
 * list entries by group code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using CompactDatabaseManager;
using CompactLogManager;
using CompactUtilities;
using TimeZoneHelper;
using XPFCore.Media;

namespace CompactJobManager
{
    /// <summary>
    /// A job of kind "PICTURE" whose Value is a Picture XML document. The constructor decides from
    /// that document whether the content is inline or lives in a file at Path.
    /// </summary>
    public class PictureJobInfo : JobInfo
    {
        /// <summary>
        /// Picture type without a leading dot, taken from a file extension or from the Type tag.
        /// </summary>
        private string _type;
        /// <summary>
        /// Picture content. It is null when the picture is referenced by path, and the Bytes getter
        /// then fills it from the file on first use.
        /// </summary>
        private byte[] _bytes;
        private string _location;
        private string _path;
        private string _filename;
        private DateTime _timestamp;
        /// <summary>
        /// Fourteen digits, year through second, with no separators. It is used both to write the
        /// Timestamp tag and to parse it back, and also inside generated file names.
        /// </summary>
        private const string _timestampPattern = "yyyyMMddHHmmss";

        /// <summary>
        /// XPath union of child names, relative to the document element, so only its direct
        /// children match. Type and ID children are not listed and survive UpdateXmlValue.
        /// </summary>
        private const string _xpathToRemove =
            "Bytes|Filename|Prefix|Suffix|Path|Location|Timestamp";

        /// <summary>
        /// Element names shared by the XML writers and the parsing constructor. PictureId is
        /// written as "ID".
        /// </summary>
        public static class XmlKeys
        {
            public const string Picture = "Picture";
            public const string Type = "Type";
            public const string ToSave = "ToSave";
            public const string Prefix = "Prefix";
            public const string Suffix = "Suffix";
            public const string Bytes = "Bytes";
            public const string Location = "Location";
            public const string Path = "Path";
            public const string Timestamp = "Timestamp";
            public const string Filename = "Filename";
            public const string PictureId = "ID";
        }

        public string Type => _type;

        /// <summary>
        /// Lazy load: when no bytes are held, the whole file at Path is read once and cached. Later
        /// calls return the cached array even if the file changes. A file longer than
        /// Int32.MaxValue makes Convert.ToInt32 throw.
        /// </summary>
        public byte[] Bytes
        {
            get {
                if (_bytes == null)
                {
                    using (FileStream r = new FileStream (Path, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader br = new BinaryReader(r))
                        {
                            _bytes = br.ReadBytes(Convert.ToInt32(r.Length));
                        }
                    }
                }
                return _bytes;
            }
        }

        public string Location => _location;

        public string Path => _path;

        public string Filename => _filename;

        public DateTime Timestamp => _timestamp;

        /// <summary>
        /// Parses Value in a fixed order. The timestamp is read first, then the Bytes tag is
        /// checked and wins over Path, and the remaining tags are read. Any failure inside the try
        /// is rethrown as PictureJobInfoException naming the tag being read.
        /// </summary>
        public PictureJobInfo(JobInfo ji)
            : base("PICTURE", ji.Value, ji.Date)
        {
            XmlDocument xd = new XmlDocument();
            try
            {
                xd.LoadXml(ji.Value);
            }
            catch (Exception e)
            {
                throw new PictureJobInfoException("error while loading xml value", e);
            }


            // Reassigned before each read, often inline inside call arguments, so the catch below
            // can report which tag was being parsed when the failure happened.
            string xpath = null;
            try
            {
                xpath = XmlKeys.Picture;
                XmlNode picture = XmlHelper.SelectSingleNode(xd, "/" + xpath);

                xpath = XmlKeys.Timestamp;
                string timestamp = XmlHelper.SelectSingleNodeText(picture, xpath, false);
                // A missing or empty Timestamp falls back to the current time from TimeZoneHelper,
                // so _timestamp is always set before it is used to build a file name.
                if (!string.IsNullOrEmpty(timestamp)) 
                {
                    // The null provider means the current culture, but the pattern is all digits.
                    // The text must be exactly fourteen digits or ParseExact throws, which is then
                    // wrapped below.
                    _timestamp = DateTime.ParseExact(timestamp, _timestampPattern, null);
                }
                else
                {
                    _timestamp = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                } 

                // The presence of the element alone selects the inline form. An empty Bytes tag,
                // as written by CreatePictureXml with doNotSendBytes, decodes to a zero-length
                // array rather than falling through to Path.
                if (picture.SelectSingleNode (XmlKeys.Bytes) != null) 
                {
                    _bytes = Convert.FromBase64String (XmlHelper.SelectSingleNodeText (picture, xpath = XmlKeys.Bytes));
                    _location = string.Empty;
                    _path = string.Empty;

                    string filename = XmlHelper.SelectSingleNodeText(picture, xpath = XmlKeys.Filename, false);
                    // With a Filename tag, the type comes from its extension. For example
                    // "photo.jpg" gives the type "jpg".
                    if (!string.IsNullOrEmpty(filename))
                    {
                        _filename = filename;
                        _type = System.IO.Path.GetExtension(filename).TrimStart('.');
                    }
                    else
                    {
                        _type = XmlHelper.SelectSingleNodeText (picture, xpath = XmlKeys.Type);


                        string prefix = XmlHelper.SelectSingleNodeText(picture, xpath = XmlKeys.Prefix, false);
                        string suffix = XmlHelper.SelectSingleNodeText(picture, xpath = XmlKeys.Suffix, false);
                        // The name is built from _timestamp, which is why the timestamp is parsed
                        // first. With prefix "A", suffix "B" and type "jpg", the result is
                        // "A_IMG_" followed by fourteen digits, then "B.jpg".
                        _filename = prefix + @"_IMG_" + _timestamp.ToString(_timestampPattern) + suffix + "." + _type;
                    }
                } 
                else if(picture.SelectSingleNode(XmlKeys.Path) != null)
                {
                    // The path form requires Location and Path. The type and file name are both
                    // derived from Path, for example ".../x.png" gives "png" and "x.png".
                    _location = XmlHelper.SelectSingleNodeText(picture, xpath=XmlKeys.Location);
                    _path = XmlHelper.SelectSingleNodeText(picture, xpath=XmlKeys.Path);
                    _type = System.IO.Path.GetExtension(_path).TrimStart('.');
                    _filename = System.IO.Path.GetFileName(_path);

                    // Leaving the bytes null makes the Bytes getter read the file at _path when
                    // the content is needed.
                    _bytes = null;
                }
                else 
                {
                    // Thrown inside the try, so the catch below wraps it again with the last tag
                    // name tried.
                    throw new PictureJobInfoException ("picture xml has no tag Bytes nor Path");
                }
            }
            catch (Exception e) 
            {
                throw new PictureJobInfoException ("error while parsing xml tag " + xpath, e);
            } 		
        }

        /// <summary>
        /// Writes the naming form: Type, Prefix and Suffix with no Filename. The parsing
        /// constructor therefore rebuilds the file name from these tags and the timestamp. Null
        /// bytes produce an empty Bytes tag.
        /// </summary>
        public static string CreatePictureXml (byte[] bytes, string type, string prefix, string suffix, DateTime timestamp)
        {
            XmlDocument xd = new XmlDocument ();
            XmlNode rootElt = AppendChild(xd, XmlKeys.Picture);
            AppendChild (rootElt, XmlKeys.Type, type);
            AppendChild (rootElt, XmlKeys.Prefix, prefix);
            AppendChild (rootElt, XmlKeys.Suffix, suffix);
            AppendChild (rootElt, XmlKeys.Bytes, EncodeBytes(bytes));
            AppendChild(rootElt, XmlKeys.Timestamp, timestamp.ToString(_timestampPattern));
            return xd.OuterXml;
        }

        /// <summary>
        /// A null array becomes an empty string, which the parsing constructor decodes as
        /// zero-length content.
        /// </summary>
        private static string EncodeBytes(byte[] bytes)
        {
            if (bytes == null)
            {
                return string.Empty;
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// By default the Bytes tag is written empty, so the parsed job takes the inline branch
        /// with no content and uses Filename. When Filename is non-empty, the parser ignores Type
        /// and it never reads ID.
        /// </summary>
        public static string CreatePictureXml(XPFImageFile picture, bool doNotSendBytes = true)
        {
            XmlDocument xd = new XmlDocument();
            XmlNode rootElt = AppendChild(xd, XmlKeys.Picture);
            AppendChild(rootElt, XmlKeys.Bytes, doNotSendBytes ? string.Empty : EncodeBytes(picture.Bytes));
            AppendChild(rootElt, XmlKeys.Filename, picture.FileName);
            AppendChild(rootElt, XmlKeys.PictureId, picture.Id);
            AppendChild(rootElt, XmlKeys.Timestamp, picture.Timestamp.ToString(_timestampPattern));
            AppendChild(rootElt, XmlKeys.Type, picture.Scope.ToString());
            return xd.OuterXml;
        }

        /// <summary>
        /// The filename must be a bare name. FileInfo rejects malformed paths, and a value with a
        /// directory part, such as "dir/a.jpg" against "a.jpg", fails the comparison. Both errors
        /// are rethrown wrapped with the bad name.
        /// </summary>
        public static string CreatePictureXml (byte[] bytes, string filename, DateTime timestamp)
        {
            try
            {
                FileInfo info = new FileInfo(filename);
                if (filename != System.IO.Path.GetFileName(filename))
                {
                    throw new PictureJobInfoException("filename is not canonical: '" + filename + "' != '" +
                                                      System.IO.Path.GetFileName(filename) + "'");
                }
            }
            catch (Exception ex)
            {
                throw new PictureJobInfoException("PictureJobInfo.CreatePictureXml(filename='" + filename + "'): bad filename", ex);
            }

			XmlDocument xd = new XmlDocument ();
            XmlNode rootElt = AppendChild(xd, XmlKeys.Picture);
            AppendChild (rootElt, XmlKeys.Bytes, EncodeBytes (bytes));
            AppendChild(rootElt, XmlKeys.Filename, filename);
            AppendChild(rootElt, XmlKeys.Timestamp, timestamp.ToString(_timestampPattern));
			return xd.OuterXml;
        }

        /// <summary>
        /// Builds the path form with Location, Path and Timestamp, the same children UpdateXmlValue
        /// appends. It returns the document itself rather than its string.
        /// </summary>
        private static XmlDocument CreateStrippedPictureXml (string location, string path, DateTime timestamp)
        {
            XmlDocument xd = new XmlDocument ();
            XmlNode rootElt = AppendChild(xd, XmlKeys.Picture);
            AppendChild (rootElt, XmlKeys.Location, location);
            AppendChild (rootElt, XmlKeys.Path, path);
            AppendChild(rootElt, XmlKeys.Timestamp, timestamp.ToString(_timestampPattern));
			return xd;
        }

        /// <summary>
        /// Converts Value to the path form. It drops the inline and naming children and appends
        /// Location, Path and the job's existing timestamp, keeping the original or defaulted time.
        /// Only _location and _path change here, so _bytes, _type and _filename keep their values.
        /// </summary>
        public void UpdateXmlValue (string location, string path)
        {
            _location = location;
            _path = path;

            XmlDocument xd = new XmlDocument ();
            xd.LoadXml (Value);

            // The SelectNodes result is copied into a list first, so removing children while
            // iterating does not skip nodes.
            foreach (XmlNode n in xd.DocumentElement.SelectNodes(_xpathToRemove).Cast<XmlNode>().ToList())
            {
                xd.DocumentElement.RemoveChild (n);
            }

            XmlHelper.AppendChild(xd.DocumentElement, XmlKeys.Location, location);
            XmlHelper.AppendChild(xd.DocumentElement, XmlKeys.Path, path);
            XmlHelper.AppendChild(xd.DocumentElement, XmlKeys.Timestamp, _timestamp.ToString(_timestampPattern));
            Value = xd.OuterXml;
        }

        /// <summary>
        /// Reading Bytes may first load the file at Path. Disposing the BinaryWriter also closes
        /// the supplied outputStream, so the caller cannot use that stream afterwards.
        /// </summary>
        public void SavePicture (FileStream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter (outputStream))
            {
                bw.Write (Bytes);
            }
        }

        /// <summary>
        /// Works for both document and element parents. A document has no owner document, so the
        /// cast supplies it directly, while elements use OwnerDocument to create the child.
        /// </summary>
        private static XmlNode AppendChild (XmlNode parent, string childName)
        {
            var doc = parent as XmlDocument;
            if (doc == null)
            {
                doc = parent.OwnerDocument;
            }

            return parent.AppendChild (doc.CreateElement (childName));
        }

        private static XmlNode AppendChild (XmlNode parent, string childName, string childValue)
        {
            XmlNode node = AppendChild (parent, childName);
            node.InnerText = childValue;
            return node;
        }
    }
}

namespace CompactJobManager
{
	/// <summary>
	/// A counted item with an identifier, quantity, unit type, date, position index and a list of
	/// scanned barcodes. A quantity of -1 and an empty type mean unset, and both are left out of
	/// the XML.
	/// </summary>
	public class Good 
	{
        private string _id = string.Empty;
        private Int32 _quantity = -1;
        private string _type = string.Empty;
        private ScanList _scanList = new ScanList();
        private DateTime _date = DateTime.MinValue;
        private Int32 _index = -1;

        private const string _GOOD = "GOOD";
        private const string _ID = "GOODID";
        private const string _QUANTITY = "QUANTITY";
        private const string _TYPE = "UNITTYPE";
        private const string _DATE = "DATE";
        private const string _BARCODES = "BARCODES";
        private const string _BARCODE = "BARCODE";
    
        /// <summary>
        /// Chains through the public constructor, which stamps the current time and sets index -1,
        /// then replaces the index with the given position.
        /// </summary>
        internal Good(string id, Int32 quantity, string type, ScanList scanList, int index) : this(id, quantity, type, scanList)
        {
            _index = index;
        }

        public Good (string id, Int32 quantity, string type, ScanList scanList)
            : this(id, quantity, type, scanList, TimeZoneHelper.TimeZoneHelper.DateTimeNow())
        {
        }

        public Good (string id, Int32 quantity, string type, ScanList scanList, DateTime date) : this(id,quantity,type,scanList,date,-1)
        { 
        }
        
        private Good (string id, Int32 quantity, string type, ScanList scanList, DateTime date, Int32 index)
        {
            _id = id;
            _quantity = quantity;
            _type = type;
            _scanList = scanList;
            _date = date;
            _index = index;
        }

		/// <summary>
		/// Takes the row's id, quantity, type, date and index, but starts with a new empty
		/// ScanList. Any scans must be added separately, as GoodOrScanList.ToGoodList does.
		/// </summary>
		public Good ( GoodOrScan good ) : this ( good.Id, good.Quantity, good.Type, new ScanList(), good.Date, good.Index )
		{
		}

		public string Id 
        {
            get 
            { 
                return _id;
            }
        }

        public Int32 Quantity 
        {
            get 
            { 
                return _quantity;
            }
        }

		public string Type 
        {
            get 
            { 
                return _type;
            }
        }

        public DateTime Date 
        {
            get 
            { 
                return _date;
            }

            set 
            { 
                _date = value;
            }
        }

        public Int32 Index 
        {
            get 
            { 
                return _index;
            }
            
            set 
            { 
                _index = value;
            }
        }

        public ScanList ScanList 
        {
            get 
            { 
                return _scanList;
            }
        }

        /// <summary>
        /// The clone receives the same ScanList instance, so scans added through either object are
        /// seen by both.
        /// </summary>
        public Good Clone ()
        {
            return new Good (_id, _quantity, _type, _scanList, _date, _index);
        }

        /// <summary>
        /// Builds GOOD with GOODID, optional QUANTITY and UNITTYPE, DATE and optional BARCODES of
        /// SCAN entries. Every element is created up front, but only those meeting their condition
        /// are attached. Dates use invariant-culture formatting so XmlToGood can parse them back on
        /// any device culture.
        /// </summary>
        public string GetXmlDescription()
        {
            XmlDocument xd = new XmlDocument ();
            XmlElement goodElt = xd.CreateElement (Good._GOOD);
            xd.AppendChild (goodElt);

            XmlElement goodIdElt = xd.CreateElement ( Good._ID);
            XmlElement goodQuantityElt = xd.CreateElement (Good._QUANTITY);
            XmlElement goodTypeElt = xd.CreateElement (Good._TYPE);
            XmlElement goodDateElt = xd.CreateElement (Good._DATE);
            XmlElement goodBarcodeListElt = xd.CreateElement (Good._BARCODES);

            goodElt.AppendChild ( goodIdElt);
            if ( Quantity > -1)
            {
                goodElt.AppendChild (goodQuantityElt);
            }
            if (Type != string.Empty)
            {
                goodElt.AppendChild (goodTypeElt);
            }
            goodElt.AppendChild (goodDateElt);
            // BARCODES is attached only when scans exist. The loop below runs only in that case
            // too, so SCAN elements never go into a detached parent.
            if ( _scanList.Count > 0)
            {
                goodElt.AppendChild (goodBarcodeListElt);
            }

            goodIdElt.InnerText = Id;
            if (Quantity > -1)
            {
                goodQuantityElt.InnerText = Quantity.ToString ();
            }
            if (Type != string.Empty)
            {
                goodTypeElt.InnerText = Type;
            }
            goodDateElt.InnerText = this.Date.ToString (CultureInfo.InvariantCulture);

            foreach (Scan s in _scanList.Values)
            {
                XmlElement scanElt = xd.CreateElement ("SCAN");
                goodBarcodeListElt.AppendChild (scanElt);

                XmlElement barcodeElt = xd.CreateElement (Good._BARCODE);
                XmlElement barcodeDateElt = xd.CreateElement (Good._DATE);
                scanElt.AppendChild ( barcodeElt);
                scanElt.AppendChild ( barcodeDateElt);

                barcodeElt.InnerText = s.Barcode;
                barcodeDateElt.InnerText = s.Date.ToString (CultureInfo.InvariantCulture);
            }
            // The document has no declaration node, so InnerXml is just the GOOD element markup.
            return xd.InnerXml;
        }

        /// <summary>
        /// Reverses GetXmlDescription and returns null when the text has no GOOD root. QUANTITY and
        /// UNITTYPE are read as optional while GOODID and DATE are not. The result gets index -1
        /// because it goes through the date-taking constructor.
        /// </summary>
        public static Good XmlToGood (string xmlContent)
        {
            Good g = null;
            XmlDocument xd = XmlHelper.LoadXmlString (xmlContent);
            XmlNode goodNode = XmlHelper.SelectSingleNode (xd, Good._GOOD);
            if (goodNode != null)
            {
                string id = XmlHelper.SelectSingleNodeText (goodNode, Good._ID);
                Int32 quantity = -1;
                XmlHelper.ConvertSingleNodeText<Int32>(goodNode, Good._QUANTITY, Convert.ToInt32, out quantity, false);
                string type = XmlHelper.SelectSingleNodeText (goodNode, Good._TYPE, false);
                // Parsed with the invariant culture to match the format written by
                // GetXmlDescription.
                DateTime date = Convert.ToDateTime (XmlHelper.SelectSingleNodeText (goodNode, Good._DATE), CultureInfo.InvariantCulture);

                ScanList sList = GetScanList (goodNode);

                g = new Good (id, quantity, type, sList, date);
            }
            return g;
        }

        /// <summary>
        /// An empty pattern leaves DATE exactly as it appears in the description.
        /// </summary>
        public static void AppendChild (string xmlDescription, ref XmlElement xmlElt)
        {
            AppendChild(xmlDescription, ref xmlElt, string.Empty);
        }
        
        /// <summary>
        /// Parses a GOOD description and, when a pattern is given, rewrites its DATE in that
        /// pattern, for example "yyyyMMddHHmmss". It then adds a new GOOD child under xmlElt
        /// holding copies of the parsed children. Without a GOOD root nothing is appended, and
        /// xmlElt itself is never reassigned.
        /// </summary>
        public static void AppendChild ( string xmlDescription, ref XmlElement xmlElt, string dateTimePattern)
        {
            XmlDocument doc = XmlHelper.LoadXmlString (xmlDescription);
            XmlNode goodNode = XmlHelper.SelectSingleNode (doc, _GOOD);
            if (goodNode != null)
            {
                if (dateTimePattern != string.Empty)
                {
                    DateTime date = Convert.ToDateTime (XmlHelper.SelectSingleNodeText (goodNode, Good._DATE),
                        CultureInfo.InvariantCulture);
                    string sDate = date.ToString (dateTimePattern);
                    XmlHelper.SetSingleNodeText (goodNode, Good._DATE, sDate);
                }
                XmlHelper.AppendChild (xmlElt, _GOOD).InnerXml = goodNode.InnerXml;
            }
        }

		/// <summary>
		/// BARCODES is optional and gives an empty list when absent, but each SCAN inside it must
		/// have BARCODE and DATE. Dates use the invariant culture, as in GetXmlDescription.
		/// </summary>
		private static ScanList GetScanList ( XmlNode goodNode )
        {
            ScanList scanList = new ScanList ();
            XmlNode barcodesNode = XmlHelper.SelectSingleNode (goodNode, _BARCODES, false);
            if ( barcodesNode != null)
            {
                XmlNodeList scans = XmlHelper.SelectNodeList (barcodesNode, "SCAN");
                foreach (XmlNode scan in scans)
                {
                    string barcode = XmlHelper.SelectSingleNodeText (scan, _BARCODE);
                    DateTime date = Convert.ToDateTime (XmlHelper.SelectSingleNodeText (scan, _DATE), CultureInfo.InvariantCulture);
                    scanList.Add ( new Scan ( barcode, date, true));
                }
            }
            return scanList;
        }

        public void UpdateGoodTimestamp()
        {
            _date = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        }

        /// <summary>
        /// Orders goods by ascending date, in the shape expected by a List sort comparison. A null
        /// argument throws.
        /// </summary>
        public static int CompareByDate(Good x, Good y)
        {
            return x.Date.CompareTo(y.Date);
        }

        public static string GetId(Good g)
        {
            return g.Id;
        }
    }
}

namespace CompactJobManager
{
    /// <summary>
    /// Goods keyed by Id, so each id appears at most once. Adding an existing id goes through
    /// Dictionary.Add and throws ArgumentException.
    /// </summary>
    public class GoodList : Dictionary<string, Good>
    {
        public GoodList()
        {
        }

		/// <summary>
		/// A repeated Id in the input list throws on its second occurrence.
		/// </summary>
		public GoodList(List<Good> listOfGood)
		{
			foreach (Good good in listOfGood)
			{
				this.Add(good);
			}
		}

        /// <summary>
        /// The new good's index is the count before insertion. With three goods already present,
        /// the new one gets index 3.
        /// </summary>
        public Good Add (string id, Int32 quantity, string type, ScanList scanList)
        {
            Good g = new Good (id, quantity, type, scanList, this.Count);
            Add (g);
            return g;
        }

        public bool Contains (string id)
        {
            return this.ContainsKey (id);
        }

        public Good GetItem (string id)
        {
            Good g = null;
            if (Contains (id))
            {
                g = this[id];
            }
            return g;
        }

        /// <summary>
        /// Removes whatever entry has the same Id, even if it is a different Good instance. Nothing
        /// happens when the id is absent.
        /// </summary>
        public void Remove (Good good)
        {
            if (Contains (good.Id))
            {
                this.Remove (good.Id);
            }
        }

        /// <summary>
        /// Each Good is copied, but through Good.Clone the copies keep sharing their original
        /// ScanList objects.
        /// </summary>
        public GoodList Clone ()
        {
            GoodList gl = new GoodList ();
            foreach (Good g in this.Values)
            {
                gl.Add (g.Clone());
            }
            return gl;
        }

        private void Add (Good good)
        {
            this.Add (good.Id, good);
        }

        /// <summary>
        /// Rows come out in the dictionary's enumeration order. A good with scans contributes one
        /// row per scan, and a good without scans contributes one good row.
        /// </summary>
        public GoodOrScanList ToGoodOrScanList()
        {
            GoodOrScanList gosList = new GoodOrScanList();
            foreach (Good g in this.Values)
            {
                gosList.Add(g);
            }
            return gosList;
        }
        /// <summary>
        /// Same as ToGoodOrScanList except that goods with no scans produce no rows.
        /// </summary>
        public GoodOrScanList ToGoodOrScanListAsScanOnly()
        {
            GoodOrScanList gosList = new GoodOrScanList();
            foreach (Good g in this.Values)
            {
                gosList.AddAsScanOnly(g);
            }
            return gosList;
        }
	}
}

namespace CompactJobManager
{
    /// <summary>
    /// One flat row that is either a good, with IsGood true and no barcode, or a single scan
    /// carrying its barcode. Id, Quantity and Type are settable so scan rows can be stamped with
    /// the values of the good they belong to.
    /// </summary>
    public class GoodOrScan
    {
        private bool _isScanned = false;
        private bool _isGood = false;

        /// <summary>
        /// Rows built here have date DateTime.MinValue and are not marked as scanned.
        /// </summary>
        public GoodOrScan(string id, string barcode, int quantity, string type, int index, bool isGood) : this ( id, barcode, quantity, type, index, DateTime.MinValue ,false , isGood )
		{
		}

        private string _id = string.Empty;
        private Int32 _quantity = -1;
        private string _type = string.Empty;
        private string _barcode = string.Empty;
        private DateTime _date = DateTime.MinValue;
        private readonly Int32 _index = -1;

		public GoodOrScan(string id, string barcode, int quantity, string type, int index, DateTime date, bool isScanned, bool isGood)
		{
            _id = id;
            _barcode = barcode;
            _quantity = quantity;
            _type = type;
            _index = index;
            _date = date;
            _isScanned = isScanned;
            _isGood = isGood;
        }

        public string Id
        {
            get { return _id; }
			set { _id = value; }
        }

		public string Barcode
		{
			get { return _barcode; }
		}

        
        public Int32 Quantity 
        {
            get { return _quantity; }
			set { _quantity = value; }
        }

		public string Type 
        {
            get { return _type; }
			set { _type = value; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

        public bool IsScanned
        {
            get { return _isScanned; }
        }

        public Int32 Index
        {
            get
            {
                return _index;
            }
        }

        public bool IsGood
        {
            get { return _isGood; }
        }
        
        /// <summary>
        /// Marks the row and moves its date to the current time, which changes its position under
        /// CompareByDate.
        /// </summary>
        public void UpdateGoodOrScanStateAndTimestamp(bool isScanned)
        {
            _isScanned = isScanned;
            _date = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        }

        public static int CompareByDate(GoodOrScan x, GoodOrScan y)
        {
            return x.Date.CompareTo(y.Date);
        }

        /// <summary>
        /// Scan rows show their barcode. Good rows show quantity and type, for example quantity 3
        /// and type "BOX" give "3 BOX", while an unset quantity shows as "-1".
        /// </summary>
        public string GetScanText()
        {
            if ( ! IsGood)
            {
                return Barcode;
            }
			
            return GetGoodText();
        }

        public string GetGoodText()
        {
            return Quantity + " " + Type;
        }

        /// <summary>
        /// A good row becomes a GOOD element with no barcodes, because Good(GoodOrScan) starts an
        /// empty scan list. A scan row is described by a Scan built from it.
        /// </summary>
        public string GetXmlDescription()
        {
            if (IsGood)
            {
                return new Good(this).GetXmlDescription();
            }
            
            return new Scan(this).GetXmlDescription();
        }
    }
}

namespace CompactJobManager
{
    /// <summary>
    /// Flat list form of goods and scans. GoodList converts into it, and ToGoodList converts back
    /// by grouping rows on Id.
    /// </summary>
    public class GoodOrScanList : List<GoodOrScan>
	{
        public GoodOrScanList()
        {
        }

        public GoodOrScanList(List<GoodOrScan> listOfScan)
        {
            foreach ( GoodOrScan item in listOfScan )
            {
                this.Add ( item );
            }
        }

        /// <summary>
        /// The row has an empty Id, quantity -1 and an empty type. If it is never stamped with a
        /// good's values, ToGoodList groups it under the empty-string key.
        /// </summary>
        public GoodOrScan Add(Scan scan)
        {
            GoodOrScan gos = new GoodOrScan(string.Empty, scan.Barcode, -1, string.Empty, scan.Index, scan.Date,
                scan.IsScanned, false);
            this.Add(gos);
            return gos;
        }

        public GoodOrScanList Add(Good good)
        {
            return Add(good, false);
        }
        public GoodOrScanList AddAsScanOnly (Good good)
        {
            return Add(good, true);
        }
        /// <summary>
        /// Appends rows to this list and returns only the rows added in this call, as a separate
        /// list sharing the same row objects. A good with scans yields one row per scan, each
        /// stamped with the good's id, quantity and type. A good without scans yields one good row
        /// unless asScanOnly is set, in which case nothing is added.
        /// </summary>
        public GoodOrScanList Add(Good good, bool asScanOnly)
        {
            GoodOrScanList gosList = new GoodOrScanList();
            if (good.ScanList.Count > 0)
            {
                // The rows produced from the scan list are changed in place before being added, so
                // the returned list and this list hold the same stamped objects.
                gosList = good.ScanList.ToGoodOrScanList();
                foreach (GoodOrScan gos in gosList)
                {
                    gos.Id = good.Id;
                    gos.Quantity = good.Quantity;
                    gos.Type = good.Type;
                    this.Add(gos);
                }
            }
            else if (!asScanOnly)
            {
                GoodOrScan gos = new GoodOrScan(good.Id, string.Empty, good.Quantity, good.Type, good.Index, good.Date,
                    false, true);
                gosList.Add(gos);
                this.Add(gos);
            }
            return gosList;
        }

        /// <summary>
        /// Regroups rows by Id into goods. Rows [good A 2 BOX, scan A "123", scan A "456"] give one
        /// Good A of 2 BOX with two scans. Duplicate good rows with a different quantity or type
        /// throw, and a good row with an empty Id throws. Scan rows with an empty Id are grouped
        /// under the key "".
        /// </summary>
        public GoodList ToGoodList()
        {
            GoodList gList = new GoodList();
            foreach (GoodOrScan gos in this)
            {
                if ( gos.IsGood)
                {
                    if ( gos.Id != string.Empty)
                    {
                        Good g = new Good ( gos );
						
						if ( gList.ContainsKey (gos.Id))
						{
						    Good existingGood = gList [gos.Id];
						    if (existingGood.Quantity != g.Quantity || existingGood.Type != g.Type)
						    {
						        throw new ApplicationException("ToGoodList() : a good MUST be UNIQUE.");
						    }
						    // A repeated good row replaces the stored index and date
						    // unconditionally, whereas the scan branch below only ever moves the
						    // date later.
						    existingGood.Index = g.Index;
						    existingGood.Date = g.Date;
						}
						else 
						{
							gList.Add ( g.Id, g );
						}
					}
					else
					{
					    throw new ApplicationException("ToGoodList() : a good MUST have an ID.");
					}
                }
                else
                {
                    if ( gList.ContainsKey (gos.Id))
                    {
                        Good existingGood = gList [gos.Id];
                        Scan s = new Scan ( gos );
                        existingGood.ScanList.Add ( s);
                        // The good's date ends up no earlier than its latest scan.
                        if (s.Date > existingGood.Date)
                        {
                            existingGood.Date = s.Date;
                        }
                    }
                    else
                    {
                        // For a scan with no good seen yet, a good is created from the scan row's
                        // own id, quantity, type, date and index. A later good row with the same
                        // Id must then match that quantity and type or ToGoodList throws.
                        Good g = new Good ( gos );
                        g.ScanList.Add ( new Scan ( gos ));
                        gList.Add ( g.Id, g);
                    }
                }
            }
            return gList;
        }
    }
}

namespace CompactListManager 
{
    /// <summary>
    /// Schema and queries for the mobile_list, mobile_list_group, presaved_message and
    /// db_list_version tables, run through the supplied DBHelperBase with positional "?"
    /// parameters.
    /// </summary>
    public class DbHelperMgr
    {
        /// <summary>
        /// Written into db_list_version when that table is first created, and again by UpdateDB
        /// after a migration.
        /// </summary>
        private const string DB_VERSION = "1.1.0";

        private DBHelperBase _db;
    
        /// <summary>
        /// Tables are created only for the SQLite connector type. For other connectors this
        /// constructor creates nothing.
        /// </summary>
        public DbHelperMgr ( DBHelperBase db)
        {
			_db = db;

            if (_db.ConnectorType == DBHelperBase.DBConnectorType.SQLITE)
            {
                CreateTables();
            }
		}

        /// <summary>
        /// Each step logs its own failure through ListMgr and does not stop the next. The bool
        /// results of the create methods are ignored here.
        /// </summary>
        private void CreateTables ()
        {
            CreateListVersionTable (DB_VERSION);
            CreateListTable();
            CreateListGroupTable();
            CreatePresavedMessageTable();
        }

        /// <summary>
        /// The version row is inserted only when the table is created here. An existing table keeps
        /// whatever version it holds, which is what UpdateDB later reads.
        /// </summary>
        private void CreateListVersionTable (string dbversion)
        {
            try
            {
                string sql = string.Empty;
                if ( ! _db.TableExists("db_list_version"))
                {
                    sql = "CREATE TABLE db_list_version(ver_nr nvarchar(10))";
                    _db.ExecuteNonQuery (sql);

                    ArrayList pList = DBTools.GetParameterList(dbversion);

                    sql = "INSERT INTO db_list_version(ver_nr) VALUES (?)";
                    _db.ExecuteNonQuery (sql, pList);
                }
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - CreateListVersionTable('" + dbversion + "')", e);
            }
        }

        /// <summary>
        /// Returns true when the table already existed or was fully created, and false after any
        /// exception. If an index creation fails, the method returns false even though the table
        /// itself now exists.
        /// </summary>
        private bool CreateListTable ()
        {
            bool success = false;
            try 
            {
                if ( ! _db.TableExists("mobile_list"))
                {
                    // No row data is inserted here. Elements are keyed by ml_id and tied to a
                    // group through ml_grp_id, which matches mlg_id in mobile_list_group.
                    string sql = "CREATE TABLE mobile_list(ml_id INT NOT NULL,"             +
                                                               "ml_grp_id INT NOT NULL,"   +
                                                               "ml_code NVARCHAR(45) NOT NULL,"   +
                                                               "ml_need_description BIT NOT NULL,"+
                                                               "ml_param1 BIT NOT NULL,"+
                                                               "ml_index INT NOT NULL,"+
                                                               "ml_param2 BIT NOT NULL,"+
                                                               "ml_hint_code NVARCHAR(45),"+
                                                               "PRIMARY KEY(ml_id))";
                    _db.ExecuteNonQuery ( sql );

                    sql = "CREATE INDEX ml_indexCode ON mobile_list(ml_code)";
                    _db.ExecuteNonQuery ( sql );
                    sql = "CREATE INDEX ml_indexGroup ON mobile_list(ml_grp_id)";
                    _db.ExecuteNonQuery ( sql );
                }
                success = true;
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("MobileProject - DbHelperFwk - CreateListTable() : " + e);
            }

            return success;
        }

        private bool CreateListGroupTable ()
        {
            bool success = false;
            try 
            {
                if ( ! _db.TableExists("mobile_list_group"))
                {
                    string sql = "CREATE TABLE mobile_list_group(mlg_id INT NOT NULL,"             +
                                                                     "mlg_code NVARCHAR(45) NOT NULL,"   +
                                                                     "PRIMARY KEY(mlg_id))";
                    _db.ExecuteNonQuery ( sql );

                    sql = "CREATE INDEX mlg_indexCode ON mobile_list_group(mlg_code)";
                    _db.ExecuteNonQuery ( sql );
                }
                success = true;
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("MobileProject - DbHelperFwk - CreateListGroupTable() : " + e);
            }

            return success;
        }

        private bool CreatePresavedMessageTable ()
        {
            bool success = false;
            try 
            {
                if ( ! _db.TableExists("presaved_message"))
                {
                    string sql = "CREATE TABLE presaved_message(pm_id INT NOT NULL,"             +
                                                                     "pm_code NVARCHAR(45) NOT NULL,"   +
                                                                     "PRIMARY KEY(pm_id))";
                    _db.ExecuteNonQuery ( sql );

                    sql = "CREATE INDEX pm_indexCode ON presaved_message(pm_code)";
                    _db.ExecuteNonQuery ( sql );
                }
                success = true;
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("MobileProject - DbHelperFwk - CreatePresavedMessageTable() : " + e);
            }

            return success;
        }

        /// <summary>
        /// The only migration handled is from "1.0.0": mobile_list is dropped and recreated, losing
        /// its rows, and the stored version is then set to DB_VERSION. An unchanged "1.1.0" returns
        /// false without an error. Any other version, including "" when the read fails, is logged
        /// as FAILED. previousVersion is always set.
        /// </summary>
        public bool UpdateDB(out string previousVersion)
        {
            string currentVersion = GetVersion();
            CompactLogManager.Logger.Debug ("DB List current version : " + currentVersion);

            bool dbUpdated = false;
            if (currentVersion == "1.0.0")
            {
                // With &&, the table is recreated only if the drop reported success.
                dbUpdated = _db.DropTable("mobile_list") && CreateListTable ();
            }

            if (dbUpdated)
            {
                UpdateVersion(DB_VERSION);
                CompactLogManager.Logger.Debug ("UpdateDB List (version " + currentVersion + " to version 1.1.0) : DONE");
            }
            else if (currentVersion != DB_VERSION)
            {
                ListMgr.MobileListError ("DbHelper - UpdateDB() - version " + currentVersion + " to version 1.1.0 : FAILED");
            }

            previousVersion = currentVersion;
            return dbUpdated;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every row in db_list_version receives the new
        /// version.
        /// </summary>
        public void UpdateVersion (string version)
        {
            try
            {
                ArrayList pList = DBTools.GetParameterList(version);

                string sql = "UPDATE db_list_version SET ver_nr = ?";
                _db.ExecuteNonQuery ( sql, pList);
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - UpdateVersion(" + version + ")", e);
            }
        }

        /// <summary>
        /// Returns "" when the query yields null or throws, which UpdateDB then treats as an
        /// unknown version.
        /// </summary>
        public string GetVersion ()
        {
            string v = "";
            try 
            {
                string sql = "SELECT ver_nr FROM db_list_version";
                object pivot = _db.ExecuteScalar( sql);
                if (pivot != null)
                {
                    v = pivot.ToString ();
                }
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - GetVersion()", e);
            }
            return v;
        }

        /// <summary>
        /// Joins elements to their group by the group's code and orders them by the
        /// need-description flag, then ml_index. An unknown group or a query error gives an empty
        /// list, and errors are only logged.
        /// </summary>
        public MobileList GetMobileList (string groupCode)
        {
            MobileList ml = new MobileList ();
            try 
            {
                ArrayList pList = DBTools.GetParameterList(groupCode);

                string sql = "SELECT ml_id,ml_grp_id,ml_code,ml_need_description,ml_param1,ml_param2,ml_hint_code " +
                             "FROM mobile_list, mobile_list_group " +
                             "WHERE ml_grp_id = mlg_id " +
                             "AND mlg_code = ? " +
                             "ORDER BY ml_need_description, ml_index";
                DataTable dt = _db.ExecuteQuery(sql, pList);
                
                foreach (DataRow dr in dt.Rows)
                {
                    Int32 id = Convert.ToInt32(dr["ml_id"]);
                    Int32 grpId = Convert.ToInt32(dr["ml_grp_id"]);
                    string code = dr["ml_code"].ToString();
                    bool needDescription = Convert.ToBoolean(dr["ml_need_description"]);
                    bool param1 = Convert.ToBoolean(dr["ml_param1"]);
                    bool param2 = Convert.ToBoolean(dr["ml_param2"]);
                    // ml_hint_code is the only nullable column selected. Convert.ToString turns a
                    // database null into an empty string, whereas the direct casts above would
                    // throw on one.
                    string hintCode = Convert.ToString(dr["ml_hint_code"]);
                    ml.Add (new MobileListElement (id, grpId, code, needDescription, param1, param2, hintCode)) ;
                }
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - GetMobileList('" + groupCode + "') : " + e);
            }
            return ml;
        }

        /// <summary>
        /// Uses the first matching row only. The code argument, not a column, supplies the
        /// element's code. When nothing matches or the query fails, a default-constructed element
        /// is returned instead of null.
        /// </summary>
        public MobileListElement GetMobileListElt (string groupCode, string code)
        {
            MobileListElement mle = new MobileListElement ();
            try 
            {
                ArrayList pList = DBTools.GetParameterList(groupCode, code);

                string sql = "SELECT ml_id,ml_grp_id,ml_need_description,ml_param1,ml_param2,ml_hint_code FROM mobile_list, mobile_list_group" +
                             " WHERE ml_grp_id = mlg_id" +
                             " AND mlg_code = ?" +
                             " AND ml_code = ?";
                DataTable dt = _db.ExecuteQuery( sql, pList);
                
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows [0];
                    Int32 id = Convert.ToInt32 (dr ["ml_id"]);
                    Int32 grpId = Convert.ToInt32 (dr ["ml_grp_id"]);
                    bool needDescription = Convert.ToBoolean (dr ["ml_need_description"]);
                    bool param1 = Convert.ToBoolean (dr ["ml_param1"]);
                    bool param2 = Convert.ToBoolean (dr ["ml_param2"]);
                    string hintCode = Convert.ToString (dr ["ml_hint_code"]);
                    mle = new MobileListElement (id, grpId, code, needDescription, param1, param2, hintCode) ;
                }
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - GetMobileListElt('" + groupCode + "','" + code + "') : " + e);
            }

            return mle;
        }

        /// <summary>
        /// Looks up a presaved message by its code. It returns an element built only from pm_id and
        /// that code, or a default-constructed element when nothing matches or the query fails.
        /// </summary>
        public MobileListElement GetPresavedMessageMobileListElt (string presavedMessageCode)
        {
            MobileListElement mle = new MobileListElement ();
            try 
            {
                ArrayList pList = DBTools.GetParameterList(presavedMessageCode);

                string sql = "SELECT pm_id FROM presaved_message WHERE pm_code = ?";
                DataTable dt = _db.ExecuteQuery( sql, pList);
                
                if (dt.Rows.Count > 0)
                {
                    mle = new MobileListElement (Convert.ToInt32 (dt.Rows [0] ["pm_id"]), presavedMessageCode) ;
                }
            }
            catch (Exception e)
            {
                ListMgr.MobileListError ("DbHelper - GetPresavedMessageMobileListElt('" + presavedMessageCode + "') : " + e);
            }

            return mle;
        }
    }
}
