using System.Collections.Generic;
using Jalbelio.Events;
using AlraVex;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// Events of a two-board versus round.
	/// </summary>
	public class GameVersusChannel : GameEvent
	{
		/// <summary>
		/// Both players are ready and the boards are dealt: play begins. bottomPlayer plays the
		/// bottom board, topPlayer the top one.
		/// </summary>
		public class StartGame : GameVersusChannel
		{
			public Player bottomPlayer;
			public Player topPlayer;

			public StartGame(Player bottomPlayer, Player topPlayer)
			{
				this.bottomPlayer = bottomPlayer;
				this.topPlayer = topPlayer;
			}
		}

		/// <summary>
		/// The ready ribbons have closed: at the start of a round (isStartGame) or after a pause.
		/// </summary>
		public class PlayersReady : GameVersusChannel
		{
			public bool isStartGame;

			public PlayersReady(bool isStartGame)
			{
				this.isStartGame = isStartGame;
			}
		}

		/// <summary>
		/// A score changed; sent to every board with all the players, so each can show how it
		/// stands against the others.
		/// </summary>
		public class RelativeScore : GameVersusChannel
		{
			public List<Player> players;

			public RelativeScore(List<Player> players)
			{
				this.players = players;
			}
		}

		/// <summary>
		/// The ready modal has put up its ribbons and starts showing them.
		/// </summary>
		public class StartGameModalAnimationIn : GameVersusChannel
		{
		}
	}
}
