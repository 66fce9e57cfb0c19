using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Converting diamonds in the middle of a round: valid only while a round is being played.
	/// </summary>
	public class ConvertDuringRoundNode : Node
	{
		protected Game game;

		public ConvertDuringRoundNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<Game>>(this, ev => game = ev.instance);
		}

		public override bool IsValid(object args)
		{
			GameTournament round = game == null ? null : game.GetComponent<GameTournament>();
			return round != null && round.gameIsRunning;
		}
	}
}
