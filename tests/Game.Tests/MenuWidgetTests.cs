/*
 * Drives menu and widget components through simulated frames and taps, then checks their visible
 * state and the account's saved values. Each test builds bare GameObjects with the component and
 * child references a prefab would give, using the Widget, Menu and Button helpers at the bottom,
 * and advances time with Frames. Taps go through Tap, which makes a main camera if none exists and
 * feeds a touch Began and then Ended at the object's screen position, so the object needs the
 * collider that Button adds. Most tests call ObjBase.initROOT before making menus, and some call
 * ACCOUNT.Reset to check that a setting was saved.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Menus and widgets (issue 7): timer display, settings toggles (job 19), level cells (job 4),
// no-life, no-money and pause menus (jobs 9, 10, 23).
public class MenuWidgetTests : GameTest
{
	[Fact]
	public void ChestTimerCountsDownThenCallsBackAndTheChestOpens()
	{
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		// The open time is taken from DateTime.UtcNow, so the countdown follows the real clock,
		// not the simulated frames.
		ACCOUNT.RestartChest(RecordChest.Type.COOPER, DateTime.UtcNow.AddSeconds(2));
		MenuChestUI_Item chest = Widget<MenuChestUI_Item>("chest");
		chest.chestType = RecordChest.Type.COOPER;
		chest.icon = Widget<Image>("icon");
		chest.cost = Widget<MoneyDisplayUI>("cost");
		chest.buttonOpen = new GameObject("open");
		chest.buttonBuy = new GameObject("buy");
		chest.timer = Widget<TimerDisplay>("timer");
		chest.timer.text = Widget<Text>("time");
		// With an alarm threshold of 3600 seconds, two remaining seconds are well under it, so the
		// first frame is expected to use the alarm colour.
		chest.timer.secsAlarm = 3600;

		Frames(1, 0.1f);
		string first = chest.timer.text.text;
		Assert.Equal(Tools.SecondsToString(2f), first);
		Assert.Equal(chest.timer.colorAlarm, chest.timer.text.color);
		Assert.False(chest.buttonOpen.activeSelf);

		// Real time has to pass because the open time was set from the wall clock. 2100 ms clears
		// the two seconds with 100 ms to spare, and the 20 frames give the widget time to notice.
		Thread.Sleep(2100);
		Frames(20, 0.1f);
		Assert.True(chest.buttonOpen.activeSelf);
		Assert.False(chest.buttonBuy.activeSelf);
		// Once ready, the timer is expected to stay active and show READY instead of a count,
		// while the open button replaces the buy button.
		Assert.Equal("READY", chest.timer.text.text);
		Assert.True(chest.timer.gameObject.activeSelf);
	}

	[Fact]
	public void TappingTheMusicToggleMutesTheMusicAndSavesIt()
	{
		ObjBase.initROOT();
		ControlMusic music = Button<ControlMusic>("music");
		Frames(1);
		// The music starts on, so the three taps go off, on, off and leave it muted.
		Assert.True(music.GetState());

		Tap(music.gameObject);
		Assert.True(SoundManager.MANAGER.isMuted());
		Tap(music.gameObject);
		Assert.False(SoundManager.MANAGER.isMuted());
		Tap(music.gameObject);

		// After the reset, both the saved account flag and the toggle are expected to read muted.
		ACCOUNT.Reset();
		Assert.False(ACCOUNT.GetMusicState());
		Assert.False(music.GetState());
	}

	[Fact]
	public void MusicToggleFollowsMutingDoneElsewhere()
	{
		ObjBase.initROOT();
		ControlMusic music = Button<ControlMusic>("music");
		Frames(1);
		// Mutes through SoundManager, not through the toggle. A frame is needed before the toggle
		// is expected to reflect the change.
		SoundManager.MANAGER.Mute();
		Frames(1);
		Assert.False(music.GetState());
		SoundManager.MANAGER.Unmute();
		Frames(1);
		Assert.True(music.GetState());
	}

	[Fact]
	public void TappingTheSoundToggleMutesTheSoundsAndSavesIt()
	{
		ObjBase.initROOT();
		ControlSound sound = Button<ControlSound>("sound");
		Frames(1);
		Assert.False(ObjBase.mute);

		Tap(sound.gameObject);
		Assert.True(ObjBase.mute);
		// A reset follows each tap so that the saved state is checked, not just ObjBase.mute. The
		// saved flag is the inverse of mute.
		ACCOUNT.Reset();
		Assert.False(ACCOUNT.GetSoundState());

		Tap(sound.gameObject);
		Assert.False(ObjBase.mute);
		ACCOUNT.Reset();
		Assert.True(ACCOUNT.GetSoundState());
	}

	[Fact]
	public void LevelCellPassesTapsOnlyWhileItsLevelIsOpen()
	{
		RecordLevel[] levels = LEVELS.GetLevels();
		string tapped = null;
		ObjectCell first = Button<ObjectCell>("cell-1");
		ObjectCell second = Button<ObjectCell>("cell-2");
		// Both cells would otherwise sit at the origin with overlapping colliders. Moving the
		// second one two units right lets a tap reach only one cell.
		second.transform.position = Vector3.right * 2;
		GameObject star = new GameObject("star-1");
		star.transform.SetParent(first.transform);
		first.Init(levels[0], delegate(string id) { tapped = id; });
		second.Init(levels[1], delegate(string id) { tapped = id; });
		first.Redraw();
		second.Redraw();
		// Before any results are recorded, the star under the first cell is expected to be hidden.
		Assert.False(star.activeSelf);

		// Only the first level is expected to be open, so a tap on the second cell must not reach
		// the shared callback.
		Tap(second.gameObject);
		Assert.Null(tapped);
		Tap(first.gameObject);
		Assert.Equal(levels[0].id, tapped);
	}

	[Fact]
	public void LevelItemDrawnWithNoStarsShowsTheStarsEarnedLater()
	{
		RecordLevel level = LEVELS.GetLevels()[0];
		GameIndexItem item = Button<GameIndexItem>("item");
		// Each child is a sprite named to match the names the item's star lookups use, such as
		// star-1.
		foreach (string name in new[] { "pic", "star-1", "star-2", "star-3" })
			ResourceManager.createSprite("interface", "star-empty.png", name).transform.SetParent(item.transform);
		item.Init(level, null);
		GameObject star = ObjBase.findWithNameDeep(item.gameObject, "star-1");
		Assert.False(star.activeSelf);

		// Two stars are recorded after the first draw, so Redraw is expected to show them with the
		// full sprite.
		ACCOUNT.AddResults(level.id, 2);
		item.Redraw();
		Assert.True(star.activeSelf);
		Assert.Equal("star-full.png", star.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.True(ObjBase.findWithNameDeep(item.gameObject, "star-3").activeSelf);
	}

	[Fact]
	public void NoLifeMenuBuysLivesForMoneyThenTheCallerRedraws()
	{
		ObjBase.initROOT();
		// Spending five lives leaves zero. Money is set to LIFE_COST + 7 so that one purchase is
		// expected to leave exactly 7.
		for(int i = 0; i < 5; i++)
			ACCOUNT.SpendLife();
		ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.LIFE_COST + 7 });
		MenuNoLifeUI menu = Menu<MenuNoLifeUI>("MENU-NOLIFE");
		ControlLifeUI lifes = Widget<ControlLifeUI>("lifes");
		lifes.timer = Widget<TimerDisplay>("timer");
		lifes.timer.text = Widget<Text>("time");
		lifes.textCount = Widget<Text>("count");
		Frames(1);

		// With no lives left, tapping the lives widget is expected to open the no-life menu.
		lifes.OnTap();
		Assert.True(menu.IsActive());
		menu.OnBuy();
		Frames(6, 0.1f);
		Assert.Equal(5, ACCOUNT.GetLife());
		Assert.Equal(7, ACCOUNT.GetMoney().ingame);
		Assert.Equal("5", lifes.textCount.text);
	}

	[Fact]
	public void ExtraStepsWithoutMoneyGoThroughNoMoneyAndBuyOnceTheMoneyIsThere()
	{
		ObjBase.initROOT();
		int bought = 0;
		MenuGameFailUI fail = Menu<MenuGameFailUI>("MENU-FAIL");
		MenuNoMoneyUI noMoney = Menu<MenuNoMoneyUI>("MENU-NOMONEY");
		// The delegate counts calls to the buy action given to the fail menu.
		fail.Set("title", "message", "fail", delegate { bought++; });
		fail.SwitchOn();
		Frames(1);

		// With no money, the purchase is expected to open the no-money menu instead of calling
		// back.
		fail.OnBuySteps();
		Frames(6, 0.1f);
		Assert.True(noMoney.IsActive());
		Assert.Equal(0, bought);

		// the bank (no menu here) tops the money up, then the no-money menu's OK retries
		ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.EXTRA_STEPS_COST });
		noMoney.OnBank();
		Frames(6, 0.1f);
		Assert.Equal(1, bought);
		Assert.False(noMoney.IsActive());
	}

	[Fact]
	public void MenuReopenedByItsCloseCallbackStaysOpenWithItsNewCallbacks()
	{
		ObjBase.initROOT();
		MenuUI menu = Menu<MenuUI>("MENU-MESSAGE");
		int oks = 0;
		Frames(1);
		menu.SwitchOn();
		// The close callback reopens the same menu with a new OK action. This checks that the
		// pending close does not hide the menu again after the callback has shown it.
		menu.SwitchOff(delegate {
			menu.Set(delegate { oks++; }, null);
			menu.SwitchOn();
		});
		Frames(6, 0.1f);
		Assert.True(menu.IsActive());
		Assert.True(menu.gameObject.activeSelf);

		// OK runs the new callback once. With no reopen this time, the object ends inactive.
		menu.OnOk();
		Frames(6, 0.1f);
		Assert.Equal(1, oks);
		Assert.False(menu.gameObject.activeSelf);
	}

	[Fact]
	public void PauseMenuHoldsTheGameUntilClosedAndOffersGiveUpOnlyInMatch3()
	{
		ObjBase.initROOT();
		// Game.pauseCount is static and may already be non-zero, so every check is relative to the
		// value read here.
		int paused = Game.pauseCount;
		MenuPauseUI pause = Menu<MenuPauseUI>("MENU-PAUSE");
		pause.buttonGiveUp = new GameObject("give-up");
		GameObject hudObj = new GameObject("hud");
		// The object stays inactive while its fields are set, so Interface does not start with
		// them unset.
		hudObj.SetActive(false);
		Interface hud = hudObj.AddComponent<Interface>();
		hud.effectStarProtos = new GameObject[0];
		hud.mode = Interface.Mode.LOCATION;
		hudObj.SetActive(true);
		Frames(1);

		hud.OnPause();
		Assert.True(pause.IsActive());
		Assert.False(pause.buttonGiveUp.activeSelf);
		Assert.Equal(paused + 1, Game.pauseCount);
		// A second OnPause while the menu is open is expected not to add another hold.
		hud.OnPause();
		Assert.Equal(paused + 1, Game.pauseCount);

		pause.OnClose();
		Frames(6, 0.1f);
		Assert.Equal(paused, Game.pauseCount);
		// Switching to MATCH3 mode is expected to show the give-up button that LOCATION mode hid.
		hud.mode = Interface.Mode.MATCH3;
		hud.OnPause();
		Assert.True(pause.buttonGiveUp.activeSelf);
		Assert.Equal(paused + 1, Game.pauseCount);
	}

	[Fact]
	public void LocationIntroShowsTheLocationAndItsCloseButtonLeaves()
	{
		ObjBase.initROOT();
		RecordLocation location = LOCATIONS.GetRecordLocation(0);
		MenuIntroUI intro = Menu<MenuIntroUI>("MENU-INTRO-LOCATION");
		intro.textTitle = Widget<Text>("title");
		intro.textMessage = Widget<Text>("message");
		string done = null;
		Frames(1);

		// The first delegate is the go action and the second is the close action, so OnClose must
		// pick the close action.
		intro.Set(location, delegate { done = "go"; }, delegate { done = "close"; });
		intro.SwitchOn();
		Assert.Equal(location.text_title.getString(), intro.textTitle.text);
		Assert.Equal(location.text_intro.getString(), intro.textMessage.text);
		intro.OnClose();
		Frames(6, 0.1f);
		Assert.Equal("close", done);
	}

	static T Widget<T>(string name) where T : Component
	{
		// Each call makes a new root object, named for lookups, that carries one component of type
		// T.
		return new GameObject(name).AddComponent<T>();
	}

	// A hidable menu object registered under its resource name, as the prefab would give it.
	static T Menu<T>(string name) where T : MenuUI
	{
		T menu = Widget<T>(name);
		menu.gameObject.AddComponent<Animator>();
		menu.hidable = true;
		return menu;
	}

	static T Button<T>(string name) where T : TouchObject
	{
		T button = Widget<T>(name);
		// The BoxCollider lets Tap find the object at a screen point.
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	// A finger down and up on the object, seen through the camera by TouchObjectController.
	static void Tap(GameObject obj)
	{
		// An orthographic camera at z -10 looks along +z, so it sees objects at z 0. It is made
		// only when no object is tagged MainCamera.
		if(Camera.main == null) {
			GameObject cam = new GameObject("camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographic = true;
			cam.transform.position = new Vector3(0, 0, -10);
		}
		Vector2 pos = Camera.main.WorldToScreenPoint(obj.transform.position);
		// One frame before each phase keeps Began and Ended in separate frames. The two frames at
		// the end give the tap handlers time to run.
		Frames(1);
		Input.SetTouches(Finger(pos, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(Finger(pos, TouchPhase.Ended));
		Frames(2);
	}

	static Touch Finger(Vector2 pos, TouchPhase phase)
	{
		// Only position and phase are set, and the rest of the Touch stays at its defaults.
		Touch t = new Touch();
		t.position = pos;
		t.phase = phase;
		return t;
	}
}
