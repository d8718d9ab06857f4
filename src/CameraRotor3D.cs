/*
 * Orbits the camera around a view point, driven by horizontal touch drags with inertia, plus a
 * clamped vertical look offset driven by vertical drags. Each frame Update_This reads the touch
 * and turns drag into speed through calcSpeed. It then advances angle, either by that speed or
 * toward a followed object, clamps it to the horizontal limit and calls RotateTo, which places and
 * aims the camera. FocusOn and FocusOff tween the camera to another pose and back, saving the
 * orbit pose first. While isFocused or isFocusing is set the orbit is frozen, and FocusOnComplete
 * clears isFocusing when a tween ends.
 */
using System;
using UnityEngine;
using System.Linq;

public class CameraRotor3D : TouchObject
{
    /// <summary>
    /// Scales how far speed turns angle each frame; with rate 1 a speed of 36 adds 0.2 radians per
    /// frame.
    /// </summary>
    public float rate = 1f;
    public float rateVertical = 0.5f;
    /// <summary>
    /// Multiplies the per-second slowdown in calcSpeed; 0 keeps the camera spinning at its current
    /// speed.
    /// </summary>
    public float breaks = 1f;
    /// <summary>
    /// A value of 0 or less (the default -1) turns the horizontal clamp off.
    /// </summary>
    public float horizontalLimitDegrees = -1f;
    /// <summary>
    /// Used only in Awake; when positive it sets dYMax, the largest vertical look offset.
    /// </summary>
    public float verticalLimitDegrees = -1f;
    private float angle = 0;
    private float dY = 0;
    private float dYMax = 0;
    private float speed = 0;
    private Vector3 viewPoint = Vector3.zero;
    /// <summary>
    /// Holds NULL_VECTOR2 when there was no touch on the previous frame.
    /// </summary>
    private Vector2 lastTouchPoint = TouchObject.NULL_VECTOR2;
    /// <summary>
    /// Last nonzero horizontal drag step, used by ToSlide to spot a change of direction.
    /// </summary>
    private float lastDW = 0;
    private float lastReleaseTime = -1;
    /// <summary>
    /// Negative means not computed yet; getRadius fills it on first use.
    /// </summary>
    private float radius = -1;
    private bool isFocused = false;
    private bool isFocusing = false;
    private float screenRate = -1;
    private Vector3 backPosition;
    private Quaternion backRotation;
    private System.Action onFocusComplete = null;
    /// <summary>
    /// Total drag since the touch began, used to decide whether the gesture is mainly horizontal or
    /// vertical.
    /// </summary>
    private Vector2 dV = Vector2.zero;
    private GameObject followTo = null;
    /// <summary>
    /// Largest step in degrees per frame when following an object.
    /// </summary>
    private float maxAngleSpeed = 2;

    // Use this for initialization
    void Awake ()
    {
        // getRadius may run here before viewPoint.y is set, which is harmless because the radius
        // uses only X and Z.
        if (verticalLimitDegrees > 0)
        {
            float L = getRadius();
            float angleRad = verticalLimitDegrees * Mathf.PI / 180;
            dYMax = L * Mathf.Sin(angleRad);
        }
        // Sets the view height to where the camera's pitch ray meets the plane z = 0; for example
        // a camera at y 10, z -10 with pitch 45° gives 10 + (-10)·1 = 0.
        viewPoint.y = transform.position.y + transform.position.z * Mathf.Tan(Mathf.PI * transform.rotation.eulerAngles.x / 180);
        Vector3 center = new Vector3(-transform.position.x, -transform.position.y, -transform.position.z);
        // Negating the position makes CalcAngle return the yaw that RotateTo maps back to the
        // camera's own spot; a camera at (0, 5, -10) gives yaw 0, and RotateTo(0) puts it at x 0,
        // z -10 again.
        RotateTo(CalcAngle(center) * Mathf.PI / 180f, dY);
    }

    float getScreenRate()
    {
        // Computed once and then cached; a 1024 target width on a 2048-pixel screen gives 0.5.
        if (0 >= screenRate)
            screenRate = 1f * Camera2D.targetWidth / Screen.width;
        return screenRate;
    }

    float getRadius()
    {
        // The horizontal distance is taken only once, so later SetViewPoint calls leave the radius
        // unchanged.
        if (0 > radius)
        {
            Vector3 P0 = transform.position;
            P0.y = 0;
            Vector3 P1 = viewPoint;
            P1.y = 0;
            radius = (P1 - P0).magnitude;
        }
        return radius;
    }

    public void RotateTo(float a, float dy)
    {
        // A single wrap brings angles in (-3π, 3π) into range; for example 3.5 becomes about
        // -2.78.
        if (Mathf.Abs(a) > Mathf.PI)
        {
            a = a - Mathf.Sign(a) * 2 * Mathf.PI;
        }
        angle = a;
        float L = getRadius();

        // The camera sits opposite the direction a, at distance L from the world origin in XZ, and
        // keeps its height; viewPoint sets only the aim.
        float x = -L * Mathf.Sin(a);
        float z = -L * Mathf.Cos(a);
        float y = transform.position.y;
        transform.position = new Vector3(x, y, z);
        Vector3 VP = viewPoint;
        // dy lifts the look target, which tilts the camera without moving it.
        VP.y += dy;
        Vector3 O = transform.position - VP;
        transform.rotation = Quaternion.LookRotation(-O);
    }

    public void RotateTo(GameObject obj, System.Action onComplete = null, float dt = 0)
    {
        float cameraRadius = getRadius();
        
        Vector3 targetPos = obj.transform.position;
        Vector3 dirToTarget = targetPos - viewPoint;
        // Projects the target's direction onto the ground plane and scales it to the orbit radius,
        // so the camera ends on the far side of viewPoint from the object.
        Vector3 newDir = new Vector3(dirToTarget.x, 0, dirToTarget.z).normalized * cameraRadius;
        
        Vector3 x = viewPoint - newDir;
        x.y = transform.position.y;

        Vector3 lookPoint = viewPoint + dY * Vector3.up;
        Quaternion R = Quaternion.LookRotation(lookPoint - x);
        
        onFocusComplete = onComplete;
        if (dt > 0)
        {
            // Touch handling and the per-frame orbit wait until the move ends in FocusOnComplete.
            isFocusing = true;
            iTween.EaseType easeType = iTween.EaseType.easeInOutCubic;
            iTween.RotateTo(gameObject, iTween.Hash("rotation", R.eulerAngles, "time", dt, "easetype", easeType));
            // Only the move tween carries the completion callback, so FocusOnComplete runs once
            // for the pair.
            iTween.MoveTo(gameObject, iTween.Hash("position", x, "time", dt, "easetype", easeType, "oncomplete", "FocusOnComplete"));
        }
        else
        {
            transform.position = x;
            transform.rotation = R;
            FocusOnComplete();
        }

        // Stored in radians at once, even while a tween is still running, so the orbit resumes
        // from the target yaw.
        angle = CalcAngle(obj)*Mathf.PI / 180f;
    }

    float CalcAngle(GameObject obj)
    {
        return CalcAngle(obj.transform.position);
    }

    float CalcAngle(Vector3 pos)
    {
        float cameraRadius = getRadius();
        Vector3 dirToTarget = pos - viewPoint;
        dirToTarget.y = 0;
        // LookRotation's yaw is the compass direction from viewPoint to pos with height ignored.
        Quaternion targetRotation = Quaternion.LookRotation(dirToTarget);

        float y = targetRotation.eulerAngles.y;
        // eulerAngles.y lies in [0, 360), so this maps the upper half to negative values; for
        // example 270 becomes -90.
        if (Mathf.Abs(y) > 180)
        {
            y -= 360 * Mathf.Sign(y);
        }
        return y;
    }

    public Vector3 GetViewPoint()
    {
        return viewPoint;
    }

    public void SetViewPoint(Vector3 viewPoint)
    {
        this.viewPoint = viewPoint;
    }

    float calcSpeed(float speed, float ds)
    {
        // Adds the drag impulse, then brakes toward zero by 5·breaks per second while keeping the
        // sign; speed 1 with a 0.02 s frame and breaks 1 gives 0.9.
        speed += ds;
        if (speed != 0f)
        {
            float signSpeed = speed / Mathf.Abs(speed);
            speed = Mathf.Abs(speed);
            speed = Mathf.Max(0, speed - 5 * Time.deltaTime * breaks);
            // Tiny residues snap to 0 so the camera fully stops, and the magnitude is capped at
            // 36.
            if (speed < 0.01f)
                speed = 0;
            speed = Mathf.Min(36f, speed);
            speed *= signSpeed;
        }
        return speed;
    }

    bool ToSlide(Vector2 touchPoint)
    {
        // Rejects the step when there is no touch list, when more than one finger is down, or when
        // the release was on the previous frame.
        Vector2[] points = getTouchPointList();
        if (points == null)
            return false;
        if (points != null && points.Length > 1)
            return false;
        if (Time.time - lastReleaseTime <= Time.deltaTime)
            return false;
        // A jump of more than a third of the screen width between frames is treated as a new
        // touch, not a drag.
        if (Mathf.Abs((touchPoint - lastTouchPoint).x) > Screen.width / 3f)
            return false;
        float dw = touchPoint.x - lastTouchPoint.x;

        if (dw != 0 )
        {
            int sign = Mathf.RoundToInt(dw / Mathf.Abs(dw));
            int lastSign = Mathf.RoundToInt(lastDW / Mathf.Abs(lastDW));
            lastDW = dw;
            // A direction flip drops this one step, and lastDW already holds the new direction, so
            // the next step the same way passes; +3 then -2 gives false, then -1 gives true.
            if (sign != lastSign)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsFocused()
    {
        return isFocused;
    }

    public void FocusOn(GameObject obj, System.Action onComplete, float dt = 1)
    {
        // The pose is saved only on the first focus, so repeated FocusOn calls still let FocusOff
        // return to the orbit pose.
        if (!isFocused && !isFocusing)
        {
            backPosition = transform.position;
            backRotation = transform.rotation;
            isFocusing = true;
        }

        onFocusComplete = onComplete;
        isFocused = true;

        // Only the rotation changes; the camera stays where it is and turns to face the object.
        Vector3 O = (obj.transform.position - transform.position).normalized;
        Quaternion R = Quaternion.LookRotation(O);

        if (dt > 0)
        {
            iTween.EaseType easeType = iTween.EaseType.easeInOutCubic;
            iTween.RotateTo(gameObject, iTween.Hash("rotation", R.eulerAngles, "time", dt, "easetype", easeType, "oncomplete", "FocusOnComplete"));
        }
        else
        {
            transform.rotation = R;
            FocusOnComplete();
        }
    }

    public void FocusOn(Camera cameraView, System.Action onComplete)
    {
        // Calls while already focused or tweening are ignored, and their onComplete is dropped.
        if (!isFocused && !isFocusing)
        {
            backPosition = transform.position;
            backRotation = transform.rotation;

            onFocusComplete = onComplete;
            isFocused = true;
            isFocusing = true;
            float dt = 1;
            {
                iTween.EaseType easeType = iTween.EaseType.easeInOutCubic;
                iTween.RotateTo(gameObject, iTween.Hash("rotation", cameraView.transform.rotation.eulerAngles, "time", dt, "easetype", easeType));
                iTween.MoveTo(gameObject, iTween.Hash("position", cameraView.transform.position, "time", dt, "easetype", easeType, "oncomplete", "FocusOnComplete"));
            }
        }
    }

    public void FocusOff(System.Action onComplete)
    {
        // Restores the pose saved by the first FocusOn over one second; it does nothing unless the
        // camera is focused and idle.
        if (isFocused && !isFocusing)
        {
            onFocusComplete = onComplete;
            isFocused = false;
            isFocusing = true;
            float dt = 1;
            {
                iTween.EaseType easeType = iTween.EaseType.easeInOutCubic;
                iTween.RotateTo(gameObject, iTween.Hash("rotation", backRotation.eulerAngles, "time", dt, "easetype", easeType));
                iTween.MoveTo(gameObject, iTween.Hash("position", backPosition, "time", dt, "easetype", easeType, "oncomplete", "FocusOnComplete"));
            }
        }
    }

    void FocusOnComplete()
    {
        // Clearing isFocusing lets Update_This resume the orbit on the next frame, unless
        // isFocused is still set.
        isFocusing = false;
        if (onFocusComplete != null)
            onFocusComplete();
    }

    public void Follow(GameObject obj)
    {
        followTo = obj;
    }

    override protected void Update_This()
    {
        // Nothing here runs while focused or tweening, including the lastTouchPoint update.
        if (isFocused || isFocusing)
            return ;
        Vector2 touchPoint = getTouchPointScreen();
        if (touchPoint != TouchObject.NULL_VECTOR2)
        {
            if (lastTouchPoint != TouchObject.NULL_VECTOR2 && ToSlide(touchPoint))
            {
                followTo = null;
                // Horizontal pixels become an angular impulse scaled by screen ratio and radius;
                // 10 px in a 0.016 s frame with screen rate 0.5 and radius 10 gives
                // 10·0.016·0.5·600/10 = 4.8.
                float ds = (touchPoint - lastTouchPoint).x * Time.deltaTime * getScreenRate() * 60 * 10 / getRadius();
                float dY = screenToWorldY((touchPoint - lastTouchPoint).y * Time.deltaTime);
                // The axis that dominates the drag so far wins, and the other axis's step is
                // dropped for this frame.
                if (Mathf.Abs(dV.x) > Mathf.Abs(dV.y))
                {
                    dY = 0;
                }
                if (Mathf.Abs(dV.x) < Mathf.Abs(dV.y))
                {
                    ds = 0;
                }
                dV += (touchPoint - lastTouchPoint);
                // Until the drag has covered 50 target-width pixels horizontally, the impulse is a
                // quarter of speed applied against it, which acts as extra braking.
                if (Mathf.Abs(ds) < 0.01f || 
                    Mathf.Abs(dV.x) < 50 * Screen.width / Camera2D.targetWidth)
                { ds = -speed / 4; }
                if (Mathf.Abs(dV.y) > 50 * Screen.width / Camera2D.targetWidth)
                {
                    // The vertical offset stays within ±dYMax, so with no vertical limit it stays
                    // at 0.
                    this.dY = Mathf.Max(-dYMax, Mathf.Min(dYMax, this.dY + dY * rateVertical));
                }

                speed = calcSpeed(speed, ds);
            }
        }
        else
        {
            // With no touch the camera coasts under braking, and the release time is kept so
            // ToSlide skips the first frame of the next touch.
            speed = calcSpeed(speed, 0);
            lastReleaseTime = Time.time;
            dV = Vector2.zero;
        }

        // Becomes NULL_VECTOR2 on release, so a new press never slides from an old point.
        lastTouchPoint = touchPoint;


        if (followTo != null)
        {
            float A = CalcAngle(followTo);
            // CalcAngle returns degrees, so angle is converted before taking the difference.
            float dA = A - (angle*180/Mathf.PI);
            if (Mathf.Abs(dA) > 180)
                dA -= 360 * Mathf.Sign(dA);
            float dA2 = Mathf.Min(maxAngleSpeed, Mathf.Abs(dA)) * Mathf.Sign(dA);
            angle += (dA2 * Mathf.PI / (180));
        }
        else
        {
            angle += (rate * speed / 180);
        }
        float limit = Mathf.PI * horizontalLimitDegrees / 180f;
        if (limit > 0)
        {
            if (Mathf.Abs(angle) > Mathf.Abs(limit))
            {
                speed = 0;
                // Clamps to ±limit keeping the sign and stops the inertia so the camera does not
                // keep pushing against the bound.
                angle = Mathf.Abs(limit)*angle/Mathf.Abs(angle);
            }
        }
        RotateTo(angle, dY);
    }
}
