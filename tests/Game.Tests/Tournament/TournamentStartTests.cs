/*
 * Covers the tournament program's start-up: splash to menu, Play into the tree, the FTUE, the lose
 * leaderboard during a cooldown, Facebook log in and out, the exit menu, and each start screen
 * chosen by ConfigMain.Default_screen_to_start. WithStartScreen sets that value for a single run
 * and restores -1 in finally, since the loaded asset is shared by later runs.
 */
using System;
using Jalbelio.Events;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TournamentStartTests
	{
		/// <summary>
		/// Also used by TournamentRoundTests.
		/// </summary>
		public const string Menu = "ScreenLayer/MainMenu";

		/// <summary>
		/// Runs the program with ConfigMain.Default_screen_to_start set to the value.
		/// </summary>
		static void WithStartScreen(int value, Action<Play> run)
		{
			ConfigMain config = Resources.Load<ConfigMain>("Programs/tournament/ConfigMain");
			config.Default_screen_to_start = value;
			try
			{
				run(new Play("tournament").Wait(1));
			}
			finally
			{
				config.Default_screen_to_start = -1;
			}
		}

		[Fact]
		public void ANewUserPassesTheSplashAndTheScreensBeforeTheTournamentToTheMenu()
		{
			Play play = new Play("tournament");
			// Before any wait, the splash is showing.
			Assert.Contains("ScreenLayer/Splash/Loading", play.Tree());
			string tree = play.Wait(3).Tree();
			Assert.DoesNotContain("Splash", tree);
			Assert.Contains(Menu + "/Panel/play  [button]", tree);
			Assert.Contains(Menu + "/Extras/ExtrasBtn", tree);
			Assert.Contains(Menu + "/Facebook/FacebookLogin  [button]", tree);
			Assert.DoesNotContain("ModalLayer/", tree);
		}

		[Fact]
		public void PlayOnTheMenuStartsTheTournamentIntoTheTree()
		{
			Play play = new Play("tournament").Wait(3);
			play.Click(Menu + "/Panel/play").Wait(0.5f);
			string tree = play.Tree();
			Assert.DoesNotContain(Menu, tree);
			Assert.Contains("ModalLayer/TournamentTree/QuitButton  [button]", tree);
		}

		[Fact]
		public void AUserWhoHasNotFinishedTheTutorialGetsTheFtueInsteadOfTheMenu()
		{
			Play play = new Play("tournament");
			// Set after the program is created but before its first wait, which is when the FTUE
			// step is read.
			PlayerPrefs.SetInt("ftue_step_main", 1);
			string tree = play.Wait(3).Tree();
			Assert.Contains("ModalLayer/FTUE/Panel/Close  [button]", tree);
			Assert.DoesNotContain(Menu, tree);
		}

		[Fact]
		public void WhileALostTournamentsCooldownRunsPlayShowsTheLeaderboardWithTheTimeLeft()
		{
			Play play = new Play("tournament");
			// Each manager the program provides is ended at once as a loss, so Play finds a
			// cooldown running.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<AlraVex.BaseTournamentManager>>(this, ev => ev.instance.EndTournament(false));
			play.Wait(3).Click(Menu + "/Panel/play").Wait(1);
			string tree = play.Tree();
			Assert.DoesNotContain(Menu, tree);
			// Either 10:00 or 9:5x passes, since a few seconds may already have gone.
			Assert.Matches("ModalLayer/LeaderboardLose/Panel/Time  \"(10:00|9:5\\d)\"", tree);
		}

		[Fact]
		public void TheFacebookButtonLogsInAndOutAndIsSwapped()
		{
			Play play = new Play("tournament").Wait(3);
			play.Click(Menu + "/Facebook/FacebookLogin").Wait(2);
			Assert.Contains(Menu + "/Facebook/FacebookLogout  [button]", play.Tree());
			Assert.DoesNotContain("FacebookLogin", play.Tree());

			play.Click(Menu + "/Facebook/FacebookLogout").Wait(2);
			Assert.Contains(Menu + "/Facebook/FacebookLogin  [button]", play.Tree());
			Assert.DoesNotContain("FacebookLogout", play.Tree());
		}

		[Fact]
		public void BackOnTheMenuOpensTheExitMenuWhichCancelsOrQuits()
		{
			Play play = new Play("tournament").Wait(3);
			play.Command("back").Wait(1);
			Assert.Contains("ModalLayer/QuitMenuModal/Panel/Exit  [button]", play.Tree());
			play.Click("ModalLayer/QuitMenuModal/Panel/Cancel").Wait(4);
			Assert.DoesNotContain("QuitMenuModal", play.Tree());
			Assert.Contains(Menu + "/Panel/play  [button]", play.Tree());

			play.Command("back").Wait(1).Click("ModalLayer/QuitMenuModal/Panel/Exit").Wait(4);
			Assert.True(play.Ended);
		}

		[Fact]
		public void TheCooldownStartScreenShowsTheTimeLeftAndCloses()
		{
			WithStartScreen(2, play =>
			{
				// Start screen 2 is the cooldown screen with its timer.
				Assert.Matches("ScreenLayer/TournamentCooldown/Panel/Time  \"(10:00|9:5\\d)\"", play.Tree());
				play.Click("ScreenLayer/TournamentCooldown/Panel/Close").Wait(1);
				Assert.DoesNotContain("TournamentCooldown", play.Tree());
			});
		}

		[Fact]
		public void TheWinStartScreenShowsTheWinAndCloses()
		{
			WithStartScreen(3, play =>
			{
				Assert.Contains("ModalLayer/TournamentWin/Panel/Title  \"You won!\"", play.Tree());
				play.Click("ModalLayer/TournamentWin/Panel/Close").Wait(1);
				Assert.DoesNotContain("TournamentWin", play.Tree());
			});
		}

		[Fact]
		public void TheFacebookExampleStartScreenLogsInAndOut()
		{
			WithStartScreen(4, play =>
			{
				const string Panel = "ModalLayer/FacebookExample/Panel";
				Assert.Contains(Panel + "/Status  \"Not logged in\"", play.Tree());
				play.Click(Panel + "/Login").Wait(1);
				Assert.Contains(Panel + "/Status  \"Logged in as ", play.Tree());
				play.Click(Panel + "/Logout").Wait(1);
				Assert.Contains(Panel + "/Status  \"Not logged in\"", play.Tree());
			});
		}

		[Fact]
		public void TheZeroMagicStartScreenOpensTheShop()
		{
			WithStartScreen(1, play => Assert.Contains("ModalLayer/ShopModal/Close  [button]", play.Tree()));
		}

		[Fact]
		public void AStartScreenNumberWithNoCaseOpensNothingAndTheProgramRuns()
		{
			// 12 matches no start screen. After two seconds the program is still running, with no
			// screen or modal open.
			WithStartScreen(12, play =>
			{
				play.Wait(2);
				Assert.False(play.Ended);
				Assert.DoesNotContain("ScreenLayer/", play.Tree());
				Assert.DoesNotContain("ModalLayer/", play.Tree());
			});
		}
	}
}
