/*
 * Drives the quit-app menu modal. With custom animations, AtModalAttach plays the ENTER animations
 * and builds a ThrottleCallback that closes the menu. Finish and ExitApp trigger it only after the
 * in-animation has finished and enabled the buttons. Closing publishes QuitAppMenuClosed with
 * whether quit was pressed, and in that case the end of the out-animation quits the application.
 */
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using Jalbelio.Base;

public class QuitMenuVM : MHBehaviour, IModalEventListener {
	private ModalViewModel myModalView;

	public bool hasCustomAnimations = true;
	public Button[] buttons;
	protected ThrottleCallback finishDebouncer;
	protected bool entered = false;
	private bool quitButtonPressed = false;
	public float exitDelay = 3f;
	
	public void AtModalAttach(ModalChannel.AtModalAttach e){
		myModalView = e.modalViewModel;		

		if (hasCustomAnimations) {

			AnimationHelper.StartAllAnimationsInChildren (gameObject, "ENTER");
			
			// Reads quitButtonPressed when it runs, so the closed event reports whichever of
			// Finish or ExitApp set it last.
			finishDebouncer = new ThrottleCallback(delegate {
				AnimationHelper.KillDOTweenAnimationsInChildren(gameObject, "ENTER");
				foreach(var button in buttons) {
					button.interactable = false;
				}
				AnimationHelper.StartAllAnimationsInChildren(gameObject, "EXIT");
				
				eventBus.Publish(new QuitScreenChannel.QuitAppMenuClosed(quitButtonPressed));
				myModalView.Finish();
			}, "QuitMenuVM");
			
			finishDebouncer.throttleTime = exitDelay;
		} 
	}

	public void AtModalShow (ModalChannel.AtModalShow e)
	{
		eventBus.Publish(new QuitScreenChannel.QuitAppMenuOpened());
	}
	public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e){

	}
	/// <summary>
	/// Touching close acts like the cancel button.
	/// </summary>
	public void AtModalClickClose(ModalChannel.AtModalTouchClose e){
		Finish ();
	}
	public void AtModalHide (ModalChannel.AtModalHide e){

	}
	public void AtModalDetach (ModalChannel.AtModalDetach e){}
	public void AtModalEnter (ModalChannel.AtModalEnter e){}
	public void AtModalExit (ModalChannel.AtModalExit e){}
	public void AtModalInAnimationFinished (ModalChannel.AtModalInAnimationFinished e){
		foreach(var button in buttons) {
			button.interactable = true;
		}
		entered = true;
	}
	public void AtModalOutAnimationFinished (ModalChannel.AtModalOutAnimationFinished e){
		if (quitButtonPressed) {
			StartCoroutine("SlowQuit");
		}
	}

	private IEnumerator SlowQuit() {
		Application.Quit();
		yield return true;
	}


	/// <summary>
	/// With custom animations, presses are ignored until entered is set; without them the menu
	/// closes at once.
	/// </summary>
	public void Finish() {
		quitButtonPressed = false;
		if (hasCustomAnimations) {
			if(entered){
				finishDebouncer.Trigger();
			}
		} else {
			eventBus.Publish(new QuitScreenChannel.QuitAppMenuClosed(false));
			myModalView.Finish();
		}
	}
	
	public void ExitApp() {
		quitButtonPressed = true;
		if (hasCustomAnimations) {
			if(entered){
				finishDebouncer.Trigger();
			}
		} else {
			eventBus.Publish(new QuitScreenChannel.QuitAppMenuClosed(true));
			myModalView.Finish();
		}
	}
}
