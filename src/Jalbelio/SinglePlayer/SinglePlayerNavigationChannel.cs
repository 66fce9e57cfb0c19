/*
 * Two screen types for the single player's settings, neither of them a meta screen; each can be
 * built either without a screen type or with one the caller gives.
 */
using Jalbelio.Events;
using Jalbelio.Navigation;

namespace Jalbelio.SinglePlayer
{
	/// <summary>
	/// The single player's settings screens.
	/// </summary>
	public class SinglePlayerNavigationChannel : GameEvent
	{
		public class StatisticsScreen : MHScreen
		{
			public StatisticsScreen() : base(false) { }
			public StatisticsScreen(Manager.ScreenType _screenType) : base(false, _screenType) { }
		}

		public class ScoreRulesScreen : MHScreen
		{
			public ScoreRulesScreen() : base(false) { }
			public ScoreRulesScreen(Manager.ScreenType _screenType) : base(false, _screenType) { }
		}
	}
}
