/*
 * Builds the level map from the container's child cells, giving child i level i. A cell is linked
 * to child i+1 when that level exists, and cells with no level are hidden. The cell at the last
 * level index is scrolled into view and pulsed. After Go, the banner is hidden, then the rewarded
 * menu opens if no menu is active, or else an interstitial may show. Cell taps open a level once,
 * guarded by a flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : Game {

	public GameObject     scroller;
	public GameObject     cellsContainer;
	
	private List<MapCell> mapCells;

	protected override void Init() {
		Transform ct = cellsContainer.transform;
		int childCount = ct.childCount;
		int lastLevelIndex = LEVELS.GetLastLevelIndex();
		for(int i = 0; i < childCount; i++) {
			MapCell cell = ct.GetChild(i).GetComponent<MapCell>();
			// With 5 children and levels only at 0–2, cell 2 gets no connector and cells 3–4 are
			// hidden.
			GameObject next = (i < childCount - 1 && LEVELS.GetLevel(i+1) != null) ? ct.GetChild(i+1).gameObject : null;
			RecordLevel level = LEVELS.GetLevel(i);

			if(level != null) {
				cell.Init(level, OnTapCell, next);
			} else {
				cell.gameObject.SetActive(false);
			}

			// This check also runs for hidden cells, so a last index without a level still scrolls
			// and pulses that cell.
			if(i == lastLevelIndex) {
				FocusOn(cell.gameObject);
				cell.Pulse();
			}
		}
	}

	public override void Go() {
		base.Go();
		CheckAds();
	}

	public void OnHomes() {
		Close(OpenHomes);
	}

	void OpenHomes() {
		Root.OpenScene("homes");
	}

	public void OnSettings() {
		MenuUI.OpenMenu("MENU-SETTINGS");
	}

	public void OnChests() {
		MenuUI.OpenMenu("MENU-CHESTS");
	}

	bool levelOpening = false;

	void OnTapCell(RecordLevel level) {
		// The flag is never cleared here, so only the first accepted tap opens a level. Taps on
		// unavailable levels are ignored.
		if(!levelOpening && level != null && ACCOUNT.IsAvailableLevel(level)) {
			levelOpening = true;
			OpenLevel(level.id);
		}
	}

	void FocusOn(GameObject obj) {
		// screenY is the world y of the screen's top edge. If the top is at 5 and the cell at 8,
		// dy is 5.5, and the scroller drops 5.5, leaving the cell at 2.5.
		float   screenY = Camera.main.ScreenToWorldPoint(Vector3.up * Screen.height).y;
		float   dy = obj.transform.position.y - screenY / 2f;
		scroller.transform.position += dy * Vector3.down;
	}

	void CheckAds() {
		BANNER.Hide();
		// A null menu list counts as zero active menus.
		int menuCount = MenuUI.GetActiveMenues() != null ? MenuUI.GetActiveMenues().Count : 0;
		Debug.Log("BANNER.HasRewarded=" + BANNER.HasRewardedVideo());
		Debug.Log("MapController.CheckAds: required rewarded=" + BANNER.RequiredRewardedVideo() + " active menues=" + menuCount + " requireed interstitial=" + BANNER.RequiredInterstitial());
		if(BANNER.RequiredRewardedVideo() && menuCount < 1) {
			ShowRewardMenu();
		} else if(BANNER.RequiredInterstitial()){
			BANNER.ShowInterstitial();
		}
	}

	void ShowRewardMenu() {
		Debug.Log("Open Rewarded Menu");
		MenuUI.OpenMenu("MENU-REWARDED");
	}

	private MenuUI menuExit = null;

	void onMenuExitClose() {
		menuExit = null;
	}

	protected override void onAndroidEscape() {
		if(!MenuUI.HasOpenMenu()) {
			if(BANNER.HasInterstitial()) {
				BANNER.ShowInterstitial();
			}
			menuExit = MenuUI.OpenMenu("MENU-EXIT");
			// The kill callback clears the stored exit menu when it closes.
			menuExit.SetOnKillAction(onMenuExitClose);
			menuExit.transform.parent = transform;
		}
	}

}
