/*
 * Reads values from persistent storage for the keys listed under "keys" as item children.
 */
using System.Collections.Generic;
using JsonLib;
using ServiceLocation;
using ServiceLocation.Services;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class PersistentGet:SyncClientCodeHandler
	{
		protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
		{
			IPersistentStorage persistentStorage = ServiceLocator.PersistentStorage;
				
			var ret = new JSONObject();
			List<string> keys = argument["keys"].AsStringList;
			// "as_string" is read only when exactly one key is given, so it is required only in
			// that case; the indexer throws if it is missing.
			if(keys.Count == 1 && argument["as_string"].AsBool)
			{
				return new JSONString(persistentStorage[keys[0]]);
			}
			// Each value is written twice, in list in request order and in dict under its key.
			var list = new JSONList();
			var dict = new JSONObject();
			foreach (string key in keys)
			{
				var value = new JSONString(persistentStorage[key]);
				list.Add(value);
				dict.Set(key,value);
			}
			ret.Set("dict", dict);
			ret.Set("list", list);

			return ret;
		}
		public override string Action
		{
			get { return "PersistentGet"; }
		}
	}
}
