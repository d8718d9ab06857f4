/*
 * Drives the game's screens by building each screen's GameObject tree by hand, with children named
 * as the screen code looks them up. The tests then act as a player would, through taps, key
 * presses and menu calls. They check texts, loaded scenes, callbacks and whether objects were
 * destroyed after a set number of frames. Helpers at the top read and press named children and
 * assemble sprite menus, the level map and uGUI menus. Tests that wait a fixed frame count rely on
 * the screens' fades and closing animations finishing within that count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 2, 4, 5, 23, 24, 29: scene objects are built by the names the code finds.
public class ScreenTests : GameTest
{
	/// <summary>
	/// Finds the named child at any depth and returns the string it shows; a missing child, or one
	/// without an ObjectText, ends in an exception instead of a value.
	/// </summary>
	static string Text(GameObject parent, string name)
	{
		return ObjBase.findWithNameDeep(parent, name).GetComponent<ObjectText>().text.getString();
	}

	static void Press(GameObject parent, string name)
	{
		// Taps by calling activateOnTap directly, so no input or collider is involved; the child
		// must carry a TouchObject.
		ObjBase.findWithNameDeep(parent, name).GetComponent<TouchObject>().activateOnTap();
	}

	// A sprite menu (Menu) as its prefab would give it: CONTENT, a bg sprite, texts and buttons.
	static T SpriteMenu<T>(string[] texts, string[] buttons) where T : Menu
	{
		// The GameObject is named after the menu type, and every child exists before AddComponent,
		// so the menu already has them when its Awake runs.
		GameObject go = new GameObject(typeof(T).Name);
		Child(go, "CONTENT");
		Child<Sprite2D>(go, "bg");
		foreach (string t in texts) Child<ObjectText>(go, t);
		foreach (string b in buttons) Child<TouchObject>(go, b);
		return go.AddComponent<T>();
	}

	[Fact]
	public void LoadingScreenShowsLoadingThenLoadsMainOnceWithItsPercent()
	{
		GameObject boot = new GameObject("START");
		Child<ObjectText>(boot, "txt");
		ObjectText percent = Child<ObjectText>(boot, "txt-percent");
		GameObject star = Child(boot, "star");
		boot.AddComponent<START>();
		Object.DontDestroyOnLoad(boot);
		int loads = 0;
		// Counts scene loads through the host hook, so the test can tell a single load from
		// repeated ones.
		Host.SceneLoaded = delegate { loads++; };

		Frames(5);
		// Unity's overloaded == makes a destroyed object compare equal to null, which is how the
		// star's removal is checked.
		Assert.True(star == null);
		Assert.True(percent.gameObject.activeSelf);
		Assert.Equal(RecordLocalization.getStringLoc("TXT_LOADING").getString(), Text(boot, "txt"));
		Assert.Equal(0, loads);
		// Five frames show the loading text and no load yet; two more frames bring the main scene,
		// and three after that the percent reads 100% with still only one load.
		Frames(2);
		Assert.Equal("main", Application.loadedLevelName);
		Frames(3);
		Assert.Equal("100%", percent.text.getString());
		Assert.Equal(1, loads);
		Assert.Empty(Host.Exceptions);
	}

	// The index scene: a slider holding the cells, a selector prototype; interfaceOn off as there.
	static GameIndex LevelMap(int cellCount)
	{
		// Clears the current level so the map is built with none set.
		Game.SetCurrLevel(null);
		GameObject go = new GameObject("index");
		// The object stays inactive while its fields are filled, because Unity defers Awake on an
		// inactive object until it is activated at the end, so GameIndex finds slider, cells and
		// selector already in place.
		go.SetActive(false);
		GameIndex map = go.AddComponent<GameIndex>();
		map.interfaceOn = false;
		map.slider = Child(go, "slider");
		map.slider.AddComponent<GameIndexSlider>();
		map.cellsContainer = Child(map.slider, "cells");
		for (int i = 0; i < cellCount; i++)
		{
			ObjectCell cell = Child<ObjectCell>(map.cellsContainer, "cell-" + (i + 1));
			// Each cell gets a unit collider and sits 3 units above the one before, so cell-1,
			// cell-2 and cell-3 lie at y 0, 3 and 6.
			cell.gameObject.AddComponent<BoxCollider>().size = Vector3.one;
			cell.transform.position = Vector3.up * 3 * i;
		}
		map.cellsSelector = new GameObject("selector");
		// The selector prototype keeps a frame child as its cell; the test later finds a
		// CellSelector under cell-2.
		map.cellsSelector.AddComponent<CellSelector>().cell = Child(map.cellsSelector, "frame");
		go.SetActive(true);
		return map;
	}

	[Fact]
	public void LevelMapMovesTheSelectorToTheNewLevelThenOpensIt()
	{
		RecordLevel[] levels = LEVELS.GetLevels();
		// Stars on levels 0 and 1, plus ShowMoveTo from level 1 to level 2, set up a move in which
		// the selector starts on cell-2 and should travel to cell-3.
		ACCOUNT.AddResults(levels[0].id, 3);
		ACCOUNT.AddResults(levels[1].id, 1);
		GameIndex.ShowMoveTo(levels[1].id, levels[2].id);
		GameIndex map = LevelMap(3);
		GameObject cells = map.cellsContainer;
		CellSelector selector = ObjBase.findWithNameDeep(cells, "cell-2").GetComponentInChildren<CellSelector>();
		// about four dots per cell height of trail between cells
		Assert.Equal(21, cells.transform.childCount);
		Assert.NotNull(ObjBase.findWithNameDeep(cells, "dot-2-8"));

		// Twenty frames are enough for the selector to be reparented under cell-3 while no scene
		// has loaded yet, as the empty level name shows; the level's own scene follows within
		// forty more frames.
		Frames(20);
		Assert.Same(ObjBase.findWithNameDeep(cells, "cell-3").transform, selector.transform.parent);
		Assert.Equal("", Application.loadedLevelName);
		Frames(40);
		Assert.Equal(levels[2].visual, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void QueuedMenusOpenOnceStartedAndStopTheAutoOpen()
	{
		RecordLevel[] levels = LEVELS.GetLevels();
		ACCOUNT.AddResults(levels[0].id, 3);
		GameIndex.ShowMoveTo(levels[0].id, levels[1].id);
		// Two menus are queued before the map exists; they open only once the map has started, not
		// on the first frame.
		Game.RequestMenu("MENU-SETTINGS", 20f);
		Game.RequestMenu("MENU-BANK", 20f);
		LevelMap(2);
		Frames(1);
		Assert.Null(ObjBase.findWithNameDeep(ObjBase.ROOT, "MENU-SETTINGS"));
		Frames(20);
		Assert.Equal(20f, ObjBase.findWithNameDeep(ObjBase.ROOT, "MENU-SETTINGS").transform.localPosition.z);
		Assert.NotNull(ObjBase.findWithNameDeep(ObjBase.ROOT, "MENU-BANK"));
		// HasRequestedMenu turning false shows the queue was drained, and the later empty scene
		// name shows the pending move to level 1 did not open that level.
		Assert.False(Game.HasRequestedMenu());
		Frames(40);
		Assert.Equal("", Application.loadedLevelName);
	}

	[Fact]
	public void WorldMapTapFadesThenOpensTheLocationAndLeaves()
	{
		GameObject go = new GameObject("map");
		go.SetActive(false);
		Map map = go.AddComponent<Map>();
		map.items = new List<MapItem>();
		go.SetActive(true);
		RecordLocation loc = LOCATIONS.GetRecordLocation(1);
		// Fifteen frames let the map finish starting before any tap.
		Frames(15);

		// An unknown id is ignored and nothing loads. A known id loads nothing at once either: its
		// scene comes only after the fade, and then the map is destroyed and the location becomes
		// current.
		map.OnItemTap("no-such-location");
		Frames(15);
		Assert.Equal("", Application.loadedLevelName);
		map.OnItemTap(loc.id);
		Assert.Equal("", Application.loadedLevelName);
		Frames(15);
		Assert.Equal(loc.scene_name, Application.loadedLevelName);
		Assert.Same(loc, Location.GetCurrLocation());
		Assert.True(map == null);
		Assert.Empty(Host.Exceptions);
	}

	static T UiMenu<T>() where T : MenuUI
	{
		// Each uGUI menu gets an Animator and hidable set to true; the tests then wait six frames
		// for a hide to finish.
		T menu = new GameObject(typeof(T).Name).AddComponent<T>();
		menu.gameObject.AddComponent<Animator>();
		menu.hidable = true;
		return menu;
	}

	[Fact]
	public void ExitMenuYesQuitsAndNoOnlyHides()
	{
		ObjBase.initROOT();
		MenuExitUI exit = UiMenu<MenuExitUI>();
		// One frame lets the menu start before it is switched on.
		Frames(1);
		exit.SwitchOn();
		// No only hides the menu: after six frames it is inactive and no quit was asked for. Yes
		// asks to quit at once, without waiting for any hide.
		exit.OnNo();
		Frames(6);
		Assert.False(exit.gameObject.activeSelf);
		Assert.False(Host.QuitRequested);

		exit.SwitchOn();
		exit.OnYes();
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SpriteExitMenuQuitsOnYesButTheBackKeyOnlyCloses()
	{
		MenuExit exit = SpriteMenu<MenuExit>(new string[0], new[] { "button-yes" });
		exit.Activate();
		Frames(1);
		// Escape closes the sprite exit menu without quitting, and ten frames later the menu
		// object is destroyed.
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Assert.False(Host.QuitRequested);
		Frames(10);
		Assert.True(exit == null);

		exit = SpriteMenu<MenuExit>(new string[0], new[] { "button-yes" });
		Frames(1);
		// The yes button on a fresh menu quits at once, even though this menu was never activated.
		Press(exit.gameObject, "button-yes");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void MessageShowsOnlyTheButtonsWithCallbacksAndRunsTheChosenOneAfterHiding()
	{
		ObjBase.initROOT();
		MenuUIMessage msg = UiMenu<MenuUIMessage>();
		msg.textMessage = new GameObject("message").AddComponent<Text>();
		msg.buttonOk = new GameObject("ok");
		msg.buttonCancel = new GameObject("cancel");
		msg.moneyDisplay = new GameObject("cost").AddComponent<MoneyDisplayUI>();
		List<string> calls = new List<string>();
		Frames(1);

		// Set gets an ok callback and a null cancel, so only the ok button is shown and the cost
		// display stays off.
		msg.Set("title", "Sure?", delegate { calls.Add("ok"); }, null);
		msg.SwitchOn();
		Assert.Equal("Sure?", msg.textMessage.text);
		Assert.True(msg.buttonOk.activeSelf);
		Assert.False(msg.buttonCancel.activeSelf);
		Assert.False(msg.moneyDisplay.gameObject.activeSelf);
		// Two presses before the hide finishes still give a single call, and that call comes only
		// once the menu is hidden, six frames later.
		msg.OnOk();
		msg.OnOk();
		Assert.Empty(calls);
		Frames(6);
		Assert.Equal(new[] { "ok" }, calls);
		Assert.False(msg.IsActive());

		// callbacks are dropped on hiding: a reopened menu's cancel runs only what Set gives anew
		msg.SwitchOn();
		msg.OnCancel();
		Frames(6);
		Assert.Single(calls);
		// GetMenu looked up by the menu's GameObject name gives back this same instance.
		Assert.Same(msg, MenuUI.GetMenu(msg.name));
	}

	[Theory]
	[InlineData("button-yes", "yes")]
	[InlineData("button-no", "no")]
	public void SubmitShowsTitleAndCostThenRunsTheAnswerOnceClosed(string button, string answer)
	{
		// Both buttons run through the same setup; the Theory data picks which button is pressed
		// and which callback must be the only one recorded.
		MenuSubmit submit = SpriteMenu<MenuSubmit>(new[] { "txt-title", "txt-cost" }, new[] { "button-yes", "button-no" });
		List<string> calls = new List<string>();
		submit.Init(RecordLocalization.getStringLoc("TXT_LOADING"), new Money() { ingame = 50, real = 2 },
			delegate { calls.Add("yes"); }, delegate { calls.Add("no"); });
		submit.Activate();
		Frames(1);
		// Only the ingame amount, 50, is shown as the cost; the real amount of 2 does not appear
		// in txt-cost.
		Assert.Equal("50", Text(submit.gameObject, "txt-cost"));
		Assert.Equal(RecordLocalization.getStringLoc("TXT_LOADING").getString(), Text(submit.gameObject, "txt-title"));

		Press(submit.gameObject, button);
		Assert.Empty(calls);
		// The callback runs after closing, not on the press; within ten frames both the call and
		// the destroyed menu are seen.
		Frames(10);
		Assert.Equal(new[] { answer }, calls);
		Assert.True(submit == null);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WindowClosedOverAnotherLowersThePauseCountOnce()
	{
		// Read as a baseline, since pauses may already be held, so the checks below are relative
		// to it.
		int paused = Game.pauseCount;
		SpriteMenu<MenuExit>(new string[0], new[] { "button-yes" });
		MenuSubmit submit = SpriteMenu<MenuSubmit>(new[] { "txt-title" }, new[] { "button-yes", "button-no" });
		// The exit menu built first and the activated submit together raise the count by two;
		// closing submit lowers it by exactly one, leaving one above the baseline.
		submit.Activate();
		Assert.Equal(paused + 2, Game.pauseCount);
		Frames(1);

		Press(submit.gameObject, "button-no");
		Frames(10);
		Assert.True(submit == null);
		Assert.Equal(paused + 1, Game.pauseCount);
	}

	[Fact]
	public void WindowWithACanvasBackdropOpensAndAnswers()
	{
		GameObject go = new GameObject("MenuSubmit");
		Child(go, "CONTENT");
		// The backdrop is a CanvasRenderer instead of a Sprite2D, and Init is the overload without
		// a cost, so no txt-cost child is built.
		Child<CanvasRenderer>(go, "bg");
		Child<ObjectText>(go, "txt-title");
		Child<TouchObject>(go, "button-yes");
		MenuSubmit submit = go.AddComponent<MenuSubmit>();
		List<string> calls = new List<string>();
		submit.Init(RecordLocalization.getStringLoc("TXT_LOADING"), delegate { calls.Add("yes"); }, null);
		submit.Activate();
		Frames(10);

		Press(go, "button-yes");
		Frames(10);
		Assert.Equal(new[] { "yes" }, calls);
		Assert.Empty(Host.Exceptions);
	}

	static MenuEnterCode Gate(List<string> calls)
	{
		// The keypad is OK, BS and the close button, then one button per digit from 0 to 9, each
		// pressed by its name.
		string[] buttons = { "OK", "BS", "button-close", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
		MenuEnterCode gate = SpriteMenu<MenuEnterCode>(new[] { "txt-question", "txt-enter" }, buttons);
		// The right answer and cancel are recorded, and the third callback is passed as null.
		gate.Init(delegate { calls.Add("right"); }, delegate { calls.Add("cancel"); }, null);
		gate.Activate();
		Frames(1);
		return gate;
	}

	static string Answer(MenuEnterCode gate)
	{
		// Reads a question shaped like "12+5 =", trims trailing spaces and '=', splits on '+' and
		// sums the parts, giving "17".
		string[] q = Text(gate.gameObject, "txt-question").TrimEnd(' ', '=').Split('+');
		return (int.Parse(q[0]) + int.Parse(q[1])).ToString();
	}

	static void Type(MenuEnterCode gate, string digits)
	{
		// Each character presses the button of that name, so only digits are valid here.
		foreach (char c in digits) Press(gate.gameObject, c.ToString());
	}

	[Fact]
	public void ParentalGateOpensOnTheRightSum()
	{
		List<string> calls = new List<string>();
		MenuEnterCode gate = Gate(calls);
		Type(gate, Answer(gate));
		Press(gate.gameObject, "OK");
		Frames(10);
		Assert.Equal(new[] { "right" }, calls);
		Assert.True(gate == null);
	}

	[Fact]
	public void ParentalGateKeypadCapsBacksUpAndAWrongSumAsksAgain()
	{
		List<string> calls = new List<string>();
		MenuEnterCode gate = Gate(calls);
		string answer = Answer(gate);
		// Raises the last digit by one, wrapping 9 to 0, so the wrong answer keeps the same
		// length: 17 gives 18, and 19 gives 10.
		string wrong = answer.Substring(0, answer.Length - 1) + (char)('0' + (answer[answer.Length - 1] - '0' + 1) % 10);

		// An extra 9 past the answer's length is dropped, so the entry shows the wrong answer
		// alone; BS then turns its last digit back into a dash.
		Type(gate, wrong + "9");
		Assert.Equal(wrong, Text(gate.gameObject, "txt-enter"));
		Press(gate.gameObject, "BS");
		Assert.Equal(wrong.Substring(0, wrong.Length - 1) + "-", Text(gate.gameObject, "txt-enter"));
		Type(gate, wrong.Substring(wrong.Length - 1));
		Press(gate.gameObject, "OK");
		Frames(10);
		Assert.Empty(calls);
		// After a wrong OK nothing is called and the entry resets to dashes, counted from the
		// question shown afterwards, which may be a new one.
		Assert.Equal(new string('-', Answer(gate).Length), Text(gate.gameObject, "txt-enter"));

		// Closing runs cancel after the ten-frame close.
		Press(gate.gameObject, "button-close");
		Frames(10);
		Assert.Equal(new[] { "cancel" }, calls);
	}

	[Fact]
	public void HudStarsTurnFullWithOnePulseAndStepsShowAndPulse()
	{
		GameObject hud = new GameObject("hud");
		SpriteTextureMap2D[] stars = new SpriteTextureMap2D[3];
		for (int i = 0; i < 3; i++)
		{
			// The star sprites are named star-1 to star-3 and start empty; SetStars(2) turns
			// star-1 and star-2 full.
			stars[i] = ResourceManager.createSprite("interface", "star-empty.png", "star-" + (i + 1)).GetComponent<SpriteTextureMap2D>();
			stars[i].transform.SetParent(hud.transform);
		}
		ObjectText steps = Child<ObjectText>(hud, "txt-steps");
		hud.SetActive(false);
		Interface ui = hud.AddComponent<Interface>();
		// An empty effectStarProtos array is set before activation, so Interface starts with no
		// effect prototypes.
		ui.effectStarProtos = new GameObject[0];
		hud.SetActive(true);

		ui.SetStars(2);
		Assert.Equal("star-full.png", stars[1].getPictureName());
		Assert.Equal("star-empty.png", stars[2].getPictureName());
		// At 0.1 s a frame, star-1 passes 1.5 scale after two frames and is back to exactly 1 five
		// frames later: one pulse, not a loop.
		Frames(2, 0.1f);
		Assert.True(stars[0].transform.localScale.x > 1.5f);
		Frames(5, 0.1f);
		Assert.Equal(1f, stars[0].transform.localScale.x, 5);
		// Lowering to one star empties star-2 again.
		ui.SetStars(1);
		Assert.Equal("star-empty.png", stars[1].getPictureName());

		ui.SetSteps(7);
		ui.PulseSteps();
		Assert.Equal("7", steps.text.getString());
		// After twenty-five frames of 0.1 s, 2.5 s in all, the step counter is still scaled above
		// 1.
		Frames(25, 0.1f);
		Assert.True(steps.transform.localScale.x > 1.01f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SegmentedBarLightsSlotsAndKeepsCrossedOnesOnRedraw()
	{
		GameObject hud = new GameObject("hud");
		hud.SetActive(false);
		Interface ui = hud.AddComponent<Interface>();
		ui.effectStarProtos = new GameObject[0];
		ui.ProgressCount = Child(hud, "count");
		// The off and on prototypes sit at x 0 and x 2; the built slots step by 2 and start at 0
		// under LEFT alignment.
		Child(ui.ProgressCount, "slot-off");
		Child(ui.ProgressCount, "slot-on").transform.localPosition = Vector3.right * 2;
		ProgressBar bar = ui.ProgressCount.AddComponent<ProgressBar>();
		bar.align = ProgressBar.Align.LEFT;
		bar.counterText = Child<ObjectText>(hud, "txt-count").gameObject;
		hud.SetActive(true);
		Frames(1);

		// Four slots with two filled give the counter text 2/4 and slots on, on, off, off at x 0,
		// 2, 4 and 6.
		ui.InitProgress(4, 1);
		ui.SetProgress(2);
		Assert.Equal("2/4", bar.counterText.GetComponent<ObjectText>().text.getString());
		Assert.Equal(new[] { "on@0", "on@2", "off@4", "off@6" }, Slots(bar));

		// a crossed slot keeps its copy (with the cross) while the others are drawn anew
		bar.SetCross(3);
		ui.SetProgress(4);
		Frames(1);
		Assert.Equal(new[] { "on@0", "on@2", "on@4", "off@6x" }, Slots(bar));
	}

	[Fact]
	public void BarWithNoSizeYetKeepsItsCountUntilInitGivesOne()
	{
		GameObject obj = new GameObject("bar");
		Child(obj, "slot-off");
		Child(obj, "slot-on").transform.localPosition = Vector3.right * 2;
		ProgressBar bar = obj.AddComponent<ProgressBar>();
		bar.align = ProgressBar.Align.LEFT;
		Frames(1);

		// SetCount and AddCount work before Init: the count of 2 is kept, and Init(3, 2) lights
		// the first two of three slots.
		bar.SetCount(1);
		bar.AddCount();
		Assert.Equal(2f, bar.GetCount());
		bar.Init(3, bar.GetCount());
		Assert.Equal(new[] { "on@0", "on@2", "off@4" }, Slots(bar));
	}

	[Fact]
	public void CollectorStacksUntilTheSlotCrossedByItsIndex()
	{
		ProgressBarCollector bar = new GameObject("collector").AddComponent<ProgressBarCollector>();
		GameObject proto = new GameObject("item");
		Frames(1);

		// With slot 1 crossed, two adds leave the count at 1 and only one child built.
		bar.SetCross(1);
		bar.AddCount(proto);
		bar.AddCount(proto);
		Assert.Equal(1f, bar.GetCount());
		Assert.Equal(1, bar.transform.childCount);
	}

	static List<string> Slots(ProgressBar bar)
	{
		// Slots are keyed by x so the list comes out left to right; two active children at the
		// same x would make SortedList.Add throw.
		SortedList<float, string> slots = new SortedList<float, string>();
		for (int i = 0; i < bar.transform.childCount; i++)
		{
			Transform t = bar.transform.GetChild(i);
			// Only active children count. Each reads on@ or off@ followed by its x, plus x when it
			// has a child, which is the cross.
			if (t.gameObject.activeSelf) slots.Add(t.localPosition.x, (t.name.StartsWith("slot-on") ? "on@" : "off@") + t.localPosition.x + (t.childCount > 0 ? "x" : ""));
		}
		return new List<string>(slots.Values);
	}
}
