using System.Collections.Generic;
using System.Text.Json;

namespace Jalbelio.Events
{
	/// <summary>
	/// Tracking: LogEvent carries one analytics event (category, action, label and value) with the
	/// user's state when it was logged.
	/// </summary>
	public class TrackingChannel : GameEvent
	{
		public class LogEvent
		{
			public string category;
			public string action;
			public string label;
			public long value;
			public int magic_balance;
			public int ai_level;
			public long timestamp;
			public Dictionary<TrackingManager.Extras, string> extras;

			public string GetGAEventToString()
			{
				return category + "|" + action + "|" + label + "|" + value;
			}

			/// <summary>
			/// The event as the JSON row the analytics table keeps.
			/// </summary>
			public string GetData()
			{
				Dictionary<string, object> data = new Dictionary<string, object>() {
					{ "category", category }, { "action", action }, { "label", label }, { "value", value },
					{ "magic_balance", magic_balance }, { "ai_level", ai_level }, { "timestamp", timestamp }
				};
				if (extras != null) {
					foreach (KeyValuePair<TrackingManager.Extras, string> extra in extras) {
						data[extra.Key.Name] = extra.Value;
					}
				}
				return JsonSerializer.Serialize(data);
			}
		}
	}
}
