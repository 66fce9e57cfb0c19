/*
 * Checks the solitaire board model's rules with no program running: seeded deals, where a tapped
 * card moves, the stock cycle and how a board ends. Tests often clear the tableau and place
 * hand-made cards to get exact positions. Layout turns a board into a string that can be compared,
 * and AllHomeButOne builds a nearly won board that VersusEndGameTests reuses.
 */
using System.Linq;
using AlraVex;
using Jalbelio.Events;
using Xunit;
using Card = AlraVex.SolitaireBoardModel.Card;

namespace Game.Tests.Rules
{
	public class BoardRulesTests
	{
		/// <summary>
		/// Piles are joined with '|' and cards with ','. Each card name is followed by '+' if the
		/// card is face up or '-' if it is face down, so the string records order and facing as
		/// well as which cards lie where.
		/// </summary>
		static string Layout(SolitaireBoardModel board)
		{
			return string.Join("|", board.GetPiles().Select(p => string.Join(",", p.cards.Select(c => c.GetName() + (c.faceUp ? "+" : "-")))));
		}

		static Card C(int rank, int suit, bool faceUp = true)
		{
			return new Card() { rank = rank, suit = suit, faceUp = faceUp };
		}

		/// <summary>
		/// Every card in the foundations but the king of spades, which is alone on the first pile.
		/// </summary>
		internal static Card AllHomeButOne(SolitaireBoardModel board)
		{
			board.tableau.ForEach(p => p.cards.Clear());
			board.stock.cards.Clear();
			for (int suit = 0; suit < 4; suit++)
			{
				// Suit 3 gets ranks 1 to 12 and the other suits get 1 to 13, so only the king of
				// suit 3 is left out. The foundations are appended to, not cleared, so they must
				// start empty.
				board.foundations[suit].cards.AddRange(Enumerable.Range(1, suit == 3 ? 12 : 13).Select(rank => C(rank, suit)));
			}
			Card last = C(13, 3);
			board.tableau[0].cards.Add(last);
			return last;
		}

		[Fact]
		public void TheShuffleValueDealsAKlondikeLayout()
		{
			SolitaireBoardModel board = new SolitaireBoardModel(42, new AlraVex.Player());
			Assert.Equal(Layout(board), Layout(new SolitaireBoardModel(42, new AlraVex.Player())));
			Assert.NotEqual(Layout(board), Layout(new SolitaireBoardModel(43, new AlraVex.Player())));

			// Pile i holds i + 1 cards with only its top card face up. The 28 tableau cards plus
			// the 24 face-down stock cards make the 52 distinct names checked below.
			for (int i = 0; i < 7; i++)
			{
				Assert.Equal(i + 1, board.tableau[i].cards.Count);
				Assert.Equal(new[] { board.tableau[i].Top() }, board.tableau[i].cards.Where(c => c.faceUp));
			}
			Assert.Equal(24, board.stock.cards.Count(c => !c.faceUp));
			Assert.Equal(52, board.GetPiles().SelectMany(p => p.cards).Select(c => c.GetName()).Distinct().Count());
		}

		[Fact]
		public void ATappedCardGoesToAFoundationFirstElseToATableauPile()
		{
			SolitaireBoardModel board = new SolitaireBoardModel(1, new AlraVex.Player());
			int scoreEvents = 0;
			board.myBus.AddListener<BoardChannel.ScoreUpdateEvent>(this, e => scoreEvents++);
			board.tableau.ForEach(p => p.cards.Clear());
			// Going by the names asserted below, suit 2 prints as H, suit 1 as D and suit 3 as S.
			Card hidden = C(9, 0, false), aceH = C(1, 2), twoH = C(2, 2), kingH = C(13, 2), sevenS = C(7, 3), queenD = C(12, 1), jackD = C(11, 1, false);
			board.tableau[0].cards.AddRange(new[] { hidden, aceH });
			board.tableau[1].cards.Add(C(3, 3));
			board.tableau[2].cards.Add(twoH);
			board.tableau[3].cards.AddRange(new[] { C(5, 0, false), kingH });
			board.tableau[4].cards.AddRange(new[] { C(4, 1, false), sevenS, C(6, 1) });
			board.tableau[5].cards.Add(C(8, 2));
			board.tableau[6].cards.AddRange(new[] { jackD, queenD });

			// The ace and then the two go home (the two, though a black three would also take it).
			Assert.True(board.Tap(aceH));
			Assert.True(board.Tap(twoH));
			Assert.Equal(new[] { aceH, twoH }, board.foundations[0].cards);
			Assert.Equal(2 * SolitaireBoardModel.pointsPerFoundationCard, board.score);
			Assert.Equal(2, scoreEvents);
			Assert.True(hidden.faceUp);

			// A king goes to the empty pile; a black seven with the red six on it onto the red eight.
			Assert.True(board.Tap(kingH));
			Assert.Equal(new[] { kingH }, board.tableau[2].cards);
			// The seven is tapped in the middle of its pile and carries the six above it onto the
			// eight. Piles 3 and 4 then show face-up tops.
			Assert.True(board.Tap(sevenS));
			Assert.Equal("8H,7S,6D", string.Join(",", board.tableau[5].cards.Select(c => c.GetName())));
			Assert.True(board.tableau[3].Top().faceUp && board.tableau[4].Top().faceUp);

			// No place for the red queen; a face-down card and a foundation card do not move.
			string before = Layout(board);
			Assert.False(board.Tap(queenD));
			Assert.False(board.Tap(jackD));
			Assert.False(board.Tap(aceH));
			Assert.Equal(before, Layout(board));
			Assert.Equal(2, scoreEvents);
		}

		[Fact]
		public void TheStockDrawsToTheWasteAndTakesTheWasteBackInItsOrder()
		{
			SolitaireBoardModel board = new SolitaireBoardModel(7, new AlraVex.Player());
			Card first = board.stock.Top();
			string stock = Layout(board);

			Assert.True(board.Tap(first));
			Assert.Same(first, board.waste.Top());
			Assert.True(first.faceUp);
			for (int i = 0; i < 23; i++)
			{
				board.DrawFromStock();
			}
			Assert.Empty(board.stock.cards);

			// Drawing from an empty stock takes the whole waste back and restores the freshly
			// dealt layout string, so the first card drawn comes out first again.
			board.DrawFromStock();
			Assert.Empty(board.waste.cards);
			Assert.Equal(stock, Layout(board));
			board.DrawFromStock();
			Assert.Same(first, board.waste.Top());
		}

		[Fact]
		public void GivingUpOrBringingAllCardsHomeEndsTheBoard()
		{
			SolitaireBoardModel board = new SolitaireBoardModel(3, new AlraVex.Player());
			int stuck = 0;
			board.myBus.AddListener<BoardChannel.UserGotStuck>(this, e => stuck++);
			// A second GiveUp raises no second UserGotStuck event, and the finished board refuses
			// taps.
			board.GiveUp();
			board.GiveUp();
			Assert.True(board.IsDone());
			Assert.Equal(1, stuck);
			Assert.False(board.Tap(board.stock.Top()));
			Assert.Equal(24, board.stock.cards.Count);

			SolitaireBoardModel home = new SolitaireBoardModel(3, new AlraVex.Player());
			Card lastKing = AllHomeButOne(home);
			Assert.False(home.IsDone());
			Assert.True(home.Tap(lastKing));
			Assert.True(home.IsDone());
		}
	}
}
