using System;

namespace Jalbelio.Events
{
	/// <summary>
	/// Debug tools: AddDebugFunction offers a named function to the debug menu.
	/// </summary>
	public class DebugChannel : GameEvent
	{
		public class AddDebugFunction
		{
			public string name;
			public Action function;
		}
	}
}
