/*
 * Base class for modal game windows that slide in and out and report how they were closed.
 * Activate drops the CONTENT child in from above and fades the bg child in; once the slide
 * finishes, GoMenu wires the named buttons. A button handler only records a close message or
 * action and sets toKill. Update sees the flag and calls Close, whose fade-out ends in Kill. Kill
 * sends the message, runs the action, activates any follow-up window, then hides or deletes this
 * one. Enabling and disabling the window raises and lowers Game.pauseCount.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class Menu : MenuClass{

	public const string MESSAGE_OPEN = "MENU_MESSAGE_OPEN";
	public const string MESSAGE_START = "MENU_MESSAGE_START";
	public const string MESSAGE_REPLAY = "MENU_MESSAGE_REPLAY";
	public const string MESSAGE_NEXT = "MENU_MESSAGE_NEXT";
	public const string MESSAGE_EXIT = "MENU_MESSAGE_EXIT";
	public const string MESSAGE_MAIN = "MENU_MESSAGE_MAIN";
	public const string MESSAGE_LOCATION = "MENU_MESSAGE_LOCATION";

	public const string MENU_CHESTS = "MENU-CHESTS";
	public const string MENU_CHESTS_BUY = "MENU-CHESTS-BUY";
	public const string MENU_NOMONEY = "MENU-NOMONEY";
	public const string MENU_WEAPON_ABOUT = "MENU-WEAPON-ABOUT";
	public const string MENU_NOLIFE = "MENU-NOLIFE";
	public const string MENU_BANK = "MENU-BANK";
	public const string MENU_SETTINGS = "MENU-SETTINGS";
	public const string MENU_COMPLETE = "MENU-COMPLETE";
	public const string MENU_HOME_READY = "MENU-HOME-READY";
	public const string MENU_REWARDED = "MENU-REWARDED";
	public const string MENU_OTHERAPPS = "MENU-OTHER-APPS";
	public const string MENU_MESSAGE = "MENU-MESSAGE";
	public const string MENU_EXIT = "MENU-EXIT";
	public const string MENU_FAIL = "MENU-FAIL";
	public const string MENU_PAUSE = "MENU-PAUSE";
	public const string MENU_WIN = "MENU-WIN";
	public const string MENU_INTRO = "MENU-INTRO";
	public const string MENU_INTRO_EXTRA = "MENU-INTRO-EXTRA";

	public AudioClip onOpenSound, onCloseSound;
	/// <summary>
	/// When true, Kill only deactivates the window so it can be activated again later; when false,
	/// the window is also deleted.
	/// </summary>
	public bool hideble = false;
	/// <summary>
	/// Window activated by Kill after this one finishes closing; it must carry a Menu component,
	/// and the reference is cleared after use.
	/// </summary>
	public GameObject onKillUnhide = null;

	/// <summary>
	/// Set by handlers and polled in Update, so closing starts on the next frame; Close clears it
	/// so Close runs once per request.
	/// </summary>
	protected bool toKill = false;
	/// <summary>
	/// Message sent to this object through SendMessage by Kill before onKillAction runs; null means
	/// none is sent.
	/// </summary>
	protected string onKillMessage = null;
	protected System.Action onKillAction;

	/// <summary>
	/// Broadcast messages that close this window when CatchMessage receives them; entries are
	/// compared as strings.
	/// </summary>
	protected System.Collections.ArrayList messagesToClose = new System.Collections.ArrayList();

	GameObject content, bg;
	Sprite2D bgSprite = null;
	/// <summary>
	/// Target alpha for the backdrop fade in Activate, read once in Awake.
	/// </summary>
	float bgAlfa = 1;

	AudioSource clipPlaySource = null;
	/// <summary>
	/// Clips still waiting to play, in order; playClipPlaySet takes them from the front one at a
	/// time.
	/// </summary>
	AudioClip[] clipPlaySet = null;

	public float moveTime = 1.0f;

	// PUBLIC
	protected static Menu currMenu = null;

	/// <summary>
	/// Opens the weapon info window, fills it for the given item type, and arranges for onClose to
	/// run when the window is killed.
	/// </summary>
	public static MenuWeaponAbout CreateMenuWeaponAbout(Match3Item.Type type, System.Action onClose) {
		MenuWeaponAbout menu = PUBLIC.OpenMenu(MENU_WEAPON_ABOUT, 20.0f).GetComponent<MenuWeaponAbout>();
		menu.Init(type);
		menu.SetOnKillAction(onClose);
		return menu;
	}



	// Use this for initialization
	void Awake (){
		// Shared root state is set up on demand here, before the child lookups below.
		if (ROOT == null) {
			ObjBase.initROOT();
		}
		content = findWithNameDeep("CONTENT");
		bg = findWithNameDeep("bg");

		// Also caches bgSprite as a side effect, which Activate later uses to zero the backdrop
		// alpha.
		bgAlfa = getBgAlpha();

		ca = GetAudioSource();
	}


	/// <summary>
	/// Expects a bg child. A Sprite2D on bg is used first, then the first CanvasRenderer under it,
	/// and otherwise the alpha is 1.
	/// </summary>
	float getBgAlpha() {
		bgSprite = bg.GetComponent<Sprite2D>();
		if(bgSprite != null) {
			return bgSprite.getAlfa();
		}
		CanvasRenderer cr = bg.GetComponentInChildren<CanvasRenderer>();
		if(cr != null) {
			return cr.GetAlpha();
		}
		return 1.0f;
	}

	// Use this for initialization
	void Start (){
		init();
		// Every child named button-close gets onClose, so tapping any of them starts the normal
		// close sequence.
		GameObject[] buttonCloses = findWithNameDeepSet("button-close");
		if(buttonCloses!=null){
			foreach(GameObject buttonClose in buttonCloses){
				TouchObject to = buttonClose.GetComponent<TouchObject>();
				to.onTapActionExtern = onClose;
			}
		}
	}

	protected virtual void init() {
	}

	protected virtual void onActivate() {
	}

	/// <summary>
	/// Each active window adds one pause, so two open windows give a count of 2 and the game stays
	/// paused until both are disabled.
	/// </summary>
	void OnEnable() {
		Game.pauseCount++;
	}

	void OnDisable() {
		// Clamped at zero so an extra decrement cannot make the count negative.
		Game.pauseCount = Mathf.Max(0, Game.pauseCount - 1);
	}

	#region COMMON
	public void SetOnKillAction(System.Action onKillAction) {
		this.onKillAction = onKillAction;
	}

	/// <summary>
	/// Marks this as the current window and starts the intro. Buttons are not wired until the slide
	/// ends, because GoMenu runs as the MoveTo oncomplete.
	/// </summary>
	public void Activate(){
		currMenu = this;

		gameObject.SetActive(true);

		// With moveTime 1, content slides from 1000 units up to its local origin in 0.5 s, while
		// the backdrop fades in over 0.3 s.
		content.transform.localPosition = Vector3.up * 1000;
		iTween.MoveTo(content, iTween.Hash("position", Vector3.zero,
		                                   "islocal", true, 
		                                   "time", 0.5f * moveTime,
		                                   "easetype", "linear",
		                                   "oncompletetarget", gameObject, "oncomplete", "GoMenu"));

		// A Sprite2D backdrop is zeroed before fading back to the alpha read in Awake, so it always
		// fades in from clear.
		if(bgSprite != null) {
			bgSprite.setAlfa(0);
		}
		iTween.FadeTo(bg, bgAlfa, 0.3f * moveTime);
		playAudio(onOpenSound);

		onActivate();
	}

	/// <summary>
	/// Runs from the intro tween's oncomplete, so taps on these buttons do nothing during the
	/// slide. Subclasses hook in through Go.
	/// </summary>
	void GoMenu() {
		attachTapAction("button-replay", onReplay);
		attachTapAction("button-exit", onExit);
		attachTapAction("button-back", onBack);
		attachTapAction("button-next", onNext);
		attachTapAction("button-menu", onMain);
		attachTapAction("button-start", onStart);
		Go();
	}

	protected virtual void Go() {
	}

	/// <summary>
	/// Queues clips for sequential playback; Update starts each one only when both this window's
	/// own source and audioSource are idle.
	/// </summary>
	public void PlayAudioSet(AudioSource audioSource, AudioClip[] clips) {
		clipPlaySource = audioSource;
		clipPlaySet = clips;
	}

	/// <summary>
	/// Plays the head of the queue and keeps the rest. For three clips, the first call plays clip 0
	/// and leaves [1,2]. When one clip is left, it is played and both queue fields are cleared.
	/// </summary>
	void playClipPlaySet() {
		if((clipPlaySet != null) && (clipPlaySource != null)) {
			clipPlaySource.clip = clipPlaySet[0];
			clipPlaySource.Play();
			Debug.Log("playClipPlaySet " + clipPlaySource.clip.name);
			if(clipPlaySet.Length>1) {
				AudioClip[] ac = new AudioClip[clipPlaySet.Length - 1];
				for(int i=0; i<ac.Length; i++) {
					ac[i] = clipPlaySet[i+1];
				}
				clipPlaySet = ac;
			}else{
				clipPlaySet = null;
				clipPlaySource = null;
			}
		}
	}

	/// <summary>
	/// Reverses the intro. Kill is bound to the longer backdrop fade, so it runs after the content
	/// has left the screen.
	/// </summary>
	public void Close(){
		toKill = false;
		iTween.MoveTo(content, iTween.Hash("position", Vector3.up * 1000,
		                                   "islocal", true, 
		                                   "time", 0.5f * moveTime,
		                                   "easetype", "linear"));

		// With moveTime 1, the slide takes 0.5 s and the fade 0.7 s, so Kill fires at 0.7 s.
		iTween.FadeTo(bg, iTween.Hash("amount", 0,
		                              "time", 0.7f * moveTime,
		                              "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "Kill"));

		playAudio(onCloseSound);
	}

	/// <summary>
	/// Ends the close sequence in a fixed order: the message, then the action, then the follow-up
	/// window, then deactivation. Callbacks run while this object is still active, which
	/// SendMessage requires.
	/// </summary>
	void Kill(){
		if(currMenu == this) {
			currMenu = null;
		}

		toKill = false;
		if(onKillMessage != null) {
			SendMessage(onKillMessage);
		}
		if(onKillAction != null) {
			onKillAction();
		}
		onKillMessage = null;
		onKillAction = null;
		if(onKillUnhide != null) {
			onKillUnhide.GetComponent<Menu>().Activate();
		}
		onKillUnhide = null;

		// Hideble windows only deactivate, and OnEnable/OnDisable keep the pause count. Others
		// are deactivated before Delete, so OnDisable lowers the count once.
		if(hideble) {
			gameObject.SetActive(false);
		}else{
			gameObject.SetActive(false);
			Delete();
		}
	}

	// Update is called once per frame
	void Update (){
		// While a close is pending, the Android keys, clip queue and subclass update are skipped
		// for that frame.
		if(toKill){
			Close();
		}else{
			checkAndroidButtons();

			// The next queued clip waits until this window's own audio has finished.
			if((GetAudioSource()==null) || (!GetAudioSource().isPlaying)) {
				if((clipPlaySource != null) && (!clipPlaySource.isPlaying)) {
					playClipPlaySet();
				}
			}

			Update_This();
		}
	}

	protected virtual void Update_This() {
	}

	public static Menu GetCurrMenu(){
		return currMenu;
	}
	
	/// <summary>
	/// Static variant: sets the tap action only on objects that already have a TouchObject. It adds
	/// a BoxCollider wherever no collider exists.
	/// </summary>
	public static GameObject[] attachTapAction(GameObject objParent, string objName, System.Action action){
		GameObject[] gameObjs = ObjBase.findWithNameDeepSet(objParent, objName);
		if(gameObjs!=null) {
			foreach(GameObject go in gameObjs) {
				attachTapAction(go,action);
			}
		}
		return gameObjs;
	}

	public static void attachTapAction(GameObject obj, System.Action action){
		if(obj!=null){
			TouchObject to = obj.GetComponent<TouchObject>();
			if(to!=null) {
				to.onTapActionExtern = action;
			}
			
			Collider c = obj.GetComponent<Collider>();
			if(c == null) {
				obj.AddComponent<BoxCollider>();
			}
		}
	}

	/// <summary>
	/// Instance variant searches this window's hierarchy. It adds a TouchObject and a BoxCollider
	/// when they are missing, so any named object becomes tappable.
	/// </summary>
	protected GameObject[] attachTapAction(string objName, System.Action action){
		GameObject[] gameObjs = findWithNameDeepSet(objName);
		if(gameObjs!=null) {
			foreach (GameObject o in gameObjs) {
				TouchObject to = o.GetComponent<TouchObject>();
				if(to==null){
					to = o.AddComponent<TouchObject>();
				}
				Collider c = o.GetComponent<Collider>();
				if(c == null) {
					o.AddComponent<BoxCollider>();
				}
				to.onTapActionExtern = action;
			}
		}
		return gameObjs;
	}

	protected GameObject[] attachTouchAction(string objName, System.Action action){
		return AttachTouchAction(gameObject, objName, action);
	}

	/// <summary>
	/// Only replaces the touch action when a TouchObject is already present; no components are
	/// added here.
	/// </summary>
	public static GameObject AttachTouchAction(GameObject obj, System.Action action) {
		TouchObject to = obj.GetComponent<TouchObject>();
		if(to!=null) {
			to.onTouchActionExtern = action;
		}
		return obj;
	}

	public static GameObject[] AttachTouchAction(GameObject objParent, string objName, System.Action action){
		GameObject[] gameObjs = ObjBase.findWithNameDeepSet(objParent, objName);
		if(gameObjs!=null) {
			foreach(GameObject go in gameObjs) {
				AttachTouchAction(go,action);
			}
		}
		return gameObjs;
	}

	/// <summary>
	/// Closing with no message or action; only the callbacks already set run in Kill.
	/// </summary>
	protected virtual void onClose(){
		toKill = true;
	}

	void openBuyMenu(){
	}

	void openBankMenu(){
	}

	void openSettings(){
	}

	protected virtual void onMain() {
		onKillMessage = MESSAGE_LOCATION;
		toKill = true;
	}

	protected virtual void onReplay() {
		onKillMessage = MESSAGE_REPLAY;
		toKill = true;
	}

	protected virtual void onStart() {
		onKillMessage = MESSAGE_START;
		toKill = true;
	}

	protected virtual void onExit() {
		onKillMessage = MESSAGE_EXIT;
		toKill = true;
	}

	protected virtual void onBack() {
		toKill = true;
	}

	void OpenIndex() {
		Root.OpenScene("index");
	}

	/// <summary>
	/// Sends MESSAGE_NEXT only when both the current level and a following level are found.
	/// Otherwise, including on the last level or with no current level, it sends MESSAGE_LOCATION.
	/// </summary>
	protected virtual void onNext() {
		string levelFrom = null;
		string levelTo = null;

		RecordLevel levelCurr = Game.GetCurrLevel();
		if(levelCurr != null) {
			Debug.Log(levelCurr.ToString());
		}
		if(levelCurr != null) {
			levelFrom = levelCurr.id;
			RecordLevel level = LEVELS.GetNextLevel(levelFrom);
			if(level != null) {
				Debug.Log (level.ToString());
				levelTo = level.id;
			}else{
				Debug.Log ("levelTo == NULL");
			}
		}

		onKillMessage = MESSAGE_LOCATION;
		if((levelFrom != null) && (levelTo!=null)) {
			onKillMessage = MESSAGE_NEXT;
		}
		toKill = true;
	}

	void onBank(){
		onKillAction = openBankMenu;
		toKill = true;
	}

	void onSettings(){
		onKillAction = openSettings;
		toKill = true;
	}
	#endregion COMMON

	#region static OPEN
	public static void OpenNoMoney(Money money) {
		MenuNoMoneyUI menuNomoney = MenuUI.OpenMenu(MENU_NOMONEY).GetComponent<MenuNoMoneyUI>();
		menuNomoney.Set(money, null, null);
	}

	/// <summary>
	/// Opens the pause window under the given parent and activates it at once. onClose runs from
	/// Kill after the close animation.
	/// </summary>
	public static Menu OpenPause(Transform parent, System.Action onClose) {
		Menu menu = PUBLIC.OpenMenu(MENU_PAUSE).GetComponent<Menu>();
		menu.SetOnKillAction(onClose);
		menu.transform.parent = parent;
		menu.Activate();
		return menu;
	}
	#endregion static OPEN

	void OnDestroy() {
	}

	protected virtual void onAndroidHome() {
		Debug.Log("Menu.onAndroidHome");
	}

	/// <summary>
	/// Escape (the Android back key) defaults to onMain, closing the window with MESSAGE_LOCATION.
	/// </summary>
	protected virtual void onAndroidEscape() {
		Debug.Log("Menu.onAndroidEscape");
		onMain();
	}

	protected virtual void onAndroidMenu() {
		Debug.Log("Menu.onAndroidMenu");
	}

	void checkAndroidButtons() {
		if(Input.GetKeyDown(KeyCode.Escape)){
			onAndroidEscape();
		}
		if(Input.GetKeyDown(KeyCode.Home)){
			onAndroidHome();
		}
		if(Input.GetKeyDown(KeyCode.Menu)){
			onAndroidMenu();
		}
	}

	protected virtual void CatchMessage_This(string message) {
	}

	/// <summary>
	/// Every listed message that matches sets toKill. Subclass handling in CatchMessage_This still
	/// runs afterwards.
	/// </summary>
	protected override void CatchMessage(string message) {
		for(int i=0; i<messagesToClose.Count; i++) {
			if(message == (string)messagesToClose[i]) {
				toKill = true;
			}
		}

		CatchMessage_This(message);
	}
}
