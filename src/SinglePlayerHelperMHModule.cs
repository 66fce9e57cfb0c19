using Jalbelio.Framework.Modules;

/// <summary>
/// Chances of the computer opponent using magic by level: the name of the PlayerAILevelHelper
/// preset, and a comma-separated list for extra magic.
/// </summary>
[System.Serializable]
public class SinglePlayerHelperMHModule : MHModule
{
	public MHModuleProperty level_chance = new MHModuleProperty("level_chance", "default_mobile");
	public MHModuleProperty extra_magic_level_chance = new MHModuleProperty("extra_magic_level_chance", "");
}
