/*
 * Runs the tower program against a local game server whose leaderboard state lives in a JSON file
 * that the tests read and rewrite. They check score submission, the daily rank and reward, the
 * move to the hall of fame when the daily board's day ends, and when the rate-us modal appears.
 * WinARound wins a round from the menu bar by moving every tableau card face down into the stock,
 * drawing, then tapping auto-win.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Leaderboard;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tower
{
	public class TowerLeaderboardTests
	{
		const string Board = "ScreenLayer/TowerGameModal/Board/user";
		const string RateUs = "ModalLayer/RateUsModal";


		/// <summary>
		/// Plays a round from the menu bar and wins it by auto-win (the tableau moved to the stock).
		/// </summary>
		static Play WinARound(Play play)
		{
			play.Click("ScreenLayer/MenuBar/Play").Wait(1);
			// Gets the live board model from the user board's view model; the loop below edits it
			// directly.
			SolitaireBoardModel model = Player.PlayerHost.Find(Board).GetComponent<SolitaireBoardKlondikeVM>().getModel();
			foreach (SolitaireBoardModel.Pile pile in model.tableau)
			{
				// Cards are turned face down before moving, and Clear after AddRange leaves each
				// card in the stock only.
				pile.cards.ForEach(c => c.faceUp = false);
				model.stock.cards.AddRange(pile.cards);
				pile.cards.Clear();
			}
			// The stock tap with an empty tableau lets the auto-win button appear; the two-second
			// waits cover the draw and the win.
			return play.Click(Board + "/DeckContainerBottom/Stock").Wait(2).Click("ScreenLayer/TowerGameModal/AutoWinButton").Wait(2);
		}

		static JsonNode Server()
		{
			// Reads the file on each call and returns the tower game's subtree; a missing games or
			// tower key throws NullReferenceException.
			return JsonNode.Parse(File.ReadAllText(GameServer.Leaderboards.FilePath))["games"]["tower"];
		}

		[Fact]
		public void AWonRoundSendsTheScoreAndADailyFirstPlaceIsMovedToTheHallOfFameWhenTheDayEnds()
		{
			// The body reads and rewrites GameServer.Leaderboards.FilePath, so it runs inside
			// WithServer.
			Play.WithServer("tower", () =>
			{
				Play play = WinARound(new Play("tower").Wait(1));
				int score = PlayerPrefs.GetInt("tower_score_current");
				Assert.True(score > 0);
				JsonNode daily = Server()["boards"]["tower_daily"];
				string user = null;
				// user ends as the last key in the daily points, or null if there are none, in
				// which case the lookup below fails.
				foreach (var entry in daily["points"].AsObject())
				{
					user = entry.Key;
				}
				Assert.Equal(score, daily["points"][user].GetValue<int>());
				LeaderboardBase ldb = null;
				EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<LeaderboardBase>>(this, e => ldb = e.instance);
				LeaderboardRanksServerData ranks = ldb.GetLatestRank(LeaderboardTypes.Types.TOWER_DAILY);
				Assert.Equal(1, ranks.userRow.rank);
				Assert.Equal(score, ranks.userRow.points);
				// First daily place carries a reward amount of 25.
				Assert.Equal(25, ranks.userRow.rewardAmount);
				Assert.False(PlayerPrefs.GetInt("tower_hall_of_fame") == 1);

				// the day ends on the server; at the next start the user hears the place and is moved
				JsonNode store = JsonNode.Parse(File.ReadAllText(GameServer.Leaderboards.FilePath));
				daily = store["games"]["tower"]["boards"]["tower_daily"];
				// 86400 seconds is one day, so moving started back by two days makes the daily
				// board's day over.
				daily["started"] = daily["started"].GetValue<long>() - 2 * 86400;
				File.WriteAllText(GameServer.Leaderboards.FilePath, store.ToJsonString());
				// The second launch is given GAME_DATA_DIR as its data directory.
				Play next = new Play("tower", dataDir: Environment.GetEnvironmentVariable("GAME_DATA_DIR")).Wait(1);
				Assert.Contains("ModalLayer/NewLeaderboardMenu/Panel/Close  [button]", next.Tree());
				Assert.Equal(1, PlayerPrefs.GetInt("tower_hall_of_fame"));
				Assert.Equal(0, PlayerPrefs.GetInt("tower_score_current"));
				JsonNode tower = Server();
				// On that launch the server moved the user to tower_hof with zero points and
				// removed them from the daily points.
				Assert.Equal("tower_hof", tower["users"][user]["ldb"].GetValue<string>());
				Assert.Equal(0, tower["boards"]["tower_hof"]["points"][user].GetValue<int>());
				Assert.Null(tower["boards"]["tower_daily"]["points"][user]);
			});
		}

		[Fact]
		public void RateUsOpensAfterAWonRoundPastShowAfterWinsAndNeverOnceShown()
		{
			Play play = WinARound(new Play("tower").Wait(1));
			// After one win the rate-us modal is not shown; after the second it is.
			Assert.DoesNotContain(RateUs, play.Tree());
			string tree = WinARound(play).Tree();
			Assert.Contains(RateUs + "/YesButton  [button]", tree);
			// The shown flag is set once the modal opens, and the third win must not reopen it.
			Assert.True(RateHelper.WasRateModalShown());
			Assert.DoesNotContain(RateUs, play.Click(RateUs + "/NoButton").Wait(1).Tree());
			Assert.DoesNotContain(RateUs, WinARound(play).Tree());
			// Three won rounds end on floor 4, matching the one floor per win that TowerTests sees
			// after a first win.
			Assert.Equal(4, PlayerPrefs.GetInt("tower_current_floor"));
		}
	}
}
