/*
 * Drives the tournament program from its main-menu Play button and checks the tournament tree
 * through the text dump that Play.Tree returns, matching paths under ModalLayer/TournamentTree
 * with regular expressions. StartTournament adds two listeners before it clicks Play. One collects
 * each avatar-arrival event into arrived, and the other keeps the tournament manager handed out on
 * the sticky provider channel, which the finals test uses to skip rounds. Finish publishes a
 * game-finished event to end the current round with a chosen result. The last test reads the
 * opponents SQLite database directly across three launches to check its row and use counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AlraVex;
using Jalbelio.Events;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tournament
{
	public class TournamentTreeTests
	{
		/// <summary>
		/// Path prefix of the tree modal; Names and most assertions build their patterns from it,
		/// so renaming this node breaks every test here.
		/// </summary>
		const string Tree = "ModalLayer/TournamentTree";

		/// <summary>
		/// Set by the provider listener in StartTournament and null until that listener runs; only
		/// the finals test reads it.
		/// </summary>
		TournamentManager manager;

		/// <summary>
		/// Every avatar-arrival event since StartTournament, in arrival order; tests read Single or
		/// Last to get the round reached and where the avatar stopped.
		/// </summary>
		readonly List<TournamentTreeChannel.LocalPlayerAvatarAnimationFinished> arrived = new List<TournamentTreeChannel.LocalPlayerAvatarAnimationFinished>();

		/// <summary>
		/// The tournament program started and Play tapped on the main menu: the tournament flow opens
		/// (start modal, tree, round).
		/// </summary>
		Play StartTournament()
		{
			Play play = new Play("tournament").Wait(3);
			// The listeners are added before the Play click so the first arrival event for round 1
			// is not missed.
			EventBus.Instance.AddListener<TournamentTreeChannel.LocalPlayerAvatarAnimationFinished>(this, e => arrived.Add(e));
			// The cast throws InvalidCastException if the provided BaseTournamentManager is not a
			// TournamentManager.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => manager = (TournamentManager)e.instance);
			return play.Click("ScreenLayer/MainMenu/Panel/play");
		}

		static void Finish(ResultType result)
		{
			// Tests call this after tapping Continue on the game start modal, then wait before
			// tapping Continue on the results modal.
			EventBus.Instance.Publish(new GameChannel.TheGameHasFinished(new EndGameResult(result)));
		}

		static string[] Names(string tree, int round)
		{
			// Returns the quoted text of each Round<round>/Player<digit>/Name line in dump order,
			// with "" for an empty slot; Player\d matches one digit, so only slots 0 to 9 are
			// read.
			return Regex.Matches(tree, Tree + "/Bracket/Round" + round + "/Player\\d/Name  \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void TheTreeShowsTheUserAndTheOpponentsAfterTheLaunchersDelay()
		{
			// Every "name" value in the opponents_gender resource, unescaped so escape sequences
			// become characters, to check the shortened names against.
			string[] fullNames = Regex.Matches(Resources.Load<TextAsset>("opponents_gender").text, "\"name\": \"([^\"]+)").Select(m => Regex.Unescape(m.Groups[1].Value)).ToArray();
			Play play = StartTournament().Wait(0.1f);
			// At 0.1 s every round-1 name is still empty; Assert.All also passes on zero matches,
			// so this step alone does not show the slots exist.
			Assert.All(Names(play.Tree(), 1), n => Assert.Equal("", n));

			// At 0.3 s in total the names have arrived, and the length check below proves all
			// eight slots are there.
			play.Wait(0.2f);
			string[] names = Names(play.Tree(), 1);
			Assert.Equal(8, names.Length);
			Assert.Single(names, "You");
			// An opponent's shown name must be the part before a space in some full name, so a
			// full name with no space can never match.
			Assert.All(names.Where(n => n != "You"), n => Assert.Contains(fullNames, f => f.StartsWith(n + " ")));
			// Eight distinct names means no opponent repeats and none is shown as You.
			Assert.Equal(8, names.Distinct().Count());
			Assert.Contains(Tree + "/LocalPlayer/Avatar/Glow", play.Tree());
			Assert.Contains(Tree + "/QuitButton  [button]", play.Tree());
		}

		[Fact]
		public void TheAvatarGlidesIntoTheGameStartAndAWonRoundMovesItOnAndHighlightsTheBracketsPlayed()
		{
			// By 2.5 s the tree has closed and the avatar has finished exactly one glide, for
			// round 1; Single throws on zero or several events.
			Play play = StartTournament().Wait(2.5f);
			Assert.DoesNotContain(Tree, play.Tree());
			Assert.Equal(1, arrived.Single().roundNumber);
			Assert.Contains("ModalLayer/LocalPlayer/Avatar/Glow", play.Tree());
			// Two seconds later the glowing avatar sits inside the GameStart panel.
			Assert.Contains("ModalLayer/GameStart/Panel/Avatar/LocalPlayer/Avatar/Glow", play.Wait(2).Tree());

			play.Click("ModalLayer/GameStart/Panel/ContinueButton").Wait(0.5f);
			Finish(ResultType.Won);
			play.Wait(0.5f).Click("ModalLayer/GameResults/Panel/ContinueButton").Wait(0.5f);
			string tree = play.Tree();
			// After one won round exactly four round-1 slots carry a highlight, and round 2 then
			// has four filled names including You.
			Assert.Equal(4, Regex.Matches(tree, Tree + "/Bracket/Round1/Player\\d/Bracket/Highlight").Count);
			Assert.Contains("You", Names(tree, 2));
			Assert.Equal(4, Names(tree, 2).Count(n => n != ""));
			// The round-2 slots are not highlighted yet, because no round-2 game has been played.
			Assert.DoesNotContain(Tree + "/Bracket/Round2/Player0/Bracket/Highlight", tree);

			play.Wait(1);
			// One second later a second arrival event, for round 2, has been recorded.
			TournamentTreeChannel.LocalPlayerAvatarAnimationFinished moved = arrived.Last();
			Assert.Equal(2, moved.roundNumber);
			Transform local = GameObject.Find("TournamentTree").transform.Find("LocalPlayer");
			Assert.Equal(moved.positionWhereFinished, local.position);
			// This assumes the dump lists the round-2 slots in Player index order, so the index of
			// You picks the node Player<place>.
			int place = System.Array.IndexOf(Names(tree, 2), "You");
			Assert.Equal(local.position, local.parent.Find("Bracket/Round2/Player" + place).position);
		}

		[Fact]
		public void TheStartScreenIsNotValidBeforeTheTournamentManagerIsThere()
		{
			Game.Tests.Rules.Fresh.Start();
			// Only Rules.Fresh.Start runs before this check, so the node is tested before any
			// tournament manager has been provided.
			Assert.False(new Jalbelio.Navigation.TournamentStartScreenNode().IsValid(null));
		}

		[Fact]
		public void BackInTheTreeOpensTheQuitScreenForTheTreeAndTheTreeWaitsUnderIt()
		{
			// back is sent half a second after Play, while the tree is showing.
			Play play = StartTournament().Wait(0.5f).Command("back").Wait(3);
			string tree = play.Tree();
			Assert.Contains("ModalLayer/QuitScreenModal/RibbonBackground/TournamentText", tree);
			// The quit screen shows the tournament text and not the round text.
			Assert.DoesNotContain("RibbonBackground/RoundText", tree);
			// The tree stays in the dump beneath the quit modal.
			Assert.Contains(Tree + "/QuitButton", tree);
		}

		[Fact]
		public void TheFinalsWinRunsTheTreeToTheCupAndTheWinTransitionToItsEnd()
		{
			Play play = StartTournament().Wait(0.5f);
			// Two calls move the manager from round 1 to round 3; winning that game puts You into
			// round 4, the slot the assertions below read.
			manager.GoToNextRound();
			manager.GoToNextRound();
			play.Wait(4).Click("ModalLayer/GameStart/Panel/ContinueButton").Wait(0.5f);
			Finish(ResultType.Won);
			play.Wait(0.5f).Click("ModalLayer/GameResults/Panel/ContinueButton").Wait(1.5f);
			Assert.Contains("You", Names(play.Tree(), 4));
			// Seven slots are highlighted across all rounds once the final is won.
			Assert.Equal(7, Regex.Matches(play.Tree(), Tree + "/Bracket/Round\\d/Player\\d/Bracket/Highlight").Count);
			play.Wait(1);
			Assert.Equal(4, arrived.Last().roundNumber);
			Assert.DoesNotContain(Tree, play.Tree());
			// One second after the last glide the tree is gone and the win transition shows its
			// Champion text.
			Assert.Contains("ModalLayer/TournamentWinTransition/Congrats  \"Champion!\"", play.Tree());

			play.Wait(1.5f);
			// At 1.5 s into the transition Congrats has reached full scale; at 3 s the cup is at
			// scale zero and the leaderboard is not open yet.
			Assert.Equal(Vector3.one, GameObject.Find("Congrats").transform.localScale);
			play.Wait(1.5f);
			Assert.Equal(Vector3.zero, GameObject.Find("Cup").transform.localScale);
			Assert.DoesNotContain("LeaderboardWin", play.Tree());
			// One more second ends the transition and opens the winners' leaderboard with the
			// glowing avatar.
			play.Wait(1);
			string tree = play.Tree();
			Assert.DoesNotContain("TournamentWinTransition", tree);
			Assert.Contains("ModalLayer/LeaderboardWin/Panel/Title", tree);
			Assert.Contains("ModalLayer/LocalPlayer/Glow", tree);
		}

		[Fact]
		public void TheOlderOpponentsDatabaseIsFilledOnceAndKeepsItsUseCounts()
		{
			new Play("tournament");
			// The database is opened ReadWrite without a create flag, so this fails unless the
			// launch above created the file.
			SQLite4Unity3d.SQLiteConnection db = new SQLite4Unity3d.SQLiteConnection(OpponentsLoadFromJson.DB_NAME, SQLite4Unity3d.SQLiteOpenFlags.ReadWrite);
			List<Opponents> rows = db.Query<Opponents>("select * from Opponents");
			// After one launch there are 14 rows, and five of them carry a use count of one.
			Assert.Equal(14, rows.Count);
			Assert.Contains(rows, r => r.Name == "Jos\u00e9 Garc\u00eda");
			string[] used = rows.Where(r => r.UseCount == 1).Select(r => r.FacebookId).ToArray();
			Assert.Equal(5, used.Length);

			// A new event bus and host act as a second launch against the same database file.
			EventBus.ResetInstance();
			new Player.PlayerHost("tournament");
			rows = db.Query<Opponents>("select * from Opponents");
			Assert.Equal(14, rows.Count);
			// The row count staying at 14 shows the table was not refilled; earlier picks keep a
			// count of one, and the range 5 to 10 allows up to five new picks.
			Assert.All(used, id => Assert.Equal(1, rows.Single(r => r.FacebookId == id).UseCount));
			Assert.InRange(rows.Count(r => r.UseCount == 1), 5, 10);

			// With 13 of the 14 rows set to one, a third launch must leave exactly five rows at
			// one.
			db.Execute("update Opponents set UseCount = 1 where FacebookId <> ?", rows[0].FacebookId);
			EventBus.ResetInstance();
			new Player.PlayerHost("tournament");
			Assert.Equal(5, db.Query<Opponents>("select * from Opponents").Count(r => r.UseCount == 1));
		}
	}
}
