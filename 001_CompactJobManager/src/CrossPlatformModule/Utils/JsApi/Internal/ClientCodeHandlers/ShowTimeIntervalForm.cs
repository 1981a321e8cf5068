/*
 * Opens a time interval form seeded with start and end dates read from the argument. The client is
 * answered with the chosen interval as two date-part objects, or with null.
 */
using System;
using CompactFormManager;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
	class ShowTimeIntervalForm : AbstractClientCodeHandler
	{
        #region implemented abstract members of AbstractClientCodeHandler

        public override string Action {
			get {
				return "ShowTimeIntervalForm";
			}
		}

		public override void HandleClientCodeCall(XmlObject xml, Action<IJSONConvertible> callback)
		{
			Action<DateTime, DateTime> onClick = delegate(DateTime start, DateTime end) 
			{				
				// Only a start strictly earlier than the end produces a result; equal or reversed
				// times send null to the client.
				int check = DateTime.Compare(start, end);
				JSONObject o = null;
				if (check < 0)
				{
					o = new JSONObject();
					o.Set("Start", ConvertTimespan(start));
					o.Set("End", ConvertTimespan(end));
				}
				callback(o);
			};

			DateTime startDate = GetDatetime(xml["start"]);
			DateTime endDate = GetDatetime(xml["end"]);

			ConfirmFormLauncher.ShowTimeIntervalForm(startDate, endDate, onClick);
		}

		/// <summary>
		/// Reads year, month, day, hour, minute and second from the nested object; out-of-range
		/// parts make the DateTime constructor throw.
		/// </summary>
		private static DateTime GetDatetime(XmlObject xml)
		{
			return new DateTime(xml["year"].AsInt, xml["month"].AsInt, 
				xml["day"].AsInt, xml["hour"].AsInt, 
				xml["minute"].AsInt, xml["second"].AsInt);
		}

		/// <summary>
		/// Splits a DateTime into the same six parts, under capitalised keys, for the client.
		/// </summary>
		private static JSONObject ConvertTimespan(DateTime start)
		{
			JSONObject obj = new JSONObject();

			obj.Set("Year", start.Year);
			obj.Set("Month", start.Month);
			obj.Set("Day", start.Day);
			obj.Set("Hour", start.Hour);
			obj.Set("Minute", start.Minute);
			obj.Set("Second", start.Second);
			return obj;
		}

        #endregion
    }
}
