/*
 * Runs the tournament program against a local game server and checks the weekly leaderboard: last
 * week's reward modal, its one-time payout through Get or the back key, and how won tournaments
 * add points. The Magic balance is read over the global bus. The server's store file is edited or
 * read directly to move the week or to see the points it holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Jalbelio.Currencies;
using Jalbelio.Events;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tournament
{
	public class LeaderboardTests
	{
		const string Modal = "ModalLayer/LeaderboardRewardModal";

		static int Magic()
		{
			// The -1 remains only if no handler answers the query.
			int quantity = -1;
			EventBus.Instance.Publish(new CurrenciesChannel.GetAvailableCurrency<Currency.Magic>(q => quantity = q));
			return quantity;
		}


		/// <summary>
		/// A first run puts the user on the weekly board; then the week ends on the server with the
		/// user first by points, and the app starts again on the same data.
		/// </summary>
		static Play StartAfterAWeekWonOnTheBoard()
		{
			new Play("tournament").Wait(1);
			string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			string file = GameServer.Leaderboards.FilePath;
			JsonNode store = JsonNode.Parse(File.ReadAllText(file));
			JsonNode board = store["games"]["tournament"]["boards"]["global_weekly"];
			// Single throws unless the first run left exactly one player on the board.
			string user = board["points"].AsObject().Single().Key;
			board["points"][user] = 7;
			board["points"]["other-player"] = 9;
			// The user gets 7 points and another player 9. The start is moved back 8 days of 86400
			// seconds, 691200 seconds, so the week has ended.
			board["started"] = board["started"].GetValue<long>() - 8 * 86400;
			File.WriteAllText(file, store.ToJsonString());
			// Passing the same data folder makes the second run reuse the first run's saved data.
			return new Play("tournament", dataDir: dir).Wait(1);
		}

		[Fact]
		public void LastWeeksRewardOpensBeforeTheMenuAndGetAddsItsMagicOnceThenTheModalClosesForGood()
		{
			Play.WithServer("tournament", () =>
			{
				Play play = StartAfterAWeekWonOnTheBoard();
				string tree = play.Tree();
				Assert.Contains(Modal + "/RewardRibbon/Text  \"5 Magic\"", tree);
				Assert.Contains(Modal + "/GetButton  [button]", tree);
				int before = Magic();
				// Get adds 5 Magic once; a second Get and a back command add nothing.
				play.Click(Modal + "/GetButton");
				Assert.Equal(before + 5, Magic());
				play.Click(Modal + "/GetButton").Command("back");
				Assert.Equal(before + 5, Magic());
				tree = play.Wait(2).Tree();
				Assert.DoesNotContain(Modal, tree);
				Assert.Contains(TournamentStartTests.Menu + "/Panel/play", tree);
				Assert.Equal(before + 5, Magic());

				// the server still tells last week's reward; it was given
				tree = new Play("tournament", dataDir: Environment.GetEnvironmentVariable("GAME_DATA_DIR")).Wait(1).Tree();
				Assert.DoesNotContain(Modal, tree);
				Assert.Equal(before + 5, Magic());
			});
		}

		[Fact]
		public void TheBackKeyOnTheRewardGivesItAsGetDoes()
		{
			Play.WithServer("tournament", () =>
			{
				Play play = StartAfterAWeekWonOnTheBoard();
				int before = Magic();
				play.Command("back");
				Assert.Equal(before + 5, Magic());
				Assert.DoesNotContain(Modal, play.Wait(2).Tree());
			});
		}

		[Fact]
		public void AWonTournamentAddsAPointOnTheWeeklyBoardKeptUntilTheServerTakesIt()
		{
			Play.WithServer("tournament", () =>
			{
				Play play = new Play("tournament").Wait(1);
				// Reads the single entry's points straight from the server's store file.
				Func<int> points = () => JsonNode.Parse(File.ReadAllText(GameServer.Leaderboards.FilePath))["games"]["tournament"]["boards"]["global_weekly"]["points"].AsObject().Single().Value.GetValue<int>();
				EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(true));
				play.Wait(0.5f);
				Assert.Equal(1, points());
				string url = ConfigManager.ConfigUrls.Mhapi_base;
				// The server behind this BaseUrl is already disposed when the second win is
				// published, so that win fails to arrive. The loss adds no point. The next win
				// takes the count from 1 to 3, so the kept point arrives together with the new
				// one.
				using (GameServer.LocalServer stopped = new GameServer.LocalServer())
				{
					ConfigManager.ConfigUrls.Mhapi_base = stopped.BaseUrl;
				}
				EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(true));
				play.Wait(0.5f);
				ConfigManager.ConfigUrls.Mhapi_base = url;
				EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(false));
				play.Wait(0.5f);
				Assert.Equal(1, points());
				EventBus.Instance.Publish(new TournamentChannel.TournamentEnded(true));
				play.Wait(0.5f);
				Assert.Equal(3, points());
			});
		}
	}
}
