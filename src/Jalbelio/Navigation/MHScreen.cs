namespace Jalbelio.Navigation
{
	/// <summary>
	/// A navigation key. A meta screen stands for its list in the flow table; a concrete screen is
	/// served by the node registered under its type name, on the layer of its screen type.
	/// </summary>
	public class MHScreen
	{
		public bool isMeta;
		public Manager.ScreenType screenType = Manager.ScreenType.Screen;
		public object args;

		public MHScreen(bool isMeta)
		{
			this.isMeta = isMeta;
		}

		public MHScreen(bool isMeta, Manager.ScreenType screenType)
		{
			this.isMeta = isMeta;
			this.screenType = screenType;
		}
	}
}
