/*
 * Wraps an XmlNode to read message arguments. Children are located by XPath relative to the node,
 * and text is converted with Convert.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CrossPlatformModule.Utils.JsApi
{
	/// <summary>
	/// Convenient XmlNode wrapper
	/// </summary>
	public class XmlObject
	{
		private readonly XmlNode _node;

		public XmlObject(XmlNode node)
		{
			_node = node;
		}

		public XmlObject this[string key]
		{
			get
			{
				// The key is an XPath expression, so a plain name selects the first child element
				// with that name.
				XmlNode child = _node.SelectSingleNode(key);
				if(child == null)
					throw new ApplicationException("cannot get child named '" + key + "'");
				return new XmlObject(child);
			}
		}

		/// <summary>
		/// Whether this object has a child node named like the specified key
		/// </summary>
		/// <param name="key">key for the child</param>
		/// <returns></returns>
		public bool HasKey(string key)
		{
			return _node.SelectSingleNode(key) != null;
		}

		public bool AsBool
		{
			// Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException
			// on other text, including empty text.
			get { return Convert.ToBoolean(_node.InnerText); }
		}

		public string AsString
		{
			get { return _node.InnerText; }
		}

		public List<string> AsStringList
		{
			get
			{
				List<string> ret = new List<string>();
				// Lists are encoded as repeated "item" children, each item's text giving one
				// entry.
				foreach (XmlObject o in AsList)
				{
					ret.Add(o.AsString);
				}
				return ret;
			}
		}

		public List<XmlObject> AsList
		{
			get
			{
				return GetList("item");
			}
		}

		public int AsInt
		{
			// Empty or non-numeric text throws FormatException.
			get { return Convert.ToInt32(_node.InnerText); }
		}

		public List<XmlObject> GetList(string itemKey)
		{
			// When nothing matches, the result is an empty list.
			XmlNodeList items = _node.SelectNodes(itemKey);
			List<XmlObject> list = new List<XmlObject>(items.Count);
			foreach (XmlNode node in items)
			{
				list.Add(new XmlObject(node));
			}
			return list;
		}
	}
}
