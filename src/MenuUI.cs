/*
 * Base behaviour for menus that open and close with an animator, sounds, an optional blocker and a
 * one-shot callback. SwitchOn and SwitchOff check isSwitchedOn and the pending hide coroutine, so
 * a call in the wrong state or during a close does nothing. Closing waits half a second, clears
 * state, runs the kill action and kill message, then hides or destroys the object unless a
 * callback reopened it. A static list, filled as each menu starts, lets callers find a menu by
 * name, load a Resources prefab when none is registered, and ask which menus are open.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuUI: ObjBase
{
	protected System.Action onOkAction;
	protected System.Action onCloseAction;
	
	public GameObject blocker;
	public AudioClip onOpenSound;
	public AudioClip onCloseSound;
	
	public bool hidable = false;
	
	/// <summary>
	/// Shared by every MenuUI and filled only in Start; destroyed menus can stay in it, so readers
	/// skip null entries.
	/// </summary>
	private static List<MenuUI> menu_list;
	private bool isSwitchedOn = false;
	
	/// <summary>
	/// Non-null while a close is pending; SwitchOn and SwitchOff both do nothing until IEHide
	/// clears it.
	/// </summary>
	private System.Collections.IEnumerator ieHide;
	private Animator animator;
	private System.Action onKillAction;
	private string onKillMessage;
	
	private void Start()
	{
		Register(this);
		ROOT.GetComponent<Root>().CheckEventSystems();
		Init();
	}

	protected virtual void Init()
	{
		
	}

	protected virtual void OnSwitchOn()
	{
	}

	protected virtual void OnSwitchOff()
	{
	}

	private Animator GetAnimator()
	{
		if(animator==null)
		{
			animator = GetComponent<Animator>();
		}
		return animator;
	}

	public bool IsActive()
	{
		return isSwitchedOn;
	}

	public void Set(System.Action onOk, System.Action onClose)
	{
		onOkAction = onOk;
		onCloseAction = onClose;
	}

	public void SwitchOn(System.Action onKillAction)
	{
		this.onKillAction = onKillAction;
		SwitchOn();
	}
	
	public void SwitchOn()
	{
		// Opening during the 0.5 second close delay is ignored; a menu can be reopened only from
		// its kill callback, after ieHide is cleared.
		if(!isSwitchedOn && ieHide==null)
		{
			CanvasGroup cg = GetComponent<CanvasGroup>();
			if(cg!=null)
			{
				// Restores visibility, because IEHide sets alpha to 0 on hidable menus that are
				// deactivated rather than destroyed.
				cg.alpha = 1.0f;
			}
			gameObject.SetActive(true);
			if(onOpenSound!=null)
			{
				this.playAudio(onOpenSound);
			}
			GetAnimator().SetTrigger("SwitchOn");
			if(blocker!=null)
			{
				blocker.SetActive(true);
			}
			isSwitchedOn=true;
			OnSwitchOn();
			// Subclasses get OnSwitchOnComplete after a fixed one second.
			StartCoroutine(IEOnSwitchOn(1.0f));
		}
	}

	private System.Collections.IEnumerator IEOnSwitchOn(float delay)
	{
		yield return new WaitForSeconds(delay);
		OnSwitchOnComplete();
	}

	protected virtual void OnSwitchOnComplete()
	{
		
	}
	
	/// <summary>
	/// The message is sent with SendMessage to this object only after the close delay.
	/// </summary>
	public void SwitchOff(string onKillMessage)
	{
		this.onKillMessage = onKillMessage;
		SwitchOff();
	}

	public void SwitchOff(System.Action onKillAction)
	{
		this.onKillAction = onKillAction;
		SwitchOff();
	}
	
	public void SwitchOff()
	{
		if(isSwitchedOn && ieHide==null)
		{
			OnSwitchOff();
			if(onCloseSound!=null)
			{
				this.playAudio(onCloseSound);
			}
			GetAnimator().SetTrigger("SwitchOff");
			if(blocker!=null)
			{
				blocker.SetActive(false);
			}
			ieHide = IEHide(0.5f);
			StartCoroutine(ieHide);
		}
	}
	
	public void SetOnKillAction(System.Action onKillAction)
	{
		this.onKillAction = onKillAction;
	}
		
	public void OnOk()
	{
		SwitchOff(onOkAction);
	}
	
	public virtual void OnClose()
	{
		SwitchOff(onCloseAction);
	}
	
	private System.Collections.IEnumerator IEHide(float delay)
	{
		yield return new WaitForSeconds(delay);
		ieHide = null;
		isSwitchedOn = false;
		// Copied and cleared before the call, so a callback that reopens the menu with a new kill
		// action keeps that new action.
		System.Action killAction = onKillAction;
		onKillAction = null;
		if(killAction!=null)
		{
			killAction.Invoke();
		}
		if(onKillMessage!=null)
		{
			SendMessage(onKillMessage);
		}
		onKillMessage = null;
		// A menu switched on again by the callback stays shown with its new callbacks.
		if(isSwitchedOn)
		{
			yield break;
		}
		
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if(canvasGroup!=null)
		{
			canvasGroup.alpha = 0.0f;
		}
		
		if(hidable)
		{
			gameObject.SetActive(false);
		}
		else
		{
			GameObject.Destroy(gameObject);			
		}
		// Reached only when the menu really hides; a menu reopened by its callback keeps its ok
		// and close actions.
		onOkAction = null;
		onCloseAction = null;
	}
	
	protected void PlayAudio(string audioName)
	{
		AudioClip audioClip = Resources.Load("sounds/"+audioName) as AudioClip;
		this.playAudio(audioClip);
	}

	// Update is called once per frame
	void Update ()
	{
		checkAndroidButtons();
	}
	
	protected virtual void onAndroidHome()
	{
		Debug.Log("Menu.onAndroidHome");
	}
	
	protected virtual void onAndroidEscape()
	{
		Debug.Log("Menu.onAndroidEscape");
		SwitchOff();
	}
	
	protected virtual void onAndroidMenu()
	{
		Debug.Log("Menu.onAndroidMenu");
	}
	
	/// <summary>
	/// Each key is checked on its own every frame; by default Escape closes the menu and the others
	/// only log.
	/// </summary>
	private void checkAndroidButtons()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			onAndroidEscape();
		}
		if(Input.GetKeyDown(KeyCode.Home))
		{
			onAndroidHome();
		}
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			onAndroidMenu();
		}
	}

	private static void Register(MenuUI menu)
	{
		if(menu_list==null)
		{
			menu_list = new List<MenuUI>();
		}
		if(!menu_list.Contains(menu))
		{
			menu_list.Add(menu);
		}
		// Removes at most one null entry per registration.
		if(menu_list.Contains(null))
		{
			menu_list.Remove(null);
		}
	}
	
	/// <summary>
	/// Returns null, not an empty list, before any menu has started; HasOpenMenu handles both.
	/// </summary>
	public static List<MenuUI> GetActiveMenues()
	{
		if(menu_list!=null)
		{
			List<MenuUI> activeMenues = new List<MenuUI>();
			foreach(MenuUI menu in menu_list)
			{
				if(menu!=null)
				{
					if(menu.IsActive())
					{
						activeMenues.Add(menu);
					}
				}
			}
			return activeMenues;
		}
		else
		{
			return null;
		}
	}
	
	public static bool HasOpenMenu()
	{
		List<MenuUI> activeMenues = GetActiveMenues();
		return activeMenues!=null && activeMenues.Count>0;
	}

	public static MenuUI GetMenu(string menuName, Transform parentTrans=null)
	{
		if(menu_list!=null)
		{
			foreach(MenuUI menu in menu_list)
			{
				if(menu!=null)
				{
					if(menu.name==menuName)
					{
						return menu;
					}
				}
			}
		}
		
		// With no registered match, the prefab at Resources path menuName is instantiated; until
		// its Start runs it is not registered, so another GetMenu with the same name makes a
		// second copy.
		Object resource = Resources.Load(menuName);
		GameObject prefab = resource!=null ? GameObject.Instantiate(resource) as GameObject : null;
		if(prefab!=null)
		{
			if(parentTrans==null && ROOT!=null)
			{
				parentTrans = ROOT.transform;
			}
			// Falls back to ROOT's transform; if both are null the menu stays at the scene root.
			prefab.transform.SetParent(parentTrans);
			prefab.name = menuName;
			return prefab.GetComponent<MenuUI>();
		}
		else
		{
			return null;
		}
	}
	
	public static MenuUI OpenMenu(string menuName)
	{
		MenuUI menu = GetMenu(menuName);
		if(menu!=null)
		{
			// For a newly loaded menu this runs before its Start, so Init runs after SwitchOn and
			// OnSwitchOn.
			menu.SwitchOn();
		}
		return menu;
	}
}
