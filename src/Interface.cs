using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base screen overlay. It finds its parts by name under its own object in Awake, so renaming a
/// child in the scene silently disables the matching feature.
/// </summary>
public class Interface : ObjBase
{
	#region DECL_PUBLIC_FIELDS

	public enum Mode {
		DEFAULT,
		MAP,
		LOCATION,
		MATCH3
	}
	public Mode mode;

	/// <summary>
	/// The stars: [0] - blue, [1] - silver, [2] - gold
	/// </summary>
	public GameObject[] effectStarProtos;

	public ProgressMatch3 progressMatch3;

	public ControlWeapon controlWeapon;

	#endregion


	#region DECL_PRIVATE_FIELDS

	/// <summary>
	/// Sprite names that SetStars compares against to tell full stars from empty ones.
	/// </summary>
	private const string spr_star_full = "star-full.png";
	private const string spr_star_empty = "star-empty.png";

	private ProgressBarCircle progressCircle;
	private GameObject[] starDots;
	private SpriteTextureMap2D[] sprStars;
	private MenuPauseUI menuPause;
	private ObjectPlayAnimation[] effectStars;
	private ObjectText txtSteps;

	private bool blocked;

	public GameObject ProgressLife, ProgressCount;

	private ProgressBar progressLife, progressCount;

	#endregion

	#region STARS_CHANGED
	/// <summary>
	/// Starts at -1 so the first SetStars call always differs and redraws every star.
	/// </summary>
	protected int lastStars = -1;
	#endregion


	#region MONO_METHODS

	void Awake()
	{
		attachButonAction("button-pause",OnPause);

		// Progress circle, star dots and star sprites are optional; each lookup stays null when
		// the named child is missing.
		GameObject prs = findWithNameDeep("PROGRESS-CIRCLE");
		if(prs!=null) {
			progressCircle = prs.GetComponent<ProgressBarCircle>();
		}
		
		starDots = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			starDots[i] = findWithNameDeep("star-dot-"+(i+1));
		}
		
		sprStars = new SpriteTextureMap2D[3];
		for(int i = 0; i < 3; i++)
		{
			GameObject obj = findWithNameDeep("star-"+(i+1));
			if(obj!=null) {
				sprStars[i] = obj.GetComponent<SpriteTextureMap2D>();
			}
		}
		
		// One effect instance per prototype, indexed like effectStarProtos. Each is parked at z
		// -10 under this object and hidden until PlayStarEffect shows it.
		effectStars = new ObjectPlayAnimation[effectStarProtos.Length];
		for(int i = 0; i < effectStarProtos.Length; i++)
		{
			GameObject p = (GameObject)Instantiate(effectStarProtos[i]);
			p.transform.position = Vector3.back * 10;
			p.transform.parent = transform;
			
			effectStars[i] = p.GetComponent<ObjectPlayAnimation>();
			if(effectStars[i] == null) {
				effectStars[i] = p.AddComponent<ObjectPlayAnimation>();
			}
			p.SetActive(false);
		}

		// Init runs last, so overrides can rely on every lookup above having been done.
		Init();
	}
	#endregion

	/// <summary>
	/// Init's self.
	/// </summary>
	protected virtual void Init()
	{
	}

	/// <summary>
	/// Gets the control weapon.
	/// </summary>
	/// <returns>The control weapon.</returns>
	public ControlWeapon GetControlWeapon()
	{
		// Finds and caches the weapon control on first use, adding the component if the WEAPON
		// object lacks it. It stays null when no WEAPON child exists.
		if(controlWeapon==null)
		{
			GameObject obj = findWithNameDeep("WEAPON");
			if(obj!=null) {
				controlWeapon = obj.GetComponent<ControlWeapon>();
				if(controlWeapon==null) {
					controlWeapon = obj.AddComponent<ControlWeapon>();
				}
			}
		}
		return controlWeapon;
	}

	/// <summary>
	/// Gets the progress match3.
	/// </summary>
	/// <returns>The progress match3.</returns>
	public ProgressMatch3 GetProgressMatch3()
	{
		if(progressMatch3==null) {
			// Needs a child named PROGRESS to exist when progressMatch3 was not assigned.
			progressMatch3 = findWithNameDeep("PROGRESS").GetComponent<ProgressMatch3>();
		}
		return progressMatch3;
	}

	/// <summary>
	/// Raises the paused event.
	/// </summary>
	public void OnPause()
	{
		Debug.Log("-- pause --");
		// Only one pause menu is open at a time, and none opens once Block has been called.
		if(menuPause==null && !blocked) {
			menuPause = MenuUI.GetMenu("MENU-PAUSE").GetComponent<MenuPauseUI>();
			menuPause.Set(onGiveUp,OnPauseClosed);
			// The flag passed to Show is true only in MATCH3 mode.
			menuPause.Show(mode==Mode.MATCH3);
		}
	}
	
	/// <summary>
	/// Raises the play event.
	/// </summary>
	private void onGiveUp()
	{
		SendMessage ("MENU_MESSAGE_MAIN");
	}

	/// <summary>
	/// Raises the pause closed event.
	/// </summary>
	private void OnPauseClosed()
	{
		// Clearing the reference lets the next OnPause open the menu again.
		menuPause = null;
	}

	/// <summary>
	/// Block this instance.
	/// </summary>
	public void Block()
	{
		// Blocking only ever sets the flag here, so the pause menu stays unavailable for the rest
		// of this object's life.
		blocked = true;
		if(menuPause!=null) {
			menuPause.SwitchOff();
		}
		menuPause = null;
	}

	/// <summary>
	/// Raises the action.
	/// </summary>
	/// <param name="objName">Object name.</param>
	/// <param name="action">Action.</param>
	protected void attachButonAction(string objName, System.Action action)
	{
		// A null action hides the button; a non-null one shows it and routes taps to the action. A
		// missing object is ignored.
		GameObject obj = findWithNameDeep(objName);
		if(obj!=null) {
			if(action!=null) {
				obj.SetActive(true);
				TouchObject touchObject = obj.GetComponent<TouchObject>();
				if(touchObject==null) {
					touchObject = obj.AddComponent<TouchObject>();
				}
				touchObject.onTapActionExtern = action;
			}
			else {
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Plaies the star effect.
	/// </summary>
	/// <param name="star">Star.</param>
	public void PlayStarEffect(int star)
	{
		// star is 1-based: 1 plays effectStars[0]. Values outside 1..effectStars.Length do
		// nothing.
		int i = star - 1;
		if(effectStars!=null && i < effectStars.Length && i >= 0)
		{
			effectStars[i].gameObject.SetActive(true);
			effectStars[i].Play(PlayStarEffectComplete);
		}
	}
	/// <summary>
	/// Hides the effect when its animation ends, so it can be shown again later.
	/// </summary>
	private void PlayStarEffectComplete(GameObject obj)
	{
		if(obj!=null) {
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the progress circle.
	/// </summary>
	/// <param name="valMax">Value max.</param>
	/// <param name="val">Value.</param>
	public virtual void SetProgressCircle(int valMax, int val)
	{
		if(progressCircle!=null)
		{
			// The label shows the raw value.
			progressCircle.Init(valMax,val,val.ToString());
		}
	}

	/// <summary>
	/// Sets the progress circle.
	/// </summary>
	/// <param name="valMax">Value max.</param>
	/// <param name="val">Value.</param>
	/// <param name="strVal">String value.</param>
	public virtual void SetProgressCircle(int valMax, int val, string strVal)
	{
		if(progressCircle!=null) {
			progressCircle.Init(valMax,val,strVal);
		}
	}
	
	/// <summary>
	/// Sets the progress circle.
	/// </summary>
	/// <param name="val">Value.</param>
	/// <param name="strVal">String value.</param>
	public virtual void SetProgressCircle(int val, string strVal)
	{
		if(progressCircle!=null) {
			progressCircle.SetCount(val,strVal);
		}
	}

	/// <summary>
	/// Sets the progress circle.
	/// </summary>
	/// <param name="val">Value.</param>
	public void SetProgressCircle(int val)
	{
		// Label is the number itself, e.g. 7 shows "7".
		SetProgressCircle(val,val.ToString());
	}

	/// <summary>
	/// Inits the stars.
	/// </summary>
	/// <param name="cooperVal">Coopered value.</param>
	/// <param name="silverVal">Silvered value.</param>
	/// <param name="goldVal">Golded value.</param>
	public void InitStars(float cooperVal, float silverVal, float goldVal)
	{
		InitStars(cooperVal,silverVal,goldVal,false);
	}
	
	/// <summary>
	/// Inits the stars.
	/// </summary>
	/// <param name="cooperVal">Coopered value.</param>
	/// <param name="silverVal">Silvered value.</param>
	/// <param name="goldVal">Golded value.</param>
	/// <param name="cw">If set to <c>true</c> cw.</param>
	public virtual void InitStars(float cooperVal, float silverVal, float goldVal, bool cw)
	{
		// Places the three dots around the circle by threshold. The values are sorted first, so
		// dot 0 always takes the smallest and dot 2 the largest.
		if(starDots!=null && starDots.Length > 0) {
			List<float> vals = new List<float>();
			vals.Add(cooperVal);
			vals.Add(silverVal);
			vals.Add(goldVal);
			vals.Sort();
			
			// The largest threshold is a full turn. A zero maximum gives NaN or infinite angles.
			float maxVal = vals[vals.Count-1];
			for(int i=0;i<vals.Count;i++) {
				// Angle is the share of the maximum times 2π. For thresholds 10, 20 and 40: 10
				// gives π/2, 20 gives π and 40 gives 2π, which lands back at the top.
				float a = vals[i]*2*Mathf.PI/maxVal;
				// Starts at the top (π/2). cw true adds the angle and cw false subtracts it.
				float b = cw ? a + Mathf.PI*0.5f : Mathf.PI*0.5f - a;
				// Keeps each dot's current distance from the centre and its z, changing only its
				// direction.
				float r = ((Vector2)starDots[i].transform.localPosition).magnitude;
				starDots[i].transform.localPosition = new Vector3(r*Mathf.Cos(b),r*Mathf.Sin(b),starDots[i].transform.localPosition.z);
			}
		}
	}

	/// <summary>
	/// Pulse the specified obj.
	/// </summary>
	/// <param name="obj">Object.</param>
	protected void Pulse(GameObject obj)
	{
		// The scale effect is added and played only once. If the object already has an
		// ObjectScale, no new pulse starts.
		ObjectScale objScale = obj.GetComponent<ObjectScale>();
		if(objScale==null) {
			objScale = obj.AddComponent<ObjectScale>();
			objScale.scaleTo = 3f;
			objScale.scaleTime = 0.5f;
			objScale.loop = false;
			objScale.Play();
		}
	}

	/// <summary>
	/// Sets the steps.
	/// </summary>
	/// <param name="dsteps">Dsteps.</param>
	public virtual void SetSteps(int dsteps)
	{
		if(txtSteps==null)  {
			// Finds the text once and caches it. A child named txt-steps must exist.
			txtSteps = ObjBase.findWithNameDeep(this.gameObject,"txt-steps").GetComponent<ObjectText>();
		}
		txtSteps.setTextAll(dsteps.ToString());
		txtSteps.redraw();
	}

	/// <summary>
	/// Pulse the specified number of the steps.
	/// </summary>
	public virtual void PulseSteps()
	{
		// txtSteps is set only by SetSteps, so that must have run first.
		PulseSteps(txtSteps.gameObject);
	}

	/// <summary>
	/// Pulse the specified steps.
	/// </summary>
	/// <param name="steps">Steps.</param>
	protected void PulseSteps(GameObject steps)
	{
		// Adds a looping 1.3x pulse once. Later calls leave the running pulse as it is.
		ObjectScale objScale = steps.GetComponent<ObjectScale>();
		if(objScale==null) {
			objScale = steps.AddComponent<ObjectScale>();
			objScale.scaleTo = 1.3f;
			objScale.startOnAwake = true;
			objScale.loop = true;
			objScale.Play();
		}
	}

	/// <summary>
	/// Sets the stars.
	/// </summary>
	/// <param name="stars">Stars.</param>
	public virtual void SetStars(int stars)
	{
		if (stars != lastStars) {
			lastStars = stars;
			for (int i = 0; i < 3; i++) {
				if (sprStars [i] != null) {
					// Star i is full when its 1-based index is at most stars. Pulsing happens only
					// when it changes from empty to full.
					if (i + 1 <= stars) { // FULL
						if (sprStars [i].getPictureName () != Interface.spr_star_full) {
							sprStars [i].setPictureName (Interface.spr_star_full);
							Pulse (sprStars [i].gameObject);
						}
					} else { // EMPTY
						sprStars [i].setPictureName (Interface.spr_star_empty);
					}
				}
			}
		}
	}
	
	// -------------------Controll Life--------------------------------------------
	public void InitLife(int maxLife)
	{
		if (ProgressLife != null) {
			if (progressLife == null) {
				progressLife = ProgressLife.GetComponent<ProgressBar>();
			}
			// Life starts full: the current value equals the maximum.
			progressLife.Init(maxLife, maxLife);
		}
	}
	public void SetLife(int lifeCount)
	{
		if (progressLife != null) {
			progressLife.SetCount(lifeCount);
		}
	}

	public void InitProgress(int maxCount, int currCount)
	{
		// ProgressCount must be assigned in the inspector.
		if(progressCount == null)
			progressCount = ProgressCount.GetComponent<ProgressBar>() ;

		progressCount.Init(maxCount, currCount);
	}

	public void SetProgress(int count){

		// Needs InitProgress to have run first, since progressCount is set only there.
		progressCount.SetCount(count);
	}
}
