/*
 * Exercises the tower program's menu bar, settings, statistics and score-rules modals, the
 * auto-win button and setting, a lost round, the background pieces and the first-games FTUE
 * storage. ToRound opens a round from the menu bar. Statistics opens the profile settings and then
 * statistics and returns the dump. OnlyStockLeft empties the tableau into the stock so no
 * face-down card is left after a draw. Several tests subscribe on EventBus before an action and
 * count the events that follow. Two tests build a new host or storage object to check values read
 * back from PlayerPrefs.
 */
using System.Collections.Generic;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.Tower;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Tower
{
	public class TowerTests
	{
		const string Bar = "ScreenLayer/MenuBar";
		const string Settings = "ModalLayer/SettingsModal";
		const string Board = "ScreenLayer/TowerGameModal/Board/user";
		const string AutoWin = "ScreenLayer/TowerGameModal/AutoWinButton";

		static Play ToRound()
		{
			return new Play("tower").Wait(1).Click(Bar + "/Play").Wait(1);
		}

		static string Statistics(Play play)
		{
			// The statistics modal is left open; a caller that continues must close it.
			return play.Click(Bar + "/Profile").Wait(1).Click(Settings + "/Statistics").Wait(1).Tree();
		}

		/// <summary>
		/// The tableau goes to the stock, face down, so a draw leaves no face-down card on the board.
		/// </summary>
		static void OnlyStockLeft(Play play)
		{
			// Moves every tableau card face down into the stock, so the stock tap below leaves no
			// face-down card on the board.
			SolitaireBoardModel model = Player.PlayerHost.Find(Board).GetComponent<SolitaireBoardKlondikeVM>().getModel();
			foreach (SolitaireBoardModel.Pile pile in model.tableau)
			{
				pile.cards.ForEach(c => c.faceUp = false);
				model.stock.cards.AddRange(pile.cards);
				pile.cards.Clear();
			}
			// No wait follows the tap; the auto-win setting test counts the finish event straight
			// after this returns.
			play.Click(Board + "/DeckContainerBottom/Stock");
		}

		[Fact]
		public void TheTowerOpensWithItsMenuBarWhichOpensTheRoundAndTheSettingsAndTheVolumeToggleIsOnThePopupLayer()
		{
			Play play = new Play("tower").Wait(1);
			string tree = play.Tree();
			Assert.Contains("ScreenLayer/TowerModal/Title", tree);
			Assert.Contains("PopupLayer/slot_toggle_volume/VolumeToggleParent/VolumeToggle", tree);

			tree = play.Click(Bar + "/Profile").Wait(1).Tree();
			Assert.Contains(Settings + "/Statistics  [button]", tree);
			// back closes the settings modal before Play opens the round.
			tree = play.Command("back").Wait(1).Click(Bar + "/Play").Wait(1).Tree();
			Assert.DoesNotContain(Settings, tree);
			Assert.Contains(Board + "/GameboardPilesBottom/Pile7", tree);
			Assert.Contains(Board + "/NewGameButton  [button]", tree);
		}

		[Fact]
		public void SettingsOpensStatisticsBlankAtFirstAndScoreRulesWithTheModulesValues()
		{
			Play play = new Play("tower").Wait(1);
			string tree = Statistics(play);
			Assert.Contains("StatisticsModal/GamesWon  \"0\"", tree);
			Assert.Contains("StatisticsModal/GamesPlayed  \"0\"", tree);
			Assert.Contains("StatisticsModal/BestTime  \"-\"", tree);
			Assert.Contains("StatisticsModal/BestScore  \"-\"", tree);

			tree = play.Click("ModalLayer/StatisticsModal/Close").Wait(1).Click(Settings + "/ScoreRules").Wait(1).Tree();
			Assert.DoesNotContain("StatisticsModal", tree);
			Assert.Contains("ScoreRulesModal/BonusCard  \"+5\"", tree);
			Assert.Contains("ScoreRulesModal/PenaltyCard  \"-10\"", tree);
			Assert.Contains("ScoreRulesModal/ExplainTime  \"Time bonus for a game won in under 5 min\"", tree);
			Assert.Contains("ScoreRulesModal/TowerMultiplier  \"Each floor climbed multiplies a round's points by 2\"", tree);
		}

		[Fact]
		public void TheAutoWinToggleKeepsItsValueAcrossARestart()
		{
			Play play = new Play("tower").Wait(1).Click(Bar + "/Profile").Wait(1);
			List<bool> told = new List<bool>();
			EventBus.Instance.AddListener<UserProfileSettingsChannel.AutoWin>(this, e => told.Add(e.value));
			// One tap from the default turns the setting on, so exactly one true is published.
			play.Click(Settings + "/AutoWin").Wait(1);
			Assert.Equal(new List<bool>() { true }, told);

			// After a new bus and host, the toggle's On image must be enabled and Off disabled, so
			// the value survives the restart.
			EventBus.ResetInstance();
			Player.PlayerHost restarted = new Player.PlayerHost("tower");
			restarted.Wait(1);
			Assert.Equal("", restarted.Command("click " + Bar + "/Profile"));
			Assert.True(Player.PlayerHost.Find(Settings + "/AutoWin/On").GetComponent<Image>().enabled);
			Assert.False(Player.PlayerHost.Find(Settings + "/AutoWin/Off").GetComponent<Image>().enabled);
		}

		[Fact]
		public void WithNoFaceDownCardsTheAutoWinButtonShowsAndATapWinsTheRoundWhichStatisticsCount()
		{
			Play play = ToRound();
			// The button is absent while the tableau still holds cards.
			Assert.DoesNotContain(AutoWin, play.Tree());
			OnlyStockLeft(play);
			Assert.Contains(AutoWin + "  [button]", play.Tree());

			int highscores = 0;
			// A first win is expected to publish two highscore events, one for score and one for
			// time.
			EventBus.Instance.AddListener<GameChannel.NewHighscoreScore>(this, e => highscores++);
			EventBus.Instance.AddListener<GameChannel.NewHighscoreTime>(this, e => highscores++);
			play.Wait(2).Click(AutoWin);
			Assert.Equal(2, highscores);
			// Right after the tap the fourth foundation already shows a king.
			Assert.Contains(Board + "/PlayerFoundationBottom/Foundation4/K", play.Tree());
			string tree = play.Wait(2).Tree();
			Assert.DoesNotContain("TowerGameModal", tree);
			// One win moves the tower to floor 2 with a current score of 520.
			Assert.Equal(2, PlayerPrefs.GetInt("tower_current_floor"));
			Assert.Equal(520, PlayerPrefs.GetInt("tower_score_current"));

			tree = Statistics(play);
			Assert.Contains("StatisticsModal/GamesWon  \"1\"", tree);
			Assert.Contains("StatisticsModal/GamesPlayed  \"1\"", tree);
			// The best time matches the 1 s and 2 s waits between opening the round and the
			// auto-win tap.
			Assert.Contains("StatisticsModal/BestTime  \"00:03\"", tree);
			Assert.Contains("StatisticsModal/BestScore  \"520\"", tree);
		}

		[Fact]
		public void WithTheToggleModuleAndTheSettingOnAutoWinRunsByItself()
		{
			Play play = new Play("tower").Wait(1);
			// Both the module flag, set as the string "true", and the user setting are switched on
			// before the round opens.
			Jalbelio.Base.MHModel.GetMHModule<AutoWinButtonMHModule>().has_auto_win_toggle_setting.value = "true";
			UserProfileSettings.AutoWinSetting = true;
			play.Click(Bar + "/Play").Wait(1);
			int finished = 0;
			// Counts only finishes whose result is a win.
			EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, e => finished += e.gameResult.IsAnyWin() ? 1 : 0);
			OnlyStockLeft(play);
			Assert.Equal(1, finished);
		}

		[Fact]
		public void ALostRoundClosesTheTowerAfterItsEndAnimationAndTheTowerStartsAgainFromTheGround()
		{
			Play play = ToRound();
			int towerClosed = 0;
			// Counts only AutoClose events sent by the tower screen.
			EventBus.Instance.AddListener<NavigationChannel.AutoClose>(this, e => towerClosed += e.sender is TowerNavigationChannel.TowerScreen ? 1 : 0);
			// Half a second after giving up, the tower has not closed yet.
			play.Click(Board + "/NewGameButton").Wait(0.5f);
			Assert.Equal(0, towerClosed);
			// By 1.5 s the end animation has run, the tower closed once, and the tower screen
			// shows again.
			string tree = play.Wait(1).Tree();
			Assert.Equal(1, towerClosed);
			Assert.Contains("ScreenLayer/TowerModal", tree);
			Assert.DoesNotContain("TowerGameModal", tree);
			tree = Statistics(play);
			Assert.Contains("StatisticsModal/GamesWon  \"0\"", tree);
			Assert.Contains("StatisticsModal/GamesPlayed  \"1\"", tree);
		}

		[Fact]
		public void BackgroundPiecesAreBuiltForTheirFloorsRecycledBelowAndTheirTapsArePublishedThrottled()
		{
			Play play = new Play("tower").Wait(1);
			int taps = 0;
			EventBus.Instance.AddListener<TowerChannel.BackgroundTapped>(this, e => taps++);
			string piece = "ScreenLayer/TowerModal/Background/BackPiece_1-3_";
			// Two taps with no wait between them publish one event; after a one-second wait the
			// next tap publishes again.
			play.Click(piece).Click(piece);
			Assert.Equal(1, taps);
			play.Wait(1).Click(piece);
			Assert.Equal(2, taps);

			TowerManagerOffice office = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<TowerManagerOffice>>(this, e => office = e.instance);
			// Building for floor 10 removes the pieces for floors 1 to 3 and 7 to 9 and adds the
			// pieces for 10 to 12 and 13 to 15.
			office.BuildBackground(Player.PlayerHost.Find("ScreenLayer/TowerModal/Background").transform, 10);
			string tree = play.Wait(1).Tree();
			Assert.DoesNotContain("BackPiece_1-3_", tree);
			Assert.DoesNotContain("BackPiece_7-9_", tree);
			Assert.Contains("BackPiece_10-12_/Sky3", tree);
			Assert.Contains("BackPiece_13-15_/Sky1", tree);
		}

		[Fact]
		public void TheTowerFtueStorageCountsTheFirstFiveGamesAsFtueAndFinishesALegacyStepAfterThem()
		{
			Play play = new Play("tower").Wait(1);
			Jalbelio.Framework.FTUE.IFtueStorage provided = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage>>(this, e => provided = e.instance);
			// IsType fails unless the provided storage is exactly FtueStorageTower.
			FtueStorageTower ftue = Assert.IsType<FtueStorageTower>(provided);
			Assert.False(ftue.HasFinished("main"));
			// IsFTUEGame holds before each of six given-up games, with 0 to 5 played, and is false
			// after the sixth.
			for (int game = 1; game <= 6; game++)
			{
				Assert.True(ftue.IsFTUEGame());
				play.Click(Bar + "/Play").Wait(1).Click(Board + "/NewGameButton").Wait(2);
			}
			Assert.False(ftue.IsFTUEGame());

			// A stored step of 2 for main makes a new storage report main finished and no FTUE
			// game.
			PlayerPrefs.SetInt("ftue_step_main", 2);
			FtueStorageTower later = new FtueStorageTower();
			Assert.False(later.IsFTUEGame());
			Assert.True(later.HasFinished("main"));
		}
	}
}
