/*
 * Plays the two-player versus program on one device. ToMenu closes the cross-promo interstitial.
 * ToReadyRibbons taps Play to open both ready ribbons. ToRunningGame readies both players so a
 * round runs. Each helper passes its seed on to Play. Coins reads the coin balance from
 * PlayerPrefs, and Deal lists a board's tableau card lines so the two boards' deals can be
 * compared. The tests cover the play cost and the shop fallback, the exit menu, readiness and
 * pause, the countdown after a board gives up, and scoring through to the winner of the final.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Jalbelio.VersusSolitaire;
using UnityEngine;
using Xunit;

namespace Game.Tests.Versus
{
	public class VersusRoundTests
	{
		/// <summary>
		/// Shares the menu path with VersusStartTests.
		/// </summary>
		const string Menu = VersusStartTests.Menu;
		const string Ready = "ModalLayer/VersusStartGameModal";
		const string TopReady = Ready + "/TopRibbon/VersusStartGamePlayerRibbon/Container/ReadyButton";
		const string BottomReady = Ready + "/BottomRibbon/VersusStartGamePlayerRibbon/Container/ReadyButton";
		const string Top = "ScreenLayer/GameVersusModal/BoardTop/user_top";
		const string Bottom = "ScreenLayer/GameVersusModal/BoardBottom/user_bottom";

		static Play ToMenu(int seed = 1)
		{
			return new Play("versus", seed).Wait(3).Click("ModalLayer/XPromoInterstitial/Close").Wait(1);
		}

		static Play ToReadyRibbons(int seed = 1)
		{
			return ToMenu(seed).Click(Menu + "/Play").Wait(2);
		}

		static Play ToRunningGame(int seed = 1)
		{
			return ToReadyRibbons(seed).Click(TopReady).Click(BottomReady).Wait(2);
		}

		static int Coins()
		{
			return PlayerPrefs.GetInt("currency_balance_Coins");
		}

		static string[] Deal(string tree, string board)
		{
			// Keeps the board's GameboardPiles lines that carry quoted text and cuts each one at
			// /Pile, so both boards' lines can be compared. A matching line without /Pile makes
			// Substring throw ArgumentOutOfRangeException.
			return tree.Split('\n').Where(l => l.StartsWith(board + "/GameboardPiles") && l.Contains("  \"")).Select(l => l.Substring(l.IndexOf("/Pile"))).ToArray();
		}

		[Fact]
		public void PlayWithEnoughCoinsStartsARoundElseTheShopOpensOverTheMenu()
		{
			string tree = ToReadyRibbons().Tree();
			Assert.DoesNotContain(Menu, tree);
			// Both ribbons announce round 1.
			Assert.Equal(2, Regex.Matches(tree, "RibbonText  \"Get ready for round 1\"").Count);
			Assert.Contains("ScreenLayer/GameVersusModal", tree);

			Play poor = ToMenu();
			// Taking 95 from the starting 100 coins leaves 5, below the play cost of 10, so Play
			// opens the shop instead.
			Jalbelio.Events.EventBus.Instance.Publish(new Jalbelio.Currencies.CurrenciesChannel.UpdateCurrencyQuantity<Jalbelio.Currencies.Currency.Coins>(-95, Jalbelio.Currencies.CurrencyUpdateSource.Purchase, null));
			tree = poor.Click(Menu + "/Play").Wait(1).Tree();
			Assert.Contains(Menu + "/Play", tree);
			Assert.Contains("ModalLayer/ShopModal/Close  [button]", tree);
			Assert.DoesNotContain(Ready, tree);
		}

		[Fact]
		public void BackOnTheMenuOpensTheExitMenuWhichCancelsOrQuits()
		{
			Play play = ToMenu().Command("back").Wait(1);
			Assert.Contains("ModalLayer/QuitMenuModal/Panel/Exit  [button]", play.Tree());
			play.Click("ModalLayer/QuitMenuModal/Panel/Cancel").Wait(1);
			Assert.DoesNotContain("QuitMenuModal", play.Tree());
			Assert.Contains(Menu + "/Play  [button]", play.Tree());

			play.Command("back").Wait(1).Click("ModalLayer/QuitMenuModal/Panel/Exit").Wait(2);
			Assert.True(play.Ended);
		}

		[Fact]
		public void BothReadyStartTheGameOnOneDealAndTakeThePlayCost()
		{
			// A second tap on the top ready button turns it off again, so the game must not start.
			Play play = ToReadyRibbons().Click(TopReady).Click(TopReady).Wait(2);
			Assert.Contains("[toggle off]", play.Tree());
			Assert.DoesNotContain(Top + "/PauseButton", play.Tree());
			// No coins are taken while the players are not both ready.
			Assert.Equal(100, Coins());

			string tree = play.Click(TopReady).Click(BottomReady).Wait(2).Tree();
			Assert.DoesNotContain(Ready, tree);
			Assert.Contains(Top + "/PauseButton  [button]", tree);
			Assert.Contains(Bottom + "/PauseButton  [button]", tree);
			// 100 - 10 = 90 once both players are ready.
			Assert.Equal(90, Coins());
			string[] deal = Deal(tree, Bottom);
			// 28 is 1 + 2 + ... + 7, one line per card dealt to the seven piles, and both boards
			// must show the same deal.
			Assert.Equal(28, deal.Length);
			Assert.Equal(deal, Deal(tree, Top));
			Assert.True(Object.FindObjectOfType<GameVersus>().gameIsRunning);
		}

		[Fact]
		public void PlayersReadyBeforeTheBoardsAreSetUpStillStartTheGame()
		{
			Play play = ToMenu().Click(Menu + "/Play");
			// Reporting readiness right after the Play click, before the two-second setup wait,
			// still starts the game and takes the cost.
			Object.FindObjectOfType<GameVersus>().PlayersAreReady();
			play.Wait(2);
			Assert.True(Object.FindObjectOfType<GameVersus>().gameIsRunning);
			Assert.Equal(90, Coins());
		}

		[Fact]
		public void TheRibbonsQuitButtonOpensTheVersusQuitScreen()
		{
			string tree = ToReadyRibbons().Click(Ready + "/QuitButton/QuitButton").Wait(1).Tree();
			Assert.Contains("ModalLayer/VersusQuitScreen", tree);
		}

		[Fact]
		public void PauseButtonAndAppPauseHoldTheGameUntilResumed()
		{
			Play play = ToRunningGame();
			GameVersus game = Object.FindObjectOfType<GameVersus>();
			// The pause button stops the game and brings back the ready ribbons; readying both
			// players resumes it.
			string tree = play.Click(Top + "/PauseButton").Wait(1).Tree();
			Assert.False(game.gameIsRunning);
			Assert.DoesNotContain(Top + "/PauseButton", tree);
			Assert.Contains(TopReady, tree);

			play.Click(TopReady).Click(BottomReady).Wait(2);
			Assert.True(game.gameIsRunning);
			Assert.Contains(Top + "/PauseButton  [button]", play.Tree());

			// The pause and resume commands stop and restart the game without any wait.
			play.Command("pause");
			Assert.False(game.gameIsRunning);
			play.Command("resume");
			Assert.True(game.gameIsRunning);

			// back also pauses into the ready ribbons, and a second back resumes the game.
			play.Command("back").Wait(1);
			Assert.False(game.gameIsRunning);
			Assert.Contains(TopReady, play.Tree());
			play.Command("back").Wait(2);
			Assert.True(game.gameIsRunning);
		}

		[Fact]
		public void AGivenUpBoardStartsTheOthersCountdownAndItsEndEndsTheRound()
		{
			Play play = ToRunningGame();
			string tree = play.Click(Top + "/NewGameButton").Wait(1.5f).Tree();
			// After 1.5 s the other board's countdown reads 0:58 or 0:59, and only the bottom
			// board shows a timer.
			Assert.Matches(Bottom + "/EndGameTimerBottom/Time  \"0:5[89]\"", tree);
			Assert.DoesNotContain("EndGameTimerTop", tree);

			// After 60 more seconds the round ends in a draw and the game modal closes.
			tree = play.Wait(60).Tree();
			Assert.Contains("PostGameRibbon/Ribbon/ResultText  \"Draw", tree);
			Assert.DoesNotContain("GameVersusModal", tree);

			// Five seconds later both ribbons announce round 1 again.
			tree = play.Wait(5).Tree();
			Assert.Equal(2, Regex.Matches(tree, "RibbonText  \"Get ready for round 1\"").Count);
		}

		[Fact]
		public void AFoundationMoveScoresOnBothBoardsAndTheHigherScoreWinsTheFinal()
		{
			// Seed 2 gives a deal with a face-up ace on the bottom board's tableau, which
			// ace.Success checks.
			Play play = ToRunningGame(2);
			// Group 1 captures the ace's node path for the click.
			Match ace = Regex.Match(play.Tree(), "(" + Bottom + "/GameboardPilesBottom/Pile\\d/A[CDHS])  \"A");
			Assert.True(ace.Success);
			string tree = play.Click(ace.Groups[1].Value).Wait(1).Tree();
			// Each board shows its own score first, so one move reads 10 : 0 on the bottom and 0 :
			// 10 on the top.
			Assert.Contains(Bottom + "/ScoreTextContainer/ScoreText  \"10 : 0\"", tree);
			Assert.Contains(Top + "/ScoreTextContainer/ScoreText  \"0 : 10\"", tree);

			// Both boards give up, which ends the round; the bottom board, with 10 points, is
			// expected to win as Player 1.
			tree = play.Click(Bottom + "/NewGameButton").Click(Top + "/NewGameButton").Wait(1).Tree();
			Assert.Contains("PostGameRibbon", tree);
			tree = play.Wait(5).Tree();
			Assert.Contains("ModalLayer/WinLocalTournament/Panel/WinnerText  \"Player 1", tree);
			tree = play.Click("ModalLayer/WinLocalTournament/Panel/ContinueButton").Wait(3).Tree();
			Assert.Contains(Menu + "/Play  [button]", tree);
		}
	}
}
