using Jalbelio.Base;

/// <summary>
/// The ribbon a banner piece may carry while in use (the pooled TopRibbon); the piece destroys it
/// when it goes back to the pool.
/// </summary>
public class RibbonViewModel : MHBehaviour
{
}
