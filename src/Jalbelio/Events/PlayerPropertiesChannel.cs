namespace Jalbelio.Events
{
	/// <summary>
	/// Changes to the user's stored player properties.
	/// </summary>
	public class PlayerPropertiesChannel : GameEvent
	{
		public class AiLevelPropertyUpdate : PlayerPropertiesChannel
		{
			public int level;

			public AiLevelPropertyUpdate(int level)
			{
				this.level = level;
			}
		}
	}
}
