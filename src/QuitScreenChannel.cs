/*
 * Event types for the quit flow, all deriving from QuitScreenChannel. The quit-screen events carry
 * the tournament type, round number and isInTree, the quit-app menu events are published by
 * QuitMenuVM, and the back-button events carry no data.
 */
using Jalbelio.Events;

public class QuitScreenChannel : GameEvent
{

	public class QuitScreenEvent : QuitScreenChannel
	{

		public TournamentType tournamentType;
		public int roundNumber;
		public bool isInTree;

		public QuitScreenEvent(TournamentType tournamentType, int roundNumber, bool isInTree = false)
		{
			this.tournamentType = tournamentType;
			this.roundNumber = roundNumber;
			this.isInTree = isInTree;
		}
	}

	public class QuitScreenOpened : QuitScreenEvent
	{

		public QuitScreenOpened(TournamentType tournamentType, int roundNumber, bool isInTree = false) : base(tournamentType, roundNumber, isInTree)
		{
		}
	}

	public class QuitScreenClosed : QuitScreenEvent
	{

		public QuitScreenClosed(TournamentType tournamentType, int roundNumber, bool isInTree = false) : base(tournamentType, roundNumber, isInTree)
		{
		}
	}

	public class Quit : QuitScreenEvent
	{

		public Quit(TournamentType tournamentType, int roundNumber, bool isInTree = false) : base(tournamentType, roundNumber, isInTree)
		{
		}
	}

	public class EnableBackButton : QuitScreenChannel
	{

	}

	public class DisableBackButton : QuitScreenChannel
	{

	}

	public class QuitAppMenuOpened : QuitScreenChannel
	{

	}

	/// <summary>
	/// QuitMenuVM passes true when the menu closes through ExitApp. The setter is protected, so
	/// only this type or a subclass assigns it.
	/// </summary>
	public class QuitAppMenuClosed : QuitScreenChannel
	{

		public bool exitingApp {get; protected set;}
		
		public QuitAppMenuClosed(bool exitingApp)
		{
			this.exitingApp = exitingApp;
		}
	}
}
