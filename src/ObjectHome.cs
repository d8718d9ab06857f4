/*
 * Presents a purchasable home for one chest type. Until the account has an open time for that
 * chest, it shows a "contour" with a progress bar of special currency against the home cost and an
 * open button. After that it shows the "home" child, driven by MenuChests_Item. DateTime.MaxValue
 * from ACCOUNT.GetChestOpenTime means the chest is not yet opened. While the home is closed,
 * Update_This redraws the build UI whenever the account's special balance differs from the last
 * value shown.
 */
using UnityEngine;

public class ObjectHome : TouchObject {
	public RecordChest.Type type;
	public GameObject chestContentProto;
	public AudioClip audioBuildHome;
	public AudioClip audioOpenHome;
	public AudioClip audioGetPerson;
	GameObject home;
	GameObject contour;
	bool homeOpen;
	Money buyCost;
	ProgressBar progressBuild;
	GameObject buttonBuildNow;
	GameObject buttonOpen;
	ObjectText txtBuildCost;
	/// <summary>
	/// Last special balance shown in the progress UI. Update_This compares it to the account every
	/// frame to decide when to redraw.
	/// </summary>
	int special =  -1;
	Money lastAccountMoney;

	void Start (){
		System.DateTime openTime = ACCOUNT.GetChestOpenTime (type);

		contour = this.findWithNameDeep ("contour");
		home = this.findWithNameDeep ("home");
		initHome ();
		// Any open time other than MaxValue means the home was already opened, so the build UI is
		// skipped.
		if (openTime != System.DateTime.MaxValue) {
			contour.SetActive (false);
			home.SetActive (true);
			homeOpen = true;
		} else {
			contour.SetActive (true);
			home.SetActive (false);
			RedrawBuildButtons (ACCOUNT.GetMoney ());
		}
	}
	public bool CanBeOpen(){
		System.DateTime openTime = ACCOUNT.GetChestOpenTime (type);
		if (openTime == System.DateTime.MaxValue) {
			Money cost = BALLANCE.GetHomeCost (type);
			Money account = ACCOUNT.GetMoney ();
			// Any one currency with a positive cost and a sufficient balance is enough. For
			// example, a cost of special 50 with an account special of 60 returns true.
			if (cost.special > 0 && account.special >= cost.special) {
				return true;
			}
			if (cost.ingame > 0 && account.ingame >= cost.ingame) {
				return true;
			}
			if (cost.real > 0 && account.real >= cost.real) {
				return true;
			}
		}
		return false;
	}
	public bool PersonReady(){
		System.DateTime openTime = ACCOUNT.GetChestOpenTime (type);
		if (openTime != System.DateTime.MaxValue) {
			// The person is ready once the stored open time lies in the past relative to UTC now.
			if ((openTime - System.DateTime.UtcNow).TotalSeconds < 0) {
				return true;
			}
		}
		return false;
	}

	Money GetBuyCost(){
		// The cost is cached on first call. OpenHome, BuildNow, BuyHome and UpdateBuildCost read
		// the buyCost field directly, so they rely on this having run first, as RedrawBuildButtons
		// ensures.
		if (buyCost == null) {
			buyCost = BALLANCE.GetHomeCost (type);
		}
		return buyCost;
	}
	void RedrawBuildButtons(Money accountMoney){
		buttonOpen = ObjBase.findWithNameDeep (contour, "button-open");
		Menu.attachTapAction (buttonOpen, OpenHome);
		// Only the special currency decides whether the open button or the "txt-closed" label is
		// shown.
		if (accountMoney.special >= GetBuyCost().special) {
			buttonOpen.SetActive(true);
			this.findWithNameDeep("txt-closed").SetActive(false);
		} else {
			buttonOpen.SetActive (false);
			this.findWithNameDeep("txt-closed").SetActive(true);
		}
		UpdateBuildCost (accountMoney.special);
	}
	void initHome(){
		MenuChests_Item chestItem = home.GetComponent<MenuChests_Item> ();
		if (chestItem == null) {
			chestItem = home.AddComponent<MenuChests_Item> ();
		}
		chestItem.Init (type, chestContentProto);
		chestItem.audioGet = audioGetPerson;
		ObjectText txtTitle = ObjBase.findWithNameDeep (home, "txt-title").GetComponent<ObjectText> ();
		string str = RecordLocalization.getStringLoc (type.ToString ()).getString () + " " + RecordLocalization.getStringLoc ("home-will-open").getString ();
		txtTitle.setTextAll (str.ToUpper ());
		txtTitle.redraw ();
	}

	void OpenHome(){
		// The balance is checked again at tap time, since it may have changed since the last
		// redraw.
		if (buyCost.special <= ACCOUNT.GetMoney ().special) {
			// The chest is restarted at the current UTC time before the special cost is deducted.
			// The view then switches to the home.
			ACCOUNT.RestartChest(type, System.DateTime.UtcNow);
			ACCOUNT.DecMoney(new Money(){special = buyCost.special});
			contour.SetActive (false);
			home.SetActive (true);
			homeOpen = true;
			playAudio(audioOpenHome);
		}
	}
	void BuildNow(){
		if (ACCOUNT.GetMoney().special >= buyCost.special) {
			// Opens a confirmation menu whose submit callback is BuyHome.
			GameObject mBuy = PUBLIC.OpenMenu ("MENU-CHESTS-BUY", 10);
			MenuSubmit mSubmit = mBuy.GetComponent<MenuSubmit> ();
			mSubmit.Init (RecordLocalization.getStringLoc ("buy-chest-submitt"), buyCost, BuyHome, null);
		} else {			
			Money account = ACCOUNT.GetMoney();
			// The shortfall is cost minus balance. For example, a cost of 50 and a balance of 30
			// asks for 20 special.
			Money needMoney = new Money(){special = buyCost.special - account.special};
			Menu.OpenNoMoney(needMoney);
		}
	}
	void BuyHome(){
		// BuyHome checks and deducts only the ingame part of the cost, and restarts the chest
		// without a time argument.
		if (buyCost.ingame <= ACCOUNT.GetMoney ().ingame) {
			ACCOUNT.RestartChest (type);
			ACCOUNT.DecMoney (new Money(){ingame = buyCost.ingame});
			contour.SetActive (false);
			home.SetActive (true);
			homeOpen = true;
			playAudio(audioBuildHome);
		}
	}
	void UpdateBuildCost(int special){
		this.special = special;
		if (progressBuild == null) {
			progressBuild = ObjBase.findWithNameDeep (contour, "progress").GetComponent<ProgressBar> ();
			// The progress bar is set up once, with the cost as its maximum and the current
			// balance as its count. Later calls only update the count.
			progressBuild.Init (buyCost.special, special);
		} else {
			progressBuild.SetCount (special);
		}
		if (txtBuildCost == null) {
			txtBuildCost = ObjBase.findWithNameDeep (progressBuild.gameObject, "txt").GetComponent<ObjectText> ();
		}
		// Displays cost over balance, such as "50/30".
		txtBuildCost.setTextAll (buyCost.special.ToString () + "/" + special.ToString ());
		txtBuildCost.redraw ();
		// Once the balance reaches the cost, the build-now button is hidden and the open button is
		// forced on.
		if (special >= buyCost.special) {
			if (buttonBuildNow != null) {
				buttonBuildNow.SetActive (false);
			}
			buttonOpen.SetActive (true);
		}
	}
	protected override void onTapAction (){
		// The localization key follows the home state, giving "chest-<type>-about" when open and
		// "chest-<type>-closed" otherwise.
		string suffix = homeOpen ? "-about" : "-closed";
		string name = "chest-" + type.ToString () + suffix;
		StringLocalized aboutText = RecordLocalization.getStringLoc (name);
		GameObject m = PUBLIC.OpenMenu ("MENU-CHEST-ABOUT");
		MenuChestAbout mAbout = m.GetComponent<MenuChestAbout> ();
		mAbout.Init (aboutText, name, false);
	}
	protected override void Update_This(){
		// Polling runs only while the home is closed. After opening, no balance tracking happens.
		if (!homeOpen) {
			Money account = ACCOUNT.GetMoney ();
			if (account.special != special) {
				RedrawBuildButtons (account);
				UpdateBuildCost (account.special);
			}
		}
	}
}
