namespace AlraVex
{
    /// <summary>
    /// How a game ended for the local user. The 4K variants are decided by four kings.
    /// </summary>
    public enum ResultType
    {
        Won,
        Won4K,
        Lost,
        Lost4K,
        Draw,
        Forfeit
    }
}
