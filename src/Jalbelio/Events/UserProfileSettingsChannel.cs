namespace Jalbelio.Events
{
	/// <summary>
	/// Changes the user makes to the profile settings.
	/// </summary>
	public class UserProfileSettingsChannel : GameEvent
	{
		/// <summary>
		/// The auto-win setting is turned to value.
		/// </summary>
		public class AutoWin : UserProfileSettingsChannel
		{
			public bool value;

			public AutoWin(bool value)
			{
				this.value = value;
			}
		}
	}
}
