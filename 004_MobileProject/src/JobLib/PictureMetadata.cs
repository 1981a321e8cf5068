using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace JobLib {
    /// <summary>
    /// Root and element names set the stored format. Renaming them stops previously saved files
    /// from deserialising.
    /// </summary>
    [XmlRootAttribute("picture")]
    public class PictureMetadata {
        [XmlElement("Timestamp")]
        public DateTime Timestamp;

        [XmlElement("Filename")]
        public string Filename;

        [XmlElement("DeviceId")]
        public int DeviceId;

        /// <summary>
        /// JPEG bytes base64 encoded
        /// </summary>
        [XmlElement("Base64Bytes")]
        public string Base64Bytes;

        /// <summary>
        /// Convert a Picture to XML data
        /// </summary>
        /// <param name="timestamp">The timestamp when the picture was shot</param>
        /// <param name="filename">Filename (without path)</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="bytes">JPEG image bytes</param>
        /// <returns>XML metadata string</returns>
        public static string ToXml(DateTime timestamp, string filename, int deviceId, byte[] bytes) {
            var config = new PictureMetadata();
            config.Timestamp = timestamp;
            config.Filename = filename;
            config.DeviceId = deviceId;
            // Null bytes throw ArgumentNullException. Base64 grows data by 4/3, e.g. 300,000 JPEG
            // bytes become 400,000 characters.
            config.Base64Bytes = Convert.ToBase64String(bytes);

            XmlSerializer serializer = new XmlSerializer(typeof(PictureMetadata));

            var writerSettings = new XmlWriterSettings();
            // StringWriter reports UTF-16, so a declaration would name that encoding whatever
            // encoding the text is later saved in.
            writerSettings.OmitXmlDeclaration = true;
            writerSettings.Indent = true;

            using (StringWriter textWriter = new StringWriter()) {
                // Disposing the XmlWriter flushes it. textWriter is read only after this block so
                // the output is complete.
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, writerSettings)) {
                    serializer.Serialize(xmlWriter, config);
                }
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Get picture metadata from an XML file
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <returns>PictureMetadata object</returns>
        public static PictureMetadata FromXmlFile(string filename) {
            XmlSerializer serializer = new XmlSerializer(typeof(PictureMetadata));
            // Throws if the file is missing. Deserialize throws InvalidOperationException on XML
            // that does not match this shape.
            using (Stream reader = File.OpenRead(filename)) {
                return (PictureMetadata)serializer.Deserialize(reader);
            }
        }
    }
}
