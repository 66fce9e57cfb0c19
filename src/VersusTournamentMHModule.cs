using AlraVex;

/// <summary>
/// The versus program's tournament: at start it creates the VersusTournamentManager, which provides
/// itself as the BaseTournamentManager.
/// </summary>
[System.Serializable]
public class VersusTournamentMHModule : MHModule
{
	public override void AtStartApp()
	{
		new VersusTournamentManager();
	}
}
