/*
 * Checks that analytics events reach the MHAnalyticsSchema table by reading stored rows back
 * through MHDBManager's helper and parsing each row's Data as JSON. Rows flattens every row to
 * category|action|label in Id order, and the tests filter that list by prefix to compare exact
 * sequences. Tournaments gets the tournament manager from the sticky provider channel so tests can
 * start tournaments and publish round events without the UI. The last test drives
 * MHAnalyticsTable's batch reads, deletes and resets directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using AlraVex;
using Jalbelio.Analytics;
using Jalbelio.Events;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TrackingTests
	{
		const string Menu = "ScreenLayer/MainMenu";

		/// <summary>
		/// Parses row.Data and returns its root element; invalid JSON throws.
		/// </summary>
		static JsonElement Data(MHAnalyticsSchema row)
		{
			return JsonDocument.Parse(row.Data).RootElement;
		}

		/// <summary>
		/// Every stored row as category|action|label, in order.
		/// </summary>
		internal static List<string> Rows()
		{
			// Each row's Data is parsed once per property. A missing category, action or label
			// throws KeyNotFoundException, and a value that is not a string or null throws
			// InvalidOperationException.
			return MHDBManager.GetHelper().Query<MHAnalyticsSchema>("SELECT * FROM MHAnalyticsSchema ORDER BY Id").Select(r =>
				Data(r).GetProperty("category").GetString() + "|" + Data(r).GetProperty("action").GetString() + "|" + Data(r).GetProperty("label").GetString()).ToList();
		}

		static TournamentManager Tournaments()
		{
			// manager is set only if the listener runs inside AddListener; otherwise the method
			// returns null and the caller's next call throws.
			BaseTournamentManager manager = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(new object(), e => manager = e.instance);
			return (TournamentManager)manager;
		}

		[Fact]
		public void ATournamentALostRoundAndTheShopAreLoggedAndStoredAsTheUserGoes()
		{
			Play play = new Play("tournament").Wait(3);
			// Play, then Continue on the game start modal, then ten seconds into the round.
			play.Click(Menu + "/Panel/play").Wait(3).Click("ModalLayer/GameStart/Panel/ContinueButton").Wait(10);
			// Tapping NewGameButton gives the round up, which produces the lost round expected in
			// the log.
			play.Click("ScreenLayer/GameModal/Board/user_board/NewGameButton").Wait(1);
			play.Click("ModalLayer/GameResults/Panel/ContinueButton").Wait(2).Click("ModalLayer/LeaderboardLose/Panel/Close").Wait(2);
			play.Click(Menu + "/Extras/ExtrasBtn").Wait(2);
			// The first buy is expected to be logged as a purchase failure for a non-payer, and
			// the second as the daily free package.
			play.Click("ModalLayer/ShopModal/Packages/10_magic_10/Buy").Wait(1);
			play.Click("ModalLayer/ShopModal/Packages/1_magic_0_dailyfree/Buy").Wait(1);
			play.Click("ModalLayer/ShopModal/Close").Wait(1);

			// Maps the current connection type to the label the tournament-start row carries; any
			// type other than wifi or no_internet makes the indexer throw KeyNotFoundException.
			string network = new Dictionary<DeviceUtils.NetworkConnectionType, string> { { DeviceUtils.NetworkConnectionType.wifi, "Wifi" }, { DeviceUtils.NetworkConnectionType.no_internet, "No internet" } }[DeviceUtils.GetNetworkConnectionType()];
			// First throws if no Session|Splash row exists.
			Assert.Equal("Session|Splash Screen|Splash Screen", Rows().First(r => r.StartsWith("Session|Splash")));
			// Assert.Equal compares the filtered rows element by element, so the order of events
			// matters as well as their presence.
			Assert.Equal(new[] {
				"Tournament start|Main menu|" + network, "Game|Play|Round 1", "Game|Lose points|Round 1",
				"Shop|Open|non-payer", "Shop|Purchase fail|non-payer 10", "Shop|Daily free|non-payer", "Shop|Close|non-payer"
			}, Rows().Where(r => r.StartsWith("Tournament") || r.StartsWith("Game|") || r.StartsWith("Shop|")));
		}

		[Fact]
		public void ATournamentStartIsLoggedWithItsOriginButNotAfterAQuickMatchOrigin()
		{
			new Play("tournament").Wait(1);
			// A start whose origin is QuickMatch must log no tournament-start row.
			EventBus.Instance.Publish(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.QuickMatch));
			Tournaments().StartNewTournament();
			Assert.DoesNotContain(Rows(), r => r.StartsWith("Tournament start"));

			EventBus.Instance.Publish(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.MainMenu));
			Tournaments().StartNewTournament();
			// Single proves the QuickMatch start left no row and this main-menu start adds exactly
			// one.
			Assert.Single(Rows(), r => r.StartsWith("Tournament start|Main menu|"));
		}

		[Fact]
		public void ARoundWonAfterADrawWithAHighScoreMeetsItsQuestConditions()
		{
			new Play("tournament").Wait(1);
			EventBus.Instance.Publish(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.MainMenu));
			TournamentManager tournaments = Tournaments();
			tournaments.StartNewTournament();
			EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundStart());
			// A 40 to 40 draw in round 1 must not meet the Draw win condition by itself.
			EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundEnd(new EndGameResult(ResultType.Draw, 40, 40), 1, tournaments.GetCurrentTournamentModel()));
			Assert.DoesNotContain(Rows(), r => r.StartsWith("Quest|Condition|Draw win"));

			EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundStart());
			// A won round of 150 to 90 with 15 cards sent, played after the draw.
			EventBus.Instance.Publish(new NavigationChannelTournament.TournamentRoundEnd(new EndGameResult(ResultType.Won, 150, 90) { localUserCardsSent = 15 }, 1, tournaments.GetCurrentTournamentModel()));
			// Foundation cards is expected twice, in exactly this order.
			Assert.Equal(new[] { "Quest|Condition|Foundation cards", "Game|Win points|Round 1", "Quest|Condition|150p", "Quest|Condition|Draw win", "Quest|Condition|Foundation cards" },
				Rows().Where(r => r.StartsWith("Quest|") || r.StartsWith("Game|Win")));
			// The newest row by Id must carry value 15, the cards sent in the won round.
			MHAnalyticsSchema cards = MHDBManager.GetHelper().Query<MHAnalyticsSchema>("SELECT * FROM MHAnalyticsSchema ORDER BY Id DESC LIMIT 1")[0];
			Assert.Equal(15, Data(cards).GetProperty("value").GetInt64());
		}

		[Fact]
		public void TheVolumeToggleTellsEachChangeForTracking()
		{
			Play play = new Play("tower").Wait(1);
			List<Jalbelio.Interactables.MHButtonEvent> pressed = new List<Jalbelio.Interactables.MHButtonEvent>();
			EventBus.Instance.AddListener<VolumeEventChannel.SoundButtonPressed>(this, e => pressed.Add(e.soundActionType));
			play.Click("PopupLayer/slot_toggle_volume/VolumeToggleParent/VolumeToggle").Wait(1);
			play.Click("PopupLayer/slot_toggle_volume/VolumeToggleParent/VolumeToggle").Wait(1);
			Assert.Equal(2, pressed.Count);
			// Two taps give two different action types.
			Assert.NotEqual(pressed[0], pressed[1]);
		}

		[Fact]
		public void TheProgramStoresEachLoggedEventAndTheTableHandsThemOutInBatches()
		{
			new Play("tournament").Wait(1);
			MHAnalyticsTable table = new MHAnalyticsTable(MHDBManager.GetHelper());
			// Handing out up to 100 rows marks them queued, and deleting the queued rows clears
			// whatever startup logged, so the queue holds only the three test events.
			table.GetEvents(100);
			table.DeleteQueuedEvents();
			foreach (string action in new[] { "a", "b", "c" })
			{
				EventBus.Instance.Publish(new TrackingChannel.LogEvent() { category = "Test", action = action, label = "l", value = 7 });
			}

			// GetEvents returns the oldest rows not yet handed out, at most the count given, and
			// marks them queued.
			List<MHAnalyticsSchema> first = table.GetEvents(2);
			Assert.Equal(new[] { "a", "b" }, first.Select(r => Data(r).GetProperty("action").GetString()));
			Assert.Equal("Test", Data(first[0]).GetProperty("category").GetString());
			Assert.Equal(7, Data(first[0]).GetProperty("value").GetInt64());
			Assert.Equal(new[] { "c" }, table.GetEvents(2).Select(r => Data(r).GetProperty("action").GetString()));
			// Once every row has been handed out, further calls return an empty list until a
			// reset.
			Assert.Empty(table.GetEvents(2));

			// The reset makes all three rows available again, and reading two queues a and b only.
			table.ResetQueuedEvents();
			Assert.Equal(new[] { "a", "b" }, table.GetEvents(2).Select(r => Data(r).GetProperty("action").GetString()));
			// The delete removes only the queued a and b; c, unqueued by the reset, is handed out
			// next.
			table.DeleteQueuedEvents();
			Assert.Equal(new[] { "c" }, table.GetEvents(5).Select(r => Data(r).GetProperty("action").GetString()));
			table.DeleteQueuedEvents();
			Assert.Empty(table.GetEvents(5));
		}
	}
}
