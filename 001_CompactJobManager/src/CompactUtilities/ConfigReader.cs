/*
 * Reads an integer screen scale from an XML configuration stored as an embedded resource, taking
 * the screenScale attribute of the first param element; any failure is logged and returns -1.
 */
using System;
using System.Xml;

namespace CompactUtilities
{
    public class ConfigReader
    {
        public static int GetScreenScale(string configFileName)
        {
            int scale = -1;

            string logEntry = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(Utility.GetEmbeddedResourceStream(configFileName));

                XmlNodeList nodeList;

                nodeList = doc.DocumentElement.GetElementsByTagName("param");

                // The key is set only after the XML has loaded, so an empty key in the log means
                // loading the resource or parsing the XML failed.
                logEntry = "param";
                logEntry += (" screenScale");

                scale = Convert.ToInt32(nodeList[0].Attributes["screenScale"].Value);
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Error(
                    "ConfigReader - GetScreenScale('" + configFileName + "') - KEY = '" + logEntry + "'" + "\r\n" + ex.ToString());
            }

            return scale;
        }
    }
}
