/*
 * Drives one chest slot in the chests menu: it counts down until a chest of its type can be
 * opened, offers to buy an early opening, and hands out a randomly rolled chest reward. Init must
 * run first to find child objects and wire the buttons. After that, Update_This polls ChestManager
 * every frame and calls Redraw only when the remaining time changes. When time runs out, Redraw
 * either shows the open button or opens the chest directly. onOpen spawns the content object, and
 * tapping it runs getChestContent. That method animates the reward and then calls
 * getChestContentComplete, which credits the account, restarts the timer and restores the slot.
 */
using UnityEngine;

public class MenuChests_Item : TouchObject
{
	public AudioClip audioOpen;
	public AudioClip audioGet;

	/// <summary>
	/// When true, destroying this object while an opened chest is still uncollected credits its
	/// reward through OnDestroy.
	/// </summary>
	public bool autoGetOnClose = false;
	
	/// <summary>
	/// Full opening time for this chest type, taken from BALLANCE; it is -1 until Init runs.
	/// </summary>
	int maxTime = -1;

	Animation	chest;
	GameObject	chestContentProto;

	ProgressBar	progress;

	ObjectText	txt;

	GameObject	buttonOpen;
	GameObject	buttonBuy;

	RecordChest.Type	chestType;

	/// <summary>
	/// Last remaining time seen by Update_This. Resetting it to zero makes any nonzero remaining
	/// time trigger a redraw on the next frame.
	/// </summary>
	System.TimeSpan lastDelay;

	/// <summary>
	/// Fetched lazily in onBuy and reused by onBuySubmitt when deducting the money.
	/// </summary>
	Money		chestCost;

	/// <summary>
	/// Set from opening until the reward is collected; it stops Redraw from auto-opening a second
	/// time when there is no open button.
	/// </summary>
	bool		isOpen = false;

	GameObject	chestContent;

	RecordChest recordChest;

	GameObject itemOutAward;

	public void Init(RecordChest.Type type, GameObject chestContentProto)
	{
		this.chestType = type;
		this.chestContentProto = chestContentProto;

		maxTime = BALLANCE.GetChestOpenTimeMax(chestType);

		lastDelay = new System.TimeSpan(0);
		
		GameObject chestAnim = findWithNameDeep("chest");

		if (chestAnim != null)
		{
			chest = chestAnim.GetComponent<Animation>();
		}

		progress = findWithNameDeep("progress").GetComponent<ProgressBar>();
		progress.Init(maxTime, maxTime);

		txt = findWithNameDeep("txt").GetComponent<ObjectText>();

		// buttonBuy must be found before SetButtonCost runs, because that method looks for the
		// cost text inside it.
		buttonBuy = findWithNameDeep("button-buy");

		SetButtonCost(BALLANCE.GetChestCost(chestType));

		buttonOpen = findWithNameDeep("button-open");
		if (buttonOpen != null)
		{
			// Stays hidden until the timer expires, when Redraw shows it.
			buttonOpen.SetActive(false);
			Menu.attachTapAction(buttonOpen, onOpen);
		}

		Menu.attachTapAction(buttonBuy, onBuy);

		Redraw();
	}

	void Redraw()
	{
		System.TimeSpan delay = ChestManager.GetChestTimeSpan(chestType);
		Redraw(delay);
	}

	/// <summary>
	/// Hours and minutes are shown when at least an hour remains, otherwise minutes (if any) and
	/// seconds. For example, 1h 5m 30s shows hours and minutes with no seconds, and 42 seconds
	/// shows seconds only. Days are dropped, because only the Hours component is read.
	/// </summary>
	string getTimeString(System.TimeSpan delay)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		if (delay.Hours > 0)
		{
			sb.Append(delay.Hours.ToString());
			sb.Append(RecordLocalization.getStringLoc("hour").getString());
		}

		if (delay.Minutes > 0 || delay.Hours > 0)
		{
			if (delay.Hours > 0)
			{
				sb.Append(" ");
			}

			sb.Append(delay.Minutes.ToString());
			sb.Append(RecordLocalization.getStringLoc("min").getString());
		}

		if (delay.Hours <= 0)
		{
			if (delay.Minutes > 0)
			{
				sb.Append(" ");
			}

			sb.Append(delay.Seconds.ToString());
			sb.Append(RecordLocalization.getStringLoc("sec").getString());
		}

		return sb.ToString();
	}

	void Redraw(System.TimeSpan delay)
	{
		// Positive time left only updates the label; zero or negative time switches the slot to
		// its ready state.
		if (delay.TotalSeconds > 0)
		{
			txt.setTextAll(getTimeString(delay));
			txt.redraw();
		}
		else
		{
			if (chest != null)
			{
				chest.Play();
			}

			progress.gameObject.SetActive(false);
			txt.gameObject.SetActive(false);
			
			buttonBuy.SetActive(false);

			if (buttonOpen != null)
			{
				buttonOpen.SetActive(true);
			}
			else if (!isOpen)
			{
				isOpen = true;
				onOpen();
			}
		}
	}

	void SetButtonCost(Money cost)
	{
		ObjectText buttonText = findWithNameDeep(buttonBuy, "txt-cost").GetComponent<ObjectText>();

		// The special amount is shown when it is set, otherwise the in-game amount; the real
		// amount is never shown.
		string str = (cost.special > 0) ? cost.special.ToString() : cost.ingame.ToString();
		buttonText.setTextAll(str);
		buttonText.redraw();
	}

	void onBuy()
	{
		if (chestCost == null)
		{
			chestCost = BALLANCE.GetChestCost(chestType);
		}

		Money money = ACCOUNT.GetMoney();

		// Every currency in the cost must be covered; the confirmation menu then calls
		// onBuySubmitt.
		if (chestCost != null && chestCost.ingame <= money.ingame && chestCost.real <= money.real && chestCost.special <= money.special)
		{
			GameObject submittObj = PUBLIC.OpenMenu("MENU-CHESTS-BUY", 10);

			MenuSubmit submit = submittObj.GetComponent<MenuSubmit>();
			
			submit.Init(RecordLocalization.getStringLoc("buy-chest-submitt"), chestCost, onBuySubmitt, null);
		}
		else
		{
			// Builds the shortfall only for currencies the cost uses. For example, a cost of 50
			// in-game with 30 held gives 20 needed.
			Money nedd = new Money();
			Money curr = ACCOUNT.GetMoney();

			if (chestCost.ingame > 0)
			{
				nedd.ingame = chestCost.ingame - curr.ingame;
			}

			if (chestCost.special > 0)
			{
				nedd.special = chestCost.special - curr.special;
			}

			if (chestCost.real > 0)
			{
				nedd.real = chestCost.real - curr.real;
			}

			Menu.OpenNoMoney(nedd);
		}
	}

	void onBuySubmitt()
	{
		// Money is taken on confirmation, before the chest opens.
		ACCOUNT.DecMoney(chestCost);

		onOpen();
	}

	GameObject CreateChestContent(RecordChest recordChest)
	{
		GameObject obj = Instantiate(chestContentProto) as GameObject;
		
		obj.transform.parent = transform;
		// Places the content one unit along local negative z from the slot's origin.
		obj.transform.localPosition = Vector3.back;

		ChestContent content = obj.GetComponent<ChestContent>();
		content.Init(recordChest);

		return obj;
	}

	void onOpen()
	{
		isOpen = true;

		// The reward is rolled at opening and kept in recordChest until it is collected.
		recordChest = BALLANCE.GetRandomChest(chestType);

		chestContent = CreateChestContent(recordChest);
		Menu.attachTapAction(chestContent, getChestContent);

		if (chest != null)
		{
			iTween.FadeTo(chest.gameObject, 0, 0.5f);
		}

		if (buttonOpen != null)
		{
			iTween.FadeTo(buttonOpen, 0, 0.5f);

			buttonOpen.GetComponent<Collider>().enabled = false;
		}

		buttonBuy.SetActive(false);

		SoundManagerSingle.PlaySound(audioOpen);
	}

	void getChestContent()
	{
		GameObject itemOutAward = null;

		Vector3 targetPos = Vector3.zero;

		// Later checks override earlier ones, so a weapon reward takes precedence over special,
		// and special over in-game, for both the item and its target.
		if (recordChest.money != null)
		{
			if (recordChest.money.ingame > 0)
			{
				itemOutAward = findWithNameDeep(chestContent, "INGAME");

				if (Root.controlIngame != null)
				{
					targetPos = Root.controlIngame.transform.position;
				}
			}

			if (recordChest.money.special > 0)
			{
				itemOutAward = findWithNameDeep(chestContent, "SPECIAL");

				if (Root.controlSpecial != null)
				{
					targetPos = Root.controlSpecial.transform.position;
				}
			}
		}

		if (recordChest.personType != Match3Item.Type.NONE)
		{
			itemOutAward = findWithNameDeep(chestContent, "WEAPON");

			if (Root.controlWeapon != null)
			{
				ControlWeapon_Item item = Root.controlWeapon.GetItem(recordChest.personType);

				if (item != null)
				{
					targetPos = item.transform.position;
				}
			}
		}

		// A zero target means no matching HUD control was found, so the item fades out in place.
		// Either tween sends getChestContentComplete to this object when it ends.
		if (targetPos != Vector3.zero)
		{
			targetPos.z = itemOutAward.transform.position.z;

			iTween.MoveTo(itemOutAward, iTween.Hash (
				"position", targetPos,
				"time", 0.5f,
				"easetype",
				"linear",
				"oncompletetarget", gameObject,
				"oncomplete", "getChestContentComplete"
			));
		}
		else
		{
			iTween.FadeTo(itemOutAward, iTween.Hash (
				"alpha", 0,
				"time", 0.5f,
				"easetype",
				"linear",
				"oncompletetarget", gameObject,
				"oncomplete", "getChestContentComplete"
			));
		}
		
		// Kept in the field so getChestContentComplete can stop the tween.
		this.itemOutAward = itemOutAward;
		
		SoundManagerSingle.PlaySound(audioGet);
	}

	void getChestContentComplete()
	{
		isOpen = false;

		if (itemOutAward != null)
		{
			iTween.Stop(itemOutAward);
		}

		// The reward is credited, the timer for this type restarted and the account saved before
		// the slot is reset.
		ACCOUNT.AddChest(recordChest);

		ACCOUNT.RestartChest(chestType);

		ACCOUNT.Save();

		NotificationsManager.Push();
		
		recordChest = null;

		Delete(chestContent);
		
		if (chest != null)
		{
			chest.Stop();

			iTween.FadeTo(chest.gameObject, 1, 0.5f);
		}

		if (buttonOpen != null)
		{
			iTween.FadeTo(buttonOpen, 1, 0.5f);

			buttonOpen.GetComponent<Collider>().enabled = true;

			buttonOpen.SetActive(false);
		}

		if (buttonBuy != null)
		{
			buttonBuy.SetActive(true);
		}

		if (progress != null)
		{
			progress.gameObject.SetActive(true);
		}

		if (txt.gameObject != null)
		{
			txt.gameObject.SetActive(true);
		}

		// Makes Update_This redraw with the restarted timer on the next frame.
		lastDelay = new System.TimeSpan(0);
	}

	void OnDestroy()
	{
		if (isOpen && recordChest != null && autoGetOnClose)
		{
			getChestContentComplete();
		}
	}


	protected override void onTapAction()
	{
		// Tapping the slot itself opens the description menu for this chest type.
		MenuChestAbout menu = PUBLIC.OpenMenu("MENU-CHEST-ABOUT", 5).GetComponent<MenuChestAbout>();
		
		menu.Init(chestType, true);
	}

	protected override void Update_This()
	{
		System.TimeSpan delay = ChestManager.GetChestTimeSpan(chestType);

		// Comparing with the last seen value means the label is rebuilt only when the remaining
		// time changes.
		if (lastDelay.TotalSeconds != delay.TotalSeconds)
		{
			lastDelay = delay;

			Redraw(delay);
		}
	}
}
