/*
 * Replaces the base HUD's sprite stars, progress circle and step text with Unity UI widgets
 * (progressScore, textSteps) and adds location buttons. Init, called at the end of the base Awake,
 * publishes the instance through the static Instance. SetMode picks which location buttons show,
 * and StartMatch3 closes the current location before opening a match-3 level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceUI : Interface
{
	#region DECL_PUBLIC_FIELDS
	/// <summary>
	/// This enum hides the base Mode, so SetMode takes this type while the inherited mode field
	/// stays Interface.Mode.
	/// </summary>
	public new enum Mode {
		DEFAULT,
		MAP,
		LOCATION
	}
    public static InterfaceUI Instance;

	public GameObject buttonReplay, buttonBag, buttonMap;
	public ButtonMatch3 buttonMatch3;
	public ProgressBarUI progressScore;
	public Text textSteps;
	public ControlItem itemControlProto;
	public AudioClip buttonSound;
	#endregion

	public void SetMode (Mode mode)
	{
		if(buttonMap!=null) {
			buttonMap.SetActive(mode==Mode.LOCATION);
		}
		if(buttonMatch3!=null) {
			// The match-3 button shows only in LOCATION mode and while the location is unfinished;
			// IsLocationComplete returns false when there is no current location, so the button
			// then shows.
			buttonMatch3.gameObject.SetActive(mode==Mode.LOCATION && !IsLocationComplete());
		}
		if(buttonReplay!=null) {
			buttonReplay.SetActive(false);
		}
	}
	
	private bool IsLocationComplete ()
	{
		RecordLocation location = Location.GetCurrLocation();
		if(location!=null) {
			Debug.Log("!!!! location="+location);
			return location.IsComplete();
		}
		else {
			Debug.Log("!!!! location == NULL");
			return false;
		}
	}

    protected override void Init()
    {
        // When several instances exist, the last one to wake becomes Instance.
        Instance = this;
    }
	
	/// <summary>
	/// Inits the stars.
	/// </summary>
	/// <param name="cooperVal">Coopered value.</param>
	/// <param name="silverVal">Silvered value.</param>
	/// <param name="goldVal">Golded value.</param>
	/// <param name="cw">If set to <c>true</c> cw.</param>
	public override void InitStars(float cooperVal, float silverVal, float goldVal, bool cw)
	{
		// The cw flag is ignored, and the values go to the bar in copper, silver, gold order,
		// unsorted.
		if(progressScore!=null) {
			float[] values = new float[3] {cooperVal,silverVal,goldVal};
			progressScore.SetStars(values);
		}
	}
	
	/// <summary>
	/// Sets the stars.
	/// </summary>
	/// <param name="stars">Stars.</param>
	public override void SetStars(int stars)
	{
		// lastStars starts at -1, so the first call always pulses; the index is zero-based, e.g. 2
		// stars pulses star 1.
		if(lastStars!=stars && progressScore!=null) {
			progressScore.PulseStar(stars-1);
			lastStars = stars;
		}
	}

	#region GUI_LEVEL_LOCATION
	public void OnMatch3()
	{
		SoundManagerSingle.PlaySound(buttonSound);
		StartMatch3();
	}

	public static void StartMatch3()
	{
        // The level is chosen only once the location has finished closing.
        Location.GetLocation().Close(StartMatch3Go);
	}

    private static void StartMatch3Go()
	{
        RecordLevel level = null;
        RecordLocation loc = Location.GetCurrLocation();
		if(loc!=null) {
            level = LEVELS.GetLevel(loc.GetCurrentMatch3Level());
		}
		if(level==null) { 
			// The int overload of Random.Range excludes its maximum, so with 30 levels this picks
			// 10 to 29.
			level = LEVELS.GetLevel(UnityEngine.Random.Range(10,LEVELS.GetLevelsCount()));
		}
		Root.OpenGame (level.id);
	}

	public void OnReplay()
	{
		MenuUIMessage menu = MenuUI.GetMenu ("MENU-MESSAGE").GetComponent<MenuUIMessage> ();
		string title = RecordLocalization.getStringLoc ("txt_replay_loc_title").getString ();
		string message = RecordLocalization.getStringLoc ("txt_replay_loc_message").getString ();
        menu.Set(title, message, Location.GetLocation().Restart, null);
		menu.SwitchOn ();
	}

	public void OnMap()
	{
		SoundManagerSingle.PlaySound(buttonSound);
		if(Location.GetLocation()!=null) {
			Location.GetLocation().Close(OpenIndex);
		}
	}

	public void OnBag()
	{
		MenuUI.OpenMenu("MENU-BAG");
	}

	public ControlMoney GetMoneyController(ControlMoney.Type type)
	{
		// This returns the first active child with a matching type, or null.
		ControlMoney[] mm = GetComponentsInChildren<ControlMoney>();
		foreach (var m in mm) {
			if(m.type==type) {
				return m;
			}
		}
		return null;
	}

	public static void OpenIndex()
	{
		Root.OpenMainMenu();
	}

	public override void SetProgressCircle (int valMax, int val)
	{
		if(progressScore!=null) {
			progressScore.Init(valMax,val);
		}
	}

	public override void SetProgressCircle(int valMax, int val, string strVal)
	{
		// strVal is unused because the UI bar shows no text.
		if(progressScore!=null) {
			progressScore.Init(valMax,val);
		}
	}

	public override void SetProgressCircle (int val, string strVal)
	{
		if(progressScore!=null) {
			progressScore.SetCount(val);
		}
	}

	public override void SetSteps (int dsteps)
	{
		if(textSteps!=null) {
			textSteps.text = dsteps.ToString();
		}
	}

	public override void PulseSteps ()
	{
		if(textSteps!=null) {
			// The base overload adds a looping ObjectScale only when none exists, so repeated
			// calls don't stack pulses.
			PulseSteps(textSteps.gameObject);
		}
	}

	public void PulseBag()
	{
		if(buttonBag!=null) {
			Animator animator = buttonBag.GetComponent<Animator>();
			animator.SetTrigger("pulse");
		}
	}
	#endregion

	#region GUI_SETTINGS
	public void ShowReplayButton(bool enable = true)
	{
		if(buttonReplay!=null) {
			buttonReplay.SetActive(enable);
		}
	}
	#endregion

}
