/*
 * Exercises location play against the game's own data tables. It covers story actions gated by
 * completed steps, tools and special money, tool saving, the story cloud, first awards, the
 * orbiting location camera, a person walking a route, and saved item and avatar state restored
 * when a location opens. Scenes are built by hand with only the fields each component reads.
 * Objects are filled while inactive so their startup code sees those fields. Tests that set a
 * current location clear it again with SetCurrLocation(null) so later tests start without one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// Location story rules (issue 8), the story cloud and a person walking a location's route to an item.
public class GameplayTests : GameTest
{
	[Fact]
	public void StoryActionNeedsStepsToolsAndEnergy()
	{
		// action2-3 needs action2-1 and action2-2 done and both BATTERY and TOY_RABBIT held.
		// Missing either the second step or the rabbit keeps it unavailable, as the first two
		// asserts show.
		RecordAction act = LOCATIONS.GetAction("action2-3");
		ACCOUNT.AddActionCompleted("action2-1");
		ACCOUNT.AddTool(ToolType.BATTERY);
		ACCOUNT.AddTool(ToolType.TOY_RABBIT);
		Assert.False(act.IsAvailable(true));

		ACCOUNT.AddActionCompleted("action2-2");
		ACCOUNT.RemoveTool(ToolType.TOY_RABBIT);
		Assert.False(act.IsAvailable(true));

		ACCOUNT.AddTool(ToolType.TOY_RABBIT);
		Assert.True(act.IsAvailable(true));
		// 2 of the location's 15 cost points over its 20 levels.
		Assert.Equal(3, act.GetCost());
		// The cost of 3 is paid in special money: 2 is not enough, and the third unit makes the
		// action ready.
		ACCOUNT.AddMoney(new Money() { special = 2 });
		Assert.False(act.IsReady());
		ACCOUNT.AddMoney(new Money() { special = 1 });
		Assert.True(act.IsReady());

		// Once completed, the action costs nothing and is no longer offered.
		ACCOUNT.AddActionCompleted(act.id);
		Assert.Equal(0, act.GetCost());
		Assert.False(act.IsAvailable(true));
	}

	[Fact]
	public void LastActionCostsTheRestOfItsOwnLocationWhereverThePlayerIs()
	{
		RecordLocation loc = LOCATIONS.GetRecordLocation("loc_2");
		// The player is in loc_0 while loc_2's costs are summed, so the sum must not depend on
		// where the player is. The costs of all of loc_2's actions must add up to its count of
		// match-3 levels.
		Location.SetCurrLocation(LOCATIONS.GetRecordLocation("loc_0"));
		int sum = 0;
		foreach (string id in loc.action_ids)
			sum += LOCATIONS.GetAction(id).GetCost();
		Location.SetCurrLocation(null);
		Assert.Equal(loc.GetMatch3Levels().Count, sum);
	}

	[Fact]
	public void ToolsAreSavedAndReadBack()
	{
		ACCOUNT.AddTool(ToolType.KEY_GATES);
		ACCOUNT.AddTool(new List<ToolType>() { ToolType.BATTERY, ToolType.TOY_RABBIT });
		// action2-3's spend_tools take BATTERY and TOY_RABBIT away, since after reloading only
		// KEY_GATES is left.
		ACCOUNT.RemoveTools(LOCATIONS.GetAction("action2-3").spend_tools);
		// Save writes account.save into the test's working directory, and Reset drops the cached
		// account, so the reads below come from the file.
		ACCOUNT.Save();
		ACCOUNT.Reset();

		Assert.True(ACCOUNT.HasTools(new List<ToolType>() { ToolType.KEY_GATES }));
		Assert.False(ACCOUNT.HasTool(ToolType.BATTERY));
		Assert.Equal(new List<ToolType>() { ToolType.KEY_GATES }, ACCOUNT.GetTools());
	}

	[Fact]
	public void CloudFirstShownWithoutToolsListsTheToolsOfALaterOne()
	{
		ObjBase.initROOT();
		GameObject go = new GameObject("FormCloud");
		go.SetActive(false);
		FormCloud cloud = go.AddComponent<FormCloud>();
		cloud.frame = Child(go, "frame");
		cloud.frame.AddComponent<RectTransform>();
		cloud.textMessage = Child<Text>(go, "message");
		cloud.buttonCost = Child<ButtonCost>(go, "button");
		cloud.toolsTitle = Child<Text>(go, "tools-title");
		cloud.toolsContainer = Child(go, "tools");
		// The second cell's icon is left to ToolCell's own lookup of its child Image.
		Image icon = null;
		for (int i = 0; i < 2; i++)
		{
			ToolCell cell = Child<ToolCell>(cloud.toolsContainer, "tool");
			icon = Child<Image>(cell.gameObject, "icon");
			if (i == 0)
				cell.icon = icon;
		}
		go.SetActive(true);

		// The first Set gives no tools at all. The second Set with two tools must still show the
		// container and fill the second cell with TOY_RABBIT, shown and holding the icon found
		// under it.
		cloud.Set("hello", null, null, null, null, null, null);
		Dictionary<ToolType, bool> tools = new Dictionary<ToolType, bool>() { { ToolType.BATTERY, true }, { ToolType.TOY_RABBIT, false } };
		cloud.Set("need", "go", "tools", tools, new Money() { special = 1 }, delegate { }, null);
		Assert.True(cloud.toolsContainer.activeSelf);
		Assert.Equal(ToolType.TOY_RABBIT, cloud.GetTools()[1].GetTool());
		Assert.True(cloud.GetTools()[1].gameObject.activeSelf);
		Assert.Same(icon, cloud.GetTools()[1].icon);
	}

	[Theory]
	[InlineData("scene1-2", Match3Item.Type.NONE, -1)]
	[InlineData("scene1-1", Match3Item.Type.BARASH, 1)]
	public void FirstAwardAddsMoneyAndTheLevelsBoosterIfAny(string level, Match3Item.Type booster, int count)
	{
		// Each case takes a level's three-star award. scene1-2 names no booster and expects -1,
		// the count reported for a type never received. scene1-1 names BARASH and expects 1.
		RecordAward award = BALLANCE.GetAward(level, 3);
		Assert.Equal(booster, award.person);

		ACCOUNT.AddAward(award);

		// Both awards must give a new account 3 in-game money.
		Assert.Equal(3, ACCOUNT.GetMoney().ingame);
		Assert.Equal(count, ACCOUNT.GetWeapon(booster));
	}

	// The location's camera orbiting its centre at radius 10, facing it from -z.
	static CameraRotor3D Rotor()
	{
		GameObject cam = new GameObject("camera");
		cam.transform.position = new Vector3(0, 0, -10);
		return cam.AddComponent<CameraRotor3D>();
	}

	[Fact]
	public void CameraTurnsToAnItemAtOnceWithItsCallbackOrByATween()
	{
		CameraRotor3D rotor = Rotor();
		GameObject item = new GameObject("item");
		item.transform.position = new Vector3(10, 0, 0);
		bool turned = false;

		// With no duration given, RotateTo turns at once and calls back before returning. Facing
		// an item at +x puts the camera at -x, radius 10 from the centre.
		rotor.RotateTo(item, delegate { turned = true; });
		Assert.True(turned);
		Assert.True((rotor.transform.position - new Vector3(-10, 0, 0)).magnitude < 0.01f);

		item.transform.position = new Vector3(0, 0, 10);
		// A 1 s turn with 0.1 s frames: after 0.3 s the camera must be part way from (-10, 0, 0)
		// toward (0, 0, -10), and after 1.3 s it must have arrived opposite the item at +z.
		rotor.RotateTo(item, null, 1f);
		Frames(3);
		Assert.InRange(rotor.transform.position.x, -9.9f, -0.1f);
		Frames(10);
		Assert.True((rotor.transform.position - new Vector3(0, 0, -10)).magnitude < 0.01f);
	}

	[Fact]
	public void FocusCallbackCanTurnTheFocusOff()
	{
		CameraRotor3D rotor = Rotor();
		GameObject item = new GameObject("item");
		item.transform.position = new Vector3(3, 0, 0);

		// The callback runs with a duration of 0 and turns the focus off. The focus must still be
		// off once FocusOn returns.
		rotor.FocusOn(item, delegate { rotor.FocusOff(null); }, 0);
		Assert.False(rotor.IsFocused());
	}

	[Fact]
	public void FollowingTurnsTheShortWayAcrossTheBackOfTheOrbit()
	{
		CameraRotor3D rotor = Rotor();
		// The camera is put at 170 degrees, and the walker stands at -170 degrees on the orbit.
		// That is 20 degrees away across the back, against 340 degrees the other way.
		rotor.RotateTo(170f * Mathf.PI / 180f, 0);
		GameObject walker = new GameObject("walker");
		walker.transform.position = new Vector3(10 * Mathf.Sin(-170f * Mathf.PI / 180f), 0, 10 * Mathf.Cos(-170f * Mathf.PI / 180f));

		rotor.Follow(walker);
		Frames(1);
		// The expected x is that of angle 172, so in one frame the camera moves 2 degrees from 170
		// toward 180, the short way across the back.
		Assert.Equal(-10 * Mathf.Sin(172f * Mathf.PI / 180f), rotor.transform.position.x, 3);
	}

	[Fact]
	public void PersonWalksTheRouteToTheItemAndCallsBack()
	{
		Route route = new GameObject("route").AddComponent<Route>();
		route.linesNames = new string[] { "1-2", "2-3", "1-4" };
		AddNode(route, "node1", 0, 0);
		AddNode(route, "node2", 4, 0);
		AddNode(route, "node3", 4, 4);
		AddNode(route, "node4", -4, 0);
		Person pers = new GameObject("pers").AddComponent<Person>();
		pers.speed = 2;
		pers.id = "pers";
		Item item = new GameObject("item").AddComponent<Item>();
		item.transform.position = new Vector3(5, 0, 5);
		Person arrived = null;
		Item reached = null;

		// The person starts at the origin with speed 2. The 4 units to (4, 0, 0) take 2 s, or 20
		// frames of 0.1 s, with no callback yet. The next 4 units to (4, 0, 4) take 2 s more, and
		// the extra frame leaves room. The walk ends at that node beside the item at (5, 0, 5),
		// not on the item.
		pers.GoTo(item, route, delegate(Person p, Item it) { arrived = p; reached = it; });
		Frames(20);
		Assert.Null(arrived);
		Assert.True((pers.transform.position - new Vector3(4, 0, 0)).magnitude < 0.01f);

		Frames(21);
		Assert.Same(pers, arrived);
		Assert.Same(item, reached);
		Assert.True((pers.transform.position - new Vector3(4, 0, 4)).magnitude < 0.01f);
		Assert.Equal(pers.transform.position, pers.GetState().place);

		// The saved place comes back to the person when the location opens again.
		Location.SetCurrLocation(LOCATIONS.GetRecordLocation("loc_1"));
		// A new person with the same id, made after the location's state holds the first person's
		// saved state, must take that place within one frame.
		ACCOUNT.SetLocationState(new RecordLocationState() { location_id = "loc_1", avatars = new List<RecordAvatarState>() { pers.GetState() } });
		Person again = new GameObject("pers").AddComponent<Person>();
		again.id = "pers";
		Frames(1);
		Assert.Equal(pers.transform.position, again.transform.position);
		Location.SetCurrLocation(null);
	}

	[Fact]
	public void ActivatedItemWithoutAnimatorHidesItsPartsWhenRestored()
	{
		Location.SetCurrLocation(LOCATIONS.GetRecordLocation("loc_1"));
		// The saved state marks the item activated. Restoring it on an object with no Animator
		// must hide the hideOnComplete part.
		RecordItemState state = new RecordItemState() { id = "item", activated = true, enabled = true };
		ACCOUNT.SetLocationState(new RecordLocationState() { location_id = "loc_1", items = new List<RecordItemState>() { state } });
		Item item = new GameObject("item").AddComponent<Item>();
		item.hideOnComplete = new GameObject[] { Child(item.gameObject, "part") };
		Frames(1);
		Location.SetCurrLocation(null);
		Assert.True(item.IsActivated());
		Assert.False(item.hideOnComplete[0].activeSelf);
	}

	// A location of one item with no person listed, whose action was done in its level: the
	// intro comes from Resources as its prefab would, the cloud and the HUD are in the scene.
	[Fact]
	public void ItemDoneInItsLevelThatAnyoneMayReachAwardsItsToolsOnReturn()
	{
		ObjBase.initROOT();
		// action0-3 is done before the location opens, and the current location is the one that
		// owns that action.
		ACCOUNT.AddActionCompleted("action0-3");
		Location.SetCurrLocation(LOCATIONS.GetLocationByActionId("action0-3"));
		((GameObject)Resources.Load("MENU-INTRO-LOCATION")).AddComponent<MenuIntroUI>().gameObject.AddComponent<Animator>();
		// The intro prefab from Resources has already got its MenuIntroUI and Animator, so it can
		// be found by name and closed with OnOk later. The cloud is filled while inactive.
		GameObject form = new GameObject("FormCloud");
		form.SetActive(false);
		FormCloud cloud = form.AddComponent<FormCloud>();
		form.AddComponent<Animator>();
		form.AddComponent<RectTransform>();
		cloud.hidable = true;
		cloud.frame = Child(form, "frame");
		cloud.frame.AddComponent<RectTransform>();
		cloud.textMessage = Child<Text>(form, "text");
		cloud.toolsTitle = Child<Text>(form, "tools");
		cloud.buttonCost = Child<ButtonCost>(form, "cost");
		cloud.OnCloseEvent = new UnityEvent();
		form.SetActive(true);
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraRotor3D>();
		// The HUD goes under ROOT as INTERFACE and is filled while inactive. It has no star
		// effects and gets a control item prototype for items to show.
		GameObject hud = Child(ObjBase.ROOT, "INTERFACE");
		hud.SetActive(false);
		InterfaceUI ui = hud.AddComponent<InterfaceUI>();
		hud.AddComponent<RectTransform>();
		ui.effectStarProtos = new GameObject[0];
		ui.itemControlProto = new GameObject("control").AddComponent<ControlItem>();
		ui.itemControlProto.gameObject.AddComponent<RectTransform>();
		hud.SetActive(true);
		Item item = new GameObject("item").AddComponent<Item>();
		item.id = "action0-3";
		// An empty person_ids list is the case of an item anyone may reach, as the test name puts
		// it.
		item.person_ids = new List<string>();
		item.cameraView = new GameObject("view").AddComponent<Camera>();
		GameObject scene = new GameObject("location");
		scene.SetActive(false);
		Location location = scene.AddComponent<Location>();
		location.items = new Item[] { item };
		location.persons = new Person[0];
		location.autofocus = false;
		scene.SetActive(true);
		// Twenty frames let the location start and show the intro, and eighty more after OnOk let
		// the level's outcome play out. The item must then be activated and UNLOCKER granted, with
		// no exception logged.
		Frames(20);
		GameObject.Find("MENU-INTRO-LOCATION").GetComponent<MenuIntroUI>().OnOk();
		Frames(80);
		Location.SetCurrLocation(null);
		Assert.True(item.IsActivated());
		Assert.True(ACCOUNT.HasTool(ToolType.UNLOCKER));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Nodes are children of the route at height 0, placed by x and z.
	/// </summary>
	static void AddNode(Route route, string name, float x, float z)
	{
		GameObject node = new GameObject(name);
		node.transform.SetParent(route.transform);
		node.transform.localPosition = new Vector3(x, 0, z);
	}
}
