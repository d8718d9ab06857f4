/*
 * Base class for menus, with helpers that find children by name and set their text, picture, price
 * or tap handler. Instance overloads pass this object as the parent to the static ones. Text
 * setters funnel into SetText(GameObject, StringLocalized), which shows the object and redraws its
 * text, or hides it when there is no text or no ObjectText.
 */
using UnityEngine;

public class MenuClass : ObjBase
{
	protected void SetPrice(string objName, Money money)
	{
		SetPrice(gameObject, objName, money);
	}

	public static void SetPrice(GameObject objParent, string objName, Money money)
	{
		GameObject objPrice = findWithNameDeep(objParent, objName);

		PUBLIC.OutDebug("set price: objParent=" + objPrice + " objName=" + objName);

		GameObject objPic = findWithNameDeep(objPrice, "coin");

		if (objPic != null)
		{
			// The coin icon shows real currency whenever a real amount is set, otherwise in-game
			// currency.
			string pictureName = "coin-ingame.png";

			if (money.real > 0)
			{
				pictureName = "coin-real.png";
			}

			objPic.GetComponent<SpriteTextureMap2D>().setPictureName(pictureName);
		}

		if (money.ingame > 0)
		{
			SetText(objPrice, "txt", money.ingame.ToString());
		}

		// When both amounts are set, the real amount overwrites the in-game one, matching the coin
		// icon.
		if (money.real > 0)
		{
			SetText(objPrice, "txt", money.real.ToString());
		}
	}

	public static void SetPicture(GameObject objParent, string objName, string picName)
	{
		// Every matching descendant is updated; a null result means nothing matched and nothing
		// changes.
		GameObject[] objs = findWithNameDeepSet(objParent, objName);

		if (objs != null)
		{
			foreach(GameObject obj in objs)
			{
				SpriteTextureMap2D sp = obj.GetComponent<SpriteTextureMap2D>();
				sp.setPictureName(picName);
			}
		}
	}

	protected void SetPicture(string objName, string picName)
	{
		SetPicture(gameObject, objName, picName);
	}

	protected void SetText(string objName, int val)
	{
		SetText(objName, val.ToString());
	}

	protected void SetText(string objName, string str)
	{
		SetText(gameObject, objName, str);
	}

	public static void SetText(GameObject objParent, string objName, string str)
	{
		// Null becomes empty text, so the named objects stay visible instead of being hidden.
		if (str == null)
		{
			str = "";
		}

		// A plain string fills both languages, so the shown text is the same in either one.
		SetText(objParent, objName, new StringLocalized() { ru = str, en = str });
	}

	public static void SetText(GameObject objParent, string objName, StringLocalized strLoc)
	{
		if (objParent != null)
		{
			GameObject[] objs = findWithNameDeepSet(objParent, objName);

			if (objs != null)
			{
				foreach(GameObject obj in objs)
				{
					SetText(obj, strLoc);
				}
			}
		}
	}

	public static void SetText(GameObject objText, string str)
	{
		if (objText != null)
		{
			if (str != null)
			{
				StringLocalized strLoc = new StringLocalized();

				strLoc.en = str;
				strLoc.ru = str;

				SetText(objText, strLoc);
			}
			else
			{
				// A null string hides the object rather than clearing its text.
				objText.SetActive(false);
			}
		}
	}

	public static void SetText(GameObject objText, StringLocalized strLoc)
	{
		ObjectText obj = objText.GetComponent<ObjectText>();

		if ((strLoc != null) && (obj != null))
		{
			objText.SetActive(true);

			obj.setText(strLoc);
			obj.redraw();
		}
		else
		{
			objText.SetActive(false);
		}
	}

	public static void SetText(GameObject objParent, string objName, string str, FONT.FontType fontType)
	{
		GameObject[] objs = findWithNameDeepSet(objParent, objName);

		if (objs != null)
		{
			foreach(GameObject obj in objs)
			{
				ObjectText txt = obj.GetComponent<ObjectText>();
				txt.setTextAll(str);

				// Yellow and glowing white fonts keep their style; any other font is switched to
				// the requested one.
				if (txt.FontType != FONT.FontType.YELLOW && txt.FontType != FONT.FontType.GLOW_WHITE) 
				{
					txt.setFontType(fontType);
				}

				txt.redraw();
			}
		}
	}

	/// <summary>
	/// Binds the action to every button with this name and returns those buttons, or null when none
	/// match.
	/// </summary>
	protected GameObject[] setButton(string buttonName, System.Action action)
	{
		GameObject[] buttons = findWithNameDeepSet(buttonName);
		
		if (buttons != null)
		{
			foreach(GameObject buttonObj in buttons)
			{
				TouchObject buttonTouch = buttonObj.GetComponent<TouchObject>();

				buttonTouch.onTapActionExtern = action;
			}
		}

		return buttons;
	}

	/// <summary>
	/// Sets a tap message instead of an action on each matching button.
	/// </summary>
	protected GameObject[] setButton(string buttonName, string message)
	{
		GameObject[] buttons = findWithNameDeepSet(buttonName);
		
		if (buttons != null)
		{
			foreach(GameObject buttonObj in buttons)
			{
				TouchObject buttonTouch = buttonObj.GetComponent<TouchObject>();

				buttonTouch.onTapMessage = message;
			}
		}

		return buttons;
	}
}
