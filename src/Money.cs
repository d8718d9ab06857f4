/*
 * Three-currency amount with arithmetic and comparisons, plus a widget that shows only the
 * currencies above zero. Add and Dec build a new Money from per-currency sums or differences and
 * return the same instance when given null; results are not clamped, so 5 minus 8 in-game gives
 * -3.
 */
using System;
using UnityEngine;

[Serializable]
public class Money {
	public int ingame;
	public int real;
	public int special;

	public Money() {
	}

	public Money Add(Money money) {
		if(money == null) return this;
		return new Money() {
			ingame = ingame + money.ingame,
			real = real + money.real,
			special = special + money.special
		};
	}

	public Money Dec(Money money) {
		if(money == null) return this;
		return new Money() {
			ingame = ingame - money.ingame,
			real = real - money.real,
			special = special - money.special
		};
	}

	public bool IsMore(Money money) {
		return IsMore(this, money); 
	}
#region static
	/// <summary>
	/// Strict in every currency: {ingame 10, real 0, special 0} against {ingame 5} is false because
	/// real is equal.
	/// </summary>
	public static bool IsMore(Money m1, Money m2) {
		if(m1.real > m2.real && m1.ingame > m2.ingame && m1.special > m2.special) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Used as affordability: {ingame 60} against a cost of {ingame 50} is true, since the equal
	/// real and special counts pass.
	/// </summary>
	public static bool IsNoLesser(Money m1, Money m2) {
		if(m1.real >= m2.real && m1.ingame >= m2.ingame && m1.special >= m2.special) {
			return true;
		}
		return false;
	}
	public static bool IsEqual(Money m1, Money m2) {
		if(m1.real == m2.real && m1.ingame == m2.ingame && m1.special == m2.special) {
			return true;
		}
		return false;
	}
#endregion

	public string ToString() {
		return "[ingame=" + ingame + " real=" + real + " special=" + special + "]";
	}
}

public class MoneyDisplayUI : MonoBehaviour {
	public GameObject signIngame;
	public UnityEngine.UI.Text textIngame;
	public GameObject signReal;
	public UnityEngine.UI.Text textReal;
	public GameObject signSpecial;
	public UnityEngine.UI.Text textSpecial;

	public void SetIngame(int count) {
		Set(new Money() {ingame = count});
	}

	public void SetSpecial(int count) {
		Set(new Money() {special = count});
	}

	/// <summary>
	/// Each currency's text and sign are active only when money is non-null and that amount is
	/// above zero; a null money hides every part, and hidden texts keep their old value.
	/// </summary>
	public void Set(Money money) {
		if(textIngame != null) {
			textIngame.gameObject.SetActive(money != null && money.ingame > 0);
			if(money != null && money.ingame > 0) {
				textIngame.text = money.ingame.ToString();
			}
		}

		if(signIngame != null) {
			signIngame.gameObject.SetActive(money != null && money.ingame > 0);
		}

		//---
		if(textReal != null) {
			textReal.gameObject.SetActive(money != null && money.real > 0);
			if(money != null && money.real > 0) {
				textReal.text = money.real.ToString();
			}
		}

		if(signReal != null) {
			signReal.gameObject.SetActive(money != null && money.real > 0);
		}
		//---
		if(textSpecial != null) {
			textSpecial.gameObject.SetActive(money != null && money.special > 0);
			if(money != null && money.special > 0) {
				textSpecial.text = money.special.ToString();
			}
		}

		if(signSpecial != null) {
			signSpecial.gameObject.SetActive(money != null && money.special > 0);
		}
	}
}
