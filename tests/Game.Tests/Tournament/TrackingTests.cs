using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Jalbelio.Analytics;
using Jalbelio.Events;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TrackingTests
	{
		private static string Action(MHAnalyticsSchema row)
		{
			return JsonDocument.Parse(row.Data).RootElement.GetProperty("action").GetString();
		}

		[Fact]
		public void TheProgramStoresEachLoggedEventAndTheTableHandsThemOutInBatches()
		{
			new Play("tournament").Wait(1);
			foreach (string action in new[] { "a", "b", "c" })
			{
				EventBus.Instance.Publish(new TrackingChannel.LogEvent() { category = "Test", action = action, label = "l", value = 7 });
			}
			MHAnalyticsTable table = new MHAnalyticsTable(MHDBManager.GetHelper());

			List<MHAnalyticsSchema> first = table.GetEvents(2);
			Assert.Equal(new[] { "a", "b" }, first.Select(Action));
			JsonElement data = JsonDocument.Parse(first[0].Data).RootElement;
			Assert.Equal("Test", data.GetProperty("category").GetString());
			Assert.Equal(7, data.GetProperty("value").GetInt64());
			Assert.Equal(new[] { "c" }, table.GetEvents(2).Select(Action));
			Assert.Empty(table.GetEvents(2));

			table.ResetQueuedEvents();
			Assert.Equal(new[] { "a", "b" }, table.GetEvents(2).Select(Action));
			table.DeleteQueuedEvents();
			Assert.Equal(new[] { "c" }, table.GetEvents(5).Select(Action));
			table.DeleteQueuedEvents();
			Assert.Empty(table.GetEvents(5));
		}
	}
}
