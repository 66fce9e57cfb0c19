using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rate-us modal: once shown, RateHelper keeps that it was, so it is not offered again. Yes opens
/// the app's store page; yes, no and the back key tell RateUsTracking and close it.
/// </summary>
public class RateUsModal : MHBehaviour, IModalEventListener
{
	protected ModalViewModel myModalView;

	public void AtModalAttach(ModalChannel.AtModalAttach e)
	{
		myModalView = e.modalViewModel;
		transform.Find("Title").GetComponent<Text>().text = Language.Get("RATE_US_TITLE");
		transform.Find("YesButton").GetComponent<Button>().onClick.AddListener(() =>
		{
			Application.OpenURL("market://details?id=" + ConfigManager.ConfigMain.Bundle_identifier);
			Answer(true);
		});
		transform.Find("NoButton").GetComponent<Button>().onClick.AddListener(() => Answer(false));
	}

	protected void Answer(bool yes)
	{
		EventBus.Instance.Publish(new NavigationChannelTournament.RateUsTracking(RateHelper.RateModalType.rateUs, yes));
		myModalView.Finish();
	}

	public void AtModalShow(ModalChannel.AtModalShow e)
	{
		RateHelper.SetRateModalShown(true);
	}

	public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
	{
		Answer(false);
	}

	public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) { }
	public void AtModalHide(ModalChannel.AtModalHide e) { }
	public void AtModalDetach(ModalChannel.AtModalDetach e) { }
	public void AtModalEnter(ModalChannel.AtModalEnter e) { }
	public void AtModalExit(ModalChannel.AtModalExit e) { }
	public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) { }
	public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) { }
}
