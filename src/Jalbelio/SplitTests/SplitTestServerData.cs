using System.Collections.Generic;
using Jalbelio.Framework.Modules;

namespace Jalbelio.SplitTests
{
	/// <summary>
	/// The values of the user's split-test groups, by key, as the split-test server sends them.
	/// </summary>
	public class SplitTestServerData
	{
		private readonly Dictionary<string, string> values;

		public SplitTestServerData(Dictionary<string, string> values)
		{
			this.values = values;
		}

		/// <summary>
		/// The value for the key, or defaultValue when the server sent none, read in the type the
		/// caller needs.
		/// </summary>
		public MHModuleProperty GetValueFor(string key, string defaultValue)
		{
			string value;
			return new MHModuleProperty(key, values.TryGetValue(key, out value) ? value : defaultValue);
		}
	}
}
