/*
 * Exercises lives, chests, homes, collections and the bag against the account and balance data,
 * mostly by building bare components with hand-wired children and reading back ACCOUNT state. The
 * helpers at the bottom build the parts: ChestItem, Home, Bar, CollectionMenu, Cells and
 * HomesButton name their children to match the component lookups, In turns an offset in seconds
 * into a UTC time, and OpenCracker records results on the first five levels before fetching a
 * collection. Timed rules are checked with ranges a few seconds wide, because the clock runs
 * between setting a time and reading what remains. Several tests end by asserting that
 * Host.Exceptions is empty, so errors raised inside frames also fail them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using Xunit;
using Chest = RecordChest.Type;

// Lives, chests, homes, collections and the bag (jobs 10 to 14).
public class ProgressTests : GameTest
{
	[Fact]
	public void LevelStartSpendsALifeThatLifeManagerGivesBackInTime()
	{
		ObjBase.initROOT();
		MenuIntroUI intro = Menu<MenuIntroUI>("MENU-INTRO");
		Frames(1);
		// With a current level set, adding a Game component is expected to show the intro. The
		// life is still there until OK is pressed.
		Game.SetCurrLevel(LEVELS.GetLevels()[0]);
		new GameObject("game").AddComponent<Game>();
		Frames(2);
		Assert.True(intro.IsActive());
		Assert.Equal(5, ACCOUNT.GetLife());

		intro.OnOk();
		Frames(6);
		// The current level is static, so it is cleared before the checks to keep it from carrying
		// over.
		Game.SetCurrLevel(null);
		Assert.Equal(4, ACCOUNT.GetLife());
		// The predicate picks scheduled notification 100, which this test treats as the life
		// notification. Its delay is allowed five seconds of slack below LIFE_RESTORE_TIME.
		Predicate<ScheduledNotification> life = delegate(ScheduledNotification n) { return n.id == 100; };
		Assert.True(Manager.Instance.scheduled.Find(life).triggerInSeconds >= BALLANCE.LIFE_RESTORE_TIME - 5);

		// Rather than wait out the restore time, it is cut to a second.
		RecordData data = BALLANCE.GetBallance();
		// lrt is restored in finally because the balance data is shared. A failure during the wait
		// would otherwise leave every later test with one-second restores.
		int restore = data.lrt;
		data.lrt = 1;
		try { Thread.Sleep(1100); Frames(1); } finally { data.lrt = restore; }
		Assert.Equal(5, ACCOUNT.GetLife());
		// Once the life is back, the notification is expected to be gone.
		Assert.Null(Manager.Instance.scheduled.Find(life));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LivesBackAfterAnAbsenceKeepTheTimeTowardTheNextOne()
	{
		ObjBase.initROOT();
		for (int i = 0; i < 3; i++)
			ACCOUNT.SpendLife();
		int restore = BALLANCE.LIFE_RESTORE_TIME;
		// Example: with a restore time R, spending 2.5 R ago gives two of the three lives back,
		// which leaves 4 lives. The half R already passed counts toward the third life, so about
		// R/2 remains.
		ACCOUNT.SetSpendLifeTime(DateTime.UtcNow.AddSeconds(-2.5 * restore));
		Frames(1);
		Assert.Equal(4, ACCOUNT.GetLife());
		Assert.InRange(LifeManager.GetLifeSeconds(), restore / 2 - 5, restore / 2 + 5);
	}

	[Fact]
	public void LivesStayWithinZeroToFiveAndTheWaitCountsEachMissingLife()
	{
		ObjBase.initROOT();
		// Adding three lives to full lives is expected to cap at five, with nothing left to wait
		// for.
		ACCOUNT.AddLife(3);
		Assert.Equal(5, ACCOUNT.GetLife());
		Assert.Equal(0, LifeManager.GetTotalLifeSeconds());
		// Six spends from five stop at zero. The total wait is five restore periods, minus the few
		// seconds since the spend.
		for (int i = 0; i < 6; i++)
			ACCOUNT.SpendLife();
		Assert.Equal(0, ACCOUNT.GetLife());
		Assert.InRange(LifeManager.GetTotalLifeSeconds(), 5 * BALLANCE.LIFE_RESTORE_TIME - 5, 5 * BALLANCE.LIFE_RESTORE_TIME);
	}

	[Fact]
	public void HeartsBuyButtonShowsAtNoLivesAndBuysFiveOnceTheMoneyIsThere()
	{
		ObjBase.initROOT();
		MenuNoMoneyUI noMoney = Menu<MenuNoMoneyUI>("MENU-NOMONEY");
		for (int i = 0; i < 5; i++)
			ACCOUNT.SpendLife();
		ControlLife hearts = new GameObject("lifes").AddComponent<ControlLife>();
		hearts.heartOn = Resources.Load<Sprite>("on");
		hearts.heartOff = Resources.Load<Sprite>("off");
		for (int i = 0; i < 5; i++)
			Child<SpriteRenderer>(hearts.gameObject, "heart" + i);
		Child<ObjectText>(hearts.gameObject, "timer");
		TouchObject buy = new GameObject("buy").AddComponent<TouchObject>();
		Child<ObjectText>(buy.gameObject, "txt-cost");
		hearts.buttonBuyLife = buy.gameObject;
		Frames(1);
		SpriteRenderer[] sprites = hearts.GetComponentsInChildren<SpriteRenderer>();
		Assert.Same(hearts.heartOff, sprites[0].sprite);
		Assert.True(buy.gameObject.activeSelf);

		// The first tap has no money, so the no-money menu is expected to open and the lives stay
		// at zero.
		buy.activateOnTap();
		Assert.True(noMoney.IsActive());
		Assert.Equal(0, ACCOUNT.GetLife());

		// Exactly LIFE_COST is given, so buying all five lives is expected to leave zero money,
		// the last heart on and the buy button hidden.
		ACCOUNT.AddMoney(new Money() { ingame = BALLANCE.LIFE_COST });
		buy.activateOnTap();
		Frames(1);
		Assert.Equal(5, ACCOUNT.GetLife());
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Assert.Same(hearts.heartOn, sprites[4].sprite);
		Assert.False(buy.gameObject.activeSelf);
	}

	[Fact]
	public void ChestOpensOnlyOnceItsTimeHasComePaysItsRewardAndRestarts()
	{
		ObjBase.initROOT();
		// The chest opens an hour from now, so OnOpen is expected to add no content child.
		MenuChestUI_Item chest = ChestItem(Chest.COOPER, In(3600));
		Assert.Equal("COPPER CHEST", chest.title.text);
		chest.OnOpen();
		Assert.Null(chest.GetComponentInChildren<ChestContentUI>());

		// Moving the open time one second into the past lets it open. Tapping the content pays the
		// reward and restarts the chest at CHEST_COOPER_TIME.
		ACCOUNT.RestartChest(Chest.COOPER, In(-1));
		chest.OnOpen();
		chest.GetComponentInChildren<ChestContentUI>().OnTap();
		Assert.InRange(ACCOUNT.GetMoney().ingame, 3, 14);
		Assert.InRange(ChestManager.GetChestSeconds(Chest.COOPER), BALLANCE.CHEST_COOPER_TIME - 5, BALLANCE.CHEST_COOPER_TIME);
		Assert.True(chest.buttonBuy.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BuyingALockedChestAsksForMoneyThenTakesItsCostAndOpensIt()
	{
		ObjBase.initROOT();
		MenuNoMoneyUI noMoney = Menu<MenuNoMoneyUI>("MENU-NOMONEY");
		MenuChestUI_Item chest = ChestItem(Chest.SILVER, In(3600));
		// The chests menu is switched on first so the test can check that it comes back after the
		// no-money detour.
		chest.menu.SwitchOn();
		chest.OnBuy();
		Frames(6);
		Assert.True(noMoney.IsActive());

		// Exactly the silver cost is added, so buying leaves zero in-game money, and the reward
		// arrives as special money.
		ACCOUNT.AddMoney(BALLANCE.GetChestCost(Chest.SILVER));
		noMoney.OnBank();
		Frames(6);
		Assert.True(chest.menu.IsActive());
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		chest.GetComponentInChildren<ChestContentUI>().OnTap();
		Assert.InRange(ACCOUNT.GetMoney().special, 1, 14);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ChestButtonCountsReadyChestsAndOpensTheChestsMenuOnce()
	{
		ObjBase.initROOT();
		// With no chests set yet, the result is expected to be null, not an empty list.
		Assert.Null(ChestManager.GetOpenChests());
		GameObject obj = new GameObject("chests");
		ObjectText txt = Child<ObjectText>(obj, "txt");
		Animation anim = Anim(Child(obj, "chest"));
		ControlChest button = obj.AddComponent<ControlChest>();
		Frames(1);
		Assert.False(txt.gameObject.activeSelf);

		ACCOUNT.RestartChest(Chest.COOPER, In(-1));
		// Three chests are set at or before now, but the count shown is expected to be 2.
		ACCOUNT.RestartChest(Chest.GOLDEN, In(0));
		ACCOUNT.RestartChest(Chest.NUSHA, In(-1));
		Frames(1);
		Assert.Equal("2", txt.text.getString());
		Assert.True(anim.isPlaying);

		// Two taps are expected to leave a single chests menu under ROOT, not one per tap.
		button.activateOnTap();
		button.activateOnTap();
		Assert.Single(ObjBase.findWithNameDeepSet(ObjBase.ROOT, "MENU-CHESTS"));
	}

	[Fact]
	public void ChestRewardsFollowTheirKindAndFreeChestsAreCopperOrSilver()
	{
		List<Chest> free = new List<Chest>();
		// Forty fixed seeds make the draws repeat from run to run. Both kinds of free chest are
		// expected among them.
		for (int seed = 0; seed < 40; seed++) {
			UnityEngine.Random.InitState(seed);
			Assert.InRange(BALLANCE.GetRandomChest(Chest.COOPER).money.ingame, 3, 14);
			RecordChest silver = BALLANCE.GetRandomChest(Chest.SILVER);
			Assert.Equal(0, silver.money.ingame);
			Assert.InRange(silver.money.special, 1, 14);
			Assert.NotEqual(Match3Item.Type.NONE, BALLANCE.GetRandomChest(Chest.GOLDEN).personType);
			free.Add(BALLANCE.GetRandomChest());
		}
		Assert.Contains(Chest.SILVER, free);
		Assert.Contains(Chest.COOPER, free);
		Assert.DoesNotContain(Chest.GOLDEN, free);
	}

	[Fact]
	public void HomeOpensForItsCrystalsAndItsPersonComesAtOnceThenAfterTheHomeTime()
	{
		ObjBase.initROOT();
		// Nine of special money is not enough. The tenth makes the open button show, and opening
		// spends all ten.
		ACCOUNT.AddMoney(new Money() { special = 9 });
		ObjectHome home = Home(Chest.EZHIK);
		GameObject open = ObjBase.findWithNameDeep(home.gameObject, "button-open");
		Frames(1);
		Assert.False(open.activeSelf);
		Assert.False(home.CanBeOpen());

		ACCOUNT.AddMoney(new Money() { special = 1 });
		Frames(1);
		Assert.True(open.activeSelf);
		Assert.True(home.CanBeOpen());
		open.GetComponent<TouchObject>().activateOnTap();
		Assert.Equal(0, ACCOUNT.GetMoney().special);
		Assert.True(home.PersonReady());

		Frames(1);
		// Tapping the content the home spawned is expected to give one EZHIK weapon and start the
		// home time again.
		home.GetComponentInChildren<ChestContent>().GetComponent<TouchObject>().activateOnTap();
		Frames(6);
		Assert.Equal(1, ACCOUNT.GetWeapon(Match3Item.Type.EZHIK));
		Assert.False(home.PersonReady());
		Assert.InRange(ChestManager.GetChestSeconds(Chest.EZHIK), BALLANCE.HOME_EZHIK_TIME - 5, BALLANCE.HOME_EZHIK_TIME);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HomesButtonShowsOnceAHomeExistsAndPlaysWhenItsTimeHasCome()
	{
		// Each button is made after the chest state is set. The first one, made with no home,
		// stays hidden.
		ButtonHomes none = HomesButton();
		Frames(1);
		Assert.False(none.gameObject.activeSelf);

		ACCOUNT.RestartChest(Chest.NUSHA, In(3600));
		ButtonHomes button = HomesButton();
		Frames(1);
		Animation anim = button.GetComponent<Animation>();
		Assert.True(anim.gameObject.activeSelf);
		Assert.False(anim.isPlaying);

		ACCOUNT.RestartChest(Chest.NUSHA, In(-1));
		// A long frame is given for the button to notice that the home's time has come.
		Frames(1, 1.5f);
		Assert.True(anim.isPlaying);
	}

	[Fact]
	public void CollectionStartsWhenOpenCompletesWithItsToolsAndTakingPaysItsReward()
	{
		ObjBase.initROOT();
		MenuCollection start = CollectionMenu("MENU-COLLECTION-START");
		MenuCollection done = CollectionMenu("MENU-COLLECTION-COMPLETE");
		RecordCollection cracker = OpenCracker();
		int shown = 0;
		// The start menu's completion shows the next menu, as a caller may chain them.
		CollectionsManager.CheckAndShow(delegate
		{
			shown++;
			// Adding the tools inside the callback completes the collection, so the nested check
			// shows the complete menu.
			ACCOUNT.AddTool(cracker.required_tools);
			CollectionsManager.CheckAndShow(delegate { shown++; });
		});
		Assert.True(start.IsActive());
		// Showing the start menu does not complete the collection.
		Assert.False(ACCOUNT.GetCollectionState(cracker.id).complete);
		start.OnClose();
		Frames(6);
		Assert.Equal(1, shown);
		Assert.True(done.IsActive());
		done.OnTake();
		// Taking pays three BIBI and marks the collection received. The nested callback then runs,
		// which makes shown 2.
		Frames(20);
		Assert.Equal(3, ACCOUNT.GetWeapon(Match3Item.Type.BIBI));
		Assert.True(ACCOUNT.GetCollectionState(cracker.id).received);
		Assert.Equal(2, shown);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TakingACompleteCollectionThatHasNoStateYetPaysItsReward()
	{
		ObjBase.initROOT();
		MenuCollection done = CollectionMenu("MENU-COLLECTION-COMPLETE");
		RecordCollection cracker = OpenCracker();
		ACCOUNT.AddTool(cracker.required_tools);
		// The tools are held, but no state exists yet for the collection.
		Assert.Null(ACCOUNT.GetCollectionState(cracker.id));
		done.Show(cracker, null);
		Assert.True(done.item.buttonTake.activeSelf);

		done.OnTake();
		Frames(20);
		Assert.Equal(3, ACCOUNT.GetWeapon(Match3Item.Type.BIBI));
		Assert.True(ACCOUNT.GetCollectionState(cracker.id).received);
	}

	[Fact]
	public void CollectionNotDoneInItsTimeIsLostAndTakingItPaysNothing()
	{
		ObjBase.initROOT();
		MenuCollection failed = CollectionMenu("MENU-COLLECTION-FAILED");
		RecordCollection cracker = OpenCracker();
		RecordCollectionState state = ACCOUNT.StartCollection(cracker);
		// The start date is put two days back, stored as a file time, to pass the collection's
		// time limit.
		state.start_date = DateTime.UtcNow.AddDays(-2).ToFileTimeUtc();
		ACCOUNT.SetCollection(state);
		CollectionsManager.CheckAndShow(null);
		Assert.True(failed.IsActive());
		Assert.Equal("TXT_OK", failed.item.buttonTake.GetComponentInChildren<Text>(true).text);

		failed.OnTake();
		Frames(6);
		// Taking a lost collection is expected to pay nothing and to mark it lost.
		Assert.Equal(-1, ACCOUNT.GetWeapon(Match3Item.Type.BIBI));
		Assert.True(ACCOUNT.GetCollectionState(cracker.id).lost);
		Assert.False(failed.IsActive());
	}

	[Fact]
	public void BagListsToolsAndBoostersAndATappedToolShowsItsAbout()
	{
		ObjBase.initROOT();
		ACCOUNT.AddTool(ToolType.BATTERY);
		ACCOUNT.AddWeapon(Match3Item.Type.NUSHA, 2);
		MenuBag bag = Menu<MenuBag>("MENU-BAG");
		bag.containerTools = Child(bag.gameObject, "tools");
		bag.containerBoosters = Child(bag.gameObject, "boosters");
		bag.containerCollections = Child(bag.gameObject, "collections");
		bag.cellsContainerTools = Cells(bag.containerTools);
		bag.cellsContainerBoosters = Cells(bag.containerBoosters);
		bag.buttonTools = Child<ButtonTrigger>(bag.gameObject, "b-tools");
		bag.buttonBoosters = Child<ButtonTrigger>(bag.gameObject, "b-boosters");
		bag.buttonCollections = Child<ButtonTrigger>(bag.gameObject, "b-collections");
		MenuToolAboutUI about = Menu<MenuToolAboutUI>("MENU-TOOL-ABOUT");
		about.pic = Child<Image>(about.gameObject, "pic");
		about.title = Child<Text>(about.gameObject, "title");
		about.about = Child<Text>(about.gameObject, "about");
		Frames(1);

		bag.SwitchOn();
		ToolCell[] tools = bag.cellsContainerTools.GetComponentsInChildren<ToolCell>();
		// Fifteen cells are expected in each tab, though only one tool and one booster are held.
		Assert.Equal(15, tools.Length);
		Assert.Equal(ToolType.BATTERY, tools[0].GetTool());
		tools[0].OnTap();
		Assert.True(about.IsActive());
		Assert.Equal(RecordLocalization.getStringLoc("BATTERY-name").getString(), about.title.text);

		// Switching tabs is expected to hide the tools container and turn the tools button off.
		bag.buttonBoosters.OnTap();
		Assert.False(bag.containerTools.activeSelf);
		Assert.False(bag.buttonTools.IsOn);
		ToolCell[] boosters = bag.cellsContainerBoosters.GetComponentsInChildren<ToolCell>();
		Assert.Equal(15, boosters.Length);
		Assert.Equal(Match3Item.Type.NUSHA, boosters[0].GetItemType());
		Assert.Equal("2", boosters[0].textCount.text);
	}

	static RecordCollection OpenCracker()
	{
		// A frame runs first, then one-star results are recorded on levels 0 to 4 before the
		// collection is fetched.
		Frames(1);
		for (int i = 0; i < 5; i++)
			ACCOUNT.AddResults(LEVELS.GetLevel(i).id, 1);
		return COLLECTIONS.GetCollection("collection_cracker");
	}

	static MenuCollection CollectionMenu(string name)
	{
		MenuCollection menu = Menu<MenuCollection>(name);
		MenuBagCollectionItem item = Child<MenuBagCollectionItem>(menu.gameObject, "item");
		item.gameObject.AddComponent<RectTransform>();
		item.title = Child<Text>(item.gameObject, "title");
		item.rewardContainer = Child<GridLayoutGroup>(item.gameObject, "rewards");
		// The reward cell template sits inside the reward grid.
		item.rewardCellProto = Child<ToolCell>(item.rewardContainer.gameObject, "cell");
		item.rewardCellProto.icon = Child<Image>(item.rewardCellProto.gameObject, "icon");
		item.bmarkItems = Child(menu.gameObject, "bag");
		item.buttonTake = Child(item.gameObject, "take");
		Child<Text>(item.buttonTake, "text");
		menu.item = item;
		return menu;
	}

	static MenuChestUI_Item ChestItem(Chest type, DateTime openTime)
	{
		// The chest time is set before the item's first frame, so it is drawn with that time.
		ACCOUNT.RestartChest(type, openTime);
		MenuChestUI_Item chest = new GameObject("chest").AddComponent<MenuChestUI_Item>();
		chest.chestType = type;
		chest.icon = Child<Image>(chest.gameObject, "icon");
		chest.title = Child<Text>(chest.gameObject, "title");
		chest.cost = Child<MoneyDisplayUI>(chest.gameObject, "cost");
		chest.buttonOpen = Child(chest.gameObject, "open");
		chest.buttonBuy = Child(chest.gameObject, "buy");
		chest.timer = Child<TimerDisplay>(chest.gameObject, "timer");
		chest.timer.text = Child<Text>(chest.timer.gameObject, "time");
		chest.menu = Menu<MenuChestUI>("chests-menu");
		ChestContentUI proto = new GameObject("content").AddComponent<ChestContentUI>();
		proto.persImage = Child<Image>(proto.gameObject, "pers");
		proto.money = Child<MoneyDisplayUI>(proto.gameObject, "money");
		chest.chestContentProto = proto;
		Frames(1);
		return chest;
	}

	// A home as its prefab gives it: the closed contour with its build bar, the open home as a chest.
	static ObjectHome Home(Chest type)
	{
		ObjectHome home = new GameObject("home").AddComponent<ObjectHome>();
		GameObject obj = home.gameObject;
		home.type = type;
		GameObject contour = Child(obj, "contour");
		Child<TouchObject>(contour, "button-open");
		Child<ObjectText>(Bar(contour), "txt");
		Child(obj, "txt-closed");
		GameObject house = Child(obj, "home");
		Child<ObjectText>(house, "txt-title");
		Bar(house);
		Child<ObjectText>(house, "txt");
		Child<ObjectText>(Child(house, "button-buy"), "txt-cost");
		GameObject proto = new GameObject("content");
		proto.AddComponent<ChestContent>();
		proto.AddComponent<TouchObject>();
		Child(Child(proto, "WEAPON"), "place");
		home.chestContentProto = proto;
		return home;
	}

	static GameObject Bar(GameObject parent)
	{
		GameObject bar = Child(parent, "progress");
		Child(bar, "filler");
		bar.AddComponent<ProgressBarScale>();
		return bar;
	}

	static ButtonHomes HomesButton()
	{
		GameObject obj = new GameObject("homes");
		Anim(obj);
		return obj.AddComponent<ButtonHomes>();
	}

	static Animation Anim(GameObject obj)
	{
		Animation anim = obj.AddComponent<Animation>();
		// The clip is also added under its own name so the Animation can play it by name.
		anim.clip = Resources.Load<AnimationClip>("clip");
		anim.AddClip(anim.clip, anim.clip.name);
		return anim;
	}

	// A cells grid whose first cell is the template.
	static GameObject Cells(GameObject parent)
	{
		GameObject cells = Child(parent, "cells");
		ToolCell cell = Child<ToolCell>(cells, "cell");
		cell.icon = Child<Image>(cell.gameObject, "icon");
		cell.textCount = Child<Text>(cell.gameObject, "count");
		return cells;
	}

	static DateTime In(double secs)
	{
		return DateTime.UtcNow.AddSeconds(secs);
	}

	static T Menu<T>(string name) where T : MenuUI
	{
		T menu = new GameObject(name).AddComponent<T>();
		menu.gameObject.AddComponent<Animator>();
		menu.hidable = true;
		return menu;
	}
}
