using System;
using System.Xml;

namespace CompactUtilities
{
    /// <summary>
    /// XPath reads and writes for config and job XML. A required read throws ArgumentException
    /// naming the missing node or attribute; an optional read gives null, String.Empty or leaves
    /// the value it was given. SelectSingleNode without a flag is optional.
    /// </summary>
    public static class XmlHelper
    {
        #region read
        public static XmlNode SelectSingleNode(XmlNode node, string xpath)
        {
            return SelectSingleNode(node, xpath, false);
        }

        public static XmlNode SelectSingleNode(this XmlNode node, string xpath, bool mandatory)
        {
            XmlNode ret = (node == null) ? null : node.SelectSingleNode(ToXPath(node, xpath));
            if (ret == null && mandatory)
            {
                throw new ArgumentException("XmlHelper - node '" + xpath + "' not found" + (node == null ? String.Empty : " in '" + node.Name + "'"));
            }

            return ret;
        }

        public static XmlNodeList SelectNodeList(XmlNode node, string xpath)
        {
            return node.SelectNodes(ToXPath(node, xpath));
        }

        public static string SelectSingleNodeText(XmlNode node, string xpath)
        {
            return SelectSingleNodeText(node, xpath, true);
        }

        public static string SelectSingleNodeText(XmlNode node, string xpath, bool mandatory)
        {
            XmlNode ret = SelectSingleNode(node, xpath, mandatory);
            return (ret == null) ? String.Empty : ret.InnerText;
        }

        public static string SelectSingleNodeXml(XmlNode node, string xpath)
        {
            XmlNode ret = SelectSingleNode(node, xpath, false);
            return (ret == null) ? String.Empty : ret.OuterXml;
        }

        /// <summary>
        /// Text of the element named key wherever it stands in xmlContent; String.Empty if absent.
        /// </summary>
        public static string GetUniqueKeyText(string key, string xmlContent)
        {
            return SelectSingleNodeText(LoadXmlString(xmlContent), key, false);
        }

        public static string GetAttributeValue(this XmlNode node, string name)
        {
            if (!AttributeExist(node, name))
            {
                throw new ArgumentException("XmlHelper - attribute '" + name + "' not found" + (node == null ? String.Empty : " in '" + node.Name + "'"));
            }

            return node.Attributes[name].Value;
        }

        public static bool AttributeExist(XmlNode node, string name)
        {
            return node != null && node.Attributes != null && node.Attributes[name] != null;
        }

        // On a whole document a relative path is searched at any depth: job contents and JS API
        // messages ask the document for keys that sit below its root.
        private static string ToXPath(XmlNode node, string xpath)
        {
            return (node is XmlDocument && !xpath.StartsWith("/")) ? "//" + xpath : xpath;
        }
        #endregion

        #region convert
        public static T ConvertSingleNodeText<T>(this XmlNode node, string xpath, Converter<string, T> converter)
        {
            return converter(SelectSingleNodeText(node, xpath, true));
        }

        public static void ConvertSingleNodeText<T>(this XmlNode node, string xpath, Converter<string, T> converter, out T value)
        {
            ConvertSingleNodeText<T>(node, xpath, converter, out value, true);
        }

        /// <summary>
        /// A missing node that is not mandatory gives default(T).
        /// </summary>
        public static void ConvertSingleNodeText<T>(this XmlNode node, string xpath, Converter<string, T> converter, out T value, bool mandatory)
        {
            XmlNode found = SelectSingleNode(node, xpath, mandatory);
            value = (found == null) ? default(T) : converter(found.InnerText);
        }

        public static void ConvertOptionalNodeText<T>(XmlNode node, string xpath, Converter<string, T> converter, ref T value)
        {
            XmlNode found = SelectSingleNode(node, xpath, false);
            if (found != null)
            {
                value = converter(found.InnerText);
            }
        }

        public static void ConvertAttributeValue<T>(XmlNode node, string name, Converter<string, T> converter, ref T value)
        {
            if (AttributeExist(node, name))
            {
                value = converter(node.Attributes[name].Value);
            }
        }

        public static void ConvertOptionalNodeAttribute<T>(XmlNode node, string xpath, string name, Converter<string, T> converter, ref T value)
        {
            ConvertAttributeValue<T>(SelectSingleNode(node, xpath, false), name, converter, ref value);
        }
        #endregion

        #region write
        /// <summary>
        /// On a document that already has a root, the element goes under the root.
        /// </summary>
        public static XmlElement AppendChild(this XmlNode parent, string name)
        {
            XmlDocument doc = (parent as XmlDocument) ?? parent.OwnerDocument;
            XmlElement element = doc.CreateElement(name);
            ((parent == doc && doc.DocumentElement != null) ? doc.DocumentElement : parent).AppendChild(element);
            return element;
        }

        public static XmlElement AppendChild(this XmlNode parent, string name, string text)
        {
            XmlElement element = AppendChild(parent, name);
            element.InnerText = text;
            return element;
        }

        public static void SetSingleNodeText(XmlNode node, string xpath, string text)
        {
            SelectSingleNode(node, xpath, true).InnerText = text;
        }

        /// <summary>
        /// An empty or null string gives an empty document (no DocumentElement).
        /// </summary>
        public static XmlDocument LoadXmlString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (!String.IsNullOrEmpty(xml))
            {
                doc.LoadXml(xml);
            }

            return doc;
        }
        #endregion
    }
}
