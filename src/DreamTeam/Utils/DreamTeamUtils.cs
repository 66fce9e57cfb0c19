namespace DreamTeam.Utils
{
	/// <summary>
	/// Holds the DreamTeam.Utils namespace that the AdMob banners import; they use nothing from it.
	/// </summary>
	static class DreamTeamUtils
	{
	}
}
