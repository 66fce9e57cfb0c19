namespace Jalbelio.Navigation
{
	/// <summary>
	/// The node of a program's root screen: it has no modal and opens the app's start flow.
	/// </summary>
	public class ApplicationRootNode : Node
	{
		public ApplicationRootNode() : base()
		{
			hasModal = false;
		}

		public override void Attach(MHScreen screen, object args)
		{
			eventBus.Publish(new NavigationChannel.Open(new AlraVex.MHNavigationChannel.ApplicationStartMetaScreen()));
		}
	}
}
