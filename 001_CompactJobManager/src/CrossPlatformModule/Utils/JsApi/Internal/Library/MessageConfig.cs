/*
 * Reads a message dialog description from XML and maps its sound name to a SoundManager value.
 */
using System.Collections.Generic;
using CompactLogManager;
using CompactUtilities;
using static CompactUtilities.SoundManager;
using CrossPlatformModule.Utils.JsApi;
using ServiceLocation;

namespace CrossPlatformModule.Utils.JsApi.Internal.Library
{
	class MessageConfig
	{
		public readonly string Message;
		public readonly int FontSize;
		public readonly bool Translate;
		public readonly string Sound;
		public readonly string LongText;
		public readonly List<string> Items;

		/// <summary>
		/// Uses the XmlObject indexer, so all six children must be present or an
		/// ApplicationException is thrown. The "fontsize" text must parse as an integer and
		/// "translate" must parse as a boolean.
		/// </summary>
		public MessageConfig(XmlObject xml)
		{
			Message = xml["message"].AsString;
			Translate = xml["translate"].AsBool;
			Sound = xml["sound"].AsString;
			FontSize = xml["fontsize"].AsInt;
			LongText = xml["text"].AsString;
			Items = xml["list"].AsStringList;
		}

		public Sound GetSound()
		{
			// The match is case-sensitive. An empty string, null and "NONE" give NONE silently,
			// while an unknown value such as "ok" is logged and also gives NONE.
			switch(Sound)
			{
				case "OK": return CompactUtilities.SoundManager.Sound.OK;
				case "ADD": return CompactUtilities.SoundManager.Sound.ADD;
				case "ERROR": return CompactUtilities.SoundManager.Sound.ERROR;
				case "NEWPLANNING": return CompactUtilities.SoundManager.Sound.NEWPLANNING;
				case "PHOTO": return CompactUtilities.SoundManager.Sound.PHOTO;
				case "NONE":
				case "":
				case null: return CompactUtilities.SoundManager.Sound.NONE;
				case "REMOVE": return CompactUtilities.SoundManager.Sound.REMOVE;
			}
			Logger.Error("unhandled sound value : '" + Sound + "'");
			return CompactUtilities.SoundManager.Sound.NONE;
		}
	}
}
