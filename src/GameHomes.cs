/*
 * Runs a homes screen: when play starts it scrolls the slider to a home, and the map button, or
 * Escape with no menu open, closes to the index scene.
 */
using UnityEngine;

public class GameHomes : Game {

	public GameObject objectSlider;

	private GameObject buttonMap;

	protected override void Init(){
		buttonMap = findWithNameDeep("button-map");

		Menu.attachTapAction(buttonMap, onMap);

		homes = GetComponentsInChildren<ObjectHome>();

		slider = objectSlider.GetComponent<GameIndexSlider>();
	}

	private GameIndexSlider slider;

	public override void Go(){
		base.Go();
	}

	protected override void StartGame(){
		base.StartGame();

		AutoFocus();
	}

	ObjectHome[] homes;
	/// <summary>
	/// The last home that can be opened wins, then the last one whose person is ready; with
	/// neither, the slider stays where it is.
	/// </summary>
	void AutoFocus(){
		ObjectHome person_ready = null;
		ObjectHome can_open = null;

		foreach(ObjectHome home in homes){
			if(home.PersonReady()){
				person_ready = home;
			}
			if(home.CanBeOpen()){
				can_open = home;
			}
		}

		ObjectHome focus_home = can_open != null ? can_open : person_ready;

		if(focus_home != null){
			slider.FocusOn(focus_home.transform.position, 0.5f);
		}
	}

	void onMap(){
		// The map collider is disabled so a second tap cannot start another close.
		buttonMap.GetComponent<Collider>().enabled = false;
		Close(OpenMap);
	}

	void OpenMap(){
		Root.OpenScene("index");
	}

	protected override void onAndroidEscape (){
		if(Menu.GetCurrMenu() == null){
			onMap();
		}
	}
}
