/*
 * Shows and hides a popup form through Animator triggers, placing its content next to a world
 * position. SwitchOn and SwitchOff each start a half-second coroutine held in ieSwitch, and any
 * switch called while it runs is ignored. isActive changes only when the coroutine ends, so
 * opening and closing must alternate.
 */
using System;
using System.Collections;
using UnityEngine;

public class Form : MonoBehaviour
{
  public GameObject core;
  public GameObject content;
  public GameObject frame;
  private Animator animator;
  private bool isActive = false;
  private Action onSwitchOffComplete;
  private IEnumerator ieSwitch;

  private Animator GetAnimator()
  {
    if (animator == null)
    {
      animator = GetComponent<Animator>();
    }
    return animator;
  }

  public static Vector2 PosInCanvas(Vector3 posInWorld, RectTransform rectTrans)
  {
    // Maps viewport 0..1 to -size/2..size/2 around the canvas centre. For example, a size of
    // 800x600 and a viewport point of (0.75,0.5) give (200,0). A camera tagged as main is
    // required.
    Camera cam = Camera.main;
    Vector3 viewportPoint = cam.WorldToViewportPoint(posInWorld);
    Vector2 p2 = new Vector2(
      (viewportPoint.x * rectTrans.sizeDelta.x) - rectTrans.sizeDelta.x * 0.5f,
      (viewportPoint.y * rectTrans.sizeDelta.y) - rectTrans.sizeDelta.y * 0.5f);
    return p2;
  }

  private Vector2 PosInCanvas(Vector3 posInWorld)
  {
    RectTransform rectCanvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    return PosInCanvas(posInWorld, rectCanvas);
  }

  private void FlipFrame(float x)
  {
    if (frame != null)
    {
      Vector3 v3 = frame.transform.localScale;
      v3.x = x;
      frame.transform.localScale = v3;
    }
  }
  
  public void SwitchOn(Vector3 posInWorld)
  {
    if (content != null)
    {
      Vector2 p2 = PosInCanvas(posInWorld);
      Vector2 pivot = (core != null) ? core.GetComponent<RectTransform>().anchoredPosition : Vector2.zero; // bottom-left corner of the menu frame

      // A point on the right half of the canvas mirrors the pivot and the frame, so the menu opens
      // toward the centre.
      if (p2.x > 0)
      {
        pivot.x *= -1;
        FlipFrame(-1);
      }
    else
      {
        FlipFrame(1);
      }
    
      // Subtracting the pivot puts the frame's corner on the point.
      Vector2 posV = p2 - pivot;
      content.GetComponent<RectTransform>().anchoredPosition = posV;
    }
    
    SwitchOn();
  }
  
  public void SwitchOn()
  {
    if (!isActive && ieSwitch == null)
    {
      // The form becomes visible before the animation starts and is hidden again only when a
      // switch-off finishes.
      GetComponent<CanvasGroup>().alpha = 1f;
      GetAnimator().SetTrigger("on");
      ieSwitch = IESwitchOnComplete(0.5f);
      StartCoroutine(ieSwitch);
    }
  }

  private IEnumerator IESwitchOnComplete(float delay)
  {
    yield return new WaitForSeconds(delay);

    isActive = true;
    ieSwitch = null;
  }

  public void SwitchOff()
  {
    SwitchOff(null);
  }

  public void SwitchOff(Action onSwitchOffComplete)
  {
    // Only an opened form with no switch running can close; a call during the opening or closing
    // half second is dropped along with its callback.
    if (isActive && ieSwitch == null)
    {
      this.onSwitchOffComplete = onSwitchOffComplete;
      GetAnimator().SetTrigger("off");
      ieSwitch = IESwitchOffComplete(0.5f);
      StartCoroutine(ieSwitch);
    }
  }

  private IEnumerator IESwitchOffComplete(float delay)
  {
    yield return new WaitForSeconds(delay);

    // The callback runs while isActive and ieSwitch are still set, so a SwitchOn called from
    // inside it is dropped.
    if (onSwitchOffComplete != null)
    {
      onSwitchOffComplete();
    }
    onSwitchOffComplete = null;

    isActive = false;
    ieSwitch = null;
    GetComponent<CanvasGroup>().alpha = 0f;
  }
}
