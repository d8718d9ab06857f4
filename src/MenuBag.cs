/*
 * A bag window with three tabs: tools, boosters and collections. Exactly one tab's container is
 * shown at a time. On each switch-on, Init binds the tab buttons and restores the selected tab,
 * then builds the cell lists on first use. Redraw and RedrawBoosters fill grids from account data,
 * growing them from a hidden prototype cell as needed. Tapping a filled cell opens a detail
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBag : MenuUI {
	public enum Mode{ TOOLS, BOOSTERS, COLLECTIONS }

	public GameObject containerTools;
	public GameObject containerBoosters;
	public GameObject containerCollections;

	public GameObject cellsContainerTools;
	public GameObject cellsContainerBoosters;

	public ButtonTrigger buttonTools;
	public ButtonTrigger buttonBoosters;
	public ButtonTrigger buttonCollections;

	ToolCell cellToolProto;
	List<ToolCell> cellsTools;

	ToolCell cellBoosterProto;
	List<ToolCell> cellsBoosters;

	MenuToolAboutUI menuAbout;

	/// <summary>
	/// Defaults to TOOLS, the first enum member, until ShowCollections or a tab button changes it.
	/// </summary>
	Mode mode;

	#region OVERRIDE
	protected override void Init() {
		buttonTools.IsOn = true;
		// OnButton overrides the IsOn set just above according to the stored mode, so reopening
		// keeps the last tab.
		OnButton(mode);
		buttonTools.Set(OnButtonTools);
		buttonBoosters.Set(OnButtonBoosters);
		buttonCollections.Set(OnButtonCollections);
		// Built only once. Child 0 of each container is kept hidden as the template for new cells,
		// and the remaining children are reused.
		if(cellsTools == null) {
			cellsTools = new List<ToolCell>();
			for(int i=0; i<cellsContainerTools.transform.childCount; i++) {
				ToolCell cell = cellsContainerTools.transform.GetChild(i).GetComponent<ToolCell>();
				if(i == 0) {
					cellToolProto = cell;
					cellToolProto.gameObject.SetActive(false);
				}else{
					cellsTools.Add(cell);
				}
			}
		}

		if(cellsBoosters == null) {
			cellsBoosters = new List<ToolCell>();
			for(int i=0; i<cellsContainerBoosters.transform.childCount; i++) {
				ToolCell cell = cellsContainerBoosters.transform.GetChild(i).GetComponent<ToolCell>();
				if(i == 0) {
					cellBoosterProto = cell;
					cellBoosterProto.gameObject.SetActive(false);
				}else{
					cellsBoosters.Add(cell);
				}
			}
		}
	}

	public void ShowCollections(System.Action onComplete) {
		mode = Mode.COLLECTIONS;
		Set(onComplete, onComplete);
		SwitchOn();
	}

	/// <summary>
	/// Fills at least 15 cells, otherwise the tool count rounded up to a full row of 5. Slots past
	/// the tool list show ToolType.NONE.
	/// </summary>
	void Redraw() {
		List<ToolType> tools = ACCOUNT.GetTools();

		int count = cellsTools.Count;
		if(tools == null || tools.Count < 15) {
			count = 15;
		}else{
			// For example, 17 tools give ceil(3.4) = 4 rows, so 20 cells are shown and 3 are
			// empty.
			count = Mathf.CeilToInt((float)tools.Count / 5) * 5;
		}

		// Runs to the larger of the target and the existing cell count, so cells left from an
		// earlier, longer list are hidden.
		for(int i=0; i<Mathf.Max(count, cellsTools.Count); i++) {
			ToolType tool = (tools != null && (i < tools.Count)) ? tools[i] : ToolType.NONE;
			if(i < count) {
				SetCell(i, tool);
			}else{
				if(i < cellsTools.Count) {
					cellsTools[i].gameObject.SetActive(false);
				}
			}
		}
	}

	void RedrawBoosters(){
		List<RecordWeapon> boosters = ACCOUNT.GetWeapon();
		
		int count = cellsBoosters.Count;
		if(boosters == null || boosters.Count < 15) {
			count = 15;
		}else{
			count = Mathf.CeilToInt((float)boosters.Count / 5) * 5;
		}
		
		for(int i=0; i<Mathf.Max(count, cellsBoosters.Count); i++) {
			Match3Item.Type booster = (boosters != null && (i < boosters.Count)) ? boosters[i].type : Match3Item.Type.NONE;
			if(i < count) {
				SetCell(i, booster);
			}else{
				if(i < cellsBoosters.Count) {
					cellsBoosters[i].gameObject.SetActive(false);
				}
			}
		}
	}

	protected override void OnSwitchOn() {
		Init();
		Redraw();
		RedrawBoosters();
	}

	/// <summary>
	/// Reuses cell n if it exists, or clones the prototype. Callers go in ascending order, so a new
	/// cell is always appended at index n.
	/// </summary>
	void SetCell(int n, Match3Item.Type booster) {
		ToolCell cell = null;
		if(n < cellsBoosters.Count) {
			cell = cellsBoosters[n];
		}else{
			// The prototype is inactive, so the clone is too until SetActive below. Scale is reset
			// after reparenting under the grid.
			cell = Instantiate(cellBoosterProto);
			cell.transform.SetParent(cellsContainerBoosters.transform);
			cell.transform.localScale = Vector3.one;
			cellsBoosters.Add(cell);
		}
		cell.Set(booster, OnBoosterTap, -1, -1);
		cell.gameObject.SetActive(true);
	}

	void SetCell(int n, ToolType tool) {
		ToolCell cell = null;
		if(n < cellsTools.Count) {
			cell = cellsTools[n];
		}else{
			cell = Instantiate(cellToolProto);
			cell.transform.SetParent(cellsContainerTools.transform);
			cell.transform.localScale = Vector3.one;
			cellsTools.Add(cell);
		}
		cell.Set(tool, true, OnToolTap);
		cell.gameObject.SetActive(true);
	}
	#endregion OVERRIDE

	void OnBoosterTap(Match3Item.Type boosterType) {
		if(boosterType != Match3Item.Type.NONE) {
			MenuWeaponAboutUI menu = MenuUI.OpenMenu(Menu.MENU_WEAPON_ABOUT).GetComponent<MenuWeaponAboutUI>();
			menu.Set(boosterType, null, true);
		}
	}

	public void OnToolTap(ToolType toolType) {
		Debug.Log(toolType.ToString());
		if(toolType == ToolType.NONE) {
			return;
		}

		// The tool detail window is fetched once, parented to this window and then reused; empty
		// cells with ToolType.NONE are ignored above.
		if(menuAbout == null) {
			menuAbout = MenuUI.GetMenu("MENU-TOOL-ABOUT", null).GetComponent<MenuToolAboutUI>();
			menuAbout.transform.SetParent(transform);
		}

		menuAbout.Show(toolType);
	}

	/// <summary>
	/// Sets each button state and container visibility from one comparison, so exactly one tab is
	/// on.
	/// </summary>
	void OnButton(Mode mode) {
		buttonTools.IsOn = (mode == Mode.TOOLS);
		containerTools.SetActive(mode == Mode.TOOLS);

		buttonBoosters.IsOn = (mode == Mode.BOOSTERS);
		containerBoosters.SetActive(mode == Mode.BOOSTERS);

		buttonCollections.IsOn = (mode == Mode.COLLECTIONS);
		containerCollections.SetActive(mode == Mode.COLLECTIONS);

		this.mode = mode;
	}

	void OnButtonTools() {
		OnButton(Mode.TOOLS);
	}

	void OnButtonBoosters() {
		OnButton(Mode.BOOSTERS);
	}

	void OnButtonCollections() {
		OnButton(Mode.COLLECTIONS);
	}
}
