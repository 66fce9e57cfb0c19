using System.Collections.Generic;
using Jalbelio.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// The debug menu, in debug builds: a button for each function offered by
	/// DebugChannel.AddDebugFunction, made from the modal's "Panel/List/Item" and labelled with its
	/// name; a tap runs the function.
	/// </summary>
	public class DebugModalNode : Node
	{
		protected List<DebugChannel.AddDebugFunction> functions = new List<DebugChannel.AddDebugFunction>();

		public DebugModalNode()
		{
			EventBus.Instance.AddListener<DebugChannel.AddDebugFunction>(this, (ev) => functions.Add(ev));
		}

		public override bool IsValid(object args)
		{
			return Debug.isDebugBuild;
		}

		protected override void CustomModalSetup(GameObject go)
		{
			Transform item = go.transform.Find("Panel/List/Item");
			foreach (DebugChannel.AddDebugFunction function in functions)
			{
				GameObject button = Object.Instantiate(item.gameObject, item.parent);
				button.name = function.name;
				button.SetActive(true);
				button.GetComponentInChildren<Text>().text = function.name;
				System.Action run = function.function;
				button.GetComponent<Button>().onClick.AddListener(() => run());
			}
		}
	}
}
