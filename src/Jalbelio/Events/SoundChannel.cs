namespace Jalbelio.Events
{
	/// <summary>
	/// Sounds the game asks for.
	/// </summary>
	public class SoundChannel : GameEvent
	{
		public class ButtonClickSoundEvent : SoundChannel
		{
		}
	}
}
