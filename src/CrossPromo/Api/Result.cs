namespace CrossPromo.Api
{
    /// <summary>
    /// An answer of the cross-promo feed, carried by XPromoChannel.OnSuccess and OnFail. The feed
    /// comes from the program's settings, so nothing sends these.
    /// </summary>
    public class Result
    {
    }
}
