/*
 * Base class for objects that react to input through one shared TouchObjectController. The first
 * TouchObject to run Update creates the controller. After that, each instance asks it every frame
 * whether its own instance id was touched, tapped or slid, then calls its virtual hooks, external
 * callbacks and UnityEvents. Freezable instances skip all of this while frozen, including
 * Update_This. Static helpers pass calls on to the controller, or return fallbacks such as false,
 * -1, null, NULL_VECTOR2 or 30 fps until it exists. They also convert screen pixels to world units
 * for an orthographic camera.
 */
using UnityEngine;
using System;

public class TouchObject : ObjBase {

    /// <summary>
    /// Sentinel for "no touch point" returned before the controller exists, not a real position.
    /// </summary>
    public static Vector2 NULL_VECTOR2 = new Vector2(float.MaxValue, float.MaxValue);

    public const int FINGER_NUMBER = 2;
    
    public string onTapMessage;
    public Action onTapActionExtern;
    public Action<int> onTapActionExternId;
    public Action onTouchActionExtern;
    public Action<int> onTouchActionExternId;
    public AudioClip audioAction;
    public UnityEngine.Events.UnityEvent OnTapEvent;
    public UnityEngine.Events.UnityEvent OnTouchEvent;
    public bool freezable=true;
    protected bool onTapMessageOn = true;
    private static TouchObjectController touchObjectController = null;
    public static float GetFPS()
    {
        if (touchObjectController != null)
        {
            return touchObjectController.getFPS();
        }
        return 30.0f;
    }

    private static float getRate()
    {
        Camera cam = Camera.main;
        if (cam == null) cam = Camera.current; 
        // World units per pixel for an orthographic camera, whose orthographicSize is half the
        // view height. For example, size 5 on a 1000-pixel-high screen gives 0.01.
        return cam.orthographicSize * 2.0f / Screen.height;
    }

    public static Vector2 screenToWorld2(Vector2 screenXY)
    {
        Camera cam = Camera.main;
        if (cam == null) cam = Camera.current;

        Vector3 center = cam.transform.position;
        float rate = getRate();
        // Measures the pixel offset from the screen centre and adds it, scaled, to the camera
        // position. With the camera at (0,0), rate 0.01 and a 1000x1000 screen, (600, 500) maps to
        // (1, 0).
        return new Vector2(center.x + (screenXY.x - Screen.width / 2) * rate,center.y + (screenXY.y - Screen.height / 2) * rate);
    }

    public static Vector3 screenToWorld3(Vector3 screenXY)
    {
        float rate = getRate();
        // Only scales by the rate with no centre offset, so it suits sizes and deltas rather than
        // positions. z passes through unchanged.
        return new Vector3(screenXY.x * rate, screenXY.y * rate, screenXY.z);
    }

    public static float screenToWorldX(float screenX)
    {
        return screenToWorld3(new Vector3(screenX,0,0)).x;
    }

    public static float screenToWorldY(float screenY)
    {
        return screenToWorld3(new Vector3(0,screenY, 0)).y;
    }

    public static bool isGlobalTouch()
    {
        if (touchObjectController == null) return false;
        return touchObjectController.isGlobalTouch();
    }

    public static bool isTouchID(int id)
    {
        if (touchObjectController == null) return false;
        return touchObjectController.isTouchID(id);
    }

    public static bool isTapID(int id)
    {
        if (touchObjectController == null) return false;
        return touchObjectController.isTapID(id);
    }

    public static bool isTapID()
    {
        if (touchObjectController == null) return false;
        return touchObjectController.isTapID();
    }

    public static bool isSlideID(int id)
    {
        if (touchObjectController == null) return false;
        return touchObjectController.isSlideID(id);
    }

    public static Vector2 getTouchPointScreen()
    {
        if (touchObjectController == null) return NULL_VECTOR2;
        return touchObjectController.getTouchPointScreen();
    }

    public static Vector2 getTouchPoint()
    {
        if (touchObjectController == null) return NULL_VECTOR2;
        return touchObjectController.getTouchPoint();
    }

    public static Vector2[] getTouchPointList()
    {
        if (touchObjectController == null) return null;
        return touchObjectController.getTouchPointList();
    }


    public static int getTouchId(Vector2 screenPoint)
    {
        if (touchObjectController == null) return -1;
        // hitObject is static, but this still returns -1 until the controller exists. The returned
        // instance id is the same kind of id isTouchID and isTapID compare against.
        GameObject obj = TouchObjectController.hitObject(screenPoint);
        if (obj!=null)
        {
            return obj.GetInstanceID();
        }
        return -1;
    }

    public static int[] getTouchedIds()
    {
        if (touchObjectController == null) return null;
        return touchObjectController.getTouchedIds();
    }

    public static GameObject[] getTouchedObjects()
    {
        if (touchObjectController != null)
        {
            return touchObjectController.getTouchedObjects();
        }
        return null;
    }
    // Update is called once per frame
    void Update()
    {
        if (touchObjectController == null)
        {
            GameObject controllerObj = new GameObject("TOUCH_OBJECT_CONROLLER");
            touchObjectController = controllerObj.AddComponent<TouchObjectController>();
        }

        if (!(frozen &&freezable))
        {
            // Touch is handled before tap, so an object reported for both in one frame gets
            // onTouchAction first.
            if (touchObjectController.isTouchID(gameObject.GetInstanceID()))
            {
                activateOnTouch();
            }

            if (touchObjectController.isTapID(gameObject.GetInstanceID()))
            {
                activateOnTap();
            }

            if (touchObjectController.isGlobalTouch())
            {
                onGlobalTouchAction();
            }

            Vector2 slideVector2 = touchObjectController.slideSize();
            if (slideVector2.magnitude != 0)
            {
                if (touchObjectController.isSlideID(gameObject.GetInstanceID()))
                {
                    onSlideAction(slideVector2);
                }

                // The global slide hook runs on every unfrozen instance, while onSlideAction runs
                // only on the object the controller reports as slid.
                onGlobalSlideAction(slideVector2);
            }

            Update_This();
        }
    }

    protected void playAudioClip(AudioClip clip)
    {
        if (!mute)
        {
            // An existing clip on the AudioSource is kept. The given clip is used only when there
            // is no source or it has no clip, so later calls with another clip play the first one.
            if (GetComponent<AudioSource>() == null || GetComponent<AudioSource>().clip == null)
            {
                if (GetComponent<AudioSource>() == null) gameObject.AddComponent<AudioSource>();
                GetComponent<AudioSource>().clip = clip;
            }
            this.playAudio();
        }
    }

    AudioClip getDefaultClip()
    {
        if (GetComponent<AudioSource>()!=null && GetComponent<AudioSource>().clip != null)
        {
            ObjBase[] objbaseVector = gameObject.GetComponents<ObjBase>();
            // The existing clip counts as a default only when the object carries more than one
            // ObjBase component.
            if (objbaseVector.Length > 1)
            {
                return GetComponent<AudioSource>().clip;
            }
        }
        return null;
    }

    public  void activateOnTap()
    {
        onTapAction();
        // The looked-up default is stored in audioAction, so the lookup happens only on the first
        // tap that finds none.
        if (audioAction == null) audioAction = getDefaultClip();
        if (audioAction != null) playAudioClip(audioAction);
        // Subclasses can clear onTapMessageOn to stop the SendMessage while keeping the other tap
        // callbacks.
        if (onTapMessageOn && onTapMessage != null && onTapMessage.Length>0) SendMessage(onTapMessage);
        if (onTapActionExtern!=null) onTapActionExtern();
        if (onTapActionExternId != null) onTapActionExternId(gameObject.GetInstanceID());
        if (OnTapEvent != null) OnTapEvent.Invoke();
    }

    public void activateOnTouch()
    {
        onTouchAction();
        if (onTouchActionExtern != null) onTouchActionExtern();
        if (onTouchActionExternId != null) onTouchActionExternId(gameObject.GetInstanceID());
        if (OnTouchEvent != null) OnTouchEvent.Invoke();
    }

    /// <summary>
    /// Empty defaults: subclasses override only the hooks they need, and Update calls them only
    /// while the object is not frozen, or is not freezable.
    /// </summary>
    protected virtual void onTouchAction()
    {

    }

    protected virtual void onTapAction()
    {
    }

    protected virtual void onSlideAction(Vector2 delta)
    {

    }

    protected virtual void onGlobalSlideAction(Vector2 delta)
    {

    }

    protected virtual void onGlobalTouchAction()
    {

    }

    protected virtual void Update_This()
    {

    }

}
