using Jalbelio.Base;

/// <summary>
/// The modal of the leaderboard shown after a lost tournament, while its cooldown runs; its node
/// fills in the time left.
/// </summary>
public class LeaderboardLoseModal : MHBehaviour
{
}
