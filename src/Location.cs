/*
 * Runs one location scene where characters walk a route to tapped items and unlock them with
 * special currency and tools. Awake registers the instance in static fields that outlive the
 * scene, resolves its RecordLocation and sets up the interface, sound, items and persons, then
 * hands StartGame to PUBLIC.downDarkness. A tap goes through GoTo, the person's walk,
 * OnWalkComplete's cloud, DoAction's spending, camera focus, activation and the award cloud. Once
 * that cloud closes with every item activated, Update opens the win menu. Close saves state, fades
 * out, runs a follow-up callback and destroys the object, and every way out of the location here
 * goes through it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;


public class Location : MonoBehaviour {
	
	protected static Location currLocation;
	/// <summary>
	/// Can be set through SetCurrLocation before the scene loads; otherwise Awake derives it from
	/// the scene name.
	/// </summary>
	protected static RecordLocation currRecordLocation;
	/// <summary>
	/// Kept across scenes so Awake can tell a different location, which shows the intro, from a
	/// reload of the same one.
	/// </summary>
	protected static RecordLocation lastRecordLocation;
	public AudioClip soundEnvironment;
	public GameObject interfaceProto;
	public Route route;
	public Person[] persons;
	public Item[] items;
	public bool autofocus = true;
	
	private InterfaceUI interFace;
	private bool isComplete;
	private bool showIntro;
	/// <summary>
	/// Set while an item cloud is open; GoTo and OnWalkComplete do nothing while it is true.
	/// </summary>
	private bool busy;
	/// <summary>
	/// Set only by Restart, so the Close that follows does not write back the state it has just
	/// cleared.
	/// </summary>
	private bool dontSaveState;
	private GameObject focusOn;
	private String start_level_id;
	private Person personTalk;
	private FormCloud formCloud;
	private Action onKillAction;
	private CameraRotor3D cameraMain;
	private Item itemToActivate;
	private int specialToSpend;
	private bool collectionsChanged;
	
	/// <summary>
	/// A negative value means no completion check is pending; otherwise it is the Time.time after
	/// which Update may open the win menu.
	/// </summary>
	private float doCheckComplete = -1;
	
	public static Location GetLocation()
	{
		return currLocation;
	}
	
	public static RecordLocation GetCurrLocation()
	{
		return currRecordLocation;
	}
	
	public static void SetCurrLocation( RecordLocation location )
	{
		currRecordLocation = location;
	}
	
	void Awake()
	{
		Debug.Log(".....lastRecordLocation=" + ( lastRecordLocation != null ? lastRecordLocation.ToString() : "none" ) );
		Debug.Log(".....currRecordLocation=" + ( currRecordLocation != null ? currRecordLocation.ToString() : "none" ) );
		
		currLocation = this;
		if( currRecordLocation == null ) {
			currRecordLocation = DefineRecordLocation();
		}
		// The comparison is by reference, so the intro also shows on the first entry, when
		// lastRecordLocation is still null.
		if( currRecordLocation != lastRecordLocation ) {
			showIntro = true;
		}
		
		lastRecordLocation = currRecordLocation;
		
		
		// ROOT must exist before the location is parented to it and before initInterface searches
		// that parent.
		ObjBase.initROOT();
		
		if( PUBLIC.DARKNESS != null )
		{
			iTween.Stop( PUBLIC.DARKNESS.gameObject );
		}
		
		transform.SetParent(ObjBase.ROOT.transform);
		
		initInterface();
		
		SoundManager.init();
		SoundManager.MANAGER.startSound( soundEnvironment );
		if( !ACCOUNT.GetMusicState() ) {
			SoundManager.MANAGER.Mute();
		}
		
		focusOn = null;
		// Each item gets OnItemTap as its tap callback; if several items glow, the last one
		// becomes the camera focus.
		foreach( Item it in items ) {
			it.Init(interFace, this, OnItemTap);
			if( it.IsGlow() ) {
				focusOn = it.gameObject;
			}
		}
		foreach( Person pers in persons ) {
			// Each person is snapped onto the route node found for its current position, so walks
			// start on the route.
			Node nd = route.GetNode( pers.transform.position );
			pers.transform.position = nd.point;
		}
		
		isComplete = IsComplete();
		
		ObjBase.ROOT.GetComponent<Root>().CheckEventSystems();
		
		Game.RemoveCameras( gameObject );
		
		if( focusOn != null && autofocus ) {
			Debug.Log("f-f-f-f-f-f focus on " + focusOn.name);
			GetCamera().RotateTo( focusOn, null, 0 );
		}
		
		// Removed again in Close.
		CollectionsManager.OnCheck += CheckCollections;
		
		PUBLIC.downDarkness(StartGame);
	}
	
	protected virtual void initInterface()
	{
		// At this point the parent is ROOT, so an interface already there is reused. It is then
		// moved under this location and is destroyed along with it.
		interFace = transform.parent.GetComponentInChildren<InterfaceUI>();
		if( interFace == null) {
			GameObject obj = Instantiate(interfaceProto, transform.position, transform.rotation) as GameObject;
			obj.name = "INTERFACE";
			interFace = obj.GetComponent<InterfaceUI>();
		}
		interFace.transform.SetParent( transform );
		
		interFace.SetMode( InterfaceUI.Mode.LOCATION );
		interFace.ShowReplayButton(false);
	}
	
	private bool IsComplete()
	{
		foreach( Item it in items ) {
			if( !it.IsActivated() ) {
				return false;
			}
		}
		return true;
	}
	
	private RecordLocation DefineRecordLocation() {
		String sceneName = Application.loadedLevelName;
		Debug.Log ("DefineRecordLocation: sceneName=" + sceneName);
		return LOCATIONS.GetRecordLocationBySceneName( sceneName );
	}
	
	private void StartGame()
	{
		// The intro menu continues with Go or returns to the main menu through CloseToIndex.
		if( showIntro ) {
			MenuIntroUI menu = PUBLIC.GetMenu( "MENU-INTRO-LOCATION", transform ).GetComponent<MenuIntroUI>();
			menu.Set( currRecordLocation, Go, CloseToIndex );
			menu.SwitchOn();
		}
		else
		{
			Go();
		}
	}
	
	/// <summary>
	/// Replays any activation still owed, enables the replay button when all items are done, then
	/// shows new collections before a possible interstitial.
	/// </summary>
	private void Go()
	{
		CheckState();
		interFace.ShowReplayButton( IsComplete() );		
		
		CollectionsManager.CheckAndShow( ShowBanner );

	}
	
	private void ShowBanner() {
		if (BANNER.RequiredInterstitial() && !ACCOUNT.HasPayments ) {
			BANNER.ShowInterstitial();
		}
	}
	
	/// <summary>
	/// The lowest star count across items, capped at 3: stars of 3, 2 and 3 give 2, and an empty
	/// item array gives 3.
	/// </summary>
	private int GetStars() {
		int stars = 3;
		foreach( Item it in items ) {
			int st = ACCOUNT.GetStars( it.id );
			stars = Mathf.Min( stars, st );
		}
		return stars;
	}
	
	/// <summary>
	/// isComplete is set before the menu opens so Update does not open it a second time.
	/// </summary>
	private void CompleteGame()
	{
		if( IsComplete() ) {
			isComplete = true;
			
			String title = RecordLocalization.getStringLoc("TXT_LEVEL_COMPLETE").getString();
			MenuGameWinUI menu = PUBLIC.GetMenu( "MENU-WIN-LOCATION", transform ).GetComponent<MenuGameWinUI>();
			menu.Set( title, null, currRecordLocation.text_complete.getString(), null, GetStars(), null, NextLocation );
			menu.SwitchOn();
			
			interFace.ShowReplayButton(true);
		}
	}
	
	private Person GetPerson( String pers_id )
	{
		if( persons != null ) {
			foreach ( Person pr in persons ) {
				if( pr != null && pr.id == pers_id ) {
					return pr;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Matches the tap id against GameObject instance IDs, not Item.id.
	/// </summary>
	private Item GetItem( int id )
	{
		foreach( Item it in items ) {
			if( it != null && it.gameObject.GetInstanceID() == id ) {
				return it;
			}
		}
		return null;
	}
	
	private Item GetItem( Vector3 pos )
	{
		Item found = null;
		float min = float.MaxValue;
		foreach( Item it in items ) {
			if( it != null ) {
				float dist = (pos - it.transform.position).magnitude;
				if( dist < min ) {
					min = dist;
					found = it;
				}
			}
		}
		return found;
	}
	
	private void OnItemTap( int id )
	{
		if( MenuUI.HasOpenMenu() ) {
			return;
		}
		
		Item tapItem = GetItem( id );
		GoTo( tapItem );
		
	}
	
	/// <summary>
	/// Picks the nearest person allowed by target.person_ids, where a null or empty list allows
	/// everyone. A locked item with blockOnLock skips the walk and goes straight to OnWalkComplete,
	/// which then shows its locked message.
	/// </summary>
	private void GoTo( Item target )
	{
		if( busy ) {
			return;
		}
		
		Person pers = null;
		float min = float.MaxValue;
		foreach( Person pr in persons ) {
			if( target.person_ids == null || target.person_ids.Count < 1 || target.person_ids.Contains( pr.id ) ) {
				float dist = (target.transform.position - pr.transform.position).magnitude;
				if( dist < min ) {
					pers = pr;
					min = dist;
				}
			}
		}
		
		if( target != null && ! target.IsReady() && target.blockOnLock ) {
			OnWalkComplete( pers, target );
		}
		else {	
			if( autofocus ) {
				GetCamera().Follow( pers.gameObject );
			}
			pers.GoTo( target, route, OnWalkComplete );
		}
	}

	/// <summary>
	/// busy stays true until the cloud is cancelled or NotEnoughSpecial runs. The action button
	/// appears only for available items with an id, and leads to DoAction or NotEnoughSpecial
	/// depending on the special balance. The button reads replay when the action is completed and
	/// not restarted.
	/// </summary>
	private void OnWalkComplete( Person pers, Item target ) {
		Debug.Log( pers.name + " reached " + target.name );
		GetCamera().Follow( null );
		
		if( target != null && !busy ) {
			busy = true;
			Action onButton = null;
			if( target.IsAvailable() && !String.IsNullOrEmpty( target.id ) ) {
				itemToActivate = target;
				personTalk = pers;
				if( ACCOUNT.GetMoney().special >= target.GetCost() ) {
					onButton = DoAction;
				}
				else {
					onButton = NotEnoughSpecial;
				}
			}
			Debug.Log( target.IsAvailable() + " target=" + target );
			String message = target.IsAvailable() ? target.MessageAction : target.MessageLocked;
			String buttonName = ( ACCOUNT.IsActionCompleted( target.id ) && !ACCOUNT.IsActionRestarted( target.id ) ) ? "TXT_REPLAY" : "TXT_DO";
			String buttonTitle = RecordLocalization.getStringLoc( buttonName ).getString();
			String toolTitle = RecordLocalization.getStringLoc( "txt_required" ).getString();
			start_level_id = target.id;
			OutCloud( message, buttonTitle, toolTitle, target.GetRequiredTools(true), target.GetCostMoney(), pers, onButton );
		}
	}
	
	/// <summary>
	/// The shortfall replaces '#' in the message: a cost of 5 with 2 special shows 3.
	/// </summary>
	private void NotEnoughSpecial()
	{
		busy = false;
		int needSpecials = itemToActivate.GetCost() - ACCOUNT.GetMoney().special;
		FormCloud cloud = MenuUI.GetMenu( "FormNoEnergy", interFace.transform ).GetComponent<FormCloud>();
		RectTransform rt = cloud.GetComponent<RectTransform>();
		rt.anchoredPosition = Vector2.zero;
		cloud.transform.localScale = Vector3.one;
		cloud.Show( GetPersCloudPlace( personTalk ) );
		cloud.textMessage.text = RecordLocalization.getStringLoc( "txt_no_energy" ).getString().Replace( "#", needSpecials.ToString() );
	}
	
	/// <summary>
	/// Puts the cloud 1.2 times the person's height above its origin, so a height of 2 lifts it by
	/// 2.4 units.
	/// </summary>
	private Vector3 GetPersCloudPlace( Person pers )
	{
		if( pers == null ) {
			return Vector3.zero;
		}
		return pers.transform.position + Vector3.up * pers.height * 1.2F;
	}
	
	private void OutCloud( String message, String buttonTitle, String toolsTitle, Dictionary<ToolType,bool> tools, Money cost, Person pers, Action onButton )
	{
		// Position and scale are reset before Show so the reused form starts from the same place
		// each time.
		formCloud = MenuUI.GetMenu( "FormCloud", interFace.transform ).GetComponent<FormCloud>();
		RectTransform rt = formCloud.GetComponent<RectTransform>();
		rt.anchoredPosition = Vector2.zero;
		formCloud.transform.localScale = Vector3.one;
		formCloud.Show( this.GetPersCloudPlace( pers ), message, buttonTitle, toolsTitle, tools, cost, onButton, OutCloudCancel );
	}
	
	private void OutCloudCancel()
	{
		StartCoroutine( IEOutCloudCancel( 0.5F ) );
	}
	
	/// <summary>
	/// busy is released only after the delay, so taps within those 0.5 s still find GoTo blocked.
	/// </summary>
	private IEnumerator IEOutCloudCancel( float delay )
	{
		yield return new WaitForSeconds( delay );
		busy = false;
		Debug.Log("OutCloudComplete: busy=" + busy );
	}

	private void StartMatch3()
	{
		Close( StartLevel );
	}
	
	private void StartLevel()
	{
		Debug.Log("StartLevel: " + start_level_id );
		Root.OpenGame( start_level_id );
	}
	
	/// <summary>
	/// Unsubscribes and saves at once, then holds onComplete until the fade ends. OnCloseComplete
	/// runs it and then destroys this object.
	/// </summary>
	public void Close( Action onComplete = null )
	{
		CollectionsManager.OnCheck -= CheckCollections;
		SaveState();
		onKillAction = onComplete;
		PUBLIC.riseDarkness( OnCloseComplete );
	}
	
	private void OnCloseComplete()
	{
		if( onKillAction != null ) {
			onKillAction();
		}
		Destroy( this.gameObject );
	}
	
	private RecordLocationState GetState() {
		// A list stays null when its source array is null.
		List<RecordItemState> itemRecords = null;
		List<RecordAvatarState> persRecords = null;
		
		if( items != null ) {
			itemRecords = new List<RecordItemState>();
			foreach( Item it in items ) {
				itemRecords.Add( it.GetState() );
			}
		}
		if( persons != null ) {
			persRecords = new List<RecordAvatarState>();
			foreach( Person pers in persons ) {
				persRecords.Add( pers.GetState() );
			}
		}
		
		return new RecordLocationState { location_id = currRecordLocation.id, items = itemRecords, avatars = persRecords };
	}
	
	private void SaveState()
	{
		if( !dontSaveState ) {
			ACCOUNT.SetLocationState( GetState() );
			ACCOUNT.Save();
		}
	}
	
	/// <summary>
	/// Marks every item's action as restarted and drops the saved layout, so CheckState finds
	/// nothing to replay after the reload.
	/// </summary>
	private void ClearState()
	{
		foreach ( Item it in items ) {
			if( it != null ) {
				ACCOUNT.RestartAction( it.GetId() );
			}
		}
		ACCOUNT.RemoveLocationState( currRecordLocation.id );
		ACCOUNT.Save();
	}
	
	private CameraRotor3D GetCamera()
	{
		if( cameraMain == null ) {
			cameraMain = GameObject.FindWithTag("MainCamera").GetComponent<CameraRotor3D>();
		}
		return cameraMain;
	}
	
	/// <summary>
	/// The cost is spent at once, before any animation. One icon flies per unit, with a delay of 1
	/// + 0.3·i seconds, and only the last one calls DoActionGo; a cost of 3 flies at 1.0, 1.3 and
	/// 1.6 s. Without the money control or with zero cost, DoActionGo runs after a fixed 1 s.
	/// </summary>
	private void DoAction()
	{
		ControlMoney moneyControl = InterfaceUI.Instance.GetMoneyController( ControlMoney.Type.SPECIAL );
		ACCOUNT.SpendSpecial( itemToActivate.GetCost() );
		
		if( moneyControl != null && moneyControl.sign != null && itemToActivate.GetCost() > 0 )
		{
			for( int i=0; i<itemToActivate.GetCost(); i++ )
			{
				float delay = 1F + i * 0.3F;
				Action<object> onComplete = null;
				if( i == itemToActivate.GetCost() -1 ) {
					onComplete = DoActionGo;
				}
				FlyToTarget.GoTo( moneyControl.sign, itemToActivate.GetControlItem().gameObject, delay, onComplete, null, 1F, true, moneyControl.transform );
			}
		}
		else
		{
			StartCoroutine( IEDoActionGo( 1F ) );
		}
	}
	
	private IEnumerator IEDoActionGo( float delay )
	{
		yield return new WaitForSeconds( delay );
		DoActionGo();
	}

	private void DoActionGo( object param = null )
	{
		interFace.gameObject.SetActive( false );
		// CheckState uses this record to replay the activation for an item that is not yet
		// activated.
		ACCOUNT.AddActionCompleted( itemToActivate.id );
		ACCOUNT.RemoveTools( itemToActivate.GetSpendTools() );
		ACCOUNT.Save();
		specialToSpend = 0;
		GetCamera().FocusOn( itemToActivate.cameraView, ActivateState );
	}
	
	/// <summary>
	/// Finds the first item whose action is recorded as completed and not restarted but that is not
	/// yet activated, and runs the camera focus and activation for it. Each call handles at most
	/// one item.
	/// </summary>
	private void CheckState()
	{
		Item targetActivation = null;
		RecordLocationState recordState = currRecordLocation != null ? ACCOUNT.GetLocationState( currRecordLocation.id ) : null;
		
		if( items != null ) {
			foreach( Item it in items ) { //  CHECK NOT ACTIVATED PUZZLES
				if( !it.IsActivated() && ACCOUNT.IsActionCompleted( it.id ) && !ACCOUNT.IsActionRestarted( it.id ) ) {
					targetActivation = it;
					break;
				}
			}
		}
		
		if( targetActivation != null ) {
			itemToActivate = targetActivation;
			GetCamera().FocusOn( itemToActivate.cameraView, ActivateState );
		}
	}
	
	/// <summary>
	/// Activate calls FocusOff when done, which returns the camera and then calls
	/// OutCompleteMessage.
	/// </summary>
	private void ActivateState()
	{
		itemToActivate.Activate(FocusOff);
		ObjBase.playAudio( gameObject, itemToActivate.soundComplete );
	}

	private void FocusOff()
	{
		GetCamera().FocusOff( OutCompleteMessage );
		SaveState();
	}
	
	private void OutCompleteMessage()
	{
		interFace.gameObject.SetActive(true);
		// The award cloud is placed at the first listed person, and nothing is shown when
		// person_ids is null.
		if( itemToActivate != null && itemToActivate.person_ids != null ) {
			Person pers = itemToActivate.person_ids.Count > 0 ? GetPerson( itemToActivate.person_ids[0] ) : null;
			String tools = RecordLocalization.getStringLoc("txt_found").getString();
			OutCloud( itemToActivate.MessageComplete, null,  tools, itemToActivate.GetAwardTools(), null, pers, null );
			formCloud.OnCloseEvent.AddListener( OutCompleteMessageClosed );
			
			// ADD TOOLS
			Dictionary<ToolType,bool> tools_add = itemToActivate.GetAwardTools();
			// Tools are credited to the account when the cloud opens, not when it closes.
			if( tools_add != null ) {
				foreach( ToolType tp in tools_add.Keys ) {
					ACCOUNT.AddTool( tp );
				}
				ACCOUNT.Save();
			}
		}
	}

	/// <summary>
	/// Each tool icon that has a sprite flies to the bag and is hidden. Items are initialised
	/// again, and when all are activated the win check is scheduled for 1 s later.
	/// </summary>
	private void OutCompleteMessageClosed()
	{
		GameObject bag = InterfaceUI.Instance.buttonBag;
		ToolCell[] cells = formCloud.GetTools();
		if( cells != null ) {
			foreach( ToolCell cell in cells ) {
				if( cell.icon.sprite != null ) {
					GameObject fly = FlyToTarget.GoTo( cell.icon.gameObject, bag, 1F, PulseBag, null, 0.5F );
					cell.icon.gameObject.SetActive( false );
				}
			}
		}
		foreach( Item it in items ) {
			it.Init(interFace, this, OnItemTap);
		}
		
		if( IsComplete() ) {
			doCheckComplete = Time.time + 1;
		}
	}

	private void PulseBag( object param )
	{
		interFace.PulseBag();
	}

	private void CheckCollections()
	{
		Debug.Log("!!!!! CheckCollections !!!!!");
		// Only sets a flag; Update shows the new collections once no menu is open.
		collectionsChanged = true;
	}
	
	void Update()
	{
		// Runs only while the interface is visible and no menu is open. Each frame handles at most
		// one of collections or the win menu, and keys only when neither of those returned.
		if( interFace.gameObject.activeSelf ) {
			if( MenuUI.GetActiveMenues() == null || MenuUI.GetActiveMenues().Count < 1 ) {
				if( collectionsChanged ) {
					collectionsChanged = false;
					CollectionsManager.ShowNew( null );
					return;
				}

				if( doCheckComplete > 0 && Time.time >= doCheckComplete && IsComplete() && !isComplete ) {
					if( formCloud == null || !formCloud.IsActive() ) {
						CompleteGame();
						return;
					}
				}
				
				CheckAndroidButtons();
				
			}
		}
	}
	
	private void CloseToIndex()
	{
		Close( OpenIndex );
	}
	
	private void OpenIndex()
	{
		Root.OpenMainMenu();
	}
	
	private void ReloadLocation()
	{
		Root.OpenLocation( currRecordLocation.id );
	}
	
	public void Reload()
	{
		Close( Root.OpenCurrentLocation );
	}
	
	private void NextLocation()
	{
		// When there is no location after this one, closing returns to the main menu.
		int index = LOCATIONS.GetLocationIndex( currRecordLocation.id );
		RecordLocation next = LOCATIONS.GetRecordLocation( index + 1 );
		if ( next != null ) {
			Close( OpenNextLocation );
		} else {
			Close( OpenIndex );
		}
	}
	
	private void OpenNextLocation()
	{
		// Looked up again because currRecordLocation still names the finished location when the
		// fade ends.
		int index = LOCATIONS.GetLocationIndex( currRecordLocation.id );
		RecordLocation next = LOCATIONS.GetRecordLocation( index + 1 );
		if( next != null ) {
			Root.OpenLocation( next.id );
		}
	}
	
	/// <summary>
	/// A static check that needs no instance: true when any action of the current record location
	/// is ready.
	/// </summary>
	public static bool HasReadyAction()
	{
		if ( currRecordLocation != null ) {
			foreach ( String id in currRecordLocation.action_ids ) {
				RecordAction action = LOCATIONS.GetAction( id );
				if( action.IsReady() ) {
					return true;
				}
			}
		}
		return false;
	}
	
	public void Restart()
	{
		interFace.ShowReplayButton(false);
		// State is cleared before Close, and dontSaveState stops Close from saving it back.
		ClearState();
		dontSaveState = true;
		Close( ReloadLocation );
	}
	
	// ANDROID BUTTONS
	protected virtual void onAndroidHome()
	{
		Debug.Log("onAndroidHome");
	}
	
	protected virtual void onAndroidEscape()
	{
		Debug.Log ("onAndroidEscape");
		if( ! MenuUI.HasOpenMenu() )
			CloseToIndex();
	}
	
	protected virtual void onAndroidMenu()
	{
		Debug.Log ("onAndroidMenu");
	}
	
	protected virtual void onKeyboardLeft()
	{
		Debug.Log ("onKeyboardLeft");
	}
	
	protected virtual void onKeyboardRight()
	{
		Debug.Log ("onKeyboardRight");
	}
	
	protected virtual void onKeyboardUp()
	{
		Debug.Log ("onKeyboardUp");
	}
	
	protected virtual void onKeyboardDown()
	{
		Debug.Log ("onKeyboardDown");
	}
	
	protected virtual void onKeyboardEnter()
	{
		Debug.Log ("onKeyboardEnter");
	}
	
	private void CheckAndroidButtons ()
	{
		// The hooks are virtual so derived locations can react to keys; Escape also catches the
		// Android back button.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onAndroidEscape();
		}
		if (Input.GetKeyDown(KeyCode.Home)) {
			onAndroidHome();
		}
		if (Input.GetKeyDown(KeyCode.Menu)) {
			onAndroidMenu();
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			onKeyboardLeft();
		}
		if (Input.GetKeyDown(KeyCode.RightArrow)) {
			onKeyboardRight();
		}
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			onKeyboardUp();
		}
		if (Input.GetKeyDown(KeyCode.DownArrow)) {
			onKeyboardDown();
		}
		if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) {
			onKeyboardEnter();
		}
	}
	
}
