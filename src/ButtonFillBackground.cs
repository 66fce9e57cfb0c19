/*
 * Shows a button hold as a radial fill. On press, the target image's fillAmount tweens to 1 over
 * fillDuration, and on release or click it tweens back to 0 over clearDuration. Start turns the
 * effect off unless the image is Filled with the Radial360 method. OnButton reacts to the button
 * states dispatched to this object's IButtonHandler, and each new tween replaces the running one.
 */
using UnityEngine;
using DG.Tweening;
using Jalbelio.Base;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Jalbelio.MHInput;

public class ButtonFillBackground : MHBehaviour, IEventSystemHandler, IButtonHandler
{
	public Image targetGraphic;
	public float fillDuration = 1f;
	public float clearDuration = .2f;

	bool canAnimate;

	protected Button myButton;

	private Tween tween;

	void Start() {
		base.Start();

		myButton = GetComponent<Button>();

		canAnimate = true;
		if (targetGraphic.type != Image.Type.Filled ||
			targetGraphic.fillMethod != Image.FillMethod.Radial360 )
		{
			Logger.Warn("Can't fill background for " + name + " because it;s not radial filled" );
			canAnimate = false;
		}

		if( canAnimate ) {
			targetGraphic.fillAmount = 0;
		}

	}

	#region IButtonHandler
	public void OnButton( Jalbelio.MHInput.ButtonEventData eventData ) {

		if (!canAnimate) {
			return;
		}

		switch( eventData.buttonState ) {
		case Jalbelio.MHInput.ButtonState.OnPress:
			StartFill ();
			break;
		case Jalbelio.MHInput.ButtonState.OnRelease:
			Clear ();
			break;
		case Jalbelio.MHInput.ButtonState.OnClick:
			Clear ();
			break;
		}
	}
	#endregion


	void StartFill() {
		// && binds tighter than ||, so only a Button that is present but not interactable blocks
		// the tween; a missing Button component does not.
		if (targetGraphic == null || myButton != null && !myButton.interactable) {
			return;
		}

		if (tween != null) {
			// Kill(false) stops the tween without snapping it to its end value, so the fill stays
			// where it is and the next tween starts from there.
			tween.Kill (false);
		}

		tween = DOTween.To( () => targetGraphic.fillAmount, x=> { targetGraphic.fillAmount = x; }, 1f, fillDuration);
	}

	void Clear() {
		if (targetGraphic == null || myButton != null && !myButton.interactable) {
			return;
		}

		if (tween != null) {
			tween.Kill (false);
		}

		tween = DOTween.To( () => targetGraphic.fillAmount, x=> { targetGraphic.fillAmount = x; }, 0f, clearDuration);
	}
}
