using System.Collections;
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.MHResources;
using UnityEngine;
using UnityEngine.UI;

namespace AlraVex
{
    /// <summary>
    /// Shows a Klondike board model. Init lays out the piles and cards: every card is an object named
    /// by rank and suit whose Text shows it, or "face down". A tapped card or stock plays it, and the
    /// new-game button gives the board up when the model handles that button.
    /// </summary>
    public class SolitaireBoardKlondikeVM : MHBehaviour
    {
        public const string faceDownText = "face down";

        protected SolitaireBoardModel model;
        protected Dictionary<SolitaireBoardModel.Pile, Transform> pileObjects = new Dictionary<SolitaireBoardModel.Pile, Transform>();
        protected Dictionary<SolitaireBoardModel.Card, GameObject> cardObjects = new Dictionary<SolitaireBoardModel.Card, GameObject>();
        protected Text scoreText;
        protected Button newGameButton;

        public void AttachModel(SolitaireBoardModel model)
        {
            this.model = model;
        }

        public SolitaireBoardModel getModel()
        {
            return model;
        }

        /// <summary>
        /// Lays out the attached model with the Bottom or Top layouts, then raises
        /// BoardGeneratedCards on the model's bus.
        /// </summary>
        public IEnumerator Init(bool isBottom)
        {
            string side = isBottom ? "Bottom" : "Top";
            Transform foundations = AddLayout("PlayerBoard", "PlayerFoundation" + side);
            Transform piles = AddLayout("PlayerBoard", "GameboardPiles" + side);
            Transform deck = AddLayout("DeckContainer", "DeckContainer" + side);

            GameObject pilePrefab = ResourceLoader.LoadPrefab("Pile", "Pile", null);
            for (int i = 0; i < model.foundations.Count; i++)
            {
                AddPile(pilePrefab, model.foundations[i], foundations, "Foundation" + (i + 1));
            }
            for (int i = 0; i < model.tableau.Count; i++)
            {
                AddPile(pilePrefab, model.tableau[i], piles, "Pile" + (i + 1));
            }
            AddPile(pilePrefab, model.stock, deck, "Stock");
            AddPile(pilePrefab, model.waste, deck, "Waste");

            GameObject cardPrefab = ResourceLoader.LoadPrefab("Card", "Card", null);
            foreach (SolitaireBoardModel.Pile pile in model.GetPiles())
            {
                foreach (SolitaireBoardModel.Card card in pile.cards)
                {
                    AddCard(cardPrefab, card);
                }
            }

            scoreText = Spawn("ScoreText", "ScoreTextContainer").GetComponentInChildren<Text>();
            newGameButton = Spawn("NewGameButton", "NewGameButton").GetComponent<Button>();
            newGameButton.onClick.AddListener(AtNewGameButton);
            InitExtras(side);

            model.myBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, e => Refresh());
            model.myBus.AddListener<BoardChannel.ScoreUpdateEvent>(this, e => ShowScore());
            Refresh();
            ShowScore();

            yield return null;
            model.myBus.Publish(new BoardChannel.BoardGeneratedCards());
        }

        /// <summary>
        /// For subclasses: more pieces for the board side ("Bottom" or "Top").
        /// </summary>
        protected virtual void InitExtras(string side)
        {
        }

        protected virtual bool CanPlay()
        {
            return model.canDrag;
        }

        protected virtual string ScoreText()
        {
            return model.score.ToString();
        }

        protected void ShowScore()
        {
            // A move may have ended the round and removed this board.
            if (this == null)
            {
                return;
            }
            scoreText.text = ScoreText();
        }

        /// <summary>
        /// Puts every card object in its pile, in order, face up or down as the model has it.
        /// </summary>
        protected void Refresh()
        {
            if (this == null)
            {
                return;
            }
            foreach (SolitaireBoardModel.Pile pile in model.GetPiles())
            {
                foreach (SolitaireBoardModel.Card card in pile.cards)
                {
                    Transform cardTransform = cardObjects[card].transform;
                    cardTransform.SetParent(pileObjects[pile], false);
                    cardTransform.SetAsLastSibling();
                    cardTransform.GetComponent<Text>().text = card.faceUp ? card.GetName() : faceDownText;
                }
            }
            newGameButton.interactable = !model.IsDone();
        }

        protected Transform AddLayout(string featureSlug, string resourceSlug)
        {
            GameObject prefab = ResourceLoader.LoadPrefab(featureSlug, resourceSlug, null);
            GameObject go = Instantiate(prefab, transform);
            go.name = prefab.name;
            return go.transform;
        }

        /// <summary>
        /// A pooled piece, put on this board.
        /// </summary>
        protected GameObject Spawn(string featureSlug, string resourceSlug)
        {
            GameObject go = PoolManager.SpawnObject(ResourceLoader.LoadPrefab(featureSlug, resourceSlug, null));
            go.transform.SetParent(transform, false);
            return go;
        }

        protected void AddPile(GameObject prefab, SolitaireBoardModel.Pile pile, Transform parent, string name)
        {
            GameObject go = PoolManager.SpawnObject(prefab);
            go.name = name;
            go.transform.SetParent(parent, false);
            go.GetComponent<BoardTapTarget>().onTap = () => AtPileTapped(pile);
            pileObjects[pile] = go.transform;
        }

        protected void AddCard(GameObject prefab, SolitaireBoardModel.Card card)
        {
            GameObject go = PoolManager.SpawnObject(prefab);
            go.name = card.GetName();
            go.GetComponent<BoardTapTarget>().onTap = () => AtCardTapped(card);
            cardObjects[card] = go;
        }

        protected void AtCardTapped(SolitaireBoardModel.Card card)
        {
            if (CanPlay())
            {
                model.Tap(card);
            }
        }

        /// <summary>
        /// Only the stock answers a tap on the pile itself: it draws, or takes the waste back.
        /// </summary>
        protected void AtPileTapped(SolitaireBoardModel.Pile pile)
        {
            if (CanPlay() && pile == model.stock)
            {
                model.DrawFromStock();
            }
        }

        protected void AtNewGameButton()
        {
            if (CanPlay() && model.shouldHandleNewGameButton)
            {
                model.GiveUp();
                Refresh();
            }
        }
    }
}
