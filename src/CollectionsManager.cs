/*
 * Tracks collections against account state. CheckThis walks every available collection, starts
 * account state for new ones, records newly lost or completed ones, and queues them in the static
 * failed, complete and started lists. It then saves the account and schedules the next check at
 * the soonest running deadline, which Update fires, and raises OnCheck for listeners. ShowNew pops
 * one queued entry per call, failed first, then complete, then started, and opens its menu. The
 * stored onComplete runs once through ShowNewComplete. Check works only after an instance has run
 * Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CollectionsManager:MonoBehaviour
{
    /// <summary>
    /// Handed to CollectionsTimer as the display's alarm threshold in seconds.
    /// </summary>
    public const int ALARM_SECONDS = 3600;

    private static CollectionsManager Instance = null;
    /// <summary>
    /// Absolute time on the realtimeSinceStartup clock, or -1 when no check is scheduled.
    /// </summary>
    private static float nextTimeOut = -1;
    private static List<RecordCollection> complete = new List<RecordCollection>();
    private static List<RecordCollection> started = new List<RecordCollection>();
    private static List<RecordCollection> failed = new List<RecordCollection>();
    private static Action onShowNewComplete = null;

    public static event Action OnCheck;

    void Awake()
    {
        Instance = this;
    }

    RecordCollectionState CreateState(RecordCollection collection)
    {
        RecordCollectionState r = new RecordCollectionState();
        r.collection_id = collection.id;
        r.complete = collection.IsComplete();
        r.lost = collection.IsLost();
        return r;
    }

    void CheckThis()
    {
        List<RecordCollection> list = COLLECTIONS.GetList();
        // This local shadows the static field and starts at MaxValue so the loop keeps the soonest
        // remaining time.
        float nextTimeOut = float.MaxValue;
        foreach (RecordCollection collection in list)
        {

            if (collection.IsAvailable())
            {
                bool exists = true;
                RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);
                if (state == null)
                {
                    exists = false;
                    if (collection.IsAvailable())
                    {
                        state = ACCOUNT.StartCollection(collection);
                    }
                }

                if (exists)
                {
                    // The state.lost check records a loss once; Contains keeps repeated checks
                    // from queueing it twice.
                    if (!state.complete && !state.lost && collection.IsLost())
                    {
                        if (!failed.Contains(collection))
                            failed.Add(collection);
                        state.lost = true;
                        ACCOUNT.SetCollection(state);
                    }
                    // A finished collection is queued while its reward is not received; the
                    // Contains check stops duplicates across repeated checks.
                    if (collection.IsComplete() && !state.received)
                    {
                        if (!complete.Contains(collection))
                            complete.Add(collection);
                        state.complete = true;
                        ACCOUNT.SetCollection(state);
                    }
                }
                else
                {
                    // A new collection is queued for the start menu only when it has a duration,
                    // level or location requirement.
                    bool needAlarm = (collection.duration > 0) || (collection.RequiredLevel > 0) || (collection.required_location_id != null);
                    if (needAlarm && !started.Contains(collection))
                        started.Add(collection);

                    ACCOUNT.StartCollection(collection);
                }


                if (collection.duration > 0 && collection.IsAvailable() && !collection.IsComplete() && !collection.IsLost())
                {
                    // start_date is a Windows file time in UTC, so a collection started 100 s ago
                    // with duration 3600 has 3500 s left.
                    System.DateTime startTime = System.DateTime.FromFileTimeUtc(ACCOUNT.GetCollectionState(collection.id).start_date);
                    System.DateTime endTime = startTime.AddSeconds(collection.duration);
                    float sec = (float) (endTime - System.DateTime.UtcNow).TotalSeconds;
                    nextTimeOut = Mathf.Min(nextTimeOut, sec);
                }
            }
        }
        ACCOUNT.Save();
        // Only a deadline still ahead is scheduled; for example realtime 50 plus 3500 gives 3550.
        if (nextTimeOut < float.MaxValue && nextTimeOut>0)
        {
            CollectionsManager.nextTimeOut = Time.realtimeSinceStartup + nextTimeOut;
        }
        else
            CollectionsManager.nextTimeOut = -1;

        if (OnCheck != null)
            OnCheck();
    }

    public static void RemoveFromList(RecordCollection collection)
    {
        // Only the complete and failed queues are cleared; an entry in started stays.
        if (complete != null && complete.Contains(collection))
            complete.Remove(collection);
        if (failed != null && failed.Contains(collection))
            failed.Remove(collection);
    }
		
    void Update()
    {
        // Runs CheckThis once the scheduled moment has passed, and CheckThis then sets the next
        // moment or -1.
        if (CollectionsManager.nextTimeOut > 0 && Time.realtimeSinceStartup >= nextTimeOut)
        {
            CheckThis();
        }
    }

    public static float NextTimeOut()
    {
        return nextTimeOut;
    }

    public static void Check()
    {
        // Without a live instance the check is skipped silently.
        if (Instance != null)
            Instance.CheckThis();
    }

    public static void CheckAndShow(Action onComplete)
    {
        Check();
        ShowNew(onComplete);
    }

    public static void ShowNew(Action onComplete)
    {
        onShowNewComplete = onComplete;
        // Each call shows at most one menu; later entries wait for a later ShowNew, and empty
        // queues call back at once.
        if (failed != null && failed.Count > 0)
        {
            RecordCollection collection = failed[0];
            failed.RemoveAt(0);
            MenuCollection menu = MenuUI.GetMenu("MENU-COLLECTION-FAILED", null).GetComponent<MenuCollection>();
            menu.Show(collection, ShowNewComplete);
        }
        else if (complete != null && complete.Count > 0)
        {
            RecordCollection collection = complete[0];
            complete.RemoveAt(0);
            MenuCollection menu = MenuUI.GetMenu("MENU-COLLECTION-COMPLETE", null).GetComponent<MenuCollection>();
            menu.Show(collection, ShowNewComplete);
        }
        else if (started != null && started.Count > 0)
        {
            RecordCollection collection = started[0];
            started.RemoveAt(0);
            MenuCollection menu = MenuUI.GetMenu("MENU-COLLECTION-START", null).GetComponent<MenuCollection>();
            menu.Show(collection, ShowNewComplete);
        }
        else
            ShowNewComplete();
    }

    private static void ShowNewComplete()
    {
        Action callback = onShowNewComplete;
        // Cleared before the call so a callback fires at most once and one stored by the call stays.
        onShowNewComplete = null;
        if (callback != null)
            callback();
    }
}
