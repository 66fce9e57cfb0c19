/*
 * Drives the tournament program's quests features. Start swaps the games-service JSON and the
 * module values before start-up, runs the program to its menu, then puts the original assets back.
 * OpenQuests goes on to open the quests modal. Each test then reads the rendered tree, the
 * service's persisted state file or the notifications file. Dummy builds in-memory quests so
 * QuestSorter and the row view models can be called directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using AlraVex;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Quests;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Jalbelio.GPG;
using Jalbelio.Quests;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tournament
{
	/// <summary>
	/// The quests modal, the games service, quest rewards and local notifications in the tournament
	/// program (J13, J14, J15, J17).
	/// </summary>
	public class QuestsTests
	{
		const string Modal = "ModalLayer/QuestsModal";
		const string Row = Modal + "/Quests/QuestsListView/QuestListItem";
		const string Balance = Modal + "/Quests/Balance/BalanceHolder";
		const string Button = "ScreenLayer/MainMenu/Quests/QuestsBtn";

		/// <summary>
		/// Builds one quest as service JSON, with its id also used as its name. It started 100
		/// hours ago and expires expiresInHours from now, so -48 gives a quest that ended two days
		/// ago. The reward text goes raw into the milestone's array, so callers pass one or more
		/// reward objects separated by commas.
		/// </summary>
		static string Quest(string id, string state, string reward, int expiresInHours = 5)
		{
			return "{ \"id\": \"" + id + "\", \"name\": \"" + id + "\", \"iconUrl\": \"https://icons.invalid/" + id + ".png\", \"state\": \"" + state + "\", \"startsInHours\": -100, \"expiresInHours\": " + expiresInHours + ","
				+ " \"milestone\": { \"id\": \"m_" + id + "\", \"eventId\": \"event_round_won\", \"target\": 2, \"reward\": [ " + reward + " ] } }";
		}

		/// <summary>
		/// A quest made in the test, with its icon at the fixed address of DummyQuest.
		/// </summary>
		static IQuest Dummy(string name, QuestState state, MilestoneState milestone, string reward)
		{
			// The reward is wrapped in brackets here, so callers pass bare reward objects, as they
			// do to Quest.
			return new DummyQuest(name, name, "", state, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow.AddHours(5), new DummyMilestone("m_" + name, "e", name, 0, 2, milestone, "[ " + reward + " ]"));
		}

		/// <summary>
		/// Runs the tournament program to its main menu on the games-service file given (null: the
		/// program's own), with the module values changed as given.
		/// </summary>
		static Play Start(string playGames = null, Func<string, string> modules = null)
		{
			GameObject root = Resources.Load<GameObject>("Programs/tournament/Root");
			PlayGamesStandInSettings service = root.GetComponent<PlayGamesStandInSettings>();
			MHModuleManager moduleManager = root.GetComponent<MHModuleManager>();
			// The originals are kept because the loaded prefab's components are shared by every
			// later run, and an edited asset would carry into the next test.
			TextAsset data = service.data, values = moduleManager.moduleValues;
			try
			{
				if (playGames != null) service.data = new TextAsset(playGames);
				// modules gets the program's module text and returns the edited text. Callers use
				// Replace, which silently leaves the text as it is if the exact snippet,
				// whitespace included, is not found.
				if (modules != null) moduleManager.moduleValues = new TextAsset(modules(values.text));
				// The swap only has to last through this start-up wait; finally restores both
				// assets as soon as it returns.
				return new Play("tournament").Wait(3);
			}
			finally
			{
				service.data = data;
				moduleManager.moduleValues = values;
			}
		}

		static Play OpenQuests(string playGames = null, Func<string, string> modules = null)
		{
			return Start(playGames, modules).Click(Button).Wait(3);
		}

		static string DataFile(string name)
		{
			string path = Path.Combine(Application.persistentDataPath, name);
			// A missing file reads as empty, so DoesNotContain checks pass before any notification
			// has been saved.
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		static string ServiceState()
		{
			// Unlike DataFile, this throws if the service has not written its state file yet.
			return File.ReadAllText(Path.Combine(Application.persistentDataPath, "playgames.json"));
		}

		[Fact]
		public void TheButtonCountsOpenQuestsAndOpensThreeRowsWhereAcceptAndPlayWork()
		{
			Play play = Start();
			Assert.Contains(Button + "/Notification/Quantity  \"3\"", play.Tree());
			string tree = play.Click(Button).Wait(3).Tree();
			// Splitting on the path and subtracting one counts how often it occurs: three rows
			// here.
			Assert.Equal(3, tree.Split(Row + "/Open/QuestName").Length - 1);
			Assert.Contains(Row + "/Open/QuestName  \"Round winner\"", tree);
			Assert.Contains(Row + "/Open/Button/Label  \"Accept\"", tree);
			Assert.DoesNotContain("NoQuestsAvailable", tree);

			// Accepting is saved in the service state and logged as a tracking row, and the row
			// moves to its Accepted slide with a Play button.
			play.Click(Row + "/Open/Button").Wait(2);
			Assert.Contains("\"quest_win_rounds\":{\"state\":\"Accepted\"", ServiceState());
			Assert.Contains("Quest|win_rounds|Accepted", TrackingTests.Rows());
			Assert.Contains(Row + "/Accepted/Button/Label  \"Play\"", play.Tree());

			play.Click(Modal + "/Close").Wait(3);
			// The badge counts only quests still Open, so accepting one takes it from 3 to 2.
			Assert.Contains(Button + "/Notification/Quantity  \"2\"", play.Tree());

			play.Click(Button).Wait(3).Click(Row + "/Accepted/Button").Wait(3);
			Assert.DoesNotContain(Modal, play.Tree());
			Assert.Contains("ModalLayer/GameStart/Panel/Text  \"Round 1 against", play.Tree());
		}

		[Fact]
		public void FailedQuestsOverADayOldArePrunedAndCompletedOnesComeFirst()
		{
			string magic = "{ \"n\": \"magic\", \"v\": 1 }";
			// Both failed quests have expired, "old" 48 hours ago and "recent" 12 hours ago; only
			// the one under a day old stays listed.
			string tree = OpenQuests("{ \"quests\": [ " + Quest("old", "Failed", magic, -48) + ", " + Quest("recent", "Failed", magic, -12) + ", "
				+ Quest("done", "Completed", magic) + " ] }").Tree();
			Assert.Single(Regex.Matches(tree, Row + "/Failed/QuestName  \"recent\""));
			Assert.DoesNotContain("\"old\"", tree);
			int completed = tree.IndexOf(Row + "/Completed/QuestName"), failed = tree.IndexOf(Row + "/Failed/QuestName"), none = tree.IndexOf(Row + "/NoQuest/NoQuest  \"No quest\"");
			// The indexes must rise in order: completed, then failed, then the "No quest" filler.
			// A missing entry gives -1 and fails the check.
			Assert.True(0 < completed && completed < failed && failed < none, tree);
		}

		[Fact]
		public void TwoClaimedQuestsSortByRewardAndTwoWithoutMagicOrTournamentsByName()
		{
			Start();
			string magic = "{ \"n\": \"magic\", \"v\": ";
			// Both quests are claimed and differ only in their magic reward, 1 against 2; the
			// quest with 1 must come first.
			List<IQuest> claimed = new List<IQuest> { Dummy("one", QuestState.Completed, MilestoneState.Claimed, magic + "1 }"), Dummy("two", QuestState.Completed, MilestoneState.Claimed, magic + "2 }") };
			QuestSorter.SortQuests(claimed);
			Assert.Equal("one", claimed[0].Name);

			string diamond = "{ \"n\": \"diamond\", \"v\": 1 }";
			// With only diamond rewards, neither magic nor tournaments decide the order, so the
			// names put "a" first.
			List<IQuest> plain = new List<IQuest> { Dummy("b", QuestState.Open, MilestoneState.NotStarted, diamond), Dummy("a", QuestState.Open, MilestoneState.NotStarted, diamond) };
			QuestSorter.SortQuests(plain);
			Assert.Equal("a", plain[0].Name);
		}

		[Fact]
		public void AQuestWithoutAnIconShowsAndEmptyRowsKeepTheirNoticeAfterARefresh()
		{
			// Removing the icon URL leaves an empty icon string, and the row must still render.
			Play play = OpenQuests("{ \"quests\": [ " + Quest("plain", "Open", "{ \"n\": \"magic\", \"v\": 1 }").Replace("https://icons.invalid/plain.png", "") + " ] }");
			Assert.Contains(Row + "/Open/QuestName  \"plain\"", play.Tree());

			string tree = play.Click(Row + "/Open/Button").Wait(2).Tree();
			Assert.Contains(Row + "/Accepted/QuestName  \"plain\"", tree);
			// With one quest, the accepted row is padded by two "No quest" rows, making the same
			// three rows the program's own data fills.
			Assert.Equal(2, tree.Split(Row + "/NoQuest/NoQuest  \"No quest\"").Length - 1);
		}

		[Fact]
		public void ARowShowsTheQuestAttachedAfterItsSpinnerAndASlideOnlyItsLatestQuest()
		{
			Play play = OpenQuests();
			QuestListItemViewModel row = PlayerHost.Find(Row).GetComponent<QuestListItemViewModel>();
			// The true call puts the row on its spinner with no quest; the later call, with a
			// quest and false, must replace it.
			row.AttachQuest(null, null, 0, true);
			row.AttachQuest(null, Dummy("later", QuestState.Open, MilestoneState.NotStarted, "{ \"n\": \"magic\", \"v\": 1 }"), 0, false);
			Assert.Contains(Row + "/Open/QuestName  \"later\"", play.Wait(1).Tree());

			QuestListItemSlideViewModel slide = PlayerHost.Find(Row + "/Open").GetComponent<QuestListItemSlideViewModel>();
			// The short overload runs first, then two full updates; only the latest one, "next",
			// may remain.
			slide.UpdateUI(Color.white, true);
			slide.UpdateUI(Color.white, "first", "", null, "Accept", () => { }, 0.5f, "Ends in", DateTime.UtcNow.AddDays(3), "", null);
			slide.UpdateUI(Color.white, "next", "", null, "Accept", () => { }, 0.5f, "Ends in", DateTime.UtcNow.AddHours(5), "", null);
			string tree = play.Wait(3).Tree();
			Assert.Contains(Row + "/Open/QuestName  \"next\"", tree);
			// The expiry was five hours ahead, but seconds pass before the tree is read. Just
			// under five hours remain, and the label shows 4, so hours are rounded down.
			Assert.Contains(Row + "/Open/TimeRemaining  \"Ends in 4 hours\"", tree);
		}

		[Fact]
		public void ClaimGrantsEachMilestonesRewardOnce()
		{
			Play play = OpenQuests("{ \"quests\": [ " + Quest("tour", "Completed", "{ \"n\": \"tournament\", \"v\": 1 }") + ", "
				+ Quest("magic", "Completed", "{ \"n\": \"magic\", \"v\": 2 }") + " ] }");
			Assert.Contains(Balance + "/Magic  \"0\"", play.Tree());
			Assert.Contains(Row + "/Completed/Button/Label  \"Get\"", play.Tree());

			// The first Get claims the two-magic quest: the balance goes from 0 to 2 and its
			// milestone is saved as Claimed.
			play.Click(Row + "/Completed/Button").Wait(2);
			Assert.Contains(Balance + "/Magic  \"2\"", play.Tree());
			Assert.Contains("\"magic\":{\"state\":\"Completed\",\"milestone\":\"Claimed\"", ServiceState());

			play.Click(Row + "/Completed/Button").Wait(2);
			Assert.Contains(Balance + "/TournamentWithoutCooldown  \"1\"", play.Tree());

			// By the third Get both milestones are claimed, so neither balance changes.
			play.Click(Row + "/Completed/Button").Wait(2);
			Assert.Contains(Balance + "/Magic  \"2\"", play.Tree());
			Assert.Contains(Balance + "/TournamentWithoutCooldown  \"1\"", play.Tree());
		}

		[Fact]
		public void WithConversionOnATournamentRewardArrivesAsDiamondsBesideADiamondReward()
		{
			// The edits turn conversion on at rate 10. Claiming then gives 3 × 10 = 30 diamonds
			// for the tournaments plus 5 direct diamonds, 35 in all, and no tournament.
			Play play = OpenQuests("{ \"quests\": [ " + Quest("done", "Completed", "{ \"n\": \"tournament\", \"v\": 3 }, { \"n\": \"diamond\", \"v\": 5 }") + " ] }",
				m => m.Replace("\"convertTWNCD\": \"false\"", "\"convertTWNCD\": \"true\"").Replace("\"TWNCDToDiamondsConversionRate\": \"1\"", "\"TWNCDToDiamondsConversionRate\": \"10\""));
			play.Click(Row + "/Completed/Button").Wait(2);
			Assert.Contains(Balance + "/Diamonds  \"35\"", play.Tree());
			Assert.Contains(Balance + "/TournamentWithoutCooldown  \"0\"", play.Tree());
		}

		[Fact]
		public void NoQuestsOrAFetchThatTimesOutShowTheNotice()
		{
			Play empty = OpenQuests("{ \"quests\": [] }");
			Assert.Contains(Modal + "/Quests/NoQuestsAvailable", empty.Tree());
			Assert.DoesNotContain(Row, empty.Tree());

			// With offline set, the fetch gets no answer. The notice stays hidden while it waits,
			// and after the 15-second wait it shows with no rows.
			Play offline = OpenQuests("{ \"offline\": true, \"quests\": [ " + Quest("open", "Open", "{ \"n\": \"magic\", \"v\": 1 }") + " ] }");
			Assert.DoesNotContain("NoQuestsAvailable", offline.Tree());
			offline.Wait(15);
			Assert.Contains(Modal + "/Quests/NoQuestsAvailable", offline.Tree());
			Assert.DoesNotContain(Row, offline.Tree());
		}
	

		[Fact]
		public void AWonRoundIncrementsItsEventAndAchievementAndTheAcceptedQuest()
		{
			Play play = OpenQuests();
			play.Click(Row + "/Open/Button").Wait(2);
			// The program counts this tracking event as a won round.
			EventBus.Instance.Publish(new TrackingChannel.LogEvent { category = "Game", action = "Win points", label = "Round 1", value = 1 });
			play.Wait(1);
			string state = ServiceState();
			Assert.Contains("\"event_round_won\":1}", state);
			Assert.Contains("\"achievement_round_win_100\":{\"steps\":1,", state);
			// One win against a target of 2 leaves the milestone NotCompleted with count 1.
			Assert.Contains("\"quest_win_rounds\":{\"state\":\"Accepted\",\"milestone\":\"NotCompleted\",\"count\":1}", state);
		}

		[Fact]
		public void CooldownDailyFreeAndFtueRemindersFollowTheirEvents()
		{
			Play play = Start();
			TournamentManager tournament = null;
			// Captures the tournament manager when the program provides it, for the ResetCooldown
			// call below.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => tournament = (TournamentManager)e.instance);
			play.Click("ScreenLayer/MainMenu/Panel/play").Wait(3).Click("ModalLayer/GameStart/Panel/ContinueButton").Wait(1);
			// Starting a round schedules notification 3 but not 1.
			Assert.Contains("\"id\":3,\"title\":\"Solitaire Tournament\",\"text\":\"Your free magic", DataFile("notifications.json"));
			Assert.DoesNotContain("\"id\":1", DataFile("notifications.json"));

			// Ten seconds let the opponent score, so ending the deal is a loss, and that schedules
			// notification 1.
			play.Wait(10).Click("ScreenLayer/GameModal/Board/user_board/NewGameButton").Wait(1);
			Assert.Contains("ModalLayer/GameResults/Panel/Text  \"Lost\"", play.Tree());
			Assert.Contains("\"id\":1,\"title\":\"Solitaire Tournament\",\"text\":\"Your next Solitaire Tournament tournament is ready!\"", DataFile("notifications.json"));

			// Resetting the cooldown removes notification 1, and 2 is not there either.
			tournament.ResetCooldown();
			play.Wait(1);
			Assert.DoesNotContain("\"id\":1", DataFile("notifications.json"));
			Assert.DoesNotContain("\"id\":2", DataFile("notifications.json"));

			// A restart with the FTUE module on schedules notification 2. The Replace relies on
			// the module JSON's exact newline and four-space indent.
			Start(null, m => m.Replace("\"FtueMHModule\": {\n    \"enabled\": \"false\"", "\"FtueMHModule\": {\n    \"enabled\": \"true\""));
			Assert.Contains("\"id\":2,\"title\":\"Solitaire Tournament\",\"text\":\"Come back to Solitaire Tournament", DataFile("notifications.json"));
		}

		[Fact]
		public void WithoutTheGamesServiceInitAtStartTheMenuSignsInAndPlayStartsTheTournament()
		{
			// Even without the init at app start, the badge shows three quests and Play reaches
			// the tree within half a second.
			Play play = Start(null, m => m.Replace("\"app_start_init\": \"true\"", "\"app_start_init\": \"false\""));
			Assert.Contains(Button + "/Notification/Quantity  \"3\"", play.Tree());
			play.Click("ScreenLayer/MainMenu/Panel/play").Wait(0.5f);
			Assert.Contains("ModalLayer/TournamentTree/QuitButton  [button]", play.Tree());
		}

		[Fact]
		public void AFailedQuestFetchIsRetriedUntilTheServiceAnswers()
		{
			string quests = "\"quests\": [ " + Quest("open", "Open", "{ \"n\": \"magic\", \"v\": 1 }") + " ] }";
			Play play = Start("{ \"offline\": true, " + quests);
			Assert.DoesNotContain(Button + "/Notification", play.Tree());
			// The component is added while its object is inactive, so its data is set before Unity
			// wakes it on SetActive(true). Within five seconds the retried fetch answers and the
			// badge shows 1.
			GameObject online = new GameObject("Online");
			online.SetActive(false);
			online.AddComponent<PlayGamesStandInSettings>().data = new TextAsset("{ " + quests);
			online.SetActive(true);
			play.Wait(5);
			Assert.Contains(Button + "/Notification/Quantity  \"1\"", play.Tree());
		}
	}
}
