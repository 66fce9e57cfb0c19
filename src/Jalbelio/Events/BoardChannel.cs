using AlraVex;
using Jalbelio.Timers;

namespace Jalbelio.Events
{
	/// <summary>
	/// Events of one solitaire board, published on the board model's own bus (myBus), and the
	/// end-game countdown events, published on the end manager's bus.
	/// </summary>
	public class BoardChannel : GameEvent
	{
		/// <summary>
		/// The board has dealt and shows its cards.
		/// </summary>
		public class BoardGeneratedCards : BoardChannel
		{
		}

		/// <summary>
		/// The board's score changed.
		/// </summary>
		public class ScoreUpdateEvent : BoardChannel
		{
		}

		/// <summary>
		/// Cards were moved onto pileTo.
		/// </summary>
		public class AfterCardsReachedDestination : BoardChannel
		{
			public SolitaireBoardModel.Pile pileTo;

			public AfterCardsReachedDestination(SolitaireBoardModel.Pile pileTo)
			{
				this.pileTo = pileTo;
			}
		}

		/// <summary>
		/// Sent after every move: whether face-down cards remain on the tableau.
		/// </summary>
		public class CheckFaceDownCards : BoardChannel
		{
			public bool hasFaceDownCards;

			public CheckFaceDownCards(bool hasFaceDownCards)
			{
				this.hasFaceDownCards = hasFaceDownCards;
			}
		}

		/// <summary>
		/// Asks the board to send every card it can to the foundations. Its callers pass false and
		/// the board does not read the flag.
		/// </summary>
		public class AutoWin : BoardChannel
		{
			public AutoWin(bool flag)
			{
			}
		}

		/// <summary>
		/// The player gave the board up (the new-game button).
		/// </summary>
		public class UserGotStuck : BoardChannel
		{
			public Player user;

			public UserGotStuck(Player user)
			{
				this.user = user;
			}
		}

		/// <summary>
		/// Hands a countdown to the end-game timer that listens on the bus.
		/// </summary>
		public class StartEndGameTimer : BoardChannel
		{
			public SmarterTimer timer;

			public StartEndGameTimer(SmarterTimer timer)
			{
				this.timer = timer;
			}
		}

		/// <summary>
		/// The countdown shown for player ran out.
		/// </summary>
		public class ElapsedEndGameTimer : BoardChannel
		{
			public Player player;

			public ElapsedEndGameTimer(Player player)
			{
				this.player = player;
			}
		}

		public class UndoActionEvent : BoardChannel
		{
		}

		public class UndoActionEventValid : BoardChannel
		{
		}

		public class HintActionEventValid : BoardChannel
		{
		}

		public class AutoHintActionEvent : BoardChannel
		{
		}

		public class MagicAtChanceActionEvent : BoardChannel
		{
			public int probabilityToUseMagic;
		}
	}
}
