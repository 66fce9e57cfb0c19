using System.Collections.Generic;
using System.Text.Json;
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.SplitTests
{
	/// <summary>
	/// Scene component of the program's root: it provides itself at once, and when the split-test
	/// values come (serverData, the program's settings standing for the server's answer, on the
	/// first frame) it keeps them and publishes SplitTestDataUpdate.
	/// </summary>
	public class SplitTestsManager : MHBehaviour
	{
		public TextAsset serverData;

		private SplitTestServerData currentData;

		void Awake()
		{
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<SplitTestsManager>(this));
		}

		new void Start()
		{
			base.Start();
			if (serverData != null)
			{
				currentData = new SplitTestServerData(JsonSerializer.Deserialize<Dictionary<string, string>>(serverData.text));
				EventBus.Instance.Publish(new SplitTestChannel.SplitTestDataUpdate(currentData));
			}
		}

		public bool HasData()
		{
			return currentData != null;
		}

		public SplitTestServerData GetCurrentData()
		{
			return currentData;
		}
	}
}
