using System.Collections.Generic;
using System.Text.RegularExpressions;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TournamentRoundTests
	{
		const string Round = "ScreenLayer/GameModal";
		const string Board = Round + "/Board/user_board";
		const string Start = "ModalLayer/GameStart/Panel";
		const string Results = "ModalLayer/GameResults/Panel";
		const string Quit = "ModalLayer/QuitScreenModal/RibbonBackground";

		/// <summary>
		/// The screens of the after-round lists that other parts of the program show, in the order the
		/// flow asked for them.
		/// </summary>
		readonly List<string> after = new List<string>();
		TournamentManager manager;

		class Seen : Node
		{
			readonly List<string> seen;

			public Seen(List<string> seen)
			{
				this.seen = seen;
				hasModal = false;
			}

			public override void Attach(MHScreen screen, object args)
			{
				seen.Add(screen.GetType().Name);
			}
		}

		/// <summary>
		/// A tournament started with no tree, its round on the screen and the game start modal over it.
		/// </summary>
		Play ToRound(int seed = 1)
		{
			Play play = new Play("tournament", seed).Wait(3);
			after.Clear();
			foreach (string name in new[] { "TournamentStartScreen", "TournamentTreeScreen", "TournamentWinScreen", "TournamentTreeEndTransitionScreen", "TournamentWinTransitionScreen", "LeaderboardWinScreen", "LeaderboardLoseScreen" })
			{
				EventBus.Instance.Publish(new StickyChannel.RegisterNode(name, new Seen(after)));
			}
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => manager = (TournamentManager)e.instance);
			EventBus.Instance.Publish(new NavigationChannel.Open(new MHNavigationChannel.TournamentNoTreeMetaScreen()));
			return play.Wait(1);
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
			Match ace = Regex.Match(tree, "(" + Board + "/GameboardPilesBottom/Pile\\d/A[CDHS])  \"A");
			play.Click(ace.Groups[1].Value).Wait(0.5f);
			Assert.Contains(Board + "/ScoreTextContainer/ScoreText  \"0\"", play.Tree());

			play.Click(Start + "/ContinueButton").Click(ace.Groups[1].Value).Click(Board + "/NewGameButton").Wait(0.5f);
			tree = play.Tree();
			Assert.DoesNotContain(Round, tree);
			Assert.DoesNotContain("FourKingsAnimation", tree);
			Assert.Contains(Results + "/Text  \"Won\"", tree);
			Assert.Empty(after);

			play.Click(Results + "/ContinueButton").Wait(0.5f);
			Assert.Equal(new[] { "TournamentTreeScreen", "TournamentWinScreen" }, after);
			Assert.Equal(2, manager.GetCurrentTournamentModel().GetRoundNumber());
			Assert.Equal(11, manager.GetLocalPlayer().GetLevel());
		}

		[Fact]
		public void ALossGoesToTheLoseScreensAndADrawPlaysTheRoundAgain()
		{
			Play play = Playing().Wait(10);
			Assert.Matches(Round + "/Opponent/Score  \"[1-9]\\d*\"", play.Tree());
			play.Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Lost\"", play.Tree());
			play.Click(Results + "/ContinueButton").Wait(0.5f);
			Assert.Equal(new[] { "LeaderboardLoseScreen" }, after);
			Assert.False(manager.IsTournamentStarted());
			Assert.Equal(9, manager.GetLocalPlayer().GetLevel());

			play = Playing();
			string opponent = Regex.Match(play.Tree(), Round + "/Opponent/Name  \"(.+)\"").Groups[1].Value;
			play.Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Draw\"", play.Tree());
			string tree = play.Click(Results + "/ContinueButton").Wait(0.5f).Tree();
			Assert.Equal(new[] { "TournamentStartScreen", "TournamentTreeScreen" }, after);
			Assert.Contains(Start + "/Text  \"Round 1 against " + opponent + "\"", tree);
			Assert.Contains(Board + "/NewGameButton  [button]", tree);
			Assert.True(manager.IsTournamentStarted());
		}

		[Fact]
		public void AnOpponentDoneFirstWinsByFourKings()
		{
			Play play = Playing().Wait(300);
			Assert.Contains("ModalLayer/FourKingsAnimation/Panel/Text  \"Four kings!\"", play.Tree());
			play.Click("ModalLayer/FourKingsAnimation/Panel/ContinueButton").Wait(0.5f);
			Assert.Contains(Results + "/Text  \"Lost4K\"", play.Tree());
		}

		[Fact]
		public void TheQuitScreenContinuesTheRoundOrForfeitsIt()
		{
			Play play = Playing().Command("back").Wait(0.5f);
			Assert.Contains(Quit + "/ContinueButton  [button]", play.Tree());
			string score = Regex.Match(play.Tree(), Round + "/Opponent/Score  \".*\"").Value;
			play.Wait(10);
			Assert.Contains(score, play.Tree());

			string tree = play.Click(Quit + "/ContinueButton").Wait(1).Tree();
			Assert.DoesNotContain("QuitScreenModal", tree);
			Assert.Contains(Board + "/NewGameButton  [button]", tree);
			play.Wait(10);
			Assert.DoesNotContain(score, play.Tree());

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
			Play play = ToRound();
			EventBus.Instance.Publish(new NavigationChannel.Open(new MHNavigationChannel.QuitScreen(Manager.ScreenType.Modal), true));
			List<string> opened = new List<string>();
			EventBus.Instance.AddListener<NavigationChannel.AutoOpen>(this, e => opened.Add(e.screen.GetType().Name));
			play.Wait(0.5f).Click(Quit + "/QuitButton").Wait(1);
			string tree = play.Tree();
			Assert.False(manager.IsTournamentStarted());
			Assert.DoesNotContain("QuitScreenModal", tree);
			Assert.DoesNotContain(Round, tree);
			Assert.Contains("SplashScreenLoaderScreen", opened);
		}
	}
}
