using System.Collections.Generic;
using Jalbelio.Base;

/// <summary>
/// Keeps the games played and won in the player prefs. Subclasses add their own statistics, the
/// listeners that count them, and the list the statistics modal shows.
/// </summary>
public abstract class StatsManager : MHBehaviour
{
	protected const string tournamentWinsKey = "stats_tournament_wins";
	protected const string numPlayedTournamentsKey = "stats_played_tournaments";

	/// <summary>
	/// A statistic by the name of the modal's object that shows it. A time shows as a clock, and a
	/// blankable one still at its default shows "-".
	/// </summary>
	public class StatValueWithLabel
	{
		public string label;
		public int value;
		public bool isTime;
		public bool canBeBlank;
		public int defaultValue;

		public StatValueWithLabel(string label, int value, bool isTime, bool canBeBlank = false, int defaultValue = 0)
		{
			this.label = label;
			this.value = value;
			this.isTime = isTime;
			this.canBeBlank = canBeBlank;
			this.defaultValue = defaultValue;
		}
	}

	public int tournamentWins;
	public int numPlayedTournaments;

	public int GetNumPlayedGames()
	{
		return numPlayedTournaments;
	}

	protected virtual void LoadData()
	{
		tournamentWins = (int)MHPlayerPrefs.GetPref(PrefType.INT, tournamentWinsKey, 0);
		numPlayedTournaments = (int)MHPlayerPrefs.GetPref(PrefType.INT, numPlayedTournamentsKey, 0);
	}

	protected abstract void ResetData();

	protected abstract void AddListeners();

	protected void SaveTournamentsPlayed()
	{
		MHPlayerPrefs.SetPref(PrefType.INT, numPlayedTournamentsKey, numPlayedTournaments);
	}

	protected void SaveTournamentWins()
	{
		MHPlayerPrefs.SetPref(PrefType.INT, tournamentWinsKey, tournamentWins);
	}

	public abstract List<StatValueWithLabel> GetDataDictionary();
}
