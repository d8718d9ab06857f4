/*
 * Runs the location-selection screen. Awake makes this the shared instance and parents it under
 * the common root. It starts the ambient sound, muted when the account has music off, and binds
 * each MapItem to the location record at the same index. Start lowers the darkness overlay, then
 * may show a skippable video before StartGame. A tap on a known location stores it and raises the
 * darkness; once that ends, Close opens the location, runs any pending close action and destroys
 * the map. Update polls keys every frame and passes them to overridable handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour {

	public static Map        Instance;

	public AudioClip         soundEnvironment;
	public List <MapItem>    items;

	void Awake() {
		// A later Awake on another map overwrites this reference, so it points at the newest map.
		Instance = this;
		ObjBase.initROOT();
		// ROOT is used here right after initROOT, so that call has to come first.
		transform.SetParent(ObjBase.ROOT.transform);
		ObjBase.ROOT.GetComponent<Root>().CheckEventSystems();

		SoundManager.init();
		SoundManager.MANAGER.startSound(soundEnvironment);

		if(!ACCOUNT.GetMusicState()) {
			SoundManager.MANAGER.Mute();
		}

		if(PUBLIC.DARKNESS != null)
			iTween.Stop(PUBLIC.DARKNESS.gameObject);

		Game.RemoveCameras(gameObject);

		// Items and locations are paired by index: item 0 gets location 0, item 1 gets location 1,
		// and an item whose index gives no record is deactivated.
		for(int i = 0; i < items.Count; i++) {
			RecordLocation location = LOCATIONS.GetRecordLocation(i);
			if(location != null) {
				items[i].Set(location, OnItemTap);
			} else {
				items[i].gameObject.SetActive(false);
			}
		}

		InterfaceUI ui = GetComponentInChildren<InterfaceUI>();
		if(ui != null) {
			ui.SetMode(InterfaceUI.Mode.MAP);
		}
	}

	bool ready = false;

	void Start() {
		PUBLIC.downDarkness(Go);
	}

	void Go() {
		// The video only plays when it is required and the account has no payments. StartGame's
		// optional reward parameter lets one method serve both paths.
		if(BANNER.RequiredSkippableVideo() && !ACCOUNT.HasPayments) {
			BANNER.ShowSkippableVideo(StartGame);
		} else {
			StartGame();
		}
	}

	void StartGame(int reward = 0) {
		CollectionsManager.Check();
		ready = true;
	}

	public void OnItemTap(string location_id) {
		Debug.Log(location_id);

		// The record is looked up again by id. An unknown id leaves the darkness down and nothing
		// opens.
		RecordLocation location = LOCATIONS.GetRecordLocation(location_id);
		if(location != null) {
			openLocation = location;
			PUBLIC.riseDarkness(Close);
		}
	}

	private RecordLocation openLocation;
	private System.Action  onCloseAction;

	/// <summary>
	/// The action is stored rather than run, so the main menu opens from Close only after the
	/// darkness has risen.
	/// </summary>
	public void Reload() {
		onCloseAction = Root.OpenMainMenu;
		PUBLIC.riseDarkness(Close);
	}

	void Close() {
		// If a location was tapped and Reload was also called, both run, with the location opening
		// first. Destroy comes last, after both.
		if(openLocation != null) {
			Root.OpenLocation(openLocation.id);
		}
		if(onCloseAction != null) {
			onCloseAction();
		}
		Destroy(gameObject);
	}

	void Update() {
		CheckAndroidButtons();
	}

	protected virtual void onAndroidHome() {
		Debug.Log("onAndroidHome");
	}

	/// <summary>
	/// The exit menu opens only when no other menu is showing, so repeated presses never stack it.
	/// </summary>
	protected virtual void onAndroidEscape() {
		Debug.Log("onAndroidEscape");
		if(!MenuUI.HasOpenMenu()) {
			MenuUI.OpenMenu("MENU-EXIT");
		}
	}

	protected virtual void onAndroidMenu() {
		Debug.Log("onAndroidMenu");
	}

	protected virtual void onKeyboardLeft() {
		Debug.Log("onKeyboardLeft");
	}

	protected virtual void onKeyboardRight() {
		Debug.Log("onKeyboardRight");
	}

	protected virtual void onKeyboardUp() {
		Debug.Log("onKeyboardUp");
	}

	protected virtual void onKeyboardDown() {
		Debug.Log("onKeyboardDown");
	}

	protected virtual void onKeyboardEnter() {
		Debug.Log("onKeyboardEnter");
	}

	/// <summary>
	/// Each key is checked on its own, so several handlers can fire in one frame. Enter fires from
	/// either the keypad Enter key or Return.
	/// </summary>
	void CheckAndroidButtons() {
		if(Input.GetKeyDown(KeyCode.Escape))
			onAndroidEscape();

		if(Input.GetKeyDown(KeyCode.Home))
			onAndroidHome();

		if(Input.GetKeyDown(KeyCode.Menu))
			onAndroidMenu();

		if(Input.GetKeyDown(KeyCode.LeftArrow))
			onKeyboardLeft();

		if(Input.GetKeyDown(KeyCode.RightArrow))
			onKeyboardRight();

		if(Input.GetKeyDown(KeyCode.UpArrow))
			onKeyboardUp();

		if(Input.GetKeyDown(KeyCode.DownArrow))
			onKeyboardDown();

		if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
			onKeyboardEnter();
	}

}
