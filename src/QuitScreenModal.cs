/*
 * Connects the quit screen modal's lifecycle to QuitScreenViewModel on the same GameObject. On
 * attach it stores the modal view and calls Init with the isInTree flag that QuitScreenNode set.
 * Touching close continues the game, and Finish closes the modal.
 */
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Base;
using UnityEngine;

public class QuitScreenModal : MHBehaviour, IModalEventListener {
	
	private ModalViewModel myModalView;
	private QuitScreenViewModel quitScreenViewModel;
	
	
	/// <summary>
	/// Read once, in AtModalAttach, when it is passed to Init.
	/// </summary>
	[HideInInspector]
	public bool isInTree;

	void Start () {
		base.Start ();
	}
	
	public void AtModalAttach (Jalbelio.Events.ModalChannel.AtModalAttach e)
	{
		myModalView = e.modalViewModel;
		quitScreenViewModel = GetComponent<QuitScreenViewModel> ();
		quitScreenViewModel.Init(isInTree);
	}
	public void AtModalShow (Jalbelio.Events.ModalChannel.AtModalShow e){}
	public void AtModalClickOverlay(Jalbelio.Events.ModalChannel.AtModalClickOverlay e){}
	/// <summary>
	/// Closing by touch goes through Continue, which publishes QuitScreenClosed and hides the
	/// screen.
	/// </summary>
	public void AtModalClickClose(Jalbelio.Events.ModalChannel.AtModalTouchClose e){
		quitScreenViewModel.Continue();
	}
	public void AtModalHide (Jalbelio.Events.ModalChannel.AtModalHide e){

	}
	public void AtModalDetach (Jalbelio.Events.ModalChannel.AtModalDetach e){}
	public void AtModalEnter (Jalbelio.Events.ModalChannel.AtModalEnter e){}
	public void AtModalExit (Jalbelio.Events.ModalChannel.AtModalExit e){}
	public void AtModalInAnimationFinished(Jalbelio.Events.ModalChannel.AtModalInAnimationFinished e){
	}
	public void AtModalOutAnimationFinished(Jalbelio.Events.ModalChannel.AtModalOutAnimationFinished e){}

	public void Finish() {
		myModalView.Finish ();
	}
}
