/*
 * Plays match-3 levels end to end on a scene built by Level. Level loads the level record, marks
 * each item prefab in Resources with its type and a 100-unit collider, and builds an 8x8 board,
 * the HUD and a camera over it. Start closes the intro menu and lets the board fill. Play makes
 * the hinted swap by a simulated finger drag. Tap and Drag turn world points into touch sequences
 * through the main camera, one frame per touch phase. Menus come from Open and are found by their
 * object names, and HUD texts are read back by object name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Match-3 play (job 7), boosters (job 8) and extra steps (job 9) on a level scene built as its prefab would give it.
public class Match3Tests : GameTest
{
	[Fact]
	public void ALevelPlayedBySwapsBurnsScoresAndWinsWithTheStarsOfItsScore()
	{
		GameMatch3 game = Level("scene1-1");
		MenuGameWinUI win = WinMenu();
		RecordAward award = BALLANCE.GetAward("scene1-1", 3);
		Match3Matrix m = Start(game);
		// The step is chosen among swaps that match the level's goal item types, so the first drag
		// counts toward a goal.
		Index[] step = Match3Action.FindStep(m.FindMatchSteps(LEVELS.GetLevel("scene1-1").goalScore.GetItemsTypes()), true);
		GameObject moved = m.GetCell(step[0]).GetItemMatch3().item;

		Drag(moved, m.GetCell(step[1]).cell.transform.position);
		Frames(30);
		Assert.True(moved == null);
		// A swap that makes a line uses one step: 5 at the start, as the no-line test shows,
		// leaves 4.
		Assert.Equal("4", Text(game, "txt-steps"));
		Assert.Contains("0", Text(game, "goal0") + Text(game, "goal1") + Text(game, "goal2"));
		// At most four more hinted swaps, stopping as soon as the level is finished, then 4 s for
		// the win to settle.
		for (int k = 0; k < 4 && !game.Finished(); k++)
			Play(m);
		Frames(40);

		// goals met with steps to spare: the autopilot spends them, then the level is won
		Assert.True(game.Finished());
		// The score must reach the gold threshold, giving 3 stars, the third star shown on the win
		// menu, the award's money and one booster of its type.
		Assert.True(ACCOUNT.GetGlobalScore().GetTotalScore() >= LEVELS.GetLevel("scene1-1").scoreGold);
		Assert.Equal(3, ACCOUNT.GetStars("scene1-1"));
		Assert.True(win.IsActive() && win.stars[2].activeSelf);
		Assert.Equal(award.money.ingame, ACCOUNT.GetMoney().ingame);
		Assert.Equal(1, ACCOUNT.GetWeapon(award.person));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ABoosterBoughtIsPlacedOnTheBoardSpentAndFiresItsLine()
	{
		ObjBase.initROOT();
		MenuWeaponAboutUI about = AboutMenu();
		Frames(1);
		// Exactly the booster's cost is added, so buying must leave 0 in-game money.
		ACCOUNT.AddMoney(BALLANCE.GetWeaponCost(Match3Item.Type.BARASH));
		about.Set(Match3Item.Type.BARASH);
		about.SwitchOn();
		about.OnBuy();
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Assert.Equal(1, ACCOUNT.GetWeapon(Match3Item.Type.BARASH));

		GameMatch3 game = Level("scene1-1");
		Match3Matrix m = Start(game);
		// The booster on the WEAPON bar is tapped, then the target cell. The cell must then hold a
		// BARASH, and the count must drop back to 0.
		ControlWeapon_Item booster = ObjBase.findWithNameDeep(game.gameObject, "WEAPON").GetComponent<ControlWeapon>().GetItem(Match3Item.Type.BARASH);
		Tap(booster.transform.position);
		Tap(m.GetCell(3, 4).cell.transform.position);
		Frames(10);
		Assert.Equal(Match3Item.Type.BARASH, m.GetCell(3, 4).GetItemType());
		Assert.Equal(0, ACCOUNT.GetWeapon(Match3Item.Type.BARASH));

		// slid up, it burns its column from the cell to the top edge
		GameObject above = m.GetCell(3, 0).GetItemMatch3().item, below = m.GetCell(3, 5).GetItemMatch3().item;
		// Row j grows downward, since cell (i, j) sits at (100i, -100j). So (3, 0) is the top of
		// the booster's column and (3, 5) lies below it.
		Drag(m.GetCell(3, 4).GetItemMatch3().item, m.GetCell(3, 3).cell.transform.position);
		Frames(30);
		Assert.True(above == null);
		Assert.True(below != null);
		Assert.Equal("4", Text(game, "txt-steps"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ABoosterGotMidLevelTakesItsPlaceInTheBar()
	{
		GameMatch3 game = Level("scene1-1");
		Start(game);
		ControlWeapon bar = ObjBase.findWithNameDeep(game.gameObject, "WEAPON").GetComponent<ControlWeapon>();
		// Adding a booster after the level starts must refresh the bar within two frames. Slots w0
		// to w8 sit at x 0 to 400, so halfway is 200.
		ACCOUNT.AddWeapon(Match3Item.Type.BARASH, 1);
		Frames(2);
		// the only booster shown moves to the bar's centre, halfway between its first and last slots
		Assert.Equal(200f, bar.GetItem(Match3Item.Type.BARASH).transform.localPosition.x, 1);
	}

	[Fact]
	public void ACraftLevelWithOnlyItsPlacedCraftTakesThatCraftAsItsPrototype()
	{
		// The hand-placed craft sits at (400, -700), the cell in column 4, row 7. sceneCraft-2
		// must take it as its craft prototype and end with two crafts on the board, each holding
		// an item.
		GameObject items = new GameObject("ITEMS");
		GameObject craft = Child(items, "craft");
		craft.AddComponent<ObjectMatch3Item>().type = Match3Item.Type.CRAFT;
		craft.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		craft.transform.position = new Vector3(400, -700, 0);

		Match3Matrix m = Start(Level("sceneCraft-2", items));
		List<Match3Cell> crafts = m.GetCells(Match3Item.Type.CRAFT);
		Assert.Equal(2, crafts.Count);
		Assert.True(crafts[0].GetItemMatch3().item != null && crafts[1].GetItemMatch3().item != null);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AfterFiveFailsALevelWhoseKindsAreAllGoalsKeepsThemAll()
	{
		RecordLevel level = LEVELS.GetLevel("scene1-3");
		Match3Score goals = level.goalScore;
		// Every item kind of scene1-3 becomes a goal of 5. The level record is shared, so the
		// finally block puts the old goals back.
		level.goalScore = new Match3Score(new Dictionary<Match3Item.Type, int>());
		foreach (Match3Item.Type type in level.items)
			level.goalScore.Add(type, 5);
		// Five results of 0 make five fails in a row, the case the test name covers. The level
		// must still keep all five of its item kinds as prototypes.
		for (int k = 0; k < 5; k++)
			ACCOUNT.AddResults("scene1-3", 0);
		try
		{
			Assert.Equal(5, Level("scene1-3").ItemsProtos.Length);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			level.goalScore = goals;
		}
	}

	[Fact]
	public void ABoosterBarOfAnAccountWithNoBoostersTakesACountSetOnIt()
	{
		// A new account has no boosters to show, and setting a count for BARASH must neither add a
		// cell nor throw.
		ControlWeaponUI bar = new GameObject("WEAPON").AddComponent<ControlWeaponUI>();
		bar.cellProto = Child<ControlWeaponUI_Cell>(bar.gameObject, "cell");
		Frames(1);

		bar.SetWeapon(Match3Item.Type.BARASH, 1);
		Assert.Null(bar.GetCell(Match3Item.Type.BARASH));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ExtraStepsAfterAFailCostCoinsAndPlayOnButNotWithoutThem()
	{
		GameMatch3 game = Level("sceneBeatles-1"); // a frog to catch, and no frog on the board
		MenuGameFailUI fail = Open<MenuGameFailUI>("MENU-FAIL");
		MenuNoMoneyUI noMoney = Open<MenuNoMoneyUI>("MENU-NOMONEY");
		foreach (Match3Item.Type type in Match3Item.GetWeaponTypes())
			ACCOUNT.AddWeapon(type, 0); // all seen: no booster about menu mid-play
		Match3Matrix m = Start(game);
		// Five hinted swaps use the five steps without catching the frog. The fail menu must open,
		// and one fail in a row must be counted.
		for (int k = 0; k < 5; k++)
			Play(m);
		Frames(10);
		Assert.True(fail.IsActive());
		Assert.Equal(1, ACCOUNT.GetFailsInRow("sceneBeatles-1"));

		// With no money, buying steps opens the no-money menu, and the level stays finished.
		fail.OnBuySteps();
		Frames(10);
		Assert.True(noMoney.IsActive());
		Assert.True(game.Finished());

		// One coin more than the steps cost: after OnBank the purchase goes through and leaves
		// exactly 1.
		ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.EXTRA_STEPS_COST + 1 });
		noMoney.OnBank();
		Frames(30);
		Assert.Equal(1, ACCOUNT.GetMoney().ingame);
		Assert.True(game.IsStarted() && !game.Finished());
		// The steps left become the bought count, and one swap uses one of them.
		Assert.Equal(BALLANCE.EXTRA_STEPS_COUNT.ToString(), Text(game, "txt-steps"));
		Play(m);
		Assert.Equal((BALLANCE.EXTRA_STEPS_COUNT - 1).ToString(), Text(game, "txt-steps"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ExtraStepsBoughtAfterATimedLevelRanOutPlayOnInNewTime()
	{
		RecordLevel level = LEVELS.GetLevel("scene1-1");
		// A 5 s limit is expected to run out within the 4 s of frames after Start and open the
		// fail menu. The finally block puts 0 back on the shared record.
		level.timeCooper = 5;
		try
		{
			GameMatch3 game = Level("scene1-1");
			MenuGameFailUI fail = Open<MenuGameFailUI>("MENU-FAIL");
			Start(game);
			Frames(40);
			Assert.True(fail.IsActive());

			ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.EXTRA_STEPS_COST });
			fail.OnBuySteps();
			Frames(20);
			Assert.True(game.IsStarted() && !game.Finished());
			// Playing on in new time must not count another fail, so the count stays at 1.
			Assert.Equal(1, ACCOUNT.GetFailsInRow("scene1-1"));
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			level.timeCooper = 0;
		}
	}

	[Fact]
	public void ASwapThatMakesNoLineIsTakenBackAndCostsNoStep()
	{
		GameMatch3 game = Level("scene1-1");
		Match3Matrix m = Start(game);
		Index a = null, b = null;
		// Each horizontal neighbour swap is tried and undone at once, and the first one that makes
		// no match becomes the pair to drag. i stops at 6 so that i + 1 stays on the 8-wide board.
		for (int i = 0; i < 7 && a == null; i++)
			for (int j = 0; j < 8 && a == null; j++)
			{
				m.SwitchItems(new Index(i, j), new Index(i + 1, j), true);
				if (m.MatchCount() == 0) { a = new Index(i, j); b = new Index(i + 1, j); }
				m.SwitchItems(new Index(i, j), new Index(i + 1, j), true);
			}
		GameObject first = m.GetCell(a).GetItemMatch3().item, second = m.GetCell(b).GetItemMatch3().item;

		Drag(first, second.transform.position);
		Frames(10);
		Assert.Same(first, m.GetCell(a).GetItemMatch3().item);
		Assert.Same(second, m.GetCell(b).GetItemMatch3().item);
		// Both items must be back in their own cells at the resting place, and the step count must
		// stay at 5.
		Assert.Equal(Match3Cell.ITEM_PLACE, first.transform.localPosition);
		Assert.Equal("5", Text(game, "txt-steps"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSwapTheHintShowsMakesOneMatch()
	{
		Match3Matrix m = Start(Level("scene1-1"));
		// null asks for steps with any item kind, and the hinted swap must make exactly one match.
		Index[] step = Match3Action.FindStep(m.FindMatchSteps(null), true);

		m.SwitchItems(step[0], step[1], true);
		Assert.Equal(1, m.MatchCount());
	}

	[Fact]
	public void BuyingABoosterWithoutMoneyOpensTheNoMoneyMenuAndAddsNothing()
	{
		ObjBase.initROOT();
		MenuWeaponAboutUI about = AboutMenu();
		MenuNoMoneyUI noMoney = Open<MenuNoMoneyUI>("MENU-NOMONEY");
		Frames(1);
		// One coin short of the booster's cost. Buying must open the no-money menu, keep the count
		// at -1 as for a booster never owned, and spend nothing.
		ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.GetWeaponCost(Match3Item.Type.BARASH).ingame - 1 });
		about.Set(Match3Item.Type.BARASH);
		about.SwitchOn();

		about.OnBuy();
		Frames(10);
		Assert.True(noMoney.IsActive());
		Assert.Equal(-1, ACCOUNT.GetWeapon(Match3Item.Type.BARASH));
		Assert.Equal(BALLANCE.GetWeaponCost(Match3Item.Type.BARASH).ingame - 1, ACCOUNT.GetMoney().ingame);
	}

	// Starts the level from its intro menu and lets the board fill.
	static Match3Matrix Start(GameMatch3 game)
	{
		// Two frames let the level and its menus start before the intro is closed, and twenty more
		// fill the board.
		Frames(2);
		MenuUI.GetMenu("MENU-INTRO").OnOk();
		Frames(20);
		return game.GetComponentInChildren<Match3Matrix>();
	}

	// One step: the swap the game's hint would show.
	static void Play(Match3Matrix m)
	{
		Index[] step = Match3Action.FindStep(m.FindMatchSteps(null), true);
		Drag(m.GetCell(step[0]).GetItemMatch3().item, m.GetCell(step[1]).cell.transform.position);
		Frames(30);
	}

	static void Tap(Vector3 at)
	{
		// Each touch phase is shown for one frame, then two more frames let the tap be handled.
		Vector2 pos = Camera.main.WorldToScreenPoint(at);
		Touch(pos, TouchPhase.Began);
		Touch(pos, TouchPhase.Ended);
		Frames(2);
	}

	static MenuWeaponAboutUI AboutMenu()
	{
		MenuWeaponAboutUI about = Open<MenuWeaponAboutUI>("MENU-WEAPON-ABOUT");
		// Fills the fields the booster about menu reads: icon, name and about texts, a cost
		// display and a buy button.
		about.icon = about.gameObject.AddComponent<Image>();
		about.textName = Child(about.gameObject, "name").AddComponent<Text>();
		about.textAbout = Child(about.gameObject, "about").AddComponent<Text>();
		about.costDisplay = about.gameObject.AddComponent<MoneyDisplayUI>();
		about.buttonBuy = Child(about.gameObject, "buy");
		return about;
	}

	static MenuGameWinUI WinMenu()
	{
		MenuGameWinUI win = Open<MenuGameWinUI>("MENU-WIN");
		win.stars = new GameObject[] { Child(win.gameObject, "s1"), Child(win.gameObject, "s2"), Child(win.gameObject, "s3") };
		win.ingameDisplay = Child(win.gameObject, "ingame").AddComponent<MoneyDisplayUI>();
		win.specialDisplay = Child(win.gameObject, "special").AddComponent<MoneyDisplayUI>();
		win.persImage = Child(win.gameObject, "pers").AddComponent<Image>();
		return win;
	}

	static string Text(GameMatch3 game, string name)
	{
		// Finds the HUD object by name anywhere under the level and reads the string of its
		// ObjectText, such as the steps left.
		return ObjBase.findWithNameDeep(game.gameObject, name).GetComponentInChildren<ObjectText>().text.getString();
	}

	// A finger put on the item and slid to the point, seen through the camera; the item takes the
	// slide from the first point it sees after the touch, so the finger rests there one frame.
	static void Drag(GameObject item, Vector3 to)
	{
		Vector2 a = Camera.main.WorldToScreenPoint(item.transform.position), b = Camera.main.WorldToScreenPoint(to);
		Touch(a, TouchPhase.Began);
		Touch(a, TouchPhase.Moved);
		Touch(b, TouchPhase.Moved);
		Touch(b, TouchPhase.Ended);
		Frames(1);
	}

	static void Touch(Vector2 pos, TouchPhase phase)
	{
		UnityEngine.Touch t = new UnityEngine.Touch();
		t.position = pos;
		t.phase = phase;
		// SetTouches replaces the whole touch list, so each call holds just this one finger.
		Input.SetTouches(t);
		Frames(1);
	}

	// The level scene: 8x8 cells 100 apart under CELLS, the HUD under INTERFACE, item prefabs in Resources,
	// and the items placed by hand, if any, under ITEMS.
	static GameMatch3 Level(string id, GameObject items = null)
	{
		ObjBase.initROOT();
		// A fixed random seed makes the board fill the same way on every run, so the steps found
		// and the counts asserted repeat.
		Random.InitState(1);
		RecordLevel level = LEVELS.GetLevel(id);
		Game.SetCurrLevel(level);
		List<Match3Item.Type> types = new List<Match3Item.Type>(level.items);
		types.AddRange(Match3Item.GetWeaponTypes());
		foreach (Match3Item.Type type in types)
		{
			// Each of the level's item kinds and every booster type gets its prefab loaded by skin
			// name, marked with its type and given a 100x100 collider matching the cell spacing.
			GameObject proto = (GameObject)Resources.Load("match3-items/" + ObjectMatch3Item.GetSkin(type));
			proto.AddComponent<ObjectMatch3Item>().type = type;
			proto.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		}
		Open<MenuIntroUI>("MENU-INTRO");
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		cam.GetComponent<Camera>().orthographicSize = 500;
		// The orthographic camera of size 500 at (350, -300) sits midway between the first and
		// last cell centres, (0, 0) and (700, -700), and shows 500 units above and below that
		// point.
		cam.transform.position = new Vector3(350, -300, -10);

		Frames(1);
		GameObject root = new GameObject(id);
		GameObject cells = Child(root, "CELLS");
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
			{
				GameObject cell = Child(cells, "cell");
				cell.transform.localPosition = new Vector3(i * 100, -j * 100, 0);
				Child(cell, "bg").AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("cell");
				// Each cell gets a bg sprite and a selected renderer with its own material.
				Child(cell, "selected").AddComponent<SpriteRenderer>().material = new Material();
			}
		GameObject face = Child(root, "INTERFACE");
		face.SetActive(false);
		// INTERFACE is filled while inactive so its components start with their children already
		// present.
		face.AddComponent<Interface>().effectStarProtos = new GameObject[0];
		Child(face, "txt-steps").AddComponent<ObjectText>();
		for (int n = 1; n <= 3; n++)
			Child(face, "star-dot-" + n);
		GameObject weapons = Child(face, "WEAPON");
		// The WEAPON bar sits 150 above the HUD origin, with nine slots 50 apart from x 0 to 400.
		weapons.transform.localPosition = Vector3.up * 150;
		for (int n = 0; n < 9; n++)
		{
			GameObject w = Child(weapons, "w" + n);
			w.transform.localPosition = Vector3.right * n * 50;
			w.AddComponent<BoxCollider>();
			Child(w, "pic");
			Child(w, "txt").AddComponent<ObjectText>();
		}
		GameObject goals = Child(face, "PROGRESS");
		goals.AddComponent<ProgressMatch3>();
		goals.AddComponent<Canvas>();
		// PROGRESS holds three goal slots, goal0 to goal2, whose texts the tests read.
		goals.AddComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
		for (int n = 0; n < 3; n++)
		{
			GameObject goal = Child(goals, "goal" + n);
			goal.AddComponent<Animator>();
			Child(goal, "pic");
			Child(goal, "txt").AddComponent<ObjectText>();
		}
		face.SetActive(true);
		if (items != null)
			items.transform.SetParent(root.transform);
		// GameMatch3 is added last, once the board, the HUD and any hand-placed ITEMS are under
		// the root.
		return root.AddComponent<GameMatch3>();
	}

	static T Open<T>(string name) where T : MenuUI
	{
		T menu = new GameObject(name).AddComponent<T>();
		// Each menu gets an Animator, is marked hidable and is found later by the name given.
		menu.gameObject.AddComponent<Animator>();
		menu.hidable = true;
		return menu;
	}
}
