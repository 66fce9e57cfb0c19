/// <summary>
/// The program's main settings.
/// </summary>
public class ConfigMain : ConfigBase
{
	public int Default_screen_to_start = -1;
	public string App_name;
	public string Bundle_identifier;
	public string projectCode;
	public string Leaderboard_game;
	/// <summary>
	/// The folder of the program's own feature inventories, looked up before the shared ones.
	/// </summary>
	public string Skins_in_build;
}
