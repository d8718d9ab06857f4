// Stand-in for the UTNotifications local notifications plugin: keeps the list of scheduled notifications and the badge.
using System.Collections.Generic;

namespace UTNotifications
{
	public class ScheduledNotification
	{
		public int triggerInSeconds;
		public string title;
		public string text;
		public int id;
		public IDictionary<string, string> userData;
		public string notificationProfile;
		public int badgeNumber;
	}

	public class Manager
	{
		static readonly Manager instance = new Manager();
		public static Manager Instance { get { return instance; } }

		public readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
		public int badge;

		public void Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId) { }

		/// <summary>
		/// Unlike the plugin, nothing reaches the device's notifications; the entry is only stored,
		/// replacing any stored entry with the same id.
		/// </summary>
		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile, int badgeNumber)
		{
			scheduled.RemoveAll(delegate(ScheduledNotification n) { return n.id == id; });
			ScheduledNotification s = new ScheduledNotification();
			s.triggerInSeconds = triggerInSeconds;
			s.title = title;
			s.text = text;
			s.id = id;
			s.userData = userData;
			s.notificationProfile = notificationProfile;
			s.badgeNumber = badgeNumber;
			scheduled.Add(s);
		}

		public void CancelAllNotifications() { scheduled.Clear(); }

		public void SetBadge(int badgeNumber) { badge = badgeNumber; }
	}
}
