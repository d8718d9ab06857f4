/*
 * Persistent root object that starts the game and routes navigation. Awake keeps it across scene
 * loads, attaches the resource manager, sets the language and initializes services, and marks the
 * game ready only when BALLANCE.Load calls back. String messages arrive at MessageManager, which
 * opens scenes, levels or URLs, or broadcasts the message to child objects. Static openers choose
 * scenes for menus, locations and levels. Levels open only on the full version or when the level
 * is free. Update unloads unused assets from time to time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Root : MonoBehaviour
{
	
	private float unloadTime = 0.0f;
	/// <summary>
	/// Set only by the BALLANCE.Load callback, so IsReady stays false while that data loads.
	/// </summary>
	private static bool ready;

	public static GameObject controlSpecial = null;
	public static GameObject controlHome = null;
	public static GameObject controlChest = null;
	public static GameObject controlIngame = null;
	public static ControlWeapon controlWeapon = null;

	private void Awake()
	{
		Debug.Log("------ ROOT.Awake");
		Debug.Log("match3 levels used: " + LOCATIONS.CalcMaxSpecialRequired());
		Debug.Log("match3 levels total: " + LEVELS.GetLevels().Length);

		// -1 is Unity's SleepTimeout.NeverSleep value, which keeps the screen on.
		Screen.sleepTimeout = -1;
		DontDestroyOnLoad(gameObject);
		PUBLIC.createDarkness();

		// Parented under this object so it survives scene loads along with it.
		GameObject rm = Instantiate(Resources.Load("ResourceManager")) as GameObject;
		rm.transform.SetParent(transform);

		if (ACCOUNT.GetVersion() == RecordAccount.Version.FULL)
			PUBLIC.switchToFull();

		if (PUBLIC.language == Language.UNKNOWN) PUBLIC.language = PUBLIC.getSystemLanguage();

		FLURRY.open();
		BANNER.Init();
		ToolManager.Init();
		LifeManager.Init();

		// The sound manager is initialized only when none exists yet.
		if (SoundManager.MANAGER == null)
			SoundManager.init();
			
		SoundManager.persons = SoundManager.CreateManager("PERSONS-SOUND");

		IAB.Init();
		RecordLocalization.LoadLocalizations();

		gameObject.AddComponent<CollectionsManager>();
		NotificationsManager.Create();

		BALLANCE.Load(() => {
			Go();
		});
	}

	private void Go()
	{
		ready = true;
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// Notifications are pushed both when the app is paused and when it quits.
			NotificationsManager.Push();
		}
	}

	private void OnApplicationQuit()
	{
		NotificationsManager.Push();
	}

	#region interface
	public static bool IsReady()
	{
		return ready;
	}

	public void MessageManager(string message)
	{
		string parameters = null;

		// следует ли открывать в браузере
		if (message.Contains("http://") || message.Contains("https://"))
		{
			// The URL opens in the browser, and the message then still passes through the switch
			// below.
			goToURL(message);
		}

		// необходим ли параметр в комманде
		if (message.Contains("MESSAGE_OPEN_GAME"))
		{
			// Expects "MESSAGE_OPEN_GAME:<level id>"; e.g. "MESSAGE_OPEN_GAME:l12" opens level
			// "l12", and a message with no ':' fails at strs[1].
			string[] strs = message.Split(new char[] { ':' });
			parameters = strs[1];
			message = "MESSAGE_OPEN_GAME";
		}

		switch (message)
		{
			default:
				{
					// Messages that are not recognized go to every child through SendMessageDown.
					SendMessageDown(message);
					break;
				}
			case "MESSAGE_OPEN_GAME":
				{
					OpenGame(parameters);
					break;
				}

			case "MESSAGE_RESTART_GAME":
				{
					OpenGame(Game.GetCurrLevel());
					break;
				}

			case "MESSAGE_MAIN_MENU":
				{
					OpenMainMenu();
					break;
				}

			case "MESSAGE_INDEX_MENU":
				{
					OpenMainMenu();
					break;
				}

			case "MESSAGE_OTHER_APPS":	// открыть страницу приложений Автора
				{
					OpenScene("other-apps");
					break;
				}

			case "MESSAGE_NEXT_GAME":
				{
					OpenNextLevel();
					break;
				}
		}
	}

	public void SendMessageDown(string message)
	{
		// BroadcastMessage calls CatchMessage on this object and all its descendants; "PLAY" and
		// null are never sent, and a missing receiver is not an error.
		if (null != message && message != "PLAY")
			BroadcastMessage("CatchMessage", message, SendMessageOptions.DontRequireReceiver);
	}
    #endregion

    #region openers
	public static void OpenMainMenu()
	{
		OpenScene("index");
	}

	public static void OpenLocation(string location_id)
	{
		RecordLocation loc = LOCATIONS.GetRecordLocation(location_id);
		// The location is recorded before its scene starts; the id must exist, because loc is
		// dereferenced below.
		Location.SetCurrLocation(loc);

		OpenScene(loc.scene_name);
	}

	public static void OpenScene(string sceneName)
	{
		PUBLIC.StartScene(sceneName);
	}

	public static void OpenGame(RecordLevel level)
	{
		// A null level, or a paid level on an account that is not full, falls back to the main
		// menu.
		if (null != level && (ACCOUNT.IsFull() || LEVELS.IsFreeLevel(level.id)))
		{
			Game.SetCurrLevel(level);
			OpenScene(level.visual);
		}
		else
		{
			OpenMainMenu();
		}
	}

	public static void OpenGame(string level_id)
	{
		OpenGame(LEVELS.GetLevel(level_id));
	}

	public static void OpenGame(int sceneIndex)
	{
		OpenGame(LEVELS.GetLevel(sceneIndex));
	}

	public static void OpenCurrentLocation()
	{
		RecordLocation loc = Location.GetCurrLocation();

		if (loc == null)
		{
			// With no current location, the first one becomes current.
			loc = LOCATIONS.GetRecordLocation(0);
			Location.SetCurrLocation(loc);
		}

		OpenScene(loc.scene_name);
	}

	public static void OpenNextLevel()
	{
		// Needs a current location; it picks that location's first level without stars through
		// GetCurrentMatch3Level.
		string nextLevelId = Location.GetCurrLocation().GetCurrentMatch3Level();
		RecordLevel next = LEVELS.GetLevel(nextLevelId);
		Debug.Log("next level=" + nextLevelId);
		OpenGame(next);
	}

	#endregion // openers

	private void goToURL(string url)
	{
		Application.OpenURL(url);
	}

	private void Update()
	{
		refreshMemory();
	}

	private void refreshMemory()
	{
		float dt = Time.time - unloadTime;
		// Runs every frame but unloads at most once per 5 seconds; the first unload comes once
		// Time.time passes 5.
		if (dt > 5.0f)
		{
			Resources.UnloadUnusedAssets();
			unloadTime = Time.time;
		}
	}

	public void CheckEventSystems()
	{
		// Without includeInactive, only active EventSystems are found.
		EventSystem[] es = GetComponentsInChildren<EventSystem>();
		InterfaceUI ui = GetComponentInChildren<InterfaceUI>();
		EventSystem ies = ui != null ? ui.GetComponentInChildren<EventSystem>() : null;

		if (null != es && es.Length > 0)
		{
			// The kept EventSystem is chosen once, preferring the one under InterfaceUI, and moved
			// under this persistent root; every other one found is destroyed.
			if (null == eventSystem)
			{
				if (null != ies) eventSystem = ies;
				else eventSystem = es[0];
				eventSystem.transform.SetParent(transform);
			}

			foreach (EventSystem e in es)
			{
				if (e != eventSystem)
				{
					Destroy(e.gameObject);
				}
			}
		}
	}

	private EventSystem eventSystem;

	private static Dictionary<string, int> cb;
}
