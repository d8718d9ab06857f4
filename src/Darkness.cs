/*
 * Fades a darkening overlay in and out with iTween alpha tweens, optionally driving an Animator
 * with matching triggers. fadeUp and fadeDown store a completion action, start the tween and name
 * the private method that iTween calls back when it ends. That method sends the configured finish
 * message and runs the action. CatchMessage lets named messages start, raise or lower the fade.
 * After a fade down completes, the next Update deactivates the object unless a fade-up message
 * name is set.
 */
using UnityEngine;

public class Darkness : ObjBase {
	public float fadeTime = 1.0f;
	public float maxAlpha = 1.0f;
	public GameObject body;
	public string messageToStart;
	public string messageToFadeUp;
	public string messageToFadeDown;
	public string messageFadeUpFinish;
	public string messageFadeDownFinish;
	public bool downOnAwake;
	private Animator animator = null;

	private System.Action onComplete;
	private float alfa;
	private bool toKill;
	
	private Animator GetAnimator() {
		if (animator == null) {
			animator = GetComponent<Animator>();
		}
		return animator;
	}
	
	private GameObject Body {
		// When no body is assigned, fades fall back to this object itself.
		get {
			if (body == null) {
				body = gameObject;
			}
			return body;
		}
	}
	
	private void Start() {
		// The overlay starts fully clear, and the Animator is still sent the Full trigger.
		if (downOnAwake) {
			setAlpha(0);
			if (GetAnimator() != null) {
				GetAnimator().SetTrigger("Full");
			}
		}
	}
	
	public void setAlpha(float a) {
		alfa = a;
		ObjBase.SetAlpha(Body, a);
	}
	public float getAlpha() {
		return alfa;
	}
	
	public void fadeUp() {
		fadeUp(null);
	}
	public void fadeUp(System.Action onCompleteAction) {
		onComplete = onCompleteAction;
		// Alpha jumps to 0 before the tween, so every fade up runs from transparent to maxAlpha
		// over fadeTime seconds.
		SetAlpha(0);
		alfa = maxAlpha;
		iTween.FadeTo(Body, iTween.Hash("amount", alfa, "time", fadeTime, "easetype", "linear", "oncomplete", "fadeUpComplete"));
		if (GetAnimator() != null) {
			GetAnimator().SetTrigger("On");
		}
	}
	public void fadeDown() {
		fadeDown(null);
	}
	public void fadeDown(System.Action onCompleteAction) {
		// With an Animator, the current alpha is taken as 1, so the tween path is always used.
		// Without one, a body already at 0 skips the tween and completes at once.
		float curAlpha = (GetAnimator() != null) ? 1 : ObjBase.GetAlpha(Body);
		onComplete = onCompleteAction;
		alfa = 0;
		if (curAlpha > 0) {
			iTween.FadeTo(Body, iTween.Hash("alpha", alfa, "time", fadeTime, "easetype", "linear", "oncomplete", "fadeDownComplete"));
			if (GetAnimator() != null) {
				GetAnimator().SetTrigger("Off");
			}
		} else
		{
			setAlpha(0);
			if (GetAnimator() != null) {
				GetAnimator().SetTrigger("Clear");
			}
			fadeDownComplete();
		}
	}
	
	private void fadeUpComplete() {
		if (messageFadeUpFinish != null) SendMessage(messageFadeUpFinish);
		if (onComplete != null) onComplete();
	}
	private void fadeDownComplete() {
		if (messageFadeDownFinish != null) SendMessage(messageFadeDownFinish);
		if (onComplete != null) onComplete();
		// Deactivation is deferred to the next Update through this flag.
		toKill = true;
	}
	
	private void startFade() {
		// Acts as a toggle: an alpha above 0, whether set by the last fade or by setAlpha, leads
		// to a fade down.
		if (alfa > 0) {
			fadeDown();
		} else {
			fadeUp();
		}
	}
	
	private void Update() {
		if (toKill) {
			if (messageToFadeUp == null || messageToFadeUp.Length < 1) {
				gameObject.SetActive(false);
			}
			toKill = false;
		}
	}
	
	protected override void CatchMessage (string message)
	{
		// The checks are independent, so a message name shared by several fields runs each
		// matching action in turn.
		if (message == messageToStart) startFade();
		if (message == messageToFadeUp) fadeUp();
		if (message == messageToFadeDown) fadeDown();
	}
	
}
