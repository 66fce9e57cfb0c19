using Jalbelio.Interactables;

namespace Jalbelio.Events
{
	/// <summary>
	/// The volume button: shown, and switched on or off by the user.
	/// </summary>
	public class VolumeEventChannel : GameEvent
	{
		public class SoundButtonOpened : VolumeEventChannel
		{
		}

		public class SoundButtonPressed : VolumeEventChannel
		{
			public MHButtonEvent soundActionType;

			public SoundButtonPressed(MHButtonEvent soundActionType)
			{
				this.soundActionType = soundActionType;
			}
		}
	}
}
