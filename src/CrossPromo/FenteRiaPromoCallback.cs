namespace CrossPromo
{
    /// <summary>
    /// What IBannerAttacher.Setup is handed to call back into; nothing in the game calls into it.
    /// </summary>
    public class FenteRiaPromoCallback
    {
    }
}
