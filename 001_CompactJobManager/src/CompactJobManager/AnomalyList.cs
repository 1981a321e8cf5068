/*
 * AnomalyList is a list of Anomaly objects with two totals taken over it and a round trip to a
 * compact XML string. GetXmlDescription writes an AS root with one A element per anomaly, holding
 * C, N, D and T children. XmlToAnomalyList reads that same shape back, so both sides depend on the
 * same tag constants. Dates are formatted and parsed with the invariant culture, so the text does
 * not depend on the current culture of either side.
 */
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Description résumée de AnomalyList.
	/// </summary>
	public class AnomalyList : List<Anomaly>
	{
		#region Constants

		// XML description
		const string _ANOMALIES = "AS";
		/// <summary>
		/// The writer and the reader share these tag names, so changing one changes the format in
		/// both directions, and strings written with the old names can no longer be read.
		/// </summary>
		const string _ANOMALY = "A";
		const string _CODE = "C";
		const string _NB_PARCELS = "N";
		const string _DESCRIPTION = "D";
		const string _DATE = "T";

		#endregion

		#region Public methods

		[System.Obsolete("public static AnomalyList ObjectTableToAnomalyList(object[] objectTable) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
		public static AnomalyList ObjectTableToAnomalyList (object[] objectTable)
		{
			AnomalyList anomalyList = new AnomalyList ();

			for (int loop=0 ; loop<objectTable.Length ; loop++)
				anomalyList.Add (Anomaly.ObjectTableToAnomaly ((object[])objectTable[loop]));

			return anomalyList;
		}

		[System.Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
		public object[] ToObjectTable ()
		{
			object[] result = new object[this.Count];

			int loop = 0;

			foreach (Anomaly anomaly in this)
			{
				result[loop] = anomaly.ToObjectTable ();
				loop++;
			}

			return result;
		}

		/// <summary>
		/// Sums NbParcels over all entries, and an empty list gives 0. For example, anomalies with
		/// 2 and 5 parcels give 7.
		/// </summary>
		public int GetTotalParcels ()
		{
			int total = 0;

			foreach (Anomaly anomaly in this)
				total += anomaly.NbParcels;

			return total;
		}

		/// <summary>
		/// Returns the earliest date, or MinValue when the list is empty. A MinValue date inside
		/// the list is treated as unset and skipped.
		/// </summary>
		public System.DateTime GetFirstDate ()
		{
			System.DateTime firstDate = System.DateTime.MinValue;

			foreach (Anomaly anomaly in this)
			{
				// Example: dates MinValue, 10:00 and 08:00 give 08:00. The first entry is skipped,
				// 10:00 seeds firstDate because it is still MinValue, and 08:00 replaces it
				// because it is earlier.
				if ((anomaly.Date != System.DateTime.MinValue) && ((firstDate == System.DateTime.MinValue) || (firstDate > anomaly.Date)))
					firstDate = anomaly.Date;
			}

			return firstDate;
		}

		#region XML description
		/// <summary>
		/// Builds the whole document in memory and returns its InnerXml, which has no XML
		/// declaration because none is added. An empty list gives only the empty root element.
		/// </summary>
		public string GetXmlDescription ()
		{
			XmlDocument xmlDocument = new XmlDocument ();

			XmlElement anomaliesXML = xmlDocument.CreateElement (_ANOMALIES);
			xmlDocument.AppendChild (anomaliesXML);

			foreach (Anomaly anomaly in this)
			{
				// XmlHelper attaches the A element under the root. The four children are created
				// on the same document and appended in the order C, N, D, T before their text is
				// set.
				XmlElement anomalyXML = XmlHelper.AppendChild (anomaliesXML, _ANOMALY);
				XmlElement codeXML = xmlDocument.CreateElement (_CODE);
				XmlElement nbParcelsXML = xmlDocument.CreateElement (_NB_PARCELS);
				XmlElement descriptionXML = xmlDocument.CreateElement (_DESCRIPTION);
				XmlElement dateXML = xmlDocument.CreateElement (_DATE);

				anomalyXML.AppendChild (codeXML);
				anomalyXML.AppendChild (nbParcelsXML);
				anomalyXML.AppendChild (descriptionXML);
				anomalyXML.AppendChild (dateXML);
				codeXML.InnerText = anomaly.Code;
				nbParcelsXML.InnerText = anomaly.NbParcels.ToString ();
				descriptionXML.InnerText = anomaly.Description;
				// The invariant-culture format here has to match the invariant-culture parse in
				// XmlToAnomalyList, or the dates will not read back.
				dateXML.InnerText = anomaly.Date.ToString (CultureInfo.InvariantCulture);
			}

			return xmlDocument.InnerXml;
		}

		public static AnomalyList XmlToAnomalyList (string xmlContent)
		{
			AnomalyList anomalies = new AnomalyList ();

			// Load the content in a document
			XmlDocument xmlDocument = XmlHelper.LoadXmlString (xmlContent);

			XmlNode anomaliesNode = XmlHelper.SelectSingleNode (xmlDocument, _ANOMALIES);
			// A string without an AS root gives an empty list, not an error.
			if (anomaliesNode != null)
			{
				XmlNodeList anomalyNodes = XmlHelper.SelectNodeList (anomaliesNode, _ANOMALY);
				foreach (XmlNode anomalyNode in anomalyNodes)
				{
					string code = XmlHelper.SelectSingleNodeText (anomalyNode, _CODE);
					// Convert.ToInt32 and Convert.ToDateTime throw on text they cannot parse, so
					// one malformed N or T element ends the whole read and no partial list is
					// returned.
					int nbParcels = System.Convert.ToInt32 (XmlHelper.SelectSingleNodeText (anomalyNode, _NB_PARCELS));
					string description = XmlHelper.SelectSingleNodeText (anomalyNode, _DESCRIPTION);
					System.DateTime date = System.Convert.ToDateTime (XmlHelper.SelectSingleNodeText (anomalyNode, _DATE), CultureInfo.InvariantCulture);
					anomalies.Add (new Anomaly (code, nbParcels, description, date));
				}
			}
			
			return anomalies;
		}
		#endregion

		#endregion
	}
}
