/*
 * Runs the in-game quit screen. Init wires the continue and quit buttons, then waits for the
 * tournament manager to supply the current tournament model, or the practice model if there is
 * none, before it picks the visible text and publishes QuitScreenOpened. Continue and Quit publish
 * their events and call Hide, which plays the OUT animations once. HideFinished then either resets
 * the navigation stack or finishes the modal. Game start, game stop and navigation open or close
 * events also hide or close the screen.
 */
using System.Collections;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using UnityEngine;
using UnityEngine.UI;
using AlraVex;

public class QuitScreenViewModel : MHBehaviour {
	
	protected Game 										gameManager;
	protected QuitScreenModal 							myModal;
	
	protected GameObject 								tournamentText;
	protected GameObject 								roundText;
	protected Button		 							continueButton;
	protected Button		 							quitButton;

	
	protected ITournament tournamentModel; 
	
	protected bool 										isInTree;
	/// <summary>
	/// Guards LoadComponents so that Start and Init can both call it while the child lookups run
	/// once.
	/// </summary>
	protected bool 										componentsLoaded;
	/// <summary>
	/// Set by Quit; it decides what HideFinished does after the OUT animations.
	/// </summary>
	protected bool 										resetStack;
	/// <summary>
	/// Makes Hide run once, so later hide triggers neither replay OUT nor touch the buttons again.
	/// </summary>
	protected bool 										alreadyFinished;
	
	void Start () {
		base.Start ();
		LoadComponents ();
	}
	
	void OnDestroy () {
		RemoveListeners ();
	}
	
	public void Init (bool isInTree = false)
	{
		this.isInTree = isInTree;

		LoadComponents ();
		AddButtonEventListeners ();

		eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>> (this, (e) => {
			TournamentManager tournamentManager = e.instance as TournamentManager;
			tournamentModel = tournamentManager.GetCurrentTournamentModel();
			
			if (tournamentModel == null) {
				tournamentModel = tournamentManager.GetPracticeGameModel();
			}
			
			SetText ();
			
			eventBus.Publish(new QuitScreenChannel.QuitScreenOpened(tournamentModel.GetTournamentType(), tournamentModel.GetRoundNumber(), isInTree));
		});

		AddListeners ();

		AnimationHelper.StartAllAnimationsInChildren (gameObject, "IN");
	}

	private void LoadComponents ()
	{
		if (componentsLoaded) {
			return;
		}

		componentsLoaded = true;

		myModal = GetComponent<QuitScreenModal> ();
		
		Transform ribbonBackground = transform.FindChild ("RibbonBackground");
		
		tournamentText = ribbonBackground.FindChild ("TournamentText").gameObject;
		roundText = ribbonBackground.FindChild ("RoundText").gameObject;
		continueButton = ribbonBackground.FindChild ("ContinueButton").GetComponent<Button> ();
		quitButton = ribbonBackground.FindChild ("QuitButton").GetComponent<Button> ();
	}
	
	private void SetText ()
	{
		// Only switches which text object is active: practice games show the round text and every
		// other type shows the tournament text.
		if (tournamentModel.GetTournamentType () != TournamentType.PRACTICE_GAME) {
			tournamentText.SetActive (true);
			roundText.SetActive (false);
		} else {
			tournamentText.SetActive (false);
			roundText.SetActive (true);
		}
	} 
	
	private void AddButtonEventListeners ()
	{
		// Existing listeners are removed first so that repeated Init calls do not stack click
		// handlers.
		continueButton.onClick.RemoveAllListeners ();
		continueButton.onClick.AddListener (Continue);
		
		quitButton.onClick.RemoveAllListeners ();
		quitButton.onClick.AddListener (Quit);
	}
	
	public void Continue ()
	{
		eventBus.Publish (new QuitScreenChannel.QuitScreenClosed (tournamentModel.GetTournamentType (), tournamentModel.GetRoundNumber (), isInTree));

		Hide ();
	}
	
	public void Quit ()
	{
		eventBus.Publish (new QuitScreenChannel.Quit (tournamentModel.GetTournamentType (), tournamentModel.GetRoundNumber (), isInTree));
		
		resetStack = true;
		
		// In a tree, the tournament manager ends the tournament. Outside one, the game manager
		// gets UserForfeit instead, if one was delivered.
		if (isInTree) {
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>> (this, (e) => {
				e.instance.EndTournament (false);
			});
		}

		Hide ();
		
		if (!isInTree) {
			if (gameManager != null) {
				gameManager.UserForfeit ();
			}
		}
		
	}
	
	private void AddListeners ()
	{
		eventBus.AddListener<StickyChannel.ProviderRequestAsync<Game>> (this, (e) => {
			gameManager = e.instance;
		});
		
		eventBus.AddListener<GameChannel.StartGame> (this, AtGameStarted);
		eventBus.AddListener<GameChannel.StopGame> (this, AtGameStopped);
		eventBus.AddListener<NavigationChannel.Open> (this, AtNodeAttached);
		eventBus.AddListener<NavigationChannel.Close> (this, AtNodeClosed);
	}

	private void RemoveListeners ()
	{
		eventBus.RemoveAllListeners (this);
	}

	private void AtGameStarted (GameChannel.StartGame e)
	{
		if (isInTree) {
			Hide();
		}
	}

	/// <summary>
	/// Unlike the other handlers, this closes the modal at once without the OUT animations.
	/// </summary>
	private void AtGameStopped (GameChannel.StopGame e)
	{
		RemoveListeners ();
		myModal.Finish();
	}

	private void AtNodeAttached (NavigationChannel.Open	e)
	{
		Hide ();
	}

	private void AtNodeClosed(NavigationChannel.Close e)
	{
		Hide ();
	}

	private void Hide() {
		if (alreadyFinished) {
			return;
		}
		
		alreadyFinished = true;

		AnimationHelper.StartAllAnimationsInChildren (gameObject, "OUT");
		foreach (Button b in GetComponentsInChildren<Button> ()) {
			b.interactable = false;
		}
	}

	public void HideFinished ()
	{
		StartCoroutine (HideFinishedDelayed ());
	}

	/// <summary>
	/// Waits one frame first. After Quit in a tree it publishes ResetStack, and after Quit outside
	/// a tree it does nothing. In every other case it removes listeners and finishes the modal.
	/// </summary>
	private IEnumerator HideFinishedDelayed ()
	{
		yield return true;
		if (resetStack) {
			if (isInTree) {
				eventBus.Publish(new NavigationChannel.ResetStack());
			}
		} else {
			RemoveListeners ();
			myModal.Finish ();	
		}
	}
}
