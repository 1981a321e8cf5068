/*
 * Translates the string list under "keys". The result takes one of three shapes, chosen by the
 * number of distinct keys and the "force" flag.
 */
using System.Collections.Generic;
using CompactUtilities;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class Translate : SyncClientCodeHandler
	{
		protected override IJSONConvertible HandleClientCodeCall (XmlObject xml)
		{
			List<string> keys = xml["keys"].AsStringList;
			// Duplicate keys collapse into one entry, so keys ["a", "a"] count as a single
			// translation.
			Dictionary<string, string> translations = new Dictionary<string, string>(keys.Count);
			// After the loop this holds the last translation, which is the only one when a single
			// distinct key remains.
			string output = string.Empty;
			foreach (var key in keys)
			{
				output = Utility.Translate(key);
				translations[key] = output;
			}
			IJSONConvertible t;
			// No keys give an empty object. One distinct key without "force" gives the bare
			// translated string. Otherwise, an object maps each key to its translation.
			if (translations.Count == 0)
			{
				t = new JSONObject();
			}
			else if (translations.Count == 1 && !xml["force"].AsBool)
			{
				t = new JSONString(output);
			}
			else
			{
				JSONObject o = new JSONObject();
				foreach (var kvp in translations)
				{
					o.Set(kvp.Key, kvp.Value);
				}
				t = o;
			}

			return t;
		}

		#region implemented abstract members of AbstractClientCodeHandler

		public override string Action
		{
			get { return "Translate"; }
		}

		#endregion
	}
}
