using Jalbelio.Framework.Modules;

namespace Jalbelio.Tower
{
    /// <summary>
    /// The tower's score rules: points per card sent to a foundation, and the multiplier each floor
    /// climbed puts on a round's points.
    /// </summary>
    [System.Serializable]
    public class TowerScoreMHModule : MHModule
    {
        public MHModuleProperty fundation_base_score = new MHModuleProperty("fundation_base_score", "10");
        public MHModuleProperty rounds_multiplier = new MHModuleProperty("rounds_multiplier", "2");
    }
}
