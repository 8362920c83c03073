using Services;

namespace Acme.LocalNotification
{
	/// <summary>
	/// Schedules and cancels the device notification that calls the player back to the level.
	/// </summary>
	public class LocalNotificationsManager
	{
		private const int LevelNotificationId = 1;

		public void Level1_SendNotification(long delaySeconds)
		{
			LocalNotifications.Schedule(LevelNotificationId, delaySeconds, "A new room is waiting for you!");
		}

		public void CancelLevelNotif()
		{
			LocalNotifications.Cancel(LevelNotificationId);
		}
	}
}
