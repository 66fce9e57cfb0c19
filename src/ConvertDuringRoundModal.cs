using UnityEngine.UI;
using Jalbelio.Events;
using DRADAFEN;

/// <summary>
/// The shop offered during a round when magic runs out: the packages of its shop type, and a button
/// that converts every diamond into magic and goes back to the round.
/// </summary>
public class ConvertDuringRoundModal : ShopModal
{
	public Button convertButton;

	protected DiamondsManager diamondsManager;

	protected override void PublishOpened()
	{
		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<DiamondsManager>>( this, e => diamondsManager = e.instance );
		convertButton.onClick.AddListener( Convert );
		EventBus.Instance.Publish( new ShopChannel.ConvertDuringRoundOpened( shopModel ) );
	}

	protected override void PublishFinished()
	{
		EventBus.Instance.Publish( new ShopChannel.ConvertDuringRoundFinished( shopModel ) );
	}

	protected void Convert()
	{
		if( diamondsManager != null && diamondsManager.converter != null && diamondsManager.converter.Convert( diamondsManager.GetAvailableDiamonds() ) > 0 ) {
			modalView.Finish();
		}
	}
}
