using Jalbelio.Framework.Modules;

namespace Jalbelio.Framework.FTUE
{
	/// <summary>
	/// First-time user experience settings. With ftue_v2_enabled the first practice game deals the
	/// fixed shuffle first_game_fixed_shuffle_id. At start it provides the tutorial storage; with the
	/// module off, every tutorial counts as finished.
	/// </summary>
	[System.Serializable]
	public class FtueMHModule : MHModule
	{
		public MHModuleProperty ftue_v2_enabled = new MHModuleProperty("ftue_v2_enabled", "false");
		public MHModuleProperty first_game_fixed_shuffle_id = new MHModuleProperty("first_game_fixed_shuffle_id", "1");

		public override void AtStartApp()
		{
			Jalbelio.Events.EventBus.Instance.Publish(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<IFtueStorage>(new Jalbelio.FTUE.FtueStorageDefaultMobile()));
		}
	}
}
