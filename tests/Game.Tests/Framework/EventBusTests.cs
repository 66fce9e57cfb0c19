/*
 * Pins down how EventBus replays sticky events, counts and keys listeners, and keeps buses apart.
 * Sticky events go only to later listeners of the exact same type. A bus made by BusFactory shares
 * neither sticky events nor listeners with Instance. Each test starts from a reset bus and player
 * loop.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using Xunit;

namespace Game.Tests.Framework
{
	public class EventBusTests
	{
		private class Plain
		{
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so this reset runs before every test.
		/// </summary>
		public EventBusTests()
		{
			EventBus.ResetInstance();
			UnityEngine.PlayerLoop.Reset();
		}

		[Fact]
		public void TheLastStickyEventOfItsExactTypeIsHandedToALaterListenerAtOnce()
		{
			EventBus bus = EventBus.Instance;
			bus.Publish(new StickyChannel.ProviderRequestAsync<string>("first"));
			bus.Publish(new StickyChannel.ProviderRequestAsync<string>("last"));
			bus.Publish(new Plain());

			List<string> got = new List<string>();
			bus.AddListener<StickyChannel.ProviderRequestAsync<string>>(this, e => got.Add(e.instance));
			Assert.Equal(new[] { "last" }, got);
			// No replay for the object variant: matching is by exact type, not assignability.
			// Plain is published without the sticky channel, so nothing is kept for it.
			bus.AddListener<StickyChannel.ProviderRequestAsync<object>>(this, e => got.Add("object"));
			bus.AddListener<Plain>(this, e => got.Add("plain"));
			Assert.Equal(new[] { "last" }, got);

			EventBus board = (EventBus)EventBus.BusFactory();
			board.AddListener<StickyChannel.ProviderRequestAsync<string>>(this, e => got.Add("board"));
			Assert.Equal(new[] { "last" }, got);
		}

		[Fact]
		public void PublishCountsTheListenersThatRanAndListenersAreKeptByOwner()
		{
			EventBus bus = EventBus.Instance;
			object owner = new object();
			object other = new object();
			List<string> got = new List<string>();
			EventBus.EventDelegate<Plain> mine = e => got.Add("mine");
			EventBus.EventDelegate<Plain> later = e => got.Add("later");
			// This listener runs first and removes other's later listener during the publish,
			// before that listener's turn.
			bus.AddListener<Plain>(owner, e => bus.RemoveListener(other, later));
			bus.AddListener(owner, mine);
			bus.AddListener(owner, mine);
			bus.AddListener(other, mine);
			bus.AddListener(other, later);

			// The listeners that run are owner's remover, owner's mine (the second add by the same
			// owner is not kept) and other's mine: 3 in all, with two "mine" entries.
			Assert.Equal(3, bus.PublishWithFeedback(new Plain()));
			Assert.Equal(new[] { "mine", "mine" }, got);

			bus.AddListener(other, later);
			bus.RemoveAllListeners(owner);
			got.Clear();
			Assert.Equal(2, bus.PublishWithFeedback(new Plain()));
			Assert.Equal(new[] { "mine", "later" }, got);

			EventBus board = (EventBus)EventBus.BusFactory();
			Assert.Equal(0, board.PublishWithFeedback(new Plain()));
			board.AddListener<Plain>(owner, e => got.Add("board"));
			Assert.Equal(2, bus.PublishWithFeedback(new Plain()));
			Assert.DoesNotContain("board", got);
		}
	}
}
