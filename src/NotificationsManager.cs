/*
 * Builds the local notifications to schedule, a life refill reminder, reminders 1, 3 and 7 days
 * out, and one per running collection an hour before it ends, sorts them by delay and hands them
 * to the UTNotifications Manager. The static Push is the entry point: it creates the component on
 * ObjBase.ROOT when needed, and its Awake initializes the plugin once and cancels earlier
 * notifications. The instance Push then cancels everything, resets the badge and schedules the new
 * records. Life and daily delays are moved out of night hours by CorrectTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UTNotifications;

public class NotificationsManager : MonoBehaviour
{

	/// <summary>
	/// Set only by Create; Awake does not assign it.
	/// </summary>
	static NotificationsManager Instance = null;

	bool isReady;
	
	void Awake() {
		Init();
	}
	
	/// <summary>
	/// Initializes the plugin and clears pending notifications only on the first call; later calls
	/// change nothing.
	/// </summary>
	public void Init() {
		if(!isReady) {
			Manager.Instance.Initialize(true, 0, false);
			Clear();
		}
		isReady = true;
	}

	/// <summary>
	/// Clears first, so the new list replaces what was scheduled; records with seconds 0 or below
	/// are skipped and do not advance the running number passed to Schedule.
	/// </summary>
	public void Push(List<RecordNotification> list)
	{
		Clear();
		int number = 1;
		if(list != null && list.Count > 0) {
			foreach(RecordNotification record in list) {
				if(record != null && record.seconds > 0) {
					Schedule(record, number);
					number ++;
				}
			}
		}
	}

	void Clear()
	{
		Manager.Instance.CancelAllNotifications();
		Manager.Instance.SetBadge(0);
	}

	void Schedule(RecordNotification notification, int number) {
		Manager.Instance.ScheduleNotification(notification.seconds, notification.title, notification.message, notification.id, null, null, number);

	}

	/// <summary>
	/// Turns a delay into seconds from now, moving a local-time target out of the night: hour 23
	/// becomes 08:00 next day, hours before 8 become 08:00 the same day, hour 22 stays. Example: at
	/// 21:00 a 3 hour delay lands at 00:00, moves to 08:00, and returns 39600. Rounded up.
	/// </summary>
	static int CorrectTime(float secs) {
		System.DateTime now = System.DateTime.Now;
		System.DateTime time = now.AddSeconds(secs);
		if(time.Hour > 22) {
			System.DateTime next = new System.DateTime(time.Year, time.Month, time.Day, 23, 00, 00);
			next = next.AddHours(9);
			time = next;
		}else if(time.Hour < 8) {
			System.DateTime next = new System.DateTime(time.Year, time.Month, time.Day, 8, 0, 0);
			time = next;
		}
		System.TimeSpan span = time - System.DateTime.Now;
		return Mathf.CeilToInt((float)span.TotalSeconds);
	}

	static RecordNotification CreateLifeNotification(int priority) {

		// Under 5 seconds of total life time, no reminder is made.
		int secs = Mathf.RoundToInt (LifeManager.GetTotalLifeSeconds());
		if(secs<5) return null;

		secs = CorrectTime(secs);

		RecordNotification record = new RecordNotification();
		record.id = 100;
		record.seconds = secs;
		record.title = RecordLocalization.getStringLoc ("notify-life-title").getString ();
		record.message = RecordLocalization.getStringLoc ("notify-life-info").getString ();
		record.color = Color.white;
		return record;
	}

	/// <summary>
	/// Three fixed reminders with ids 201 to 203, each night-corrected.
	/// </summary>
	static List<RecordNotification> CreateDailyNotifications(int priority) {
		List<RecordNotification> result = new List<RecordNotification> ();
		RecordNotification record01 = new RecordNotification ();
		record01.id = 201;
		record01.seconds = CorrectTime(60*60*24);
		
		record01.title = RecordLocalization.getStringLoc ("notify-day1-title").getString();
		record01.message = RecordLocalization.getStringLoc ("notify-day1-info").getString();
		record01.color = Color.white;
		record01.priority = priority;
		result.Add (record01);

		RecordNotification record02 = new RecordNotification();
		record02.id = 202;
		record02.seconds = CorrectTime(60*60*24*3);

		record02.title = RecordLocalization.getStringLoc ("notify-day3-title").getString();
		record02.message = RecordLocalization.getStringLoc ("notify-day3-info").getString();
		record02.color = Color.white;
		record02.priority = priority;
		result.Add (record02);
		RecordNotification record03 = new RecordNotification();
		record03.id = 203;
		record03.seconds = CorrectTime(60*60*24*7);

		record03.title = RecordLocalization.getStringLoc ("notify-day7-title").getString();
		record03.message = RecordLocalization.getStringLoc ("notify-day7-info").getString();
		record03.color = Color.white;
		record03.priority = priority;
		result.Add (record03);
		return result;
	}

	/// <summary>
	/// For each collection with a duration whose state is neither complete nor lost, aims one hour
	/// before its end: start_date read as UTC file time, plus duration, minus 3600 seconds.
	/// Reminders within an hour of each other collapse to the earliest. Example: one due in 9000 s
	/// is kept and removes a listed one at 10000 s, while one at 12000 s is dropped. Ids count up
	/// from 300 over kept reminders only.
	/// </summary>
	static List<RecordNotification> CreateCollectionsNotifications(int priority) {
		List<RecordNotification> result = new List<RecordNotification>();
		string titleStr = RecordLocalization.getStringLoc ("notify-collection-title").getString();
		int id = 0;
		foreach(RecordCollection record in COLLECTIONS.GetList()) {
			if(record != null && record.duration > 0) {
				RecordCollectionState state = ACCOUNT.GetCollectionState(record.id);
				if(state != null && !state.complete && !state.lost) {
					long st = state.start_date;
					float secs = record.duration - 60f * 60f;
					if(secs > 0) {
						System.DateTime endDate =  System.DateTime.FromFileTimeUtc(st);
						endDate = endDate.AddSeconds(secs);
						// Rounded down; a deadline under 5 seconds away or already past is not
						// scheduled.
						int seconds = Mathf.FloorToInt((float)(endDate - System.DateTime.UtcNow).TotalSeconds);
						bool allowed = true;
						if(result.Count > 0) {
							for(int n = 0; n < result.Count; n++) {
								RecordNotification other = result[n];
								// This one is dropped when a nearby entry is not later.
								if(Mathf.Abs(seconds - other.seconds) < 60 * 60 && seconds >= other.seconds) {
									allowed = false;
									break;
								}
							}
						}
						if(seconds >= 5 && allowed) {
							// Once this one is kept, the later nearby entries are removed.
							for(int n = 0; n < result.Count; n++) {
								if(Mathf.Abs(seconds - result[n].seconds) < 60 * 60) {
									result.RemoveAt(n);
									n--;
								}
							}
							string titleName = RecordLocalization.getStringLoc(record.title_key).getString();
							string messageStr = RecordLocalization.getStringLoc ("notify-collection-info").getString();
							// The localized message uses # as the placeholder for the collection
							// title.
							messageStr = messageStr.Replace("#", titleName);
							RecordNotification rec = new RecordNotification();
							rec.id = 300 + id;
							rec.seconds = seconds;
							rec.title = titleStr;
							rec.message = messageStr;
							rec.priority = priority;
							rec.color = Color.red;
							result.Add(rec);
							id++;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Priorities are life 2, daily 1, collections 3. The exchange sort orders by seconds
	/// ascending; pairs with a null entry are not compared.
	/// </summary>
	public static List<RecordNotification> GetNotifications() {
		List<RecordNotification> result = new List<RecordNotification> ();

		RecordNotification lifeNotification = CreateLifeNotification(2);
		if(lifeNotification != null) result.Add (lifeNotification);

		result.AddRange (CreateDailyNotifications (1));
		result.AddRange(CreateCollectionsNotifications(3));
		for(int i=0; i<result.Count-1; i++) {
			for(int j=i+1; j<result.Count; j++) {
				if(result[i] != null && result[j] != null && result[i].seconds > result[j].seconds) {
					RecordNotification tmp = result[i];
					result[i] = result[j];
					result[j] = tmp;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds the component to ObjBase.ROOT once; its Awake then runs Init.
	/// </summary>
	public static void Create()
	{
		if (Instance == null)
		{
			Instance = ObjBase.ROOT.AddComponent<NotificationsManager>();
		}
	}
	
	/// <summary>
	/// An empty list schedules nothing and leaves earlier notifications in place, because clearing
	/// happens inside the instance Push.
	/// </summary>
	public static void Push()
	{
		if (Instance == null)
		{
			Create();
		}
		List<RecordNotification> list = GetNotifications();
		if (list!=null && list.Count>0) {
			for (int q=0; q<list.Count; q++)
				Debug.Log ("+++++++++ "+list[q].ToString());
			Instance.Push(list);
		}
	}
}
