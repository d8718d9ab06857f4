/*
 * Wraps Prime31's Flurry Analytics plugin with game-level events built as string dictionaries.
 * Immediate events go straight to logEvent. Buffered events are queued in a static list and
 * released one every five seconds by a FLURRY component added to ROOT on first use, or all at once
 * by close. Single-value events are wrapped as a dictionary under the key value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FLURRY : MonoBehaviour {

	static ArrayList bufferEventList = null;
	public static void open() {
		Prime31.FlurryAnalytics.startSession("YOUR_FLURRY_API_KEY", true);
	}
	
	public static void levelFailed(string scene_id) {
		sendEvent("Fail", scene_id);
	}
	
	private static string intToStr(int i) {
		// Pads to two digits and brackets negatives: 7 becomes 07, 12 stays 12, and -3 becomes
		// (-3).
		if (i < 0) return "(" + i.ToString() + ")";
		if (i < 10) return "0" + i.ToString();
		return i.ToString();
	}
	
	public static void levelComplete(string scene_id, int stars, int steps, float time, int extraStepsBuy) {
		int index = LEVELS.GetLevelIndex(scene_id);
		// Sent only while the account has fewer than one star for the scene, and carries the level
		// index and both currency balances.
		if (ACCOUNT.GetStars(scene_id) < 1) {
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("id", scene_id);
			param.Add("index", index.ToString());
			param.Add("ingame", ACCOUNT.GetMoney().ingame.ToString());
			param.Add("special", ACCOUNT.GetMoney().special.ToString());
			sendEvent("First-pass", param);
		}
		// Rounds the time to the nearest multiple of 5: 37.4 / 5 = 7.48, which rounds to 7, giving
		// 35.
		int timeInt = Mathf.RoundToInt(time / 5) * 5;
		Dictionary<string, string> level_param = new Dictionary<string, string>();
		level_param.Add("scene", scene_id);
		level_param.Add("index", index.ToString());
		sendEvent("Scene Complete", level_param);
	}

	private static void levelEvent(string level_id, string eventName) {
		int index = LEVELS.GetLevelIndex(level_id);
		// Levels that LEVELS does not know return a negative index and are reported with the raw
		// id as a single value instead.
		if (index >= 0) {
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("id", level_id);
			param.Add("index", index.ToString());
			sendEvent(eventName, param);
		} else {
			sendEvent(eventName, level_id);
		}
	}
	
	public static void levelStart(string level_id) {
		levelEvent(level_id, "Scene Start");
	}
	public static void levelStart(RecordLevel recordLevel) {
		if (recordLevel != null) {
			levelStart(recordLevel.id);
		}
	}
	
	public static void levelAbort(string level_id) {
		levelEvent(level_id, "Scene Abort");
	}
	public static void levelAbort(RecordLevel recordLevel) {
		if (recordLevel != null) {
			levelAbort(recordLevel.id);
		}
	}
	
	public static void sendEvent(string eventName, Dictionary<string, string> dict) {
		Prime31.FlurryAnalytics.logEvent (eventName, dict);
	}
	public static void sendEvent(string eventName, string eventValue) {
		var dict = new Dictionary<string, string> ();
		dict.Add ("value", eventValue);
		sendEvent(eventName, dict);
	}
	
	
	struct BufferEvent {
		public string eventName;
		public Dictionary<string, string> eventValue;
	}
	static FLURRY bufferListener;
	public static void bufferEvent(string eventName, Dictionary<string, string> dict) {
		if (bufferListener == null) {
			ObjBase.initROOT();
			// The component is added only once, so that its Update can drain the queue over time.
			bufferListener = ObjBase.ROOT.gameObject.AddComponent<FLURRY>();
		}
		if (bufferEventList == null) bufferEventList = new ArrayList();
		var be = new BufferEvent ();
		be.eventName = eventName;
		be.eventValue = dict;
		bufferEventList.Add (be);
	}
	
	public static void bufferEvent (string eventName, string eventValue)
	{
		var dict = new Dictionary<string, string>();
		dict.Add ("value", eventValue);
		bufferEvent (eventName, dict);
	}
	
	
	private static void sendBufferEvents() {
		if (bufferEventList != null) {
			for (int i = 0; i < bufferEventList.Count; i ++) {
				BufferEvent be = (BufferEvent) bufferEventList[i];
				sendEvent(be.eventName, be.eventValue);
			}
			bufferEventList.Clear();
		}
		// Nulling the list lets the next bufferEvent start a fresh one.
		bufferEventList = null;
	}
	
	public static void close() {
		sendBufferEvents();
	}
	
	
	private float lastSendTime = -1f;
	void Update() {
		// Sends are paced: the timer starts with the first pending event, and each event goes out
		// just over 5 seconds after the previous one. For example, three events queued together
		// are sent at about 5, 10 and 15 seconds.
		if (bufferEventList != null && bufferEventList.Count > 0) {
			if (lastSendTime < 0) lastSendTime = Time.time;
			
			if (Time.time - lastSendTime > 5f) {
				if (bufferEventList[0] != null) {
					BufferEvent be = (BufferEvent) bufferEventList[0];
					sendEvent(be.eventName, be.eventValue);
				}
				bufferEventList.RemoveAt(0);
				if (bufferEventList.Count < 1) {
					// Clearing both the list and the timer lets a later burst start its own
					// 5-second wait.
					bufferEventList = null;
					lastSendTime = -1f;
				} else
					lastSendTime = Time.time;
			}
		}
	}
}
