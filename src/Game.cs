/*
 * Runs one level scene from load to close. Awake finds the current level record, attaches the game
 * under the shared root, and sets up cameras, sound and the optional interface. Start fades the
 * darkness down and, with the interface on, offers the intro menu. Play begins in StartGame,
 * either straight from Go or after the intro menu's start, and Update then runs the countdown, the
 * star display and the pause bookkeeping. Win and fail routines record results in the account and
 * open end menus, whose messages come back through CatchMessage. Every exit goes through Close,
 * then Kill, and the current level, quest and game are static, so they outlast this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Game : ObjBase {
	/// <summary>
	/// These are kill-message values: replay sets MESSAGE_RESTART_GAME, and GameEnd builds
	/// MESSAGE_OPEN_GAME plus ":" plus a level id.
	/// </summary>
	public const string MESSAGE_RESTART_GAME = "MESSAGE_RESTART_GAME";
	public const string MESSAGE_NEXT_GAME 	 = "MESSAGE_NEXT_GAME";
	public const string MESSAGE_NEXT_QUEST 	 = "MESSAGE_NEXT_QUEST";
	public const string MESSAGE_MAIN_MENU 	 = "MESSAGE_MAIN_MENU";
	public const string MESSAGE_INDEX_MENU 	 = "MESSAGE_INDEX_MENU";
	public const string MESSAGE_OPEN_GAME 	 = "MESSAGE_OPEN_GAME";
	public const string MESSAGE_LOCATION 	 = "MESSAGE_LOCATION";
	public const string MESSAGE_OTHER_APPS 	 = "MESSAGE_OTHER_APPS";


	/// <summary>
	/// When false, Awake builds no interface, Start shows no intro menu, Go starts play at once and
	/// SpendLife returns false, so no life is taken or refunded.
	/// </summary>
	public bool interfaceOn 				= true; 
	/// <summary>
	/// Go sends this after unfreezing, and only when it is not null.
	/// </summary>
	public string onGoMessage;

	public AudioClip soundEnvironment 		= null;			// звук окружения
	public AudioClip soundStart				= null;			// звук начала игры (например, пошел диалог и пр.)
	public AudioClip soundComplete 			= null;
	public AudioClip soundWin 				= null;			// звук победы
	public AudioClip soundFail 				= null;			// звук проигрыша


	public string messageToStart				= null;		// message на старт игры
	/// <summary>
	/// The default branch of CatchMessage compares incoming messages with these two; the first
	/// match ends the game, and finished then blocks the other.
	/// </summary>
	public string messageToWin 					= null;		// message на победу в игре
	public string messageToFail 				= null;		// message на проигрыш в игре
	public string onStartMessage				= null;		// message о старте игры
	public string onFinishMessage				= null;		// message о финише игры
	public string onWinMessage					= null;		// message о выигрыше в игре
	public string onFailMessage					= null;		// message о проигрыше в игре
	public string onKillMessage					= null;		// message о закрытии игры
	
	/// <summary>
	/// Kill calls this after sending the kill message; Close(System.Action) replaces it.
	/// </summary>
	public System.Action onKillAction;
	
	protected static Camera 			mainCam;
	/// <summary>
	/// This is static, so each new Game overwrites it in Awake; GetCurrGame returns the last one
	/// woken.
	/// </summary>
	protected static Game				currGame 			= null;
	/// <summary>
	/// It is kept across scenes, and Awake looks it up from the scene name only while it is still
	/// null, so a level set earlier through SetCurrLevel takes precedence.
	/// </summary>
	protected static RecordLevel		currLevel 			= null;
	protected static RecordQuest		currQuest 			= null;
	protected static GameObject			pageIndex 			= null;
	protected Interface					interFace 			= null;
	/// <summary>
	/// Kill fills both with the closed level's id (or null) and its kill message, so they can still
	/// be read once this object is deleted.
	/// </summary>
	protected static string				closedPageId		= null;
	protected static string				lastOnKillMessage	= null;

	/// <summary>
	/// While either flag is set, Update stops calling Update_This and waits for the AudioSource to
	/// stop before calling Kill or Close.
	/// </summary>
	protected bool						killThis 			= false;
	protected bool						closeThis 			= false;
	protected bool						ready 				= false;
	/// <summary>
	/// CatchMessage sets it on a win or fail message so a second one is ignored; ExtraGame clears
	/// it.
	/// </summary>
	protected bool						finished			= false;
	/// <summary>
	/// onBuySteps lowers this by EXTRA_STEPS_COUNT for each purchase.
	/// </summary>
	protected int 						steps				= 0;
	/// <summary>
	/// It stays at -1 until StartGame. Update polls keys and runs the timer only when it is 0 or
	/// more, and each pause pushes it forward so that elapsed time leaves the pause out.
	/// </summary>
	protected float 					startTime			= -1;
	protected int 						steps_complete		= -1;

	protected string 					startLevelId		= null;

	/// <summary>
	/// It is true from StartGame until a win, fail, timeout or OpenLevel; while it is false,
	/// GameWin only logs an error.
	/// </summary>
	private bool 						started 			= false;
	private bool						paused 				= false;
	private float						pauseTime			= -1;

	/// <summary>
	/// This pause counter is shared by all games: Update pauses while it is above zero and resumes
	/// once it falls to zero or below.
	/// </summary>
	public static int					pauseCount			= 0;

	/// <summary>
	/// The first RequestMenu creates it, and here it is only appended to.
	/// </summary>
	protected static List<MenuRequest>	requestedMenu		= null;

	protected GameObject[] 				helpers				= null;	

	// Money ptices
	private RecordAward 				award				= null;
	private int 						lastStars			= -1;
	/// <summary>
	/// It counts step purchases in this run and is reported with level completion.
	/// </summary>
	private int 						extraStepsBuy		= 0;

	private System.Action afterCloseAction;

	/// <summary>
	/// Kill plays the level video only when this is true.
	/// </summary>
	private bool playVideo	= false;
	/// <summary>
	/// It is set while the start clip plays at lowered music volume; Update restores volume 1.0
	/// once the AudioSource has stopped.
	/// </summary>
	private bool soundStartPlaying = false;

	public static RecordQuest GetCurrQuest(){ return currQuest; }
	public static void SetCurrQuest(RecordQuest quest){ currQuest = quest; }
	
	public static RecordLevel GetCurrLevel(){ return currLevel; }
	public static void SetCurrLevel(RecordLevel level){ currLevel = level; }
	
	public bool Ready(){ return ready; }
	
	public bool Finished(){ return finished; }

	public bool IsStarted(){
		return started;
	}

	void Awake(){
		Debug.Log("Total levels count = " + LEVELS.GetLevelsCount());

		// The level can still be null for a scene with no matching record, and later code checks
		// for that.
		if(currLevel == null){
			currLevel = defineRecordLevel();
		}

		if(currLevel != null){
			Debug.Log("current level: " + currLevel.ToString());
		}

		initROOT();
		// The MainCamera found under this object is kept, and other loaded scenes are merged into
		// the last one; see the static overload.
		RemoveCameras();

		if(PUBLIC.DARKNESS != null) iTween.Stop(PUBLIC.DARKNESS.gameObject);

		transform.parent = ROOT.transform;

		currGame = this;

		if(interfaceOn){
			initInterface();
		}

		SoundManager.init();
		if(soundEnvironment != null){
			SoundManager.MANAGER.startSound(soundEnvironment);
		}

		if(!ACCOUNT.GetMusicState()){
			SoundManager.MANAGER.Mute();
		}

		// Init runs after the interface exists and before it is hidden, so overrides can reach it.
		Init();

		// The interface and the helper objects stay hidden until StartGame turns them on.
		if(interFace != null){
			interFace.gameObject.SetActive(false);
		}

		helpers = GameObject.FindGameObjectsWithTag("HELPER");
		if(helpers != null){
			foreach(GameObject obj in helpers){
				obj.SetActive(false);
			}
		}

		ROOT.GetComponent<Root>().CheckEventSystems();
		// From here on, Ready reports true.
		ready = true;
	}

	private RecordLevel defineRecordLevel(){
		string sceneName = Application.loadedLevelName;
		RecordLevel level = LEVELS.GetLevelByVisual(sceneName);

		return level;
	}
	
	public void Start(){
		// freeze pairs with the unfreeze in Go, which downDarkness receives as its callback.
		freeze();
		PUBLIC.downDarkness(Go);

		if(interfaceOn){
			CollectionsManager.CheckAndShow(outMenuIntro);
		}
	}

	/// <summary>
	/// outMenuIntro hands this to the intro menu, and Menu.MESSAGE_START also leads here; it sends
	/// the start message, plays the start clip and begins play.
	/// </summary>
	protected void OnStart(){
		SendMessage(onStartMessage);
		
		SoundStartPlay();
		StartGame();
	}

	protected void SoundStartPlay(){
		if(soundStart != null){
			// Music drops to 0.3 while the start clip plays, and Update raises it back to 1.0 when
			// the clip ends.
			SoundManager.MANAGER.setVolume(0.3f);
			playAudio(soundStart);
			soundStartPlaying = true;
		}
	}

	/// <summary>
	/// It reuses an INTERFACE object already in the hierarchy or instantiates the INTERFACE
	/// resource, then parents it to this game and names it INTERFACE.
	/// </summary>
	protected virtual void initInterface(){
		string interfaceName = "INTERFACE";
		GameObject interGameObject = findWithNameDeep(interfaceName);
		if(interGameObject == null){
			interGameObject = Instantiate(Resources.Load(interfaceName), transform.position, transform.rotation) as GameObject;
		}
		interGameObject.transform.parent = transform;
		interGameObject.name = interfaceName;
		interFace = interGameObject.GetComponent<Interface>();

		// Timed levels show the full time and the star thresholds; a missing level or timeCooper
		// of 0 shows neither.
		if(currLevel != null && currLevel.timeCooper > 0){
			outTime(currLevel.timeCooper);

			interFace.InitStars(currLevel.timeCooper, currLevel.timeSilver, currLevel.timeGold);
		}
	}
	
	/// <summary>
	/// This is the darkness fade's callback. With no level or no interface, play starts here;
	/// otherwise it waits for OnStart from the intro menu.
	/// </summary>
	public virtual void Go(){
		unfreeze();

		if(onGoMessage != null){
			SendMessage(onGoMessage);
		}

		if(currLevel == null || !interfaceOn){
			StartGame();
		}
	}

	/// <summary>
	/// It decides whether starting costs a life and whether a win gives it back; the base returns
	/// true exactly when the interface is on.
	/// </summary>
	protected virtual bool SpendLife(){
		return interfaceOn;
	}

	protected virtual void StartGame(){
		
		// pauseTime is reset with startTime, so a pause measured from here starts from the right
		// moment.
		startTime = Time.time;
		pauseTime = Time.time;
		started = true;
		
		if(SpendLife()){
			ACCOUNT.SpendLife();
		}

		FLURRY.levelStart(currLevel);
		if(interFace != null) interFace.gameObject.SetActive(true);

		if(helpers != null){
			foreach(GameObject obj in helpers){
				obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// With lives left, the intro menu starts the level through OnStart. With none, the no-life
	/// menu offers OnBuyLife, which runs this check again, or OnExit, which closes to the current
	/// location.
	/// </summary>
	protected virtual void outMenuIntro(){
		if(ACCOUNT.GetLife() > 0){
			MenuIntroUI menuIntro = MenuUI.OpenMenu("MENU-INTRO").GetComponent<MenuIntroUI>();
			menuIntro.Set(currLevel, OnStart);
			menuIntro.transform.parent = transform;
		}else{
			MenuNoLifeUI menuNoLife = MenuUI.OpenMenu("MENU-NOLIFE").GetComponent<MenuNoLifeUI>();
			menuNoLife.Set(OnBuyLife, null, OnExit);
		}
	}

	protected void OnBuyLife(){
		outMenuIntro();
	}

	protected void OnExit(){
		Debug.Log("-- game exit --");

		Close(Root.OpenCurrentLocation);
	}
	
	protected IEnumerator outMenuWinIE(int stars, string strResult, RecordAward award){
		// The win menu opens one second after the win sound is started.
		yield return new WaitForSeconds(1.0f);
		outMenuWin(stars, strResult, award);
	}

	void outMenuWin(int stars, string strResult, RecordAward award){
		MenuGameWinUI menuGameWin = MenuUI.OpenMenu("MENU-WIN").GetComponent<MenuGameWinUI>();
		
		string titleText 	= RecordLocalization.getStringLoc("TXT_WIN").getString();
		// When txt_finish is null, the menu gets null text.
		string winText 		= currLevel.txt_finish != null ? currLevel.txt_finish.getString() : null;

		menuGameWin.Set(titleText, strResult, winText, currLevel.audio_finish, stars, award);
	}

	protected virtual string GetMenuFailName(){
		return "MENU-FAIL";
	}

	void outMenuFail(){
		MenuGameFailUI menu = MenuUI.OpenMenu(GetMenuFailName()).GetComponent<MenuGameFailUI>();

		string failText = currLevel.txt_fail != null ? currLevel.txt_fail.getString() : null;

		menu.Set(failText, currLevel.audio_fail, onBuySteps);
		menu.transform.SetParent(transform);
	}

	/// <summary>
	/// Nothing happens if in-game money is below EXTRA_STEPS_COST. Otherwise it pays, lowers steps
	/// by EXTRA_STEPS_COUNT, counts the purchase and resumes through ExtraGame.
	/// </summary>
	private void onBuySteps(){
		if(ACCOUNT.GetMoney().ingame >= BALLANCE.EXTRA_STEPS_COST){
			ACCOUNT.DecMoney(new Money() { ingame = BALLANCE.EXTRA_STEPS_COST });
			
			steps		-= BALLANCE.EXTRA_STEPS_COUNT;
			extraStepsBuy++;

			ExtraGame();
		}
	}

	protected virtual void ExtraGame(){
		// The base clears the end flags and restarts the timer; subclasses restore their own play
		// state.
		started = true;
		finished = false;
		// The timer restarts from now, so a timed level gets its full time again.
		startTime = Time.time;
	}
	
	///////////////////////////////////////////////////////////
	
	protected virtual void Init(){
	}

	//-----------------------------
	protected string getTimeMinSec(float time, bool dig){
		// Fractions are dropped: 125.7 s gives min 2 and sec 5, so with dig it reads "2:05", while
		// 42 s reads "42" with no minute part.
		int min = Mathf.FloorToInt(time/60.0f);
		int sec = Mathf.FloorToInt(time - min * 60);
		string res = sec.ToString();
		if(dig == false){
			res += " " + RecordLocalization.getStringLoc("sec").getString();
		}
		if(min > 0){
			// The zero pad is applied only with minutes, so without dig 65 s reads "1min 05 sec".
			if(sec < 10){
				res = "0" + res;
			}
			if(dig){
				res = min.ToString() + ":" + res;
			}else{
				res = min.ToString() + RecordLocalization.getStringLoc("min").getString() + " " + res;
			}
		}
		return res;
	}
	
	void outTime(float time){
		if(interFace != null){
			// The maximum is the level's full time and the value is the time left, both rounded to
			// whole seconds, with an m:ss label.
			interFace.SetProgressCircle(Mathf.RoundToInt(currLevel.timeCooper), Mathf.RoundToInt(time), getTimeMinSec(time, true));
		}
	}
	
	//-------------------------
	protected virtual int currStars(){
		// Stars come from elapsed time with inclusive limits. With timeGold 30, timeSilver 60 and
		// timeCooper 90, dt of 30 gives 3, 45 gives 2, 90 gives 1 and anything later gives 0.
		// Untimed levels give 0.
		if(currLevel != null && currLevel.timeCooper > 0){
			
			float dt = Time.time - startTime;

			if(dt <= currLevel.timeGold){
				return 3;
			}
			else if(dt <= currLevel.timeSilver){
				return 2;
			}
			else if(dt <= currLevel.timeCooper){
				return 1;
			}
		}
		
		return 0;
	}

	protected virtual void UpdateStars(int stars){
		// This relies on interFace being set; Update checks it before the call.
		interFace.SetStars(stars);
	}
	
	//--------------------------
	
	void Update(){
		// It runs every frame, even while paused or closing.
		Update_This_Always();

		if(finished == false && killThis == false && startTime >= 0){

			// Keys are polled only while the game is running, unfinished and not being killed.
			checkAndroidButtons();
		}

		if(soundStartPlaying){
			if(GetComponent<AudioSource>() != null && !GetComponent<AudioSource>().isPlaying){
				soundStartPlaying = false;
				SoundManager.MANAGER.setVolume(1.0f);
			}
		}

		// Pauses are tracked only while not closing. Leaving a pause adds the paused span to
		// startTime, so a 10 s pause after 20 s of play still counts 20 s elapsed.
		if(!killThis && !closeThis){
			if(pauseCount > 0 && paused == false){
				paused = true;

				pauseTime = Time.time;

				onPauseStart();
			}
			if(paused == true && pauseCount <= 0){
				float pt = Time.time - pauseTime;
				startTime += pt;
				paused = false;

				onPauseEnd();
			}
		}

		if(paused == false){
			if(!killThis && !closeThis){
				Update_This();
			}
			
			if( closeThis || killThis){
				// Closing waits until this object's AudioSource, if it has one, stops playing, and
				// return skips the timer for that frame.
				if(GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying){
					
					if(killThis){
						Kill();	
					}else if(closeThis){
						// Clearing the flag first keeps the next frame from calling Close again.
						closeThis = false;

						Close();
					}
					return;
				}
			}
			
			if(started && startTime >= 0 && currLevel != null){
				int stars = currStars();
				// The interface gets the star count only when it changes.
				if(interFace != null && stars != lastStars){
					UpdateStars(stars);
					lastStars = stars;
				}
				// On timed levels the time left is shown each frame. Once elapsed time passes
				// timeCooper, the display shows 0, started is cleared so this runs only once, and
				// the level fails.
				if(currLevel.timeCooper > 0){
					float dt = Time.time - startTime;
					if(dt <= currLevel.timeCooper){
						outTime(currLevel.timeCooper - dt);
					}else{
						outTime(0);
						started = false;
						GameFail();
					}
				}
			}
		}
	}

	protected virtual void onPauseStart(){

	}
	protected virtual void onPauseEnd(){

	}

	//--------------------------
	protected virtual void Update_This_Always(){
	}
	protected virtual void Update_This(){
	}
	
	//by message
	public void Kill(){
		// This is the callback of the closing fade. It stores the level id and kill message in
		// statics, plays the level video if requested, sends the kill message, calls onKillAction
		// and deletes this object; the Close overloads pick the next step this way.
		killThis = false;

		if(currLevel != null) 	closedPageId 		= currLevel.id;
		else 					closedPageId 		= null;

		lastOnKillMessage = onKillMessage;

		if(playVideo){
			if(currLevel.video != null && currLevel.video.Length > 0){
				Handheld.PlayFullScreenMovie(currLevel.video, Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
			}
		}

		SendMessage(onKillMessage);

		if(onKillAction != null){
			onKillAction();
		}

		Delete();
	}

	public void RemoveCameras(){
		RemoveCameras(this.gameObject);
	}

	/// <summary>
	/// The MainCamera-tagged object found under the given object moves under ROOT and becomes
	/// current. Every other MainCamera-tagged object is destroyed after its clear flags and culling
	/// mask are copied over, so the last one destroyed sets them.
	/// </summary>
	public static void RemoveCameras(GameObject gameObject){
		string CAM_TAG = "MainCamera";
		Transform objMainCamTr = findSingleWithTag(gameObject.transform, CAM_TAG);
		GameObject objMainCam = objMainCamTr != null ? objMainCamTr.gameObject : null;
		if(objMainCam != null){
			objMainCam.transform.SetParent(ROOT.transform);
			
			Camera cam = objMainCam.GetComponent<Camera>();
			Camera.SetupCurrent(cam);
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag(CAM_TAG);
			if(objects != null && objects.Length > 1){
				for(int i = 0; i < objects.Length; i++){
					GameObject obj = objects[i];
					if(obj.gameObject != objMainCam.gameObject){
						Camera c1 = objMainCam.GetComponent<Camera>();
						Camera c2 = obj.GetComponent<Camera>();
						
						c1.clearFlags = c2.clearFlags;
						c1.cullingMask = c2.cullingMask;
						
						DestroyImmediate(obj);
					}
				}
			}
		}

		// With several scenes loaded, the last one is treated as active: the root objects of every
		// other scene move into it, and those scenes are unloaded.
		if(SceneManager.sceneCount > 1){
			string activeSceneName = SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;
			List<string> scenes = new List<string>();
			for(int i = 0; i < SceneManager.sceneCount; i++){
				string name = SceneManager.GetSceneAt(i).name;
				if(name != activeSceneName){
					scenes.Add(name);
				}
			}

			foreach(string scene in scenes){
				GameObject[] objsRoot = SceneManager.GetSceneByName(scene).GetRootGameObjects();
				for(int i = objsRoot.Length - 1; i >= 0; i--){
					SceneManager.MoveGameObjectToScene(objsRoot[i], SceneManager.GetSceneByName(activeSceneName));
				}
				
				SceneManager.UnloadScene(scene);
			}
		}
	}

	//-------------------
	protected void setAnimation(GameObject obj, AnimationClip clip){
		setAnimation(obj, clip, 1.0f);
	}
	/// <summary>
	/// It adds the Animation component and the clip when missing. It then plays from the start for
	/// speed 0 or more, or from the end for a negative speed so the clip runs backwards.
	/// </summary>
	protected void setAnimation(GameObject obj, AnimationClip clip, float speed){
		Animation anim = obj.GetComponent<Animation>();
		if(anim == null){
			anim = obj.AddComponent<Animation>();
		}
		if(anim.GetClip(clip.name) == null){
			anim.AddClip(clip, clip.name);
		}
		anim.clip = clip;
		
		AnimationState state = anim[clip.name];
		state.speed = speed;
		if(speed >= 0){
			state.time = 0;
		}else{
			state.time = state.length;
		}
		
		anim.Play();
	}

	
	//---------------

	protected void GameWin(){
		// Stars default to 1 and use strict limits on timed levels: timeGold 30, timeSilver 60 and
		// dt 45 give 2. The result text shows the time only on timed levels and is null otherwise.
		int stars = 1;
		string strRes = null;

		float dt = Time.time - startTime;

		if(currLevel != null && currLevel.timeCooper > 0){
			if(dt < currLevel.timeGold){
				stars = 3;
			}else if(dt < currLevel.timeSilver){
				stars = 2;
			}
			
			strRes = RecordLocalization.getStringLoc("time").getString() + ": " + getTimeMinSec(dt, false);
		}

		GameWin(stars, dt, strRes);
	}
	
	protected void GameWin(int stars, float dt){
		string strRes = RecordLocalization.getStringLoc("time").getString() + ": " + getTimeMinSec(dt, false);
		GameWin(stars, dt, strRes);
	}

	protected void GameWin(int stars, string strLocKey, int val){
		string strVal = val.ToString();
		// A value of 0 shows the localized "no" string instead of the digit.
		if(val == 0){
			strVal = RecordLocalization.getStringLoc("no").getString();
		}
		string strRes = RecordLocalization.getStringLoc(strLocKey).getString() + ": " + strVal;
		GameWin(stars, Time.time - startTime, strRes);
	}

	protected void GameWin(int stars, string strRes){
		GameWin(stars, Time.time - startTime, strRes);
	}
	
	/// <summary>
	/// Every GameWin overload ends here, and the started check lets it run once per play. It grants
	/// the award and its lives, stores the stars, refunds the life taken at start when SpendLife
	/// holds, saves, plays the win clip, sends the win and finish messages, and opens the win menu
	/// a second later.
	/// </summary>
	protected void GameWin(int stars, float time, string strRes){
		if(started){
			started = false;

			RecordAward award = BALLANCE.GetAward(currLevel.id, stars);

			FLURRY.levelComplete(currLevel.id, stars, steps_complete, time, extraStepsBuy);

			ACCOUNT.AddAward(award);
			ACCOUNT.AddResults(currLevel.id, stars);
			ACCOUNT.AddLife(award.life);
			if(SpendLife()){
				ACCOUNT.AddLife();
			}
			ACCOUNT.Save();

			playAudio(soundWin);
			
			SendMessage(onWinMessage);
			SendMessage(onFinishMessage);
			
			this.StartCoroutine(outMenuWinIE(stars, strRes, award));
		}else{
			Debug.LogError("GameWin already started!");
		}
	}

	protected void GameWin(int stars, Match3Score score){
		// The match score goes into the global score and is saved before the regular win, which
		// shows the total under the "score" label.
		ACCOUNT.AddGlobalScore(score);
		ACCOUNT.Save();

		GameWin(stars, "score", score.GetTotalScore());
	}

	protected void GameFail(){
		// Unlike GameWin, it has no started guard. It records 0 stars, plays the fail clip, opens
		// the fail menu with a step purchase offer, and sends the fail and finish messages.
		started = false;

		FLURRY.levelFailed(currLevel.id);
		
		ACCOUNT.AddResults(currLevel.id, 0);
		
		playAudio(soundFail);
		
		outMenuFail();
		
		SendMessage(onFailMessage);
		SendMessage(onFinishMessage);
	}
	
	//-----------------------
	public void Close(System.Action onKillAction){
		this.onKillAction = onKillAction;
		Close();
	}
	
	public void Close(string onKillMessage){
		this.onKillMessage = onKillMessage;
		Close();
	}
	
	public void Close(){
		// onClose runs at once, but Kill runs only after the darkness has risen.
		onClose();

		PUBLIC.riseDarkness(Kill);
	}

	protected virtual void onClose(){}

	//------------------------
	//pages
	void OnDestroy(){
	}

	public static Game GetCurrGame(){
		return currGame;
	}
	
	//----------------------
	protected int getStars(){
		return -1;
	}
	
	protected void saveStars(int stars){
	}
	
	//-------------
	public static bool isAvailable(int pageNumber){
		return false;
	}

	protected float simpleRate(){
		return simpleRate(5);
	}
	/// <summary>
	/// This is the ratio of fails in a row to failsMax, capped at 1: with the default 5, 2 fails
	/// give 0.4 and 7 give 1. Without a level it is 0.
	/// </summary>
	protected float simpleRate(int failsMax){
		if(currLevel != null){

			int fails = ACCOUNT.GetFailsInRow(currLevel.id);
			return Mathf.Min(1.0f, (float)fails / (float)failsMax);
		}
		return 0;
	}

	/// <summary>
	/// It is the share of stars still missing: 0 stars give 1, 2 give about 0.33 and 3 give 0; with
	/// no level it is 1.
	/// </summary>
	protected float simpleRateStars(){
		if(currLevel == null){
			return 1.0f;
		}else{
			int stars = ACCOUNT.GetStars(currLevel.id);
			return ((float)(3 - stars) / 3.0f);
		}
	}
	
	//-------------
	public static void RequestMenu(string menu_name, float dz){
		RequestMenu(null, Vector3.forward * dz, null, menu_name);
	}
	
	public static void RequestMenu(string menu_name, Vector3 dv){
		RequestMenu(null, dv, null, menu_name);
	}
	
	public static void RequestMenu(Transform parent, Vector3 dv, string menu_name){
		RequestMenu(parent, dv, null, menu_name);
	}
	
	public static void RequestMenu(Transform parent, Vector3 dv, Menu menu){
		RequestMenu(parent, dv, menu, null);
	}
	
	/// <summary>
	/// Every RequestMenu overload adds here, and a request carries a Menu or a menu name plus a
	/// parent and an offset. The float overload turns its value into an offset along
	/// Vector3.forward.
	/// </summary>
	public static void RequestMenu(Transform parent, Vector3 dv, Menu menu, string menu_name){
		if(requestedMenu == null){
			requestedMenu = new List<MenuRequest>();
		}
		requestedMenu.Add(new MenuRequest() { menu = menu, menu_name = menu_name, parent = parent, dv = dv });
	}
	
	public static bool HasRequestedMenu(){
		if(requestedMenu != null && requestedMenu.Count > 0){
			return true;
		}else{
			return false;
		}
	}
	
	public void OpenLevel(string level_id){
		// Clearing started stops the timer and blocks GameWin during the fade; after Kill,
		// StartLevel opens the stored level id.
		started = false;
		startLevelId = level_id;

		Close(StartLevel);
	}

	void StartLevel(){
		if(startLevelId != null){
			Root.OpenGame(startLevelId);
		}
	}

	//-------------------
	protected virtual void onAndroidHome(){Debug.Log("onAndroidHome"); }
	protected virtual void onAndroidEscape(){
		Debug.Log("onAndroidEscape"); 

		if(interFace != null){
			interFace.OnPause();
		}
	}
	protected virtual void onAndroidMenu(){Debug.Log("onAndroidMenu"); }

	protected virtual void onKeyboardLeft(){Debug.Log("onKeyboardLeft");}
	protected virtual void onKeyboardRight(){Debug.Log("onKeyboardRight");}
	protected virtual void onKeyboardUp(){Debug.Log("onKeyboardUp");}
	protected virtual void onKeyboardDown(){Debug.Log("onKeyboardDown");}
	protected virtual void onKeyboardEnter(){Debug.Log("onKeyboardEnter");}

	/// <summary>
	/// Each key fires its hook once when pressed, and both Return and keypad Enter go to
	/// onKeyboardEnter.
	/// </summary>
	void checkAndroidButtons(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onAndroidEscape();
		}
		if (Input.GetKeyDown(KeyCode.Home)){
			onAndroidHome();
		}
		if (Input.GetKeyDown(KeyCode.Menu)){
			onAndroidMenu();
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow)){
			onKeyboardLeft();
		}
		if (Input.GetKeyDown(KeyCode.RightArrow)){
			onKeyboardRight();
		}
		if (Input.GetKeyDown(KeyCode.UpArrow)){
			onKeyboardUp();
		}
		if (Input.GetKeyDown(KeyCode.DownArrow)){
			onKeyboardDown();
		}
		if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)){
			onKeyboardEnter();
		}
	}

	protected virtual void CatchMessage_This(string message){}

	protected override void CatchMessage(string message){
		// Menu messages close the game with the matching next step, and replay sets
		// MESSAGE_RESTART_GAME as the kill message. Any other message may end the game as a win or
		// a fail. CatchMessage_This then gets every message, handled or not.
		switch(message){

			case Menu.MESSAGE_START:
			OnStart();
			break;

			case Menu.MESSAGE_REPLAY:
			onKillMessage = MESSAGE_RESTART_GAME;
			Close();
			break;

			case Menu.MESSAGE_MAIN:
			Close(Root.OpenCurrentLocation);
			break;

			case Menu.MESSAGE_NEXT:
			Close(Root.OpenNextLevel);
			break;

			case Menu.MESSAGE_LOCATION:
			Close(Root.OpenCurrentLocation);
			break;

			default:
			if(message == messageToWin && !finished){
				finished = true;
				GameWin();
			}
			if(message == messageToFail && !finished){
				finished = true;
				GameFail();
			}
			break;
		}

		CatchMessage_This(message);
	}
}
