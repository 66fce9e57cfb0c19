/*
 * Callers schedule or cancel a local notification by publishing one of two events. Each event
 * names its notification by NotificationsProvider's NotificationType, which the alias at the top
 * of the file shortens.
 */
using NotificationType = NotificationsProvider.NotificationType;

namespace Jalbelio.Events
{
	/// <summary>
	/// Asks for a local notification to be scheduled or cancelled.
	/// </summary>
	public class NotificationsChannel : GameEvent
	{
		public class ScheduleNotification : NotificationsChannel
		{
			public NotificationType notificationType;

			public ScheduleNotification(NotificationType notificationType)
			{
				this.notificationType = notificationType;
			}
		}

		public class CancelNotification : NotificationsChannel
		{
			public NotificationType notificationType;

			public CancelNotification(NotificationType notificationType)
			{
				this.notificationType = notificationType;
			}
		}
	}
}
