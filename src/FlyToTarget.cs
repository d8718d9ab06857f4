/*
 * Spawns a copy of a prototype object and flies it along a three-point curve to a target, scaling
 * and optionally spinning it, then runs a callback and deletes the copy. The static GoTo overloads
 * resolve the target, clone and parent the prototype, and attach a FlyToTarget. Its goTo stores
 * the callback and starts the iTween move, scale and spin. When the move ends, iTween calls
 * goToComplete by name.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class FlyToTarget : ObjBase
{
  private Action<object> onCompleteAction;
  private object onCompleteParam = null;

  /// <summary>
  /// The middle point lies a third of the way along x and z and a fifth of the rise below the end
  /// height. For example, from (0,0) to (300,100) it is (100,80), which bows the path.
  /// </summary>
  private Vector3[] GetCurvePath(Vector3 posFrom, Vector3 posTo, float dy = 100f)
  {
    Vector3 v = posTo - posFrom;
    Vector3[] result = new Vector3[3];
    result[0] = posFrom;
    result[1] = new Vector3(posFrom.x + v.x / 3f, posTo.y - v.y / 5f, posFrom.z + v.z / 3);
    result[2] = posTo;

    return result;
  }

  public void goTo(GameObject target, float scaleTo, float dt, Action<object> onCompleteAction, object onCompleteParam, iTween.EaseType easeType = iTween.EaseType.linear, bool rotate = true)
  {
    goTo(target.transform.position, scaleTo, dt, onCompleteAction, onCompleteParam, easeType, rotate);
  }

  public void goTo(Vector3 target, float scaleTo, float dt, Action<object> onCompleteAction, object onCompleteParam, iTween.EaseType easeType = iTween.EaseType.linear, bool rotate = true)
  {
    this.onCompleteAction = onCompleteAction;
    this.onCompleteParam = onCompleteParam;

    Vector3 endPosition = target;
    // Keeps the current depth so the flight stays in its plane.
    endPosition.z = transform.position.z;
    Vector3[] path = GetCurvePath(transform.position, endPosition);

    iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "path", path, "movetopath", true, "time", dt, "easetype", easeType, "oncomplete", "goToComplete"));
    iTween.ScaleTo(gameObject, iTween.Hash("scale", gameObject.transform.localScale * scaleTo, "time", dt, "easetype", easeType));
    if (rotate)
    {
      // iTween measures RotateBy amounts in full turns, so the spin is dt/2 turns about z, which
      // is half a turn for a one-second flight.
      iTween.RotateBy(gameObject, Vector3.forward * dt / 2f, dt);
    }
  }

  /// <summary>
  /// The name must match the "oncomplete" string given to iTween.MoveTo, which calls this method by
  /// name.
  /// </summary>
  [Obfuscation(Exclude = true, Feature = "renaming")]
  private void goToComplete()
  {
    if (onCompleteAction != null)
    {
      onCompleteAction(onCompleteParam);
    }

    Delete(gameObject);
  }

  public static GameObject GoTo(GameObject proto, string targetName, float dt)
  {
    return GoTo(proto, targetName, dt, null, null);
  }

  public static GameObject GoTo(GameObject proto, string targetName, float dt, Action<object> onCompleteAction, object onCompleteParam)
  {
    // If no object has this name, target is null and the next overload creates nothing and returns
    // null.
    GameObject target = GameObject.Find(targetName);
    return GoTo(proto, target, dt, onCompleteAction, onCompleteParam);
  }

  public static GameObject GoTo(GameObject proto, GameObject target, float dt, Action<object> onCompleteAction, object onCompleteParam, float scaleTo = 1, bool rotate = true, Transform parent = null)
  {
    if (target != null)
    {
      var go = Instantiate(proto, proto.transform.position, proto.transform.rotation) as GameObject;
      go.transform.SetParent(parent != null ? parent : target.transform.parent);
      // SetParent keeps the world pose and can change localScale, so the prototype's scale is
      // restored before goTo's ScaleTo reads it.
      go.transform.localScale = proto.transform.localScale;
      go.SetActive(true);
      go.AddComponent<FlyToTarget>().goTo(target, scaleTo, dt, onCompleteAction, onCompleteParam);
      var le = go.GetComponent<LayoutElement>();
      if (le != null)
      {
        Destroy(le);
      }
      var rt = go.GetComponent<RectTransform>();
      if (rt != null)
      {
        var prevRT = proto.GetComponent<RectTransform>();
        // Centres both anchors and sizes the rect to the prototype's width and height from that
        // anchor point.
        rt.anchorMax = rt.anchorMin = Vector2.one * 0.5f;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = new Vector2(prevRT.rect.width, prevRT.rect.height);
      }
      return go;
    }

    return null;
  }
}
