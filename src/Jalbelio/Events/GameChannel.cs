using AlraVex;

namespace Jalbelio.Events
{
	/// <summary>
	/// A game round's life: start, pause and resume, the result when it is decided, and stop.
	/// </summary>
	public class GameChannel : GameEvent
	{
		/// <summary>
		/// boardBus is the board's own bus and endGameBus the end-game manager's.
		/// </summary>
		public class StartGame : GameChannel
		{
			public IEventBus boardBus;
			public IEventBus endGameBus;

			public StartGame(IEventBus boardBus, IEventBus endGameBus)
			{
				this.boardBus = boardBus;
				this.endGameBus = endGameBus;
			}
		}

		/// <summary>
		/// temporaryResult is the result so far, when the pauser has one.
		/// </summary>
		public class PauseGame : GameChannel
		{
			public IEndGameResult temporaryResult;

			public PauseGame()
			{
			}

			public PauseGame(IEndGameResult temporaryResult)
			{
				this.temporaryResult = temporaryResult;
			}
		}

		public class ResumeGame : GameChannel
		{
		}

		/// <summary>
		/// The round is over and about to stop; comes before TheGameHasFinished.
		/// </summary>
		public class BeforeStopGame : GameChannel
		{
		}

		public class TheGameHasFinished : GameChannel
		{
			public IEndGameResult gameResult;

			public TheGameHasFinished(IEndGameResult gameResult)
			{
				this.gameResult = gameResult;
			}
		}

		public class StopGame : GameChannel
		{
		}

		public class NewHighscoreTime : GameChannel
		{
		}

		public class NewHighscoreScore : GameChannel
		{
		}
	}
}
