using AlraVex;
using Jalbelio.Framework.FTUE;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// A practice round, one against one, before the first tournament: offered while no tournament
	/// runs and none has been practised, when the build's FTUE v2 deals the first game.
	/// </summary>
	public class PracticeGameNode : GameNode
	{
		public override bool IsValid(object args)
		{
			FtueMHModule ftue = GetMHModule<FtueMHModule>();
			return tm != null && !tm.IsTournamentStarted() && tm.GetPracticeGameModel() == null && ftue != null && ftue.ftue_v2_enabled.AsBool;
		}

		public override void Attach(MHScreen screen, object args)
		{
			tm.StartPracticeMatch();
			base.Attach(screen, args);
		}

		/// <summary>
		/// After practice, the flow that opened it goes on.
		/// </summary>
		protected override MHScreen GetAfterRoundScreen(ResultType result)
		{
			return null;
		}
	}
}
