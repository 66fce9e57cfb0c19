/// <summary>
/// Where the program's servers are; they point at the local game-server stand-in.
/// </summary>
public class ConfigUrls : ConfigBase
{
	public string Mhapi_base;
}
