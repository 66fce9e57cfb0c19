namespace Jalbelio.Notifications
{
	/// <summary>
	/// The local notifications the game schedules. CooldownCleared: the loss cooldown is over.
	/// </summary>
	public enum NotificationType
	{
		CooldownCleared
	}
}
