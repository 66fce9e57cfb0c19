using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	public class NavigationChannel : GameEvent
	{
		/// <summary>
		/// Opens a screen; a meta screen opens the screens of its flow list one after another.
		/// </summary>
		public class Open
		{
			public MHScreen screen;
			public object args;

			public Open(MHScreen screen, object args = null)
			{
				this.screen = screen;
				this.args = args;
			}
		}

		public class Close
		{
			public MHScreen screen;

			public Close(MHScreen screen)
			{
				this.screen = screen;
			}
		}

		/// <summary>
		/// Opens a screen once the current top screen closes.
		/// </summary>
		public class Continue
		{
			public MHScreen screen;

			public Continue(MHScreen screen)
			{
				this.screen = screen;
			}
		}

		/// <summary>
		/// Closes every open screen and opens the root screen again.
		/// </summary>
		public class ResetStack
		{
		}

		public class AutoOpen
		{
			public MHScreen screen;

			public AutoOpen(MHScreen screen)
			{
				this.screen = screen;
			}
		}

		public class AutoClose
		{
			public object sender;

			public AutoClose(object sender)
			{
				this.sender = sender;
			}
		}
	}
}
