using Jalbelio.Events;
using Jalbelio.FTUE;
using Jalbelio.Framework.FTUE;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the first-time-user modal; the instance made with afterFtue serves the screen shown
	/// after the FTUE. Both show while the main tutorial is not finished, and closing the modal
	/// moves the tutorial on a step.
	/// </summary>
	public class FTUENode : Node
	{
		protected bool afterFtue;

		protected IFtueStorage ftueStorage;

		public FTUENode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<IFtueStorage>>(this, (ev) => ftueStorage = ev.instance);
		}

		public FTUENode(bool afterFtue) : this()
		{
			this.afterFtue = afterFtue;
		}

		public override bool IsValid(object args)
		{
			return ftueStorage != null && !ftueStorage.HasFinished("main");
		}

		public override void Deattach(MHScreen screen, object args)
		{
			FtueStorageDefaultMobile storage = ftueStorage as FtueStorageDefaultMobile;
			if (storage != null)
			{
				storage.SetStepFor("main", storage.GetStepFor("main") + 1);
			}
		}
	}
}
