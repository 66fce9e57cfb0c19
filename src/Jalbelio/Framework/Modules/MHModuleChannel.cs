using Jalbelio.Events;

namespace Jalbelio.Framework.Modules
{
	public class MHModuleChannel : GameEvent
	{
		/// <summary>
		/// Asks for the module manager; the manager answers by setting ModuleManager.
		/// </summary>
		public class GetModuleManager
		{
			public IMHModuleManager ModuleManager { get; set; }
		}
	}
}
