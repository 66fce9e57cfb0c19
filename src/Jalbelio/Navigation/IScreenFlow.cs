using System.Collections.Generic;
using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// A program's navigation: the nodes it registers and its flow table, which maps a screen's type
	/// name to the screens it stands for, in order.
	/// </summary>
	public interface IScreenFlow
	{
		void Setup(Manager nav, IEventBus bus);

		Dictionary<string, MHScreen[]> GetScreens();
	}
}
