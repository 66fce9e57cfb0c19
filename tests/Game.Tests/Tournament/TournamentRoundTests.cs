/*
 * Plays tournament rounds end to end: win, loss, draw, the four-kings endings, the finals, the
 * tutorial practice round and quitting. ToTree starts a seeded run, records the tournament manager
 * when the program provides it, and presses Play. ToRound waits until the round is up under its
 * start modal, and Playing also closes that modal. Through manager, tests read or change rounds,
 * levels and the board between taps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AlraVex;
using Jalbelio.Events;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TournamentRoundTests
	{
		const string Menu = TournamentStartTests.Menu;
		const string Round = "ScreenLayer/GameModal";
		const string Board = Round + "/Board/user_board";
		const string Start = "ModalLayer/GameStart/Panel";
		const string Results = "ModalLayer/GameResults/Panel";
		const string Quit = "ModalLayer/QuitScreenModal/RibbonBackground";

		/// <summary>
		/// Set by the provider listener; it stays null until the program asks for its tournament
		/// manager.
		/// </summary>
		TournamentManager manager;

		Play ToTree(int seed)
		{
			Play play = new Play("tournament", seed);
			// The listener is added before the first wait, which is when the program provides the
			// manager.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => manager = (TournamentManager)e.instance);
			return play.Wait(3).Click(Menu + "/Panel/play").Wait(2);
		}

		/// <summary>
		/// From the menu's Play through the start modal and the tree to the round, with the game start
		/// modal over it.
		/// </summary>
		Play ToRound(int seed = 1)
		{
			// The ten seconds cover the tree's pass from the start modal to the round.
			return ToTree(seed).Wait(10);
		}

		Play Playing(int seed = 1)
		{
			return ToRound(seed).Click(Start + "/ContinueButton").Wait(0.5f);
		}

		[Fact]
		public void AWonRoundShowsItsResultThenTheTreeAndRaisesTheUsersLevel()
		{
			Play play = ToRound(2);
			string tree = play.Tree();
			Assert.Matches(Start + "/Text  \"Round 1 against \\w", tree);
			// Finds the path of an ace lying on one of the bottom piles.
			Match ace = Regex.Match(tree, "(" + Board + "/GameboardPilesBottom/Pile\\d/A[CDHS])  \"A");
			// While the start modal covers the board, the tap does nothing and the score stays 0.
			play.Click(ace.Groups[1].Value).Wait(0.5f);
			Assert.Contains(Board + "/ScoreTextContainer/ScoreText  \"0\"", play.Tree());

			// With the modal closed, the same tap sends the ace home for 10 points.
			play.Click(Start + "/ContinueButton").Click(ace.Groups[1].Value);
			Assert.Contains(Board + "/ScoreTextContainer/ScoreText  \"10\"", play.Tree());
			tree = play.Click(Board + "/NewGameButton").Wait(0.5f).Tree();
			Assert.DoesNotContain(Round, tree);
			Assert.DoesNotContain("FourKingsAnimation", tree);
			Assert.Contains(Results + "/Text  \"Won\"", tree);

			play.Click(Results + "/ContinueButton").Wait(1);
			Assert.Contains("ModalLayer/TournamentTree/Bracket", play.Tree());
			// Twelve seconds on the tree bring the win screen. The manager is then on round 2 and
			// the level is 11, against 9 after the loss below.
			Assert.Contains("ModalLayer/TournamentWin/Panel/Title", play.Wait(12).Tree());
			Assert.Equal(2, manager.GetCurrentTournamentModel().GetRoundNumber());
			Assert.Equal(11, manager.GetLocalPlayer().GetLevel());
		}

		[Fact]
		public void ALossGoesToTheLoseScreensAndADrawPlaysTheRoundAgain()
		{
			// Ten seconds let the opponent score above zero, so ending the deal with 0 points
			// loses.
			Play play = Playing().Wait(10);
			Assert.Matches(Round + "/Opponent/Score  \"[1-9]\\d*\"", play.Tree());
			play.Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Lost\"", play.Tree());
			play.Click(Results + "/ContinueButton").Wait(1);
			Assert.Contains("ModalLayer/LeaderboardLose", play.Tree());
			Assert.False(manager.IsTournamentStarted());
			Assert.Equal(9, manager.GetLocalPlayer().GetLevel());

			// Ending the deal at once leaves both players on 0, which is a draw.
			play = Playing();
			string opponent = Regex.Match(play.Tree(), Round + "/Opponent/Name  \"(.+)\"").Groups[1].Value;
			play.Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Draw\"", play.Tree());
			play.Click(Results + "/ContinueButton").Wait(1);
			Assert.Contains("ModalLayer/TournamentTree/Bracket", play.Tree());
			string tree = play.Wait(12).Tree();
			// The draw replays round 1 against the same opponent, and the tournament keeps
			// running.
			Assert.Contains(Start + "/Text  \"Round 1 against " + opponent + "\"", tree);
			Assert.Contains(Board + "/NewGameButton  [button]", tree);
			Assert.True(manager.IsTournamentStarted());
		}

		/// <summary>
		/// Every card but the king of spades home, that one alone and face up on the first pile, then
		/// a tap on it.
		/// </summary>
		Play TapTheLastKingHome(Play play)
		{
			// The king of spades' path is read before its card is moved.
			string king = Regex.Match(play.Tree(), "(" + Board + "/\\w+/\\w+/KS)  ").Groups[1].Value;
			SolitaireBoardModel board = manager.GetLocalPlayer().gameData.board;
			List<SolitaireBoardModel.Card> cards = board.GetPiles().SelectMany(p => p.cards).ToList();
			board.GetPiles().ForEach(p => p.cards.Clear());
			// Adding the cards in rank order builds each foundation from the ace upward. The king
			// of spades (rank 13, suit 3) goes face up onto the first tableau pile, so one tap
			// completes all four foundations.
			foreach (SolitaireBoardModel.Card card in cards.OrderBy(c => c.rank))
			{
				card.faceUp = true;
				(card.rank == 13 && card.suit == 3 ? board.tableau[0] : board.foundations[card.suit]).cards.Add(card);
			}
			return play.Click(king).Wait(0.5f);
		}

		[Fact]
		public void FourKingsHomeEndTheRoundForTheBoardDoneFirst()
		{
			Play play = Playing();
			string tree = TapTheLastKingHome(play).Tree();
			Assert.DoesNotContain(Round, tree);
			Assert.Contains("ModalLayer/FourKingsAnimation/Panel/Text  \"Four kings!\"", tree);
			play.Click("ModalLayer/FourKingsAnimation/Panel/ContinueButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Won4K\"", play.Tree());

			// Waiting 300 seconds lets the opponent finish first, so the same screen leads to
			// Lost4K.
			play = Playing().Wait(300);
			Assert.Contains("ModalLayer/FourKingsAnimation", play.Tree());
			play.Click("ModalLayer/FourKingsAnimation/Panel/ContinueButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Lost4K\"", play.Tree());
		}

		[Fact]
		public void TheFinalsWinGoesToTheWinScreens()
		{
			Play play = ToTree(1);
			// Two rounds are skipped through the manager, so the next start modal names round 3,
			// the finals.
			manager.GoToNextRound();
			manager.GoToNextRound();
			Assert.Matches(Start + "/Text  \"Round 3 against \\w", play.Wait(10).Tree());
			play.Click(Start + "/ContinueButton").Wait(0.5f);
			TapTheLastKingHome(play).Click("ModalLayer/FourKingsAnimation/Panel/ContinueButton").Wait(0.5f);
			play.Click(Results + "/ContinueButton").Wait(1);
			Assert.Contains("ModalLayer/TournamentTree/Bracket", play.Tree());
			// Winning the finals shows the win leaderboard after six seconds and ends the
			// tournament.
			Assert.Contains("ModalLayer/LeaderboardWin/Panel/Title", play.Wait(6).Tree());
			Assert.False(manager.IsTournamentStarted());
		}

		[Fact]
		public void ANewUsersTutorialPlaysAPracticeRoundThenGoesOnToTheTournament()
		{
			Play play = new Play("tournament");
			// The step is set before the first wait, so the FTUE opens instead of the menu.
			UnityEngine.PlayerPrefs.SetInt("ftue_step_main", 1);
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => manager = (TournamentManager)e.instance);
			play.Wait(3).Click("ModalLayer/FTUE/Panel/Close").Wait(1);
			Assert.Matches(Start + "/Text  \"Round 1 against \\w", play.Tree());
			// The tutorial round is practice, so no tournament has started.
			Assert.False(manager.IsTournamentStarted());

			play.Click(Start + "/ContinueButton").Wait(0.5f).Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Draw\"", play.Tree());
			play.Click(Results + "/ContinueButton").Wait(0.5f);
			// After the practice draw, the round stays behind the AfterPractice modal, whose
			// Continue leads to the tree and starts the tournament.
			Assert.Contains(Round, play.Tree());
			play.Click("ModalLayer/AfterPractice/Panel/ContinueButton").Wait(1);
			string tree = play.Tree();
			Assert.DoesNotContain(Round, tree);
			Assert.Contains("ModalLayer/TournamentTree/Bracket", play.Wait(1).Tree());
			Assert.True(manager.IsTournamentStarted());
			Assert.Equal(4, UnityEngine.PlayerPrefs.GetInt("ftue_step_main"));
			Assert.Contains(TrackingTests.Rows(), r => r.StartsWith("Tournament start|Practice|"));
		}

		[Fact]
		public void TheQuitScreenContinuesTheRoundOrForfeitsIt()
		{
			Play play = Playing().Command("back").Wait(0.5f);
			Assert.Contains(Quit + "/TournamentText", play.Tree());
			string score = Regex.Match(play.Tree(), Round + "/Opponent/Score  \".*\"").Value;
			// The opponent's score does not change in ten seconds, so the round is paused while
			// the modal is up.
			play.Wait(10);
			Assert.Contains(score, play.Tree());

			string tree = play.Click(Quit + "/ContinueButton").Wait(1).Tree();
			Assert.DoesNotContain("QuitScreenModal", tree);
			Assert.Contains(Board + "/NewGameButton  [button]", tree);
			// Once the round continues, ten seconds change the opponent's score.
			play.Wait(10);
			Assert.DoesNotContain(score, play.Tree());

			// Quitting through the round's own Quit button forfeits and ends the tournament.
			play.Click(Round + "/QuitButton").Wait(0.5f).Click(Quit + "/QuitButton").Wait(1);
			tree = play.Tree();
			Assert.DoesNotContain("QuitScreenModal", tree);
			Assert.DoesNotContain(Round, tree);
			Assert.Contains(Results + "/Text  \"Forfeit\"", tree);
			Assert.False(manager.IsTournamentStarted());
		}

		[Fact]
		public void InTheTreeQuitEndsTheTournamentAndResetsTheStack()
		{
			// Quitting from the tree ends the tournament and, three seconds later, only the menu
			// is left.
			Play play = ToTree(1).Click("ModalLayer/TournamentTree/QuitButton").Wait(0.5f);
			Assert.Contains(Quit + "/TournamentText", play.Tree());
			play.Click(Quit + "/QuitButton").Wait(1);
			Assert.False(manager.IsTournamentStarted());
			string tree = play.Wait(3).Tree();
			Assert.DoesNotContain("QuitScreenModal", tree);
			Assert.DoesNotContain("TournamentTree", tree);
			Assert.Contains(Menu + "/Panel/play", tree);
		}
	}
}
