namespace CrossPromo
{
    /// <summary>
    /// The name IBannerAttacher gives MHxPromo: FenteRiaPromo.PlacementZone is MHxPromo.PlacementZone.
    /// </summary>
    public class FenteRiaPromo : MHxPromo
    {
    }
}
