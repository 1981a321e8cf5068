using System;
using System.Xml;


namespace LicenseManager {
	/// <summary>
	/// A licence answer and when it was received; it counts for Validity from then on.
	/// </summary>
	public class LicenseInfo {
		private readonly bool _licensed;

		public DateTime Datetime { get; private set; }
		public TimeSpan Validity { get; private set; }

		public bool IsValid {
			get { return _licensed && DateTime.UtcNow < Datetime + Validity; }
			}

		public LicenseInfo(bool licensed, TimeSpan validity) {
			_licensed = licensed;
			Datetime = DateTime.UtcNow;
			Validity = validity;
			}

		// xml as ToXml wrote it; null or empty when no licence was ever stored
		public LicenseInfo(string xml, TimeSpan validity) {
			Validity = validity;
			if(!string.IsNullOrEmpty(xml)) {
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				_licensed = XmlConvert.ToBoolean(doc.DocumentElement.GetAttribute("licensed"));
				Datetime = XmlConvert.ToDateTime(doc.DocumentElement.GetAttribute("datetime"), XmlDateTimeSerializationMode.Utc);
				}
			}

		public string ToXml() {
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("license");
			root.SetAttribute("licensed", XmlConvert.ToString(_licensed));
			root.SetAttribute("datetime", XmlConvert.ToString(Datetime, XmlDateTimeSerializationMode.Utc));
			doc.AppendChild(root);
			return doc.OuterXml;
			}
		}
	}
