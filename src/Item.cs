using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tappable scene item tied to a location action by its id. It shows an on-screen star marker,
/// plays the action on characters, and saves and restores its own state.
/// </summary>
public class Item : TouchObject
{
	#region DECL_PUBLIC_FIELDS
    /// <summary>
    /// The identifier.
    /// </summary>
	public string id;
    /// <summary>
    /// The sound complete.
    /// </summary>
	public AudioClip soundComplete;
    /// <summary>
    /// The Particle System.
    /// </summary>
	public ParticleSystem sfx;
    /// <summary>
    /// The Particle System Delay.
    /// </summary>
	public float sfxDelay;
    /// <summary>
    /// The camera view.
    /// </summary>
	public Camera cameraView;
    /// <summary>
    /// The Person Ids.
    /// </summary>
	public System.Collections.Generic.List<string> person_ids;
    /// <summary>
    /// The Person Action States.
    /// </summary>
    public System.Collections.Generic.List<Person.State> person_action_states;
    /// <summary>
    /// The Person Move To.
    /// </summary>
	public Transform moveTo;
    /// <summary>
    /// The Stars Position Offset.
    /// </summary>
	public Vector3 dVStars = Vector3.zero;
    /// <summary>
    /// The Animator.
    /// </summary>
	public Animator animator;
    /// <summary>
    /// The hide on Complete.
    /// </summary>
	public GameObject[] hideOnComplete;
    /// <summary>
    /// The View Time.
    /// </summary>
	public float timeView = 3;
    /// <summary>
    /// The Time to move.
    /// </summary>
	public float moveToTime = 2;
    /// <summary>
    /// The block on Lock.
    /// </summary>
	public bool blockOnLock;
    /// <summary>
    /// The final carousel item.
    /// </summary>
	public bool isFinal;
	#endregion

	#region DECL_PRIVATE_FIELDS
    // THREE STATES : IDLE, action, activate
    private const string state_idle = "idle";
    /// <summary>
    /// Animator trigger names. The controller must define idle, action and activated.
    /// </summary>
    private const string state_action = "action";
    private const string state_activated = "activated";

    /// <summary>
    /// The controll star position.
    /// </summary>
	private ControlItem controlStars;
    /// <summary>
    /// The location  player click to item.
    /// </summary>
    private Location location;
    /// <summary>
    /// Locatio item is activated.
    /// </summary>
	private bool isActivated = false;
    /// <summary>
    /// The on action complete.
    /// </summary>
	private Action onActionComplete;
    /// <summary>
    /// The control rect transform.
    /// </summary>
	private RectTransform controlRectTransform;
    /// <summary>
    /// The interface rect transform.
    /// </summary>
	private RectTransform interfaceRectTransform;

    /// <summary>
    /// The cost of lock item.
    /// </summary>
	int action_cost = -1;
	#endregion

    /// <summary>
    /// Whether this instance is glow.
    /// </summary>
    /// <returns><c>true</c>, if glow was ised, <c>false</c> otherwise.</returns>
	public bool IsGlow()
	{
		if(controlStars!=null) {
			return controlStars.IsGlowItem();
		}
		return false;
	}

    /// <summary>
    /// Gets the control item.
    /// </summary>
    /// <returns>The control item.</returns>
	public ControlItem GetControlItem()
	{
		return controlStars;
	}

    /// <summary>
    /// Gets the message locked.
    /// </summary>
    /// <value>The message locked.</value>
	public string MessageLocked
	{
		get { return GetMessage(MessageType.Locked); }
	}

    /// <summary>
    /// Gets the message action.
    /// </summary>
    /// <value>The message action.</value>
	public string MessageAction
	{
		get { return GetMessage(MessageType.Action); }
	}

    /// <summary>
    /// Gets the message complete.
    /// </summary>
    /// <value>The message complete.</value>
	public string MessageComplete
	{
		get { return GetMessage(MessageType.Complete); }
	}

    /// <summary>
    /// Gets the message failed.
    /// </summary>
    /// <value>The message failed.</value>
	public string MessageFailed
	{
		get { return GetMessage(MessageType.Fail); }
	}

    private enum MessageType
    {
        Locked = 1,
        Action = 2, // intro message
        Complete = 3,
        Fail = 4
    }

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <returns>The message.</returns>
    private string GetMessage(MessageType messageType)
	{
		// All messages come from the action record for id, and each is null when no record exists.
		RecordAction act = LOCATIONS.GetAction(id);
		if(act!=null) {
			switch(messageType)
			{
			case MessageType.Locked:
				return act.txt_notavailable.getString();
			case MessageType.Action:
				return act.txt_intro.getString();
			case MessageType.Complete:
				return act.txt_finish.getString();
			case MessageType.Fail:
				return act.txt_fail.getString();
			}
		}
		return null;
	}

    /// <summary>
    /// Gets the spend tools.
    /// </summary>
    /// <returns>The spend tools.</returns>
	public List<ToolType> GetSpendTools()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		if(act!=null) {
			return act.spend_tools;
		}
		return null;
	}

    /// <summary>
    /// Gets the required tools.
    /// </summary>
    /// <returns>The required tools.</returns>
	public List<ToolType> GetRequiredTools()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		if(act!=null) {
			// Union of required and spend tools, in that order, with spend tools added only if not
			// already present. For example, required [A,B] and spend [B,C] give [A,B,C].
			if(act.required_tools!=null || act.spend_tools!=null) {
				List<ToolType> list = new List<ToolType>();
				if(act.required_tools!=null) {
					list.AddRange(act.required_tools);
				}
				if(act.spend_tools!=null) {
					foreach(var t in act.spend_tools) {
						if(!list.Contains(t)) {
							list.Add(t);
						}
					}
				}
				return list;
			}
		}
		// Null when there is no action or neither list is set.
		return null;
	}

    /// <summary>
    /// Gets the required tools.
    /// </summary>
    /// <returns>The required tools.</returns>
    /// <param name="checkHas">If set to <c>true</c> check has.</param>
	public Dictionary<ToolType,bool> GetRequiredTools(bool checkHas)
	{
		List<ToolType> list = GetRequiredTools();
		if(list!=null && list.Count > 0) {
			Dictionary<ToolType,bool> dict = new Dictionary<ToolType, bool>();
			foreach (var t in list) {
				// When checkHas is false, every tool is marked true without checking the account.
				bool e = checkHas ? ACCOUNT.HasTool(t) : true;
				dict.Add(t,e);
			}
			return dict;
		}
		// Null, not an empty dictionary, when no tools are needed.
		return null;
	}
     
    /// <summary>
    /// Gets the award tools.
    /// </summary>
    /// <returns>The award tools.</returns>
	public Dictionary<ToolType,bool> GetAwardTools()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		if(act!=null && act.award_tools!=null) {
			Dictionary<ToolType,bool> dict = new Dictionary<ToolType, bool>();
			foreach (var t in act.award_tools) {
				dict.Add(t,true);
			}
			return dict;
		}
		return null;
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start ()
	{
		// Saved state is applied in Start, after the component is set up.
		Animator animator = GetAnimator();

		//-----------------------------RESTORE STATE--------------------------
		RestoreState();
	}

    /// <summary>
    /// Init the specified interFace and onTap.
    /// </summary>
    /// <param name="interFace">Inter face.</param>
    /// <param name="onTap">On tap.</param>
	public void Init(InterfaceUI interFace,Location location, Action<int> onTap)
	{
		this.location = location;
		// Taps report through the id-based callback.
		this.onTapActionExternId = onTap;
		this.interfaceRectTransform = interFace.GetComponent<RectTransform>();

		//---------------------INIT STARS CONTROL-----------------------------
		if(controlStars==null) {
			// The marker is created once and reused if Init runs again.
			controlStars = ((GameObject)Instantiate(interFace.itemControlProto.gameObject)).GetComponent<ControlItem>();
		}
		controlStars.Set(this);
		controlStars.transform.SetParent(interFace.transform);
		controlStars.transform.localScale = Vector3.one;
		controlRectTransform = controlStars.GetComponent<RectTransform>();
	
		//---------------------PLACE STAR CONTROL-----------------------------
		string act_id = GetId();
		if(!string.IsNullOrEmpty(act_id)) {

			// Markers that are not glowing move to the front of the sibling list, so they draw
			// behind later siblings.
			if(!IsGlow()) {
				// always glow - inFront
				controlRectTransform.SetAsFirstSibling();
			}
			
			controlStars.gameObject.SetActive(true);
			PlaceControlStars();

			// The item stays tappable while its action is not completed, or after the action has
			// been restarted. Otherwise both the collider and the marker are turned off.
			bool active = !ACCOUNT.IsActionCompleted(act_id) || ACCOUNT.IsActionRestarted(act_id);

			Collider collider = GetComponent<Collider>();
			if(collider!=null) collider.enabled = active;

			controlStars.gameObject.SetActive(active);
		}
	}

    /// <summary>
    /// Places the control stars.
    /// </summary>
	private void PlaceControlStars()
	{
		if(controlRectTransform!=null) {
			// The marker follows the item's world position plus dVStars, converted into canvas
			// coordinates. Update_This calls this every frame.
			Vector3 pos = transform.position + dVStars;
			controlRectTransform.anchoredPosition = Tools.PosInCanvas(interfaceRectTransform,pos);
		}
	}

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>The identifier.</returns>
	public string GetId()
	{
		// An empty id falls back to the object name, and that name is stored as the id from then
		// on.
		if(string.IsNullOrEmpty(id)) { // parent is not set !!!, only name
			id = name;
		}
		return id;
	}

    /// <summary>
    /// Gets the animator.
    /// </summary>
    /// <returns>The animator.</returns>
    private Animator GetAnimator()
	{
		if(animator == null) {
			animator = GetComponent<Animator>();
		}
		return animator;
	}

    /// <summary>
    /// Determines whether this instance is available.
    /// </summary>
    /// <returns><c>true</c> if this instance is available; otherwise, <c>false</c>.</returns>
	public bool IsAvailable()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		// Needs an action record for id; a missing one throws here.
		return act.IsAvailable(true);
	}

    /// <summary>
    /// Determines whether this instance is ready.
    /// </summary>
    /// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
	public bool IsReady()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		return act.IsReady();
	}

    /// <summary>
    /// Activate the specified onComplete.
    /// </summary>
    /// <param name="onComplete">On complete.</param>
	public void Activate(Action onComplete)
	{
		// Marks the item used, plays the action trigger and character states, and starts any move
		// and delayed particles. Completion is reported timeView seconds later.
		isActivated = true;
		onActionComplete = onComplete;
		
		//---------------
		Animator animator = GetAnimator();
		if(animator!=null) {
			animator.SetTrigger(state_action);
		}
		//----------
		SetPersonsState(person_action_states);

        //---------
        if (moveTo != null) {
			PersMoveTo(moveTo.position);
		}

        //---------SOUND---------
        if (sfx != null)
        {
            StartCoroutine(IESfxPlay(sfxDelay));
        }

		StartCoroutine(IEActivateComplete(timeView));
	}

    /// <summary>
    /// IEnumerator - combine all sound effect.
    /// </summary>
    /// <returns>The SFX.</returns>
    /// <param name="delay">Delay.</param>
    private IEnumerator IESfxPlay(float delay)
    {
        yield return new WaitForSeconds(delay);
        sfx.Play();
    }

    /// <summary>
    /// IEnumerator - activate the complete.
    /// </summary>
    /// <returns>The activate complete.</returns>
    /// <param name="delay">Delay.</param>
	private IEnumerator IEActivateComplete(float delay)
	{
		// After the view time the characters go back to IDLE, hidden parts are turned off, and
		// then the caller is notified.
		yield return new WaitForSeconds(delay);
		
		//------revert state
		SetPersonsState(null);
		
		//------hide objects
		HideOnComplete();

		//------notify parent
		if(onActionComplete!=null)
			onActionComplete();
	}

    /// <summary>
    /// Hides the on complete.
    /// </summary>
	private void HideOnComplete()
	{
		if(hideOnComplete != null) {
			foreach (var obj in hideOnComplete) {
				if(obj!=null) {
					obj.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Sets the state of the persons.
    /// </summary>
    /// <param name="states">States.</param>
	private void SetPersonsState(List<Person.State> states)
	{
		Person[] persons = Location.GetLocation().persons;
		// States match person_ids by index. A missing entry or null list gives IDLE, e.g. 3 ids
		// and 2 states make the third IDLE.
		for (int i = 0; i < person_ids.Count; i++) {
			foreach(var person in persons) {
				if(person!=null && person.id == person_ids[i]) {
					Person.State state = states!=null && i < states.Count ? states[i] : Person.State.IDLE;
					person.SetState(state);
				}
			}
		}
	}

    /// <summary>
    /// Persons the move to.
    /// </summary>
    /// <param name="posTo">Position to.</param>
	private void PersMoveTo(Vector3 posTo)
	{
		Person[] persons = Location.GetLocation().persons;
		for (int i = 0; i < person_ids.Count; i++) {
			foreach(var person in persons) {
				if(person!=null && person.id == person_ids[i]) {
					// iTween calls PersMoveToComplete by name on this object, so renaming that
					// method breaks the callback. Each person moves in a straight line over
					// moveToTime seconds.
					iTween.MoveTo(person.gameObject,iTween.Hash("position",posTo,"time",moveToTime,"easetype","linear",
					                                            "oncompletetarget",this.gameObject,"oncomplete","PersMoveToComplete","oncompleteparams",person));
				}
			}
		}
	}

    /// <summary>
    /// Persons the move to complete.
    /// </summary>
    /// <param name="pers">Pers.</param>
	private void PersMoveToComplete(Person pers)
	{
		if(pers!=null) {
			pers.SetState(Person.State.IDLE);
		}
	}

    /// <summary>
    /// Determines whether this instance is activated.
    /// </summary>
    /// <returns><c>true</c> if this instance is activated; otherwise, <c>false</c>.</returns>
	public bool IsActivated()
	{
		return isActivated;
	}

    /// <summary>
    /// Gets the cost.
    /// </summary>
    /// <returns>The cost.</returns>
	public int GetCost()
	{
		RecordAction act = LOCATIONS.GetAction(id);
		return act.GetCost();
	}

    /// <summary>
    /// Gets the cost money.
    /// </summary>
    /// <returns>The cost money.</returns>
	public Money GetCostMoney()
	{
		// The cost is charged in the special currency only.
		return new Money(){ special=GetCost() };
	}

#region STATE_ITEMS
    /// <summary>
    /// Gets the state.
    /// </summary>
    /// <returns>The state.</returns>
	public RecordItemState GetState()
	{
		// Snapshot used for saving: id, used flag, world position and whether the object is
		// active.
		return new RecordItemState() {
			id = GetId(),
			activated = isActivated,
			place = transform.position,
			enabled = gameObject.activeSelf
		};
	}

    /// <summary>
    /// Sets the state.
    /// </summary>
    /// <param name="state">State.</param>
	private void SetState(RecordItemState state)
	{
		transform.position = state.place;
		isActivated = state.activated;
		// An activated item jumps to its finished pose and hides its parts, with or without an
		// animator. Otherwise it returns to idle.
		if(GetAnimator()!=null) {
			if(isActivated) {
				GetAnimator().SetTrigger(state_activated);
			}
			else {
				GetAnimator().SetTrigger(state_idle);
			}
		}
		if(isActivated) {
			HideOnComplete();
		}
		// Active state is applied last, after the animator triggers are set.
		gameObject.SetActive(state.enabled);
	}

    /// <summary>
    /// Restores the state.
    /// </summary>
	private void RestoreState()
	{

		RecordLocation loc = Location.GetCurrLocation();
		// Nothing is restored when there is no current location or saved state, or no entry for
		// this id.
		RecordLocationState locState = loc!=null ? ACCOUNT.GetLocationState(loc.id) : null;
		if(locState!=null) {
			RecordItemState itemState = locState.GetItemState(GetId());
			if(itemState!=null) {
				SetState(itemState);
			}
		}
		else {
			Debug.Log("locationState = NULL");
		}
	}
#endregion

	#region UPDATE
    /// <summary>
    /// The Update_This.
    /// </summary>
	protected override void Update_This ()
	{
		PlaceControlStars();
	}
	#endregion

}
