using System.Collections.Generic;
using AlraVex;

/// <summary>
/// The record of the tournament being played, for tracking: one entry a round, opened with the
/// tournament and at the start of each next round, holding whether magic and undo were used and
/// how the round ended.
/// </summary>
public class TournamentTracking
{
	public const int HIGH_SCORE = 150;
	public const int MAX_SCORE = 154;

	public class RoundTracking
	{
		public bool usedMagic;
		public bool usedUndo;

		private EndGameResult endGameResult;

		public void SetEndGameResult(EndGameResult endGameResult)
		{
			this.endGameResult = endGameResult;
		}

		public bool HasEnded()
		{
			return endGameResult != null;
		}

		public bool HasResult(ResultType result)
		{
			return endGameResult != null && endGameResult.GetResult() == result;
		}

		public bool IsHighScore()
		{
			return endGameResult != null && endGameResult.GetLocalUserScore() >= HIGH_SCORE;
		}

		public bool IsMaxScore()
		{
			return endGameResult != null && endGameResult.GetLocalUserScore() >= MAX_SCORE;
		}
	}

	private readonly List<RoundTracking> rounds = new List<RoundTracking>();

	/// <summary>
	/// The first round's record opens with the tournament.
	/// </summary>
	public TournamentTracking()
	{
		rounds.Add(new RoundTracking());
	}

	/// <summary>
	/// Opens the next round's record, unless the last one is still waiting for its result.
	/// </summary>
	public void RoundStarted()
	{
		if (GetLastRound() == null || GetLastRound().HasEnded())
		{
			rounds.Add(new RoundTracking());
		}
	}

	/// <summary>
	/// The round started last; null once reset.
	/// </summary>
	public RoundTracking GetLastRound()
	{
		return rounds.Count > 0 ? rounds[rounds.Count - 1] : null;
	}

	/// <summary>
	/// The last round was won in the replay of a drawn one.
	/// </summary>
	public bool WonRematch()
	{
		int last = rounds.Count - 1;
		return last >= 1 && (rounds[last].HasResult(ResultType.Won) || rounds[last].HasResult(ResultType.Won4K)) && rounds[last - 1].HasResult(ResultType.Draw);
	}

	/// <summary>
	/// Every round, its drawn replays aside, was won with four kings.
	/// </summary>
	public bool FourKingAllRounds()
	{
		List<RoundTracking> played = rounds.FindAll(r => !r.HasResult(ResultType.Draw));
		return played.Count > 0 && played.TrueForAll(r => r.HasResult(ResultType.Won4K));
	}

	public void Reset()
	{
		rounds.Clear();
	}
}
