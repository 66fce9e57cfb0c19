using Jalbelio.Framework.Modules;

/// <summary>
/// Local notifications: whether NotificationsManager schedules reminders, and how many minutes after
/// a lost tournament's cooldown starts, after the first tutorial step and after a game starts (the
/// daily free magic) each reminder comes.
/// </summary>
[System.Serializable]
public class LocalNotificationsMHModule : MHModule
{
	public MHModuleProperty after_cooldown_minutes = new MHModuleProperty("after_cooldown_minutes", "10");
	public MHModuleProperty after_ftue_minutes = new MHModuleProperty("after_ftue_minutes", "1440");
	public MHModuleProperty after_free_magic_minutes = new MHModuleProperty("after_free_magic_minutes", "1440");
}
