using Jalbelio.Events;

/// <summary>
/// Tournament events: start and end, the start origin, the loss cooldown, and the practice flow.
/// </summary>
public class TournamentChannel : GameEvent
{
	public class TournamentOriginChanged : TournamentChannel
	{
		public TournamentStartOrigin origin;

		public TournamentOriginChanged(TournamentStartOrigin origin)
		{
			this.origin = origin;
		}
	}

	public class GameResultsModalAnimationInStarted : TournamentChannel
	{
	}

	/// <summary>
	/// Sets when the loss cooldown started (unix seconds).
	/// </summary>
	public class SetCooldownStartTime : TournamentChannel
	{
		public int currentTimestamp;

		public SetCooldownStartTime(int currentTimestamp)
		{
			this.currentTimestamp = currentTimestamp;
		}
	}

	/// <summary>
	/// type tells a knockout tournament (Normal) from a single match (Practice).
	/// </summary>
	public class TournamentStarted : TournamentChannel
	{
		public enum TournamentType
		{
			Tournament,
			Single
		}

		public TournamentType type;

		public TournamentStarted(global::TournamentType tournamentType)
		{
			type = tournamentType == global::TournamentType.Practice ? TournamentType.Single : TournamentType.Tournament;
		}
	}

	public class TournamentEnded : TournamentChannel
	{
		public bool userWon;

		public TournamentEnded(bool userWon)
		{
			this.userWon = userWon;
		}
	}

	public class CooldownFinished : TournamentChannel
	{
	}

	public class AfterPracticeOpen : TournamentChannel
	{
	}

	public class AfterPracticeStartTournament : TournamentChannel
	{
	}
}
