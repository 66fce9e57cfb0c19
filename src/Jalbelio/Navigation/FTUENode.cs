namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the first-time-user modal; the instance made with afterFtue serves the screen shown
	/// after the FTUE.
	/// </summary>
	public class FTUENode : Node
	{
		protected bool afterFtue;

		public FTUENode()
		{
		}

		public FTUENode(bool afterFtue)
		{
			this.afterFtue = afterFtue;
		}
	}
}
