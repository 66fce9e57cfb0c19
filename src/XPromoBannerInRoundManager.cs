using Jalbelio.Events;
using CrossPromo;
using AlraVex;

/// <summary>
/// Sets this slot's banner placement from the current round once the tournament manager is
/// provided, and shows that zone's banner.
/// </summary>
public class XPromoBannerInRoundManager : XPromoSlot
{
    public override void SetupBanner()
    {
        EventBus.Instance.AddListener(this, (StickyChannel.ProviderRequestAsync<BaseTournamentManager> ev) =>
        {

            // Round 1 is the default: no tournament, or any round other than 2 or 3, uses this
            // zone.
            MHxPromo.PlacementZone placementZone = MHxPromo.PlacementZone.BANNER_IN_GAME_ROUND_1;
            ITournament tournament = ev.instance.GetCurrentTournamentModel();

            if (tournament != null) 
            {
                if (tournament.GetRoundNumber() == 2)
                {
                    placementZone = MHxPromo.PlacementZone.BANNER_IN_GAME_ROUND_2;
                }
                else if (tournament.GetRoundNumber() == 3)
                {
                    placementZone = MHxPromo.PlacementZone.BANNER_IN_GAME_ROUND_3;
                }
            }

            var slot = gameObject.GetComponent<XPromoSlot>();
            slot.typeString = MHxPromo.Type.BANNER.ToString();
            slot.placementZoneString = placementZone.ToString();
            // set the right label according to the placementzone and type of the node
            slot.labels = new string[] { XPromoUtils.GetDefaultLabel(MHxPromo.Type.BANNER, placementZone) };
            slot.ShowBanner();
        });
    }

    /// <summary>
    /// Drops the provider listener so a late answer does not touch a destroyed slot.
    /// </summary>
    public void OnDestroy()
    {
        EventBus.Instance.RemoveAllListeners(this);
    }
}
