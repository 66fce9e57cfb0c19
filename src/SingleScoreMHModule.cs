using Jalbelio.Framework.Modules;

/// <summary>
/// The single player's score rules: points per card sent to a foundation, the penalty for taking one
/// back, the time bonus and its limit, and the bonuses for a game without undo or wrong moves.
/// </summary>
[System.Serializable]
public class SingleScoreMHModule : MHModule
{
	public MHModuleProperty fundation_multiplier = new MHModuleProperty("fundation_multiplier", "10");
	public MHModuleProperty from_foundation_penalty = new MHModuleProperty("from_foundation_penalty", "-15");
	public MHModuleProperty second_bonus_timer = new MHModuleProperty("second_bonus_timer", "5");
	public MHModuleProperty max_seconds_timer_for_bonus = new MHModuleProperty("max_seconds_timer_for_bonus", "600");
	public MHModuleProperty no_undo_bonus = new MHModuleProperty("no_undo_bonus", "100");
	public MHModuleProperty no_wrong_bonus = new MHModuleProperty("no_wrong_bonus", "50");
}
