using System.Collections.Generic;
using Jalbelio.Events;

namespace AlraVex
{
    /// <summary>
    /// One player's Klondike board: 7 tableau piles, stock, waste and 4 foundations, dealt from a
    /// shuffle value, so the same value deals the same layout. A tapped card moves where it may go
    /// (a foundation first, else a tableau pile); every move is told on myBus.
    /// </summary>
    public class SolitaireBoardModel
    {
        public const int pointsPerFoundationCard = 10;

        static readonly string[] rankNames = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        static readonly string[] suitNames = { "C", "D", "H", "S" };

        public class Card
        {
            /// <summary>
            /// 1 (ace) to 13 (king).
            /// </summary>
            public int rank;
            /// <summary>
            /// Clubs, diamonds, hearts, spades.
            /// </summary>
            public int suit;
            public bool faceUp;

            public bool IsRed()
            {
                return suit == 1 || suit == 2;
            }

            /// <summary>
            /// Rank and suit, e.g. "10H" or "AS".
            /// </summary>
            public string GetName()
            {
                return rankNames[rank - 1] + suitNames[suit];
            }
        }

        public class Pile
        {
            public CardPileType pileType;
            public List<Card> cards = new List<Card>();

            public Pile(CardPileType pileType)
            {
                this.pileType = pileType;
            }

            public Card Top()
            {
                return cards.Count == 0 ? null : cards[cards.Count - 1];
            }
        }

        public IEventBus myBus = EventBus.BusFactory();
        public bool canDrag;
        public bool moveWithAnimations;
        public bool shouldHandleNewGameButton;

        public Player player;
        public int score;
        public bool givenUp;

        public List<Pile> tableau = new List<Pile>();
        public List<Pile> foundations = new List<Pile>();
        public Pile stock = new Pile(CardPileType.Stock);
        public Pile waste = new Pile(CardPileType.Waste);

        public SolitaireBoardModel(int shuffleValue, Player player)
        {
            this.player = player;

            List<Card> deck = new List<Card>();
            for (int suit = 0; suit < suitNames.Length; suit++)
            {
                for (int rank = 1; rank <= rankNames.Length; rank++)
                {
                    deck.Add(new Card() { rank = rank, suit = suit });
                }
            }
            new Shuffler<Card>().ShuffleList(deck, shuffleValue);

            // Pile i gets i + 1 cards, the last one face up; the rest is the stock, face down.
            int next = 0;
            for (int i = 0; i < 7; i++)
            {
                Pile pile = new Pile(CardPileType.Tableau);
                for (int j = 0; j <= i; j++)
                {
                    Card card = deck[next++];
                    card.faceUp = j == i;
                    pile.cards.Add(card);
                }
                tableau.Add(pile);
            }
            for (int i = 0; i < 4; i++)
            {
                foundations.Add(new Pile(CardPileType.Foundation));
            }
            while (next < deck.Count)
            {
                stock.cards.Add(deck[next++]);
            }

            myBus.AddListener<BoardChannel.AutoWin>(this, e => SendAllHome());
        }

        /// <summary>
        /// Auto-win: sends every card it can to the foundations, drawing through the stock as
        /// needed, until the board is done or a whole round of the stock moves nothing.
        /// </summary>
        public void SendAllHome()
        {
            int idle = 0;
            while (!IsDone() && idle <= stock.cards.Count + waste.cards.Count + 1)
            {
                if (SendOneHome())
                {
                    idle = 0;
                    continue;
                }
                DrawFromStock();
                idle++;
            }
        }

        protected bool SendOneHome()
        {
            List<Pile> sources = new List<Pile>(tableau);
            sources.Add(waste);
            foreach (Pile from in sources)
            {
                Card top = from.Top();
                if (top == null || !top.faceUp)
                {
                    continue;
                }
                foreach (Pile pile in foundations)
                {
                    if (FitsOnFoundation(top, pile))
                    {
                        Move(from, from.cards.Count - 1, pile);
                        return true;
                    }
                }
            }
            return false;
        }

        public Pile GetPile(Card card)
        {
            foreach (Pile pile in GetPiles())
            {
                if (pile.cards.Contains(card))
                {
                    return pile;
                }
            }
            return null;
        }

        public List<Pile> GetPiles()
        {
            List<Pile> piles = new List<Pile>(tableau);
            piles.AddRange(foundations);
            piles.Add(stock);
            piles.Add(waste);
            return piles;
        }

        public bool AllCardsHome()
        {
            int home = 0;
            foreach (Pile pile in foundations)
            {
                home += pile.cards.Count;
            }
            return home == rankNames.Length * suitNames.Length;
        }

        /// <summary>
        /// Done boards take no more moves: all cards home, or given up.
        /// </summary>
        public bool IsDone()
        {
            return givenUp || AllCardsHome();
        }

        public bool HasFaceDownCards()
        {
            foreach (Pile pile in tableau)
            {
                foreach (Card card in pile.cards)
                {
                    if (!card.faceUp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A stock card draws. A face-up card (with the cards on it) goes to a foundation when it is
        /// on top and fits there, else to the first tableau pile it fits on. False when nothing moved.
        /// </summary>
        public bool Tap(Card card)
        {
            Pile from = GetPile(card);
            if (IsDone() || from == null || from.pileType == CardPileType.Foundation)
            {
                return false;
            }
            if (from == stock)
            {
                DrawFromStock();
                return true;
            }
            if (!card.faceUp || (from == waste && card != from.Top()))
            {
                return false;
            }

            int index = from.cards.IndexOf(card);
            if (card == from.Top())
            {
                foreach (Pile pile in foundations)
                {
                    if (FitsOnFoundation(card, pile))
                    {
                        Move(from, index, pile);
                        return true;
                    }
                }
            }
            foreach (Pile pile in tableau)
            {
                // A whole pile is not moved to another empty pile.
                bool pointless = pile.cards.Count == 0 && from.pileType == CardPileType.Tableau && index == 0;
                if (pile != from && !pointless && FitsOnTableau(card, pile))
                {
                    Move(from, index, pile);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The stock's top card turns over onto the waste; an empty stock takes the waste back, face
        /// down, in its first order.
        /// </summary>
        public void DrawFromStock()
        {
            if (IsDone() || (stock.cards.Count == 0 && waste.cards.Count == 0))
            {
                return;
            }
            if (stock.cards.Count == 0)
            {
                for (int i = waste.cards.Count - 1; i >= 0; i--)
                {
                    waste.cards[i].faceUp = false;
                    stock.cards.Add(waste.cards[i]);
                }
                waste.cards.Clear();
                Moved(stock);
                return;
            }
            Card card = stock.Top();
            stock.cards.RemoveAt(stock.cards.Count - 1);
            card.faceUp = true;
            waste.cards.Add(card);
            Moved(waste);
        }

        /// <summary>
        /// The new-game button: the board takes no more moves, and UserGotStuck tells it.
        /// </summary>
        public void GiveUp()
        {
            if (IsDone())
            {
                return;
            }
            givenUp = true;
            myBus.Publish(new BoardChannel.UserGotStuck(player));
        }

        protected bool FitsOnFoundation(Card card, Pile pile)
        {
            Card top = pile.Top();
            return top == null ? card.rank == 1 : top.suit == card.suit && top.rank + 1 == card.rank;
        }

        protected bool FitsOnTableau(Card card, Pile pile)
        {
            Card top = pile.Top();
            return top == null ? card.rank == rankNames.Length : top.faceUp && top.IsRed() != card.IsRed() && top.rank == card.rank + 1;
        }

        /// <summary>
        /// Moves the cards from index up; a tableau card left on top turns over, and a foundation
        /// move scores.
        /// </summary>
        protected void Move(Pile from, int index, Pile to)
        {
            List<Card> moving = from.cards.GetRange(index, from.cards.Count - index);
            from.cards.RemoveRange(index, moving.Count);
            to.cards.AddRange(moving);

            Card uncovered = from.Top();
            if (from.pileType == CardPileType.Tableau && uncovered != null)
            {
                uncovered.faceUp = true;
            }
            if (to.pileType == CardPileType.Foundation)
            {
                score += pointsPerFoundationCard;
                myBus.Publish(new BoardChannel.ScoreUpdateEvent());
            }
            Moved(to);
        }

        protected void Moved(Pile to)
        {
            myBus.Publish(new BoardChannel.AfterCardsReachedDestination(to));
            myBus.Publish(new BoardChannel.CheckFaceDownCards(HasFaceDownCards()));
        }
    }
}
