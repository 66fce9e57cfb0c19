/*
 * Drives TournamentManager through its events with no program running. StartTournament resets the
 * environment, registers the tournament module in a mock module manager, and catches the manager
 * when it is provided on the sticky channel. Round ends and tournament results are recorded in
 * lists. Finish publishes a game result as if a board had ended, and the tests follow the model's
 * rounds, shuffles and cooldown.
 */
using System.Collections.Generic;
using System.Linq;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Jalbelio.Utils;
using Xunit;

namespace Game.Tests.Rules
{
	public class TournamentRulesTests
	{
		readonly List<NavigationChannelTournament.TournamentRoundEnd> roundEnds = new List<NavigationChannelTournament.TournamentRoundEnd>();
		readonly List<bool> ended = new List<bool>();
		TournamentManager manager;
		TournamentModel model;
		MHModuleManagerMockup modules;

		/// <summary>
		/// The manager as its module makes it at app start (7 opponents, 600 s cooldown), started.
		/// </summary>
		void StartTournament()
		{
			Fresh.Start();
			modules = new MHModuleManagerMockup();
			modules.AddFakeModule<TournamentManagerMHModule>(new TournamentManagerMHModule());
			// The manager is known only through this event, and StartNewTournament below needs it
			// to be set by then.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => manager = (TournamentManager)e.instance);
			EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundEnd>(this, e => roundEnds.Add(e));
			EventBus.Instance.AddListener<TournamentChannel.TournamentEnded>(this, e => ended.Add(e.userWon));
			manager.StartNewTournament();
			model = (TournamentModel)manager.GetCurrentTournamentModel();
		}

		static void Finish(ResultType result)
		{
			EventBus.Instance.Publish(new GameChannel.TheGameHasFinished(new EndGameResult(result)));
		}

		[Fact]
		public void TheUserAndTheOpponentsAreSeededIntoABracket()
		{
			StartTournament();
			// Eight players, the user plus 7 opponents, give 3 rounds of 4, 2 and 1 matches, and
			// each player appears once in round 1.
			Assert.Equal(3, model.GetNumberOfRounds());
			Assert.Equal(1, model.GetRoundNumber());
			List<AlraVex.Player> players = model.GetPlayerMatches(1).SelectMany(m => new[] { m.player1, m.player2 }).ToList();
			Assert.Equal(8, players.Distinct().Count());
			Assert.Single(players, p => p.isLocalPlayer);
			Assert.All(players.Where(p => !p.isLocalPlayer), p => Assert.True(p.HasAvatar()));
			Assert.True(model.GetCurrentUserMatch().IsLocalPlayerMatch());
		}

		[Fact]
		public void WinsMoveUpARoundOnItsOwnShuffleAndTheFinalsWinEndsIt()
		{
			StartTournament();
			// A cooldown started in the middle of a tournament is cleared when the final is won,
			// as the 0 below shows.
			manager.StartCooldown();
			ShuffleModel first = model.GetCurrentShuffle();
			Finish(ResultType.Won);
			Assert.Equal(2, model.GetRoundNumber());
			Assert.Equal(2, model.GetPlayerMatches(2).Count);
			Assert.NotSame(first, model.GetCurrentShuffle());
			// Won4K counts as a win and moves the user to the final without ending the tournament.
			Finish(ResultType.Won4K);
			Assert.Empty(ended);

			Finish(ResultType.Won);
			Assert.Equal(new[] { true }, ended);
			Assert.True(model.IsFinishedWithFinalePlayed());
			Assert.True(model.GetPlayerMatches(3).Single().GetWinner().isLocalPlayer);
			Assert.Equal(0, manager.GetCooldownSecondsRemained());
			// Each finished round publishes one TournamentRoundEnd carrying its round number.
			Assert.Equal(new[] { 1, 2, 3 }, roundEnds.Select(e => e.lastPlayedRoundNumber));
		}

		[Fact]
		public void ALossOrAForfeitEndsItAndStartsTheCooldown()
		{
			StartTournament();
			Finish(ResultType.Lost);
			Assert.Equal(new[] { false }, ended);
			Assert.False(manager.IsTournamentStarted());
			// The range allows for a second or two passing. Setting the cooldown start 100 seconds
			// in the past leaves about 500 of the 600 seconds.
			Assert.InRange(manager.GetCooldownSecondsRemained(), 598, 600);
			manager.ResetCooldown();
			Assert.Equal(0, manager.GetCooldownSecondsRemained());
			EventBus.Instance.Publish(new TournamentChannel.SetCooldownStartTime(DateTimeUtil.GetUnixTimestamp() - 100));
			Assert.InRange(manager.GetCooldownSecondsRemained(), 498, 500);

			manager.ResetCooldown();
			manager.StartNewTournament();
			// A forfeit ends the tournament like a loss: it adds a second false result, starts a
			// full cooldown and publishes one more round end.
			Finish(ResultType.Forfeit);
			Assert.Equal(new[] { false, false }, ended);
			Assert.InRange(manager.GetCooldownSecondsRemained(), 598, 600);
			Assert.Equal(2, roundEnds.Count);
		}

		[Fact]
		public void ADrawReplaysTheRoundOnANewShuffle()
		{
			StartTournament();
			long deal = model.GetCurrentShuffle().GetValue();
			// A draw keeps round 1 and the tournament running but deals a new shuffle value.
			Finish(ResultType.Draw);
			Assert.Equal(1, model.GetRoundNumber());
			Assert.NotEqual(deal, model.GetCurrentShuffle().GetValue());
			Assert.True(manager.IsTournamentStarted());
			Assert.Empty(ended);
			Assert.Equal(ResultType.Draw, roundEnds.Single().gameResult.GetResult());
		}

		[Fact]
		public void APracticeMatchAfterAnEndedTournamentIsReportedAsPracticeAndStartsNoCooldown()
		{
			StartTournament();
			Finish(ResultType.Lost);
			manager.ResetCooldown();
			manager.StartPracticeMatch();
			Finish(ResultType.Lost);
			// A practice match reports its own game model as the round's tournament and publishes
			// no TournamentEnded.
			Assert.Same(manager.GetPracticeGameModel(), roundEnds.Last().tournament);
			Assert.Equal(0, manager.GetCooldownSecondsRemained());
			Assert.Single(ended);
		}

		[Fact]
		public void WithFtueV2OnlyTheFirstPracticeMatchDealsTheFixedShuffle()
		{
			StartTournament();
			Jalbelio.Framework.FTUE.FtueMHModule ftue = new Jalbelio.Framework.FTUE.FtueMHModule();
			ftue.ftue_v2_enabled.value = "true";
			modules.AddFakeModule<Jalbelio.Framework.FTUE.FtueMHModule>(ftue);
			// With ftue_v2_enabled set, the first practice match gets the Fixed shuffle and the
			// second gets a Random one.
			manager.StartPracticeMatch();
			Assert.Equal(ShuffleModel.ShuffleType.Fixed, manager.GetPracticeGameModel().GetShuffleModel().GetShuffleType());
			manager.StartPracticeMatch();
			Assert.Equal(ShuffleModel.ShuffleType.Random, manager.GetPracticeGameModel().GetShuffleModel().GetShuffleType());
		}
	}
}
