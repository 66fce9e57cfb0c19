using System.Collections.Generic;
using AlraVex;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Timers;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// Ends a versus round. Each player's end-game timer listens on that player's bus (GetBus). A
	/// board that is done (all cards home, or given up) starts the countdown of every board still
	/// playing; the round ends when a countdown runs out or every board is done, and the higher
	/// score wins. It provides itself when built, for the boards to find.
	/// </summary>
	public class VersusEndGameManager : MHModel
	{
		public const int countdownSeconds = 60;

		protected List<Player> players;
		protected Dictionary<Player, IEventBus> buses = new Dictionary<Player, IEventBus>();
		protected List<Player> donePlayers = new List<Player>();
		protected bool roundEnded = false;

		/// <summary>
		/// Every player's board must exist.
		/// </summary>
		public VersusEndGameManager(List<Player> players)
		{
			this.players = players;
			foreach (Player player in players)
			{
				Player boardPlayer = player;
				SolitaireBoardModel board = player.gameData.board;
				board.myBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, ev =>
				{
					if (board.AllCardsHome())
					{
						AtBoardDone(boardPlayer);
					}
				});
				board.myBus.AddListener<BoardChannel.UserGotStuck>(this, ev => AtBoardDone(boardPlayer));

				IEventBus bus = EventBus.BusFactory();
				bus.AddListener<BoardChannel.ElapsedEndGameTimer>(this, AtElapsedEndGameTimer);
				buses[player] = bus;
			}
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<VersusEndGameManager>(this));
		}

		/// <summary>
		/// The bus that the player's end-game timer listens on.
		/// </summary>
		public IEventBus GetBus(Player player)
		{
			return buses[player];
		}

		protected void AtBoardDone(Player player)
		{
			if (roundEnded || donePlayers.Contains(player))
			{
				return;
			}
			donePlayers.Add(player);
			if (donePlayers.Count == players.Count)
			{
				EndRound();
				return;
			}
			foreach (Player other in players)
			{
				if (donePlayers.Contains(other))
				{
					continue;
				}
				// Published before the count starts, so the timer sees it start.
				SmarterTimer timer = new SmarterTimer("EndGameTimer");
				timer.countToSeconds = countdownSeconds;
				buses[other].Publish(new BoardChannel.StartEndGameTimer(timer));
				timer.StartCount();
			}
		}

		protected void AtElapsedEndGameTimer(BoardChannel.ElapsedEndGameTimer ev)
		{
			EndRound();
		}

		/// <summary>
		/// The round's Game ends it with the result of the first player (the bottom board).
		/// </summary>
		protected void EndRound()
		{
			if (roundEnded)
			{
				return;
			}
			roundEnded = true;

			Game game = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<Game>>(this, ev => game = ev.instance);
			EventBus.Instance.RemoveAllListeners(this);
			game.EndGame(new EndGameResult(GetResult()));
		}

		protected ResultType GetResult()
		{
			int firstScore = players[0].gameData.board.score;
			int secondScore = players[1].gameData.board.score;
			if (firstScore == secondScore)
			{
				return ResultType.Draw;
			}
			return firstScore > secondScore ? ResultType.Won : ResultType.Lost;
		}
	}
}
