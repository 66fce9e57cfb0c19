using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;

namespace AlraVex
{
	/// <summary>
	/// The tournament tree modal. At attach it lays out a column of places per round of the current
	/// tournament and one for the champion, each a copy of placeTemplate (avatar, name, bracket).
	/// Init (TreeLauncher calls it) puts every player of the rounds generated so far in their places,
	/// highlights the bracket of each decided match's winner, and moves the local player's glowing
	/// avatar from its place of the round before to its place now; then it publishes
	/// LocalPlayerAvatarAnimationFinished and, finishDelay seconds later and once the tree is the top
	/// modal, finishes the modal so that the flow goes on. The quit button and the back key open the
	/// quit screen for the tree.
	/// </summary>
	public class TreeViewModel : MHBehaviour, IModalEventListener
	{
		public Transform bracket;
		public GameObject placeTemplate;
		public AvatarView localPlayerAvatar;
		public Button quitButton;
		public Vector2 placeSpacing = new Vector2(200, 80);
		public float moveDuration = 1f;
		public float finishDelay = 1f;
		public string localPlayerName = "You";

		BaseTournamentManager tm;
		ModalViewModel myModalView;
		Sequence move;

		void Awake()
		{
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => tm = e.instance);
			quitButton.onClick.AddListener(OpenQuitScreen);
		}

		void OnDestroy()
		{
			eventBus.RemoveAllListeners(this);
			if (move != null)
			{
				move.Kill();
			}
		}

		TournamentModel CurrentModel()
		{
			return tm == null ? null : tm.GetCurrentTournamentModel() as TournamentModel;
		}

		void LayOut(TournamentModel model)
		{
			int rounds = model.GetNumberOfRounds();
			for (int round = 1; round <= rounds + 1; round++)
			{
				Transform column = new GameObject("Round" + round).transform;
				column.SetParent(bracket, false);
				int step = 1 << (round - 1);
				for (int i = 0; i < (1 << (rounds + 1 - round)); i++)
				{
					GameObject place = Instantiate(placeTemplate, column);
					place.name = "Player" + i;
					place.transform.localPosition = new Vector3((round - 1) * placeSpacing.x, -((2 * i + 1) * step - 1) * placeSpacing.y / 2, 0);
					place.SetActive(true);
				}
			}
		}

		public void Init()
		{
			TournamentModel model = CurrentModel();
			if (model == null)
			{
				Logger.Error("TreeViewModel: there is no tournament to show");
				return;
			}
			Transform previous = null;
			Transform current = null;
			int currentRound = 0;
			for (int round = 1; round <= model.GetRoundNumber(); round++)
			{
				List<PlayerMatch> matches = model.GetPlayerMatches(round);
				for (int m = 0; m < matches.Count; m++)
				{
					foreach (Player player in new[] { matches[m].player1, matches[m].player2 })
					{
						Transform place = ShowPlayer(round, player == matches[m].player1 ? 2 * m : 2 * m + 1, player, matches[m]);
						if (place != null && player.isLocalPlayer)
						{
							previous = current;
							current = place;
							currentRound = round;
						}
					}
				}
			}
			if (model.IsFinishedWithFinalePlayed())
			{
				Player champion = model.GetPlayerMatches(model.GetRoundNumber())[0].GetWinner();
				Transform place = ShowPlayer(model.GetNumberOfRounds() + 1, 0, champion, null);
				if (champion.isLocalPlayer)
				{
					previous = current;
					current = place;
					currentRound = model.GetNumberOfRounds() + 1;
				}
			}
			if (current == null)
			{
				return;
			}
			MoveLocalPlayer(previous == null ? current.position : previous.position, current.position, currentRound);
		}

		Transform ShowPlayer(int round, int index, Player player, PlayerMatch match)
		{
			Transform place = bracket.Find("Round" + round + "/Player" + index);
			if (place == null || player == null)
			{
				return null;
			}
			place.Find("Name").GetComponent<Text>().text = player.isLocalPlayer ? localPlayerName : OpponentsDBHelper.TryToGetFirstName(player.GetFirstName());
			place.GetComponent<AvatarView>().SetGlow(player.isLocalPlayer);
			if (match != null && match.GetWinner() == player)
			{
				place.GetComponentInChildren<TreeBracketViewModel>().SetHighlight(true);
			}
			return place;
		}

		void MoveLocalPlayer(Vector3 from, Vector3 to, int round)
		{
			localPlayerAvatar.transform.position = from;
			localPlayerAvatar.gameObject.SetActive(true);
			localPlayerAvatar.SetGlow(true);
			move = DOTween.Sequence();
			move.Append(localPlayerAvatar.transform.DOMove(to, moveDuration));
			move.AppendCallback(() =>
			{
				eventBus.Publish(new TournamentTreeChannel.LocalPlayerAvatarAnimationFinished(to, round));
				Invoke("FinishTree", finishDelay);
			});
			move.Play();
		}

		/// <summary>
		/// Waits while a screen (the quit screen) is open over the tree.
		/// </summary>
		void FinishTree()
		{
			if (Manager.Instance.TopModal() != myModalView)
			{
				Invoke("FinishTree", 0.5f);
				return;
			}
			myModalView.Finish();
		}

		void OpenQuitScreen()
		{
			eventBus.Publish(new NavigationChannel.Open(new MHNavigationChannel.QuitScreen(Manager.ScreenType.Modal), true));
		}

		public void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
			TournamentModel model = CurrentModel();
			if (model != null)
			{
				LayOut(model);
			}
		}

		public void AtModalShow(ModalChannel.AtModalShow e)
		{
		}

		public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
		{
		}

		public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
		{
			OpenQuitScreen();
		}

		public void AtModalHide(ModalChannel.AtModalHide e)
		{
		}

		public void AtModalDetach(ModalChannel.AtModalDetach e)
		{
		}

		public void AtModalEnter(ModalChannel.AtModalEnter e)
		{
		}

		public void AtModalExit(ModalChannel.AtModalExit e)
		{
		}

		public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
		{
		}

		public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
		{
		}
	}
}
