/*
 * Draws tool and booster cells, caches tool sprites, and provides shared helpers for formatting
 * time and numbers and for converting positions between world, canvas and screen space.
 * ToolCell.Set picks the mode: a tool cell gets its sprite from ToolManager, which is created on
 * demand and fills its cache from RecordTool.tools loaded from Resources. A booster cell sums
 * account counts and compares them with a required count. A tap reports the stored tool or item
 * type to whichever callbacks Set stored. Tools holds stateless static helpers that read localized
 * labels, the screen and Camera.main.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Text;
using System;

public class ToolCell : MonoBehaviour
{
	public UnityEngine.UI.Image icon;
	public GameObject signGalka;
	public GameObject signCross;
	public UnityEngine.UI.Text textCount;
    ToolType tool;
	Action<ToolType> onTap;
	/// <summary>
	/// Booster fields are left unchanged by the tool overload of Set, and tool fields by the
	/// booster overload, so a cell set both ways keeps both callbacks.
	/// </summary>
	Match3Item.Type boosterType;
	Action<Match3Item.Type> onTapBooster;

	public float alphaLocked = 0.3f;
	/// <summary>
	/// -1 means no count was passed in. The field keeps the value given to Set, not the total
	/// RedrawBooster computes, so GetHasCount can return -1 while the text shows a count.
	/// </summary>
	int hasCount = -1;
	int reqCount = -1;

	public void Set(Match3Item.Type boosterType, Action<Match3Item.Type> onTapBooster, int hasCount = -1, int reqCount = -1)
	{
		this.boosterType = boosterType;
		this.onTapBooster = onTapBooster;
		this.hasCount = hasCount;
		this.reqCount = reqCount;
		RedrawBooster (hasCount, reqCount);
	}

	public void Set(ToolType tool, bool has = true, Action<ToolType> onTap = null)
	{
		this.tool = tool;
		this.onTap = onTap;
		Redraw (has);
	}

	public ToolType GetTool()
	{
		return tool;
	}

	public Match3Item.Type GetItemType()
	{
		return boosterType;
	}

	public int GetHasCount()
	{
		return hasCount;
	}

	public int GetReqCount()
	{
		return reqCount;
	}

	void SetAlpha(UnityEngine.UI.Image icon, bool has)
	{
		Color c = icon.color;
		// Locked items stay visible but faded to alphaLocked instead of being hidden.
		c.a = has ? 1f : alphaLocked;
		icon.color = c;
	}


	void Redraw(bool has)
	{
		// The icon is found lazily, including inactive children, so an Image does not have to be
		// assigned in the inspector.
		if (icon == null)
			icon = GetComponentInChildren<UnityEngine.UI.Image> (true);

		Sprite sp = ToolManager.GetSprite (tool);
		icon.sprite = sp;
		// A tool with no sprite in the cache, or whose resource failed to load, hides its icon
		// instead of showing an empty Image.
		icon.gameObject.SetActive (sp != null);

		SetAlpha (icon, has);

		if (signGalka != null)
			signGalka.SetActive (has);

		if (signCross != null)
			signCross.SetActive (!has);

		// Tool cells never show a count.
		if (textCount != null)
			textCount.gameObject.SetActive (false);
	}

	void RedrawBooster(int hasCount, int reqCount)
	{
		if (this.boosterType != Match3Item.Type.NONE)
		{
			icon.sprite = SpriteManager.GetItemIcon (boosterType);

			// Negative weapon counts are clamped to 0 before being added to the global score
			// count.
			int hasWeapon = Mathf.Max(0, ACCOUNT.GetWeapon (boosterType));
			int hasGS = ACCOUNT.GetGlobalScore( ).GetScore (boosterType);

			// A hasCount of 0 or less means the total comes from the account instead. For example,
			// weapon 2 and score 0 with reqCount 3 give "2 / 3", has is false, the cross is shown
			// and the icon is faded.
			if (hasCount <= 0)
				hasCount = hasWeapon + hasGS;

			if (textCount != null)
			{
				if (reqCount > 0)
					textCount.text = hasCount.ToString () + " / " + reqCount.ToString ();
				else
					textCount.text = hasCount > 0 ? hasCount.ToString () : "+";
			}

			bool has = hasCount >= reqCount;
			if (signGalka != null)
				signGalka.SetActive (has);

			if (signCross != null)
				signCross.SetActive (!has);

			SetAlpha (icon, has);
		}

		// NONE hides the icon and count, which leaves an empty slot.
		bool to_show = this.boosterType != Match3Item.Type.NONE;

		icon.gameObject.SetActive (to_show);

		if (textCount != null)
			textCount.gameObject.SetActive (to_show);
	}

    public void OnTap()
    {
		if (onTap != null)
       		onTap(tool);

		// Both callbacks fire if both were set, the tool callback first.
		if (onTapBooster != null)
			onTapBooster (boosterType);
    }
}

public class ToolManager : MonoBehaviour
{
	public static ToolManager Instance;

    /// <summary>
    /// Maps each tool type to its loaded sprite. An entry can be null when Resources.Load finds
    /// nothing under "tools/" plus the skin name.
    /// </summary>
    Dictionary<ToolType, Sprite> tools;

    void Awake()
    {
        // GetSprite reads the cache through this static, so the most recently awakened instance is
        // the one used.
        Instance = this;
        
        if (tools == null)
            InitTools();
    }

    void InitTools()
    {
        tools = new Dictionary<ToolType, Sprite>();
        
        foreach (RecordTool t in RecordTool.tools)
        {
			Sprite sp = Resources.Load<Sprite>("tools/" + t.skin);
            // Add throws if RecordTool.tools lists the same type twice.
            tools.Add(t.type, sp);
        }
    }

	public static void Init()
	{
		if (Instance == null)
			Instance = ObjBase.ROOT.AddComponent<ToolManager> ();
	}

    public static Sprite GetSprite(ToolType tool)
    {
		Init ();

        if (Instance.tools.ContainsKey(tool))
            return Instance.tools[tool];

        return null;
    }
}

public class Tools
{

    public const int minSecs = 60;
    public const int hourSecs = 3600;
    public const int daySecs = 24 * 60 * 60;

    /// <summary>
    /// Above one day it gives days and zero-padded hours, above one hour hours and padded minutes,
    /// above one minute "mm:ss" (or a space instead of the colon), and otherwise whole seconds
    /// rounded up with a label. For example, 90000 gives days 1 and hours floor(25 - 24) = 1, so
    /// "1" plus the day label, " 01" and the hour label. 125.3 gives "02:06" because seconds are
    /// rounded up.
    /// </summary>
    public static String SecondsToString(float timeSec, bool doubleDot = true, bool longLabels = false)
    {
        StringBuilder strBlr = new StringBuilder();

        string s_days;
        string s_hours;
        string s_mins;
        string s_secs;

        if (!longLabels)
        {
            s_days = RecordLocalization.getStringLoc("days").getString();
            s_hours = RecordLocalization.getStringLoc("hours_short").getString();
            s_mins = RecordLocalization.getStringLoc("mins_short").getString();
            s_secs = RecordLocalization.getStringLoc("secs").getString();
        }
        else
        {
            s_days = RecordLocalization.getStringLoc("days_long_1").getString();
            s_hours = RecordLocalization.getStringLoc("hours_long_1").getString();
            s_mins = RecordLocalization.getStringLoc("mins_long").getString();
            s_secs = RecordLocalization.getStringLoc("secs_long").getString();            
        }

        // The comparisons are strict, so exactly 3600 seconds goes to the minute branch and shows
        // "60:00".
        if (timeSec > hourSecs)
        {
            if (timeSec > daySecs)
            {
                int days = Mathf.FloorToInt(timeSec / daySecs);
                int hours = Mathf.FloorToInt((timeSec / hourSecs) - (days * 24));

                if (longLabels)
                {
                    int dayDigit = days % 10;
                    int hourDigit = hours % 10;

                    // With long labels the noun form follows the last digit: 0 or 5 to 9 use form
                    // 3, 2 to 4 use form 2, and 1 keeps form 1. So 12 days uses form 2 and 11 days
                    // keeps form 1.
                    if (dayDigit == 0)
                        s_days = RecordLocalization.getStringLoc("days_long_3").getString();
                    else if (dayDigit > 1 && dayDigit < 5)
                        s_days = RecordLocalization.getStringLoc("days_long_2").getString();
                    else if (dayDigit >= 5)
                        s_days = RecordLocalization.getStringLoc("days_long_3").getString();

                    if (hourDigit == 0)
                        s_hours = RecordLocalization.getStringLoc("hours_long_3").getString();
                    else if (hourDigit > 1 && hourDigit < 5)
                        s_hours = RecordLocalization.getStringLoc("hours_long_2").getString();
                    else if (hourDigit >= 5)
                        s_hours = RecordLocalization.getStringLoc("hours_long_3").getString();
                }

                strBlr.Append(days.ToString());
                strBlr.Append(s_days + " ");
                if (hours < 10)
                {
                    strBlr.Append("0");
                }
                strBlr.Append(hours.ToString());
                strBlr.Append(s_hours);
            }
            else
            {
                int hours = Mathf.FloorToInt(timeSec / hourSecs);
                int minutes = Mathf.FloorToInt((timeSec / minSecs) - (hours * 60));

                if (longLabels)
                {
                    int hourDigit = hours % 10;

                    if (hourDigit == 0)
                        s_hours = RecordLocalization.getStringLoc("hours_long_3").getString();
                    else if (hourDigit > 1 && hourDigit < 5)
                        s_hours = RecordLocalization.getStringLoc("hours_long_2").getString();
                    else if (hourDigit >= 5)
                        s_hours = RecordLocalization.getStringLoc("hours_long_3").getString();
                }

                strBlr.Append(hours.ToString());
                strBlr.Append(s_hours + " ");
                if (minutes < 10)
                {
                    strBlr.Append("0");
                }
                strBlr.Append(minutes.ToString());
                strBlr.Append(s_mins);
            }
        }
        else if (timeSec > minSecs)
        {
            int minutes = Mathf.FloorToInt(timeSec / minSecs);
            int seconds = Mathf.CeilToInt(timeSec - minutes * minSecs);

            strBlr.Append(string.Format("{0:D2}", minutes));
            if (doubleDot)
            {                
                strBlr.Append(":");
            }
            else
            {
                strBlr.Append(" ");
            }
            strBlr.Append(string.Format("{0:D2}", seconds));
        }
        else
        {
            strBlr.Append(Mathf.CeilToInt(timeSec).ToString());
            strBlr.Append(" " + s_secs);
        }

        return strBlr.ToString();
    }

    /// <summary>
    /// Splits the same ranges into two strings for separate display. Above a day part1 holds the
    /// whole label and part2 is null, so callers must handle null. Above an hour part1 is unpadded
    /// hours and part2 is two-digit minutes. Otherwise both parts are two digits, with part1 "00"
    /// under a minute.
    /// </summary>
    public static void SecondsToString(float timeSec, out string part1, out string part2)
    {
        if (timeSec > hourSecs)
        {
            if (timeSec > daySecs)
            {
                int days = Mathf.FloorToInt(timeSec / daySecs);
                int hours = Mathf.FloorToInt((timeSec / hourSecs) - (days * 24));

                string s_days = RecordLocalization.getStringLoc("days").getString();
                string s_hours = RecordLocalization.getStringLoc("hours_short").getString();

                StringBuilder sb = new StringBuilder();

                sb.Append(days.ToString());
                sb.Append(s_days);
                sb.Append(" ");
                if (hours < 10)
                    sb.Append("0");
                sb.Append(hours.ToString());
                sb.Append(s_hours);

                part1 = sb.ToString();
                part2 = null;
            }
            else
            {
                int hours = Mathf.FloorToInt(timeSec / hourSecs);
                int minutes = Mathf.FloorToInt((timeSec / minSecs) - (hours * 60));

                part1 = hours.ToString();
                part2 = minutes.ToString("00");
            }
        }
        else if (timeSec > minSecs)
        {
            int minutes = Mathf.FloorToInt(timeSec / minSecs);
            int seconds = Mathf.CeilToInt(timeSec - minutes * minSecs);

            part1 = minutes.ToString("00");
            part2 = seconds.ToString("00");
        }
        else
        {
            part1 = "00";
            part2 = Mathf.CeilToInt(timeSec).ToString("00");
        }
    }

    /// <summary>
    /// Keeps about count significant characters around the '.'. The integer part is never cut, e.g.
    /// 12.3456 with count 3 gives "12.3", whatever the device culture.
    /// </summary>
    static string FloatToString(float f, int count, string sfx)
    {
        StringBuilder strBlr = new StringBuilder();

        string val = f.ToString (System.Globalization.CultureInfo.InvariantCulture);

        // A short value is kept whole, since count digits plus the '.' still fit.
        if (val.Length <= count + 1)
        {
            strBlr.Append(val);
        }
        else
        {
            string[] sp = val.Split('.');

            if (sp[0].Length >= count)
            {
                strBlr.Append(sp[0]);
            }
            else
            {
                int nCount = count - sp[0].Length;

                if (sp[1].Length > nCount)
                    sp[1] = sp[1].Remove(nCount);

                strBlr.Append(sp[0]);
                strBlr.Append(".");
                strBlr.Append(sp[1]);
            }
        }

        strBlr.Append(sfx);

        return strBlr.ToString();
    }

    public static string IntToString(int val)
    {
        // Values below 10000 are shown in full. 12345 becomes 12.345, which is trimmed to "12.3K".
        // 1500000 becomes "1.5", short enough to keep, so it gives "1.5M".
        if (val >= 10000)
        {
            if (val >= 1000000)
            {
                return FloatToString(val / 1000000f, 3, "M");
            }
            else
            {
                return FloatToString(val / 1000f, 3, "K");
            }
        }

        return val.ToString();
    }

    /// <summary>
    /// Converts a world point to a position relative to the canvas centre, in canvas units.
    /// Viewport coordinates from 0 to 1 are scaled by the canvas size and shifted by half of it.
    /// For example, viewport (0.75, 0.5) on a 1080x1920 canvas gives (270, 0).
    /// </summary>
    public static Vector2 PosInCanvas(RectTransform rectTrans, Vector3 posInWorld)
    {
        // World space to canvas space
        Camera cam = Camera.main;

        Vector3 pos = cam.WorldToViewportPoint(posInWorld);

        Vector2 posInCanvas = new Vector2(
            pos.x * rectTrans.sizeDelta.x - rectTrans.sizeDelta.x * 0.5f,
            pos.y * rectTrans.sizeDelta.y - rectTrans.sizeDelta.y * 0.5f);

        return posInCanvas;
    }

    /// <summary>
    /// Rescales centre-relative canvas units to pixels. The result is still measured from the
    /// screen centre, not from the bottom-left corner.
    /// </summary>
    public static Vector2 PosInScreen(RectTransform rectTrans, Vector2 posInCanvas)
    {
        Vector2 posInScreen = new Vector2(
            posInCanvas.x * Screen.width / rectTrans.sizeDelta.x,
            posInCanvas.y * Screen.height / rectTrans.sizeDelta.y);

        return posInScreen;
    }

    public static Vector2 PosInScreen(GameObject objInCanvas)
    {
        RectTransform rectTrans = objInCanvas.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        // The object's place in the canvas, measured from the canvas centre in canvas units.
        return PosInScreen(rectTrans, rectTrans.InverseTransformVector(objInCanvas.transform.position - rectTrans.position));
    }

    public static Vector3 PosInWorld(GameObject objInCanvas)
    {
        if (objInCanvas == null || Camera.main == null)
            return Vector3.zero;

        Vector2 posInScreen = PosInScreen(objInCanvas);

        // Adding half the screen size moves the origin from the centre to the bottom-left corner
        // that ScreenToWorldPoint expects. The Vector2 becomes a Vector3 with z 0.
        return Camera.main.ScreenToWorldPoint(posInScreen + new Vector2(Screen.width, Screen.height) / 2f);
    }
}
