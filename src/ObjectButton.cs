using UnityEngine;

/// <summary>
/// Two-state button: Init sets the state at start; a tap flips the state, then onTap acts on it.
/// The SpriteRenderer shows spriteOn or spriteOff.
/// </summary>
public class ObjectButton : TouchObject
{
	public Sprite spriteOn;
	public Sprite spriteOff;

	private bool state = true;

	void Start()
	{
		Init();
	}

	protected virtual void Init()
	{
	}

	protected virtual void onTap()
	{
	}

	public void SetState(bool state)
	{
		this.state = state;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		Sprite sprite = state ? spriteOn : spriteOff;
		if(sr != null && sprite != null)
			sr.sprite = sprite;
	}

	public bool GetState()
	{
		return state;
	}

	protected override void onTapAction()
	{
		SetState(!state);
		onTap();
	}
}
