/*
 * Starting the versus program builds only the modules it lists, with their configured values, and
 * starts them. The coin manager is published as a sticky provider event, so a listener added
 * afterwards receives it at once.
 */
using Jalbelio.Base;
using Jalbelio.Coins;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Xunit;

namespace Game.Tests.Framework
{
	public class ModuleTests
	{
		[Fact]
		public void TheBuildMakesOnlyItsListedModulesWithTheirValuesAndStartsThem()
		{
			new Play("versus");
			Assert.Equal(10, MHModel.GetMHModule<CoinsMHModule>().play_quantity.AsInt);
			Assert.Equal("coins", MHModel.GetMHModule<IAPMHModule>().currencies.AsString);
			Assert.True(MHModel.GetMHModule<VersusTournamentMHModule>().enabled.AsBool);
			Assert.Null(MHModel.GetMHModule<DiamondsMHModule>());

			CoinManager coins = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<CoinManager>>(this, e => coins = e.instance);
			Assert.NotNull(coins);
		}
	}
}
