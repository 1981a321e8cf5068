using System;
using System.Collections.Generic;
using CompactLogManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using ServiceLocation.Services;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi
{
	/// <summary>
	/// Build the relevant Html (css and javasctipt) head from a list of names pointing to
	/// long parameters
	/// </summary>
	public class HtmlHeadBuilder
	{
		private readonly SynchedParameter<List<string>> _resourceNameList;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resourceListParamName">Name of a Synchronized Parameter containing a list of names (space separated)</param>
		public HtmlHeadBuilder(string resourceListParamName)
		{
			_resourceNameList = new SynchedParameter<List<string>>(resourceListParamName, SplitResourceList, CompactUtilities.SynchronizedParameters.ParameterType.LONG_PARAMETER, new List<string>());
		}

		private ParametersBag _parameters
		{
			get
			{
				return ServiceLocator.Parameters;
			}
		}

		/// <summary>
		/// Splits on any whitespace, so "a.js  b.css" gives an empty entry between the two, which
		/// GetHeadFragment skips.
		/// </summary>
		private static List<string> SplitResourceList(string list)
		{
			return new List<string>(list.Split()).ConvertAll(input => (input ?? string.Empty).Trim());
		}

		/// <summary>
		/// Will create the corresponding Html head fragment,
		/// using the script, style or content tag to differentiate
		/// </summary>
		/// <returns></returns>
		public string GetHeadFragment()
		{
			// Resources are emitted in list order, so a script that depends on another must come
			// after it in the parameter.
			string result = string.Empty;
			foreach (string resourceName in _resourceNameList.Value)
			{
				if (!string.IsNullOrWhiteSpace(resourceName))
				{
					// The type is chosen case-insensitively by extension; .html content is
					// inserted as is, without a wrapping tag.
					string lowerCase = resourceName.ToLower();
					string content = _parameters.GetLongParameterString(resourceName);
					if (lowerCase.EndsWith(".js"))
					{
						result += JavascriptApi.GetScriptTag(content);
					}
					else if (lowerCase.EndsWith(".css"))
					{
						result += JavascriptApi.GetCssTag(content);
					}
					else if (lowerCase.EndsWith(".html"))
					{
						result += content;
					}
					else
					{
						Logger.Error("HeadResources.GetHead : Could not recognize resource type for: '" + resourceName + "' in list '" + _resourceNameList.Name + "' of type '" + _resourceNameList.Type);
					}
				}
			}
			return result;
		}
	}
}
