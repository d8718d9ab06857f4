/*
 * Drives the level-map scene: it binds level records to the map cells, draws dotted paths between
 * consecutive cells, and places a selector marker on the current level while scrolling the slider
 * to it. ShowMoveTo stores a from/to pair in static fields, so it can be called before this scene
 * exists; Init focuses on the from-level and Go animates the selector to the to-level. Once the
 * game starts, it may queue a rewarded-video, other-apps or chests menu. Update_This then opens
 * queued menus one per frame while no menu is showing. Any touch or pending menu stops the level
 * from opening itself after the move animation.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameIndex : Game {
	/// <summary>
	/// Set together with levelFromId by ShowMoveTo before the map opens; both are cleared once the
	/// move animation completes, or at once when either level has no cell.
	/// </summary>
	private static string levelToId;
	private static string levelFromId = null;

	public GameObject slider;
	public GameObject cellsContainer;
	public GameObject cellsSelector;

	public Sprite dotSprite;

	/// <summary>
	/// Holds every child cell in index order, including the deactivated ones beyond the level
	/// count.
	/// </summary>
	List<ObjectCell> cells;
	string tapedID;
	Vector3 startPos = new Vector3();

	TouchObject arrowLeft, arrowRight;


	Menu menuExit = null;
	Menu currMenu = null;

	GameObject selector = null;
	int lastLevelIndex = -1;
	Vector2 lastTouchPoint = TouchObject.NULL_VECTOR2;


	/// <summary>
	/// Static, so the delay between rewarded-video offers carries across scene reloads; starting at
	/// zero, the first offer needs Time.time past the delay.
	/// </summary>
	static float lastRewardedVideoTime = 0;



	protected override void Init () {
		if (BANNER.IsVisible ()) BANNER.Close ();

		Menu.attachTapAction (this.gameObject, "button-settings", onSettings);

		RecordLevel[] levels = LEVELS.GetLevels ();

		// Cells are paired with levels by sorted child order, so the n-th sorted child shows the
		// n-th level.
		GameObject[] childs = PUBLIC.SortByIndex( ObjBase.GetChilds(cellsContainer));

		cells = new List<ObjectCell>();
		for (int i=0; i < childs.Length; i++) {
			ObjectCell cell = childs[i].GetComponent<ObjectCell>();
			if (i < levels.Length) {
				cell.Init(levels[i], onCellTap);
				cell.Redraw();
			}
			else {
				childs[i].SetActive(false);
			}
			cells.Add(cell);
		}

		DrawTrace();



		if (levelFromId != null) {
			FocusOn ( levelFromId );
		} else {
			FocusOn ();
		}
	}

	GameObject createDot (Vector3 pos, string name, Transform parent){
		GameObject dot = new GameObject (name);
		SpriteRenderer rend = dot.AddComponent<SpriteRenderer>();
		rend.sprite = dotSprite;
		dot.transform.position = pos;
		dot.transform.parent = parent;
		return dot;
	}

	/// <summary>
	/// Each segment runs from the previous cell's edge (half the collider height) to just before
	/// this cell (a third of it). For size.y = 2 and cells 10 apart, len = 10 - 1 - 0.667 = 8.333
	/// and cnt = ceil(16.67) = 17 dots, spaced len/17 apart. Vector3.forward shifts each dot one
	/// unit along z from the cells.
	/// </summary>
	void DrawTrace(){
		Vector3 size = cells[0].GetComponent<BoxCollider>().size;

		for (int i = 1; i < cells.Count; i++) {
			if (cells[i].GetLevel() != null) {
				Vector3 dir = cells[i].transform.position - cells[i-1].transform.position;
				Vector3 begin = cells[i-1].transform.position + dir.normalized * size.y/2;
				Vector3 end = cells[i].transform.position - dir.normalized * size.y/3;
				float len = (begin - end).magnitude;
				int cnt = Mathf.Max(1, Mathf.CeilToInt(4 * len / size.y));
				for (int j = 0; j < cnt; j++) {
					Vector3 pos = begin + dir.normalized * len * j / cnt + Vector3.forward;
					GameObject dot = createDot(pos, "dot-"+i.ToString()+"-"+j.ToString(), cellsContainer.transform);
					// Paths into a level with no stars yet are drawn at 0.3 alpha.
					if (ACCOUNT.GetStars(cells[i].GetLevel().id) < 1){
						ObjBase.SetAlpha(dot, 0.3f);
					}
				}
			}
		}
	}

	void FocusOn () {
		int levelIndex = LEVELS.GetLastLevelIndex();

		RecordLevel lastLevel = LEVELS.GetLevel(levelIndex);
		FocusOn(lastLevel);
	}


	void FocusOn (string level_id) {
		RecordLevel lastLevel = LEVELS.GetLevel(level_id);
		FocusOn(lastLevel);
	}

	/// <summary>
	/// If no cell holds the level, the selector keeps its previous parent and position, and the
	/// slider still focuses on wherever it is.
	/// </summary>
	void FocusOn (RecordLevel lastLevel) {
		if (selector == null){
			selector = (GameObject)GameObject.Instantiate(cellsSelector);
		}

		foreach (ObjectCell cell in cells) {
			RecordLevel level = cell.GetLevel();
			if (level != null && level.id == lastLevel.id){
				selector.transform.SetParent( cell.transform );
				selector.transform.localPosition = Vector3.zero;
			}
		}

		GameIndexSlider sliderComponent = slider.GetComponent<GameIndexSlider>();
		sliderComponent.FocusOn(selector.transform.position);
	}

	public override void Go () {
		base.Go ();
		if (levelFromId != null && levelToId != null) {
			ShowMoveFromTo();
		}
	}

	private void onSettings () {
		PUBLIC.OpenMenu ("MENU-SETTINGS");
	}

	ObjectCell GetCell (string level_id) {
		foreach (ObjectCell cell in cells) {
			RecordLevel level = cell.GetLevel();
			if (level != null && level.id == level_id){
				return cell;
			}
		}
		return null;
	}

	/// <summary>
	/// SetParent keeps the selector's world position at the from-cell, so MoveTo toward local zero
	/// slides it over three seconds onto the to-cell. If either cell is missing, it falls back to
	/// the last level and clears the pair so the move is not retried.
	/// </summary>
	void ShowMoveFromTo () {
		if (selector == null){
			selector = (GameObject)GameObject.Instantiate(cellsSelector);
		}

		ObjectCell cellFrom = GetCell( levelFromId );
		ObjectCell cellTo = GetCell( levelToId );
		if (cellFrom != null && cellTo != null){
			selector.transform.position = cellFrom.transform.position;
			selector.transform.SetParent( cellTo.transform );

			CellSelector sel = selector.GetComponent<CellSelector>();
			sel.MoveTo(Vector3.zero, 3f, ShowMoveFromToComplete);
		}
		else{
			FocusOn();
			levelFromId = null;
			levelToId = null;
		}
	}

	bool isTouched = false;

	/// <summary>
	/// The target level opens by itself only if the player has not touched and no menu request came
	/// up during the animation.
	/// </summary>
	void ShowMoveFromToComplete () {
		if (!isTouched){
			onCellTap(levelToId);
		}

		levelFromId = null;
		levelToId = null;
	}

	void onCellTap (string level_id) {
		OpenLevel (level_id);
	}


	protected override void StartGame () {
		base.StartGame();

		CheckRewardedVideo ();

		CheckMenuChest ();
	}


	/// <summary>
	/// Offers are skipped while chests are open. The chance is the max rate when the player has no
	/// life and cannot afford one, and the min rate otherwise. An offer also needs an available
	/// video and the delay since the last one. If no offer is made, the other-apps check runs
	/// instead.
	/// </summary>
	void CheckRewardedVideo () {
		bool hasRequest = false;

		bool canCheck = true;
		if (ChestManager.GetOpenChestsCount() > 0) canCheck = false;

		if (canCheck) {
			float rate = 0;

			if (ACCOUNT.GetLife() < 1 && ACCOUNT.GetMoney().ingame < BALLANCE.LIFE_COST) {
				rate = BALLANCE.REWARDED_VIDEO_RATE_MAX;
			}
			else{
				rate = BALLANCE.REWARDED_VIDEO_RATE_MIN;
			}

			float dt = Time.time - lastRewardedVideoTime;
			float rnd = Random.Range (0, 1f);

			if (rnd <= rate && BANNER.HasRewardedVideo() && dt > BALLANCE.REWARDED_VIDEO_DELAY) {
				Game.RequestMenu ("MENU-REWARDED", 20f);

				lastRewardedVideoTime = Time.time;

				hasRequest = true;
			}
		}

		if (canCheck && !hasRequest) {
			CheckMenuOtherApps();
		}
	}

	void CheckMenuChest () {
		if (ChestManager.GetOpenChestsCount() > 0) {
			Game.RequestMenu ("MENU-CHESTS", 20f);
		}
	}


	void CheckMenuOtherApps () {
		if (ACCOUNT.GetLife() < 1 && ACCOUNT.GetMoney().ingame < BALLANCE.LIFE_COST) {
			Game.RequestMenu("MENU-OTHER-APPS", 20f);
		}
	}


	/// <summary>
	/// Requests are handled first-in, first-out; the caller checks HasRequestedMenu, so the list is
	/// not empty here.
	/// </summary>
	void OpenRequestedMenu () {
		MenuRequest mr = Game.requestedMenu[0];
		Game.requestedMenu.RemoveAt(0);

		OpenMenu ( mr );
	}

	/// <summary>
	/// Reuses an existing menu instance when the request carries one; otherwise it opens the menu
	/// by name, passing dv.z. With a parent set, dv then becomes the menu's local position.
	/// </summary>
	void OpenMenu (MenuRequest request) {
		if (request != null) {
			Menu menu = request.menu;
			if (menu != null) {
				menu.Activate();
			} else {
				menu = PUBLIC.OpenMenu(request.menu_name, request.dv.z).GetComponent<Menu>();
			}

			if (request.parent != null) {
				menu.transform.SetParent(request.parent);
				menu.transform.localPosition = request.dv;
			}
		}
	}

	protected override void Update_This () {
		if (TouchObject.isGlobalTouch()) isTouched = true;

		if (Game.HasRequestedMenu () && IsStarted()) {
			isTouched = true;

			// Only one queued menu opens per frame, and only when no menu is current.
			if (Menu.GetCurrMenu() == null) {
				OpenRequestedMenu();
			}
		}
	}


	void onMenuExitClose () {
		menuExit = null;
	}

	private void onOtherApps () {
		PUBLIC.OpenMenu ("MENU-OTHER-APPS");
		Close ();
	}

	public static void ShowMoveTo (string level_from_id, string level_to_id) {
		levelFromId = level_from_id;
		levelToId = level_to_id;
	}

	/// <summary>
	/// The exit menu is offered only when no other menu is open; its kill action clears menuExit.
	/// </summary>
	protected override void onAndroidEscape () {
		if (Menu.GetCurrMenu() == null) {
			menuExit = PUBLIC.GetMenu("MENU-EXIT", Camera.main.transform, 10f).GetComponent<MenuExit> ();
			menuExit.SetOnKillAction(onMenuExitClose);
			menuExit.Activate();
			menuExit.transform.parent = transform;
		}
	}
}
