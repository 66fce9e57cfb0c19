/*
 * A serializable module made only of named properties with string defaults and no logic of its
 * own, so these values take effect only through the code that reads them.
 */
using Jalbelio.Framework.Modules;

/// <summary>
/// Computer opponent tuning: the AI level bounds and how results move the user's level, and the
/// names of the PlayerAILevelHelper presets to use.
/// </summary>
[System.Serializable]
public class AutoOpponentMHModule : MHModule
{
	/// <summary>
	/// Each property's first argument repeats its field name exactly, and the default follows as a
	/// string.
	/// </summary>
	public MHModuleProperty min_level = new MHModuleProperty("min_level", "1");
	public MHModuleProperty max_level = new MHModuleProperty("max_level", "50");
	public MHModuleProperty default_level = new MHModuleProperty("default_level", "10");
	public MHModuleProperty win_modifier = new MHModuleProperty("win_modifier", "1");
	public MHModuleProperty lose_modifier = new MHModuleProperty("lose_modifier", "-1");
	/// <summary>
	/// Unlike the other numeric defaults here, "1.5" is fractional, so it needs a non-integer read.
	/// </summary>
	public MHModuleProperty lose_modifier_divide_by = new MHModuleProperty("lose_modifier_divide_by", "1.5");
	public MHModuleProperty use_magic_modifier = new MHModuleProperty("use_magic_modifier", "-1");
	/// <summary>
	/// These three strategy properties share the preset name "default_mobile" as their default.
	/// </summary>
	public MHModuleProperty hint_strategy_default_params = new MHModuleProperty("hint_strategy_default_params", "default_mobile");
	public MHModuleProperty hint_strategy_level_timings = new MHModuleProperty("hint_strategy_level_timings", "default_mobile");
	public MHModuleProperty hint_strategy_chance_score = new MHModuleProperty("hint_strategy_chance_score", "default_mobile");
	/// <summary>
	/// Numeric defaults follow, unlike the preset names above.
	/// </summary>
	public MHModuleProperty hint_strategy_magic_quantity = new MHModuleProperty("hint_strategy_magic_quantity", "1");
	public MHModuleProperty hint_strategy_magic_operations = new MHModuleProperty("hint_strategy_magic_operations", "20");
}
