/*
 * One weapon slot in a UI bar: it shows the weapon's icon and count and turns a tap followed by a
 * drag into a placement. Outside battle mode, or with none in stock, a tap opens the weapon's
 * about menu. In battle mode with stock, a tap fires the tap callbacks, and the cell then tracks
 * the global touch until it ends and reports the final point to onRelease. While idle, the cell
 * rereads its count from ACCOUNT every checkDelay seconds, and Freeze blocks taps.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ControlWeaponUI_Cell : MonoBehaviour
{
    public Image icon;
    public Text textCount;
    public bool fightMode;

    public event Action<Match3Item.Type> OnItemTap;
    public event Action<Match3Item.Type> OnItemPlaced;

    private Action<Match3Item.Type> onTap;
    private Action<Vector2, Match3Item.Type> onRelease;

    Match3Item.Type weaponType;

    bool battleMode;

    int currCount = -1;
    float lastCheckTime = -1;
    float checkDelay = 2f;

    void Awake()
    {
        // Each cell gets its own interval between 1.5 and 2 seconds, so the cells do not all poll
        // the account on the same frame.
        checkDelay = UnityEngine.Random.Range(1.5f, 2f);
    }

    public void Set(RecordWeapon weapon, Action<Match3Item.Type> onTap, Action<Vector2, Match3Item.Type> onRelease, bool battleMode)
    {
        this.battleMode = battleMode;
        this.onTap = onTap;
        this.onRelease = onRelease;

        this.weaponType = weapon.type;

        icon.sprite = SpriteManager.GetItemIcon(weaponType);
        icon.gameObject.SetActive(weaponType != Match3Item.Type.NONE);
        SetCount(weapon.count);
    }


    public void SetCount(int count)
    {
        RedrawCount(count);
    }

    public void SetAlpha(float a)
    {
        if (icon != null)
        {
            icon.color = new UnityEngine.Color(icon.color.r, icon.color.g, icon.color.b, a);
        }
        if (textCount != null)
        {
            textCount.color = new UnityEngine.Color(textCount.color.r, textCount.color.g, textCount.color.b, a);
        }
    }

    public Match3Item.Type GetWeaponType()
    {
        return weaponType;
    }

    private void Redraw()
    {
        RedrawCount();
        icon.sprite = SpriteManager.GetItemIcon(weaponType);
    }

    bool tapped = false;
    bool isFrozen;
    bool isGlobalTouch;
    Vector2 globalTouchPos;
    Vector2 tapPosition;

    float lastGlobalTouchTime = -1;

    public void OnTap()
    {
        Debug.Log("OnTap: " + weaponType + " isFrozen=" + isFrozen);
        Debug.Log("MenuUI count=" + (MenuUI.GetActiveMenues() != null ? MenuUI.GetActiveMenues().Count.ToString() : "null"));

        if (!isFrozen)
        {

            // The about menu opens only when no other menu is active.
            if (MenuUI.GetActiveMenues() == null || MenuUI.GetActiveMenues().Count < 1)
            {
                if (!battleMode || ACCOUNT.GetWeapon(weaponType) < 1)
                {
                    MenuWeaponAboutUI menuAbout = MenuUI.OpenMenu("MENU-WEAPON-ABOUT").GetComponent<MenuWeaponAboutUI>();
                    menuAbout.Set(weaponType, null, true);
                    // Redraw refreshes the count and the icon when the about menu closes.
                    menuAbout.SetOnKillAction(Redraw);
                }
            }

            if (battleMode && ACCOUNT.GetWeapon(weaponType) > 0)
            {

                tapped = true;

                if (onTap != null)
                {
                    onTap(weaponType);
                }

                if (OnItemTap != null)
                {
                    OnItemTap(weaponType);
                }
            }

            // The tap time and point feed Update and OnRelease, and the drag is measured from
            // tapPosition.
            lastGlobalTouchTime = Time.time;
            tapPosition = TouchObject.getTouchPoint();
        }
    }

    public void Pulse(bool pulse = true)
    {
        Debug.Log(name + " pulse:" + pulse + " icon:" + (icon != null ? icon.name : "none"));

        if (icon != null)
        {
            ObjectScale os = icon.GetComponent<ObjectScale>();
            // An ObjectScale is added only to start a pulse; stopping a pulse on an icon without
            // one does nothing.
            if (pulse && os == null)
            {
                os = icon.gameObject.AddComponent<ObjectScale>();
            }
            if (os != null)
            {
                os.scaleTo = 1.3f;
                os.scaleTime = 1f;
                os.loop = true;
                if (pulse)
                {
                    os.Play();
                }
                else
                {
                    os.Stop();
                }
            }
        }
    }

    public void Freeze(bool freeze)
    {
        isFrozen = freeze;
    }

    private void OnRelease()
    {
        // The drag vector is converted to the cell's local space and compared with the rect's
        // diagonal. For example, a 100 by 100 cell has a diagonal of about 141, so a 200-unit drag
        // reports the weapon and a 50-unit drag reports NONE.
        Vector2 dv = tapPosition - globalTouchPos;
        Vector2 localDv = transform.InverseTransformVector(dv);

        RectTransform rt = GetComponent<RectTransform>();
        Rect rect = rt.rect;
        Debug.Log("dv="+dv+" local="+localDv+" rect="+rect.ToString() + "rect.size="+rect.size.magnitude);
        Match3Item.Type weaponType = (localDv.magnitude > rect.size.magnitude) ? this.weaponType : Match3Item.Type.NONE;
        if (onRelease != null)
        {            
            onRelease(globalTouchPos, weaponType);
        }

        if (OnItemPlaced != null)
        {
            // OnItemPlaced always gets the cell's own type, even when onRelease got NONE.
            OnItemPlaced(this.weaponType);
        }

        Pulse(false);
    }

    void RedrawCount(int countNew = -1)
    {
        // A negative argument means the count is read from ACCOUNT. A count of zero or less shows
        // +, and resetting lastCheckTime restarts the polling delay.
        currCount = countNew < 0 ? ACCOUNT.GetWeapon(weaponType) : countNew;
        textCount.text = currCount > 0 ? currCount.ToString() : "+";
        lastCheckTime = Time.time;
    }

    void Update()
    {
        if (tapped)
        {
            // Touches within two frames of the tap are ignored, so the tap itself is not taken as
            // the drag; the last touch point seen is kept.
            if (TouchObject.isGlobalTouch() && Time.time - lastGlobalTouchTime > Time.deltaTime * 2)
            {
                isGlobalTouch = true;
                globalTouchPos = TouchObject.getTouchPoint();
            }
            else if (isGlobalTouch)
            {
                // The touch has ended after being seen, so the drag finishes at globalTouchPos.
                tapped = false;
                isGlobalTouch = false;
                OnRelease();
            }
        }
        else if (lastCheckTime >= 0 && Time.time - lastCheckTime > checkDelay)
        {
            // Polling runs only once the first RedrawCount has set lastCheckTime.
            int countNew = ACCOUNT.GetWeapon(weaponType);
            if (countNew != currCount)
            {
                RedrawCount(countNew);
            }
        }
    }

}
