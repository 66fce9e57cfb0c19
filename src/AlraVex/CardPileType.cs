namespace AlraVex
{
    /// <summary>
    /// The kinds of pile on a Klondike board.
    /// </summary>
    public enum CardPileType
    {
        Tableau,
        Foundation,
        Stock,
        Waste
    }
}
