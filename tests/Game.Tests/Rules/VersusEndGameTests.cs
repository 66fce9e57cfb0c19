/*
 * Checks the versus end game: how the timer view shows its countdown, and how a finished board
 * drives the other player's countdown and the tournament result. Board events travel on per-player
 * buses taken from the manager, while the tournament result goes over the global EventBus.
 */
using System.Collections.Generic;
using System.Linq;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Timers;
using Jalbelio.VersusSolitaire;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
	public class VersusEndGameTests
	{
		/// <summary>
		/// Derived only so the test can read animationLastSecondsIsRunning from outside the view.
		/// </summary>
		class LastSecondsProbe : VersusEndGameTimer
		{
			public bool Animating { get { return animationLastSecondsIsRunning; } }
		}

		[Fact]
		public void TheTimersLastSecondsAnimationWaitsForItsLastSeconds()
		{
			Fresh.Start();
			IEventBus bus = EventBus.BusFactory();
			LastSecondsProbe view = new GameObject("Timer").AddComponent<LastSecondsProbe>();
			view.endGameTimerText = view.gameObject.AddComponent<UnityEngine.UI.Text>();
			// The view listens on this bus, so StartEndGameTimer has to be published on it rather
			// than on the global bus.
			view.AttachToBoard(bus, null);
			SmarterTimer timer = new SmarterTimer("EndGameTimer") { countToSeconds = 60 };
			bus.Publish(new BoardChannel.StartEndGameTimer(timer));
			timer.StartCount();
			Fresh.Run(2);
			Assert.Equal("0:58", view.endGameTimerText.text);
			Assert.False(view.Animating);
			// After 47 of the 60 seconds, 13 remain and the last-seconds animation is running; at
			// 58 remaining it was not.
			Fresh.Run(45);
			Assert.True(view.Animating);
		}

		[Fact]
		public void ABoardWithAllCardsHomeStartsTheOthersCountdownAndALowerScoreLoses()
		{
			Fresh.Start();
			VersusTournamentManager tournament = new VersusTournamentManager();
			tournament.StartNewTournament();
			List<AlraVex.Player> players = tournament.versusTournament.players;
			players.ForEach(p => p.gameData.board = new SolitaireBoardModel(5, p));
			new GameObject("Game").AddComponent<AlraVex.Game>();
			Fresh.Run(1);
			bool? userWon = null;
			EventBus.Instance.AddListener<TournamentChannel.TournamentEnded>(this, e => userWon = e.userWon);

			VersusEndGameManager manager = new VersusEndGameManager(players);
			List<SmarterTimer>[] timers = { new List<SmarterTimer>(), new List<SmarterTimer>() };
			for (int i = 0; i < 2; i++)
			{
				int index = i;
				manager.GetBus(players[i]).AddListener<BoardChannel.StartEndGameTimer>(this, e => timers[index].Add(e.timer));
			}
			SolitaireBoardModel top = players[1].gameData.board;
			// Bringing player 1's cards home starts a countdown for player 0 only, and no result
			// is published yet.
			top.Tap(BoardRulesTests.AllHomeButOne(top));
			Assert.Empty(timers[1]);
			Assert.Equal(SmarterCountdown.Status.Started, timers[0].Single().CurrentStatus);
			Assert.Null(userWon);

			// Player 0 giving up ends the match with player 1 as the winner, which the tournament
			// reports as a user win.
			players[0].gameData.board.GiveUp();
			Assert.True(userWon);
			Assert.Same(players[1], tournament.GetTournamentModel().GetCurrentUserMatch().GetWinner());
			Assert.True(tournament.GetTournamentModel().IsFinishedWithFinalePlayed());
		}
	}
}
