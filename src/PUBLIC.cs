using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PUBLIC
{
	public static Language language = Language.UNKNOWN;
	public static Darkness DARKNESS = null;

	#region language
	public static Language getSystemLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Russian: return Language.Russian;
			case SystemLanguage.Swedish: return Language.Swedish;
			case SystemLanguage.Portuguese: return Language.Brazilian;
		}
		return Language.English;
	}

	// Localized pictures exist in Russian and English only (as ObjectLocalizedComplex).
	public static string getLocalSuffix()
	{
		return language == Language.Russian ? "-ru" : "-en";
	}

	// Wraps every language's text of str in place.
	public static void FormatString(StringLocalized str, int width)
	{
		str.ru = formatString(str.ru, width);
		str.en = formatString(str.en, width);
		str.sw = formatString(str.sw, width);
		str.br = formatString(str.br, width);
	}

	// Breaks lines at spaces so that no line is longer than width characters (a longer word keeps
	// its own line). Existing line breaks stay, so wrapping twice changes nothing.
	public static string formatString(string str, int width)
	{
		if (str == null) return null;
		StringBuilder res = new StringBuilder();
		string[] lines = str.Split('\n');
		for (int l = 0; l < lines.Length; l++)
		{
			if (l > 0) res.Append('\n');
			int len = 0;
			foreach (string word in lines[l].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (len > 0 && len + 1 + word.Length > width)
				{
					res.Append('\n');
					len = 0;
				}
				else if (len > 0)
				{
					res.Append(' ');
					len++;
				}
				res.Append(word);
				len += word.Length;
			}
		}
		return res.ToString();
	}
	#endregion

	#region debug
	// The game's own debug output, silent in a release build.
	public static void OutDebug(object obj)
	{
		if (!ACCOUNT.release) Debug.Log(obj);
	}

	public static void OutDebugWarning(object obj)
	{
		if (!ACCOUNT.release) Debug.LogWarning(obj);
	}
	#endregion

	#region menus
	// Older sprite menus (Menu): loaded by prefab name, put under ROOT and slid in.
	public static GameObject OpenMenu(string name)
	{
		return Open(GetMenu(name, null));
	}

	public static GameObject OpenMenu(string name, float z)
	{
		return Open(GetMenu(name, null, z));
	}

	private static GameObject Open(GameObject obj)
	{
		Menu menu = obj.GetComponent<Menu>();
		if (menu != null) menu.Activate();
		return obj;
	}

	// Loads the menu prefab and puts it under parent (ROOT when none) without opening it.
	public static GameObject GetMenu(string name, Transform parent)
	{
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
		if (parent == null && ObjBase.ROOT != null) parent = ObjBase.ROOT.transform;
		obj.transform.SetParent(parent);
		obj.name = name;
		return obj;
	}

	// Same, centred on the parent at depth z.
	public static GameObject GetMenu(string name, Transform parent, float z)
	{
		GameObject obj = GetMenu(name, parent);
		obj.transform.localPosition = new Vector3(0, 0, z);
		return obj;
	}
	#endregion

	#region objects
	// Objects ordered by the number in their names ("node-3" before "node-12"); the order is stable.
	public static GameObject[] SortByIndex(GameObject[] objs)
	{
		if (objs == null) return null;
		List<GameObject> res = new List<GameObject>();
		foreach (GameObject obj in objs)
		{
			int i = res.Count;
			while (i > 0 && getIndex(res[i - 1].name) > getIndex(obj.name)) i--;
			res.Insert(i, obj);
		}
		return res.ToArray();
	}

	// The last number in the name, -1 when it has none.
	public static int getIndex(string name)
	{
		int end = name.Length;
		while (end > 0 && !char.IsDigit(name[end - 1])) end--;
		int start = end;
		while (start > 0 && char.IsDigit(name[start - 1])) start--;
		if (start == end) return -1;
		return int.Parse(name.Substring(start, end - start));
	}

	public static Vector2 getSpriteSize(GameObject obj)
	{
		SpriteTextureMap2D tm = obj.GetComponent<SpriteTextureMap2D>();
		return tm != null ? tm.getSize() : Vector2.zero;
	}
	#endregion

	#region darkness
	// The screen fade, kept under ROOT so it lives through scene loads.
	public static void createDarkness()
	{
		if (DARKNESS != null) return;
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("DARKNESS")) as GameObject;
		obj.name = "DARKNESS";
		DARKNESS = obj.GetComponent<Darkness>();
		if (DARKNESS == null) DARKNESS = obj.AddComponent<Darkness>();
		if (ObjBase.ROOT != null) obj.transform.SetParent(ObjBase.ROOT.transform);
		else UnityEngine.Object.DontDestroyOnLoad(obj);
	}

	// Darkens the screen; onComplete runs once it is dark (at once when there is no darkness).
	public static void riseDarkness(Action onComplete)
	{
		if (DARKNESS == null)
		{
			if (onComplete != null) onComplete();
			return;
		}
		DARKNESS.gameObject.SetActive(true);
		DARKNESS.fadeUp(onComplete);
	}

	// Clears the screen; onComplete runs once it is clear.
	public static void downDarkness(Action onComplete)
	{
		if (DARKNESS == null)
		{
			if (onComplete != null) onComplete();
			return;
		}
		DARKNESS.gameObject.SetActive(true);
		DARKNESS.fadeDown(onComplete);
	}
	#endregion

	#region application
	// Callers raise the darkness first; the new scene stops its tween and brings it down.
	public static void StartScene(string name)
	{
		OutDebug("StartScene " + name);
		Application.LoadLevelAsync(name);
	}

	// A FULL account gets every free-level threshold unlocked.
	public static void switchToFull()
	{
		ACCOUNT.SetLevelsUnlocked(ACCOUNT.FREE_LEVELS_COUNTS[ACCOUNT.FREE_LEVELS_COUNTS.Length - 1]);
	}

	public static void QuitGame()
	{
		Application.Quit();
	}
	#endregion
}
