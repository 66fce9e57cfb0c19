using System.Collections.Generic;
using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// One versus player's board. Besides the Klondike board it shows the player's score against the
	/// other's, its pause button and its end-game countdown, and takes taps only while the game runs.
	/// </summary>
	public class SolitaireBoardVersusVM : SolitaireBoardKlondikeVM
	{
		public VersusTournamentModel tournamentModel;

		protected GameVersus game;
		protected VersusEndGameTimer endGameTimer;
		protected List<Player> players;

		/// <summary>
		/// Needs the GameVersus and the VersusEndGameManager of this round to have been provided.
		/// </summary>
		protected override void InitExtras(string side)
		{
			VersusEndGameManager endManager = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<GameVersus>>(this, ev => game = ev.instance);
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<VersusEndGameManager>>(this, ev => endManager = ev.instance);
			model.myBus.AddListener<GameVersusChannel.RelativeScore>(this, AtRelativeScore);

			Spawn("PauseModal", "PauseButton").GetComponent<PauseButtonBoardVM>().Init();

			endGameTimer = Spawn("EndGameTimer", "EndGameTimer" + side).GetComponent<VersusEndGameTimer>();
			endGameTimer.AttachToBoard(endManager.GetBus(model.player), model.player);
		}

		protected override bool CanPlay()
		{
			return base.CanPlay() && game != null && game.gameIsRunning;
		}

		/// <summary>
		/// This board's score, then the other player's.
		/// </summary>
		protected override string ScoreText()
		{
			int otherScore = 0;
			if (players != null)
			{
				foreach (Player player in players)
				{
					if (player != model.player)
					{
						otherScore = player.gameData.board.score;
					}
				}
			}
			return model.score + " : " + otherScore;
		}

		private void AtRelativeScore(GameVersusChannel.RelativeScore ev)
		{
			players = ev.players;
			ShowScore();
		}

		void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
			// The timer (a child) is already destroyed, but it keeps listeners and its countdown
			// until released; a round left without BeforeStopGame would otherwise leave them.
			if ((object)endGameTimer != null)
			{
				endGameTimer.ReleaseObject();
			}
		}
	}
}
