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
	/// The skin of this build: a resource asked for without a skin comes from the feature's skin of
	/// this slug when that skin has it.
	/// </summary>
	public string Skin;
}
